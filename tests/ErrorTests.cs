using System.IO;
using MyLittleWriter;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Each failure leaves its number and its message behind.
	/// </summary>
	public class ErrorTests
	{
		[Fact]
		public void AFailureGivesItsNumberAndMessage()
		{
			RtfFile tmpRtf = new RtfFile();
			Assert.Equal(-14, tmpRtf.NewRow());
			Assert.Equal(-14, tmpRtf.ErrorNumber);
			Assert.Equal("No table is open.", tmpRtf.ErrorDescription);
		}

		[Fact]
		public void SaveToFileIntoAMissingFolderAddsTheSystemMessage()
		{
			string tmpFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "out.rtf");
			string tmpMessage = null;
			try
			{
				new StreamWriter(tmpFile).Close();
			}
			catch (IOException exc)
			{
				tmpMessage = exc.Message;
			}

			RtfFile tmpRtf = new RtfFile();
			Assert.Equal(-30, tmpRtf.SaveToFile(tmpFile));
			Assert.Equal(-30, tmpRtf.ErrorNumber);
			Assert.Equal("The file could not be saved.\n" + tmpMessage + "\n", tmpRtf.ErrorDescription);
		}
	}
}
