using System.IO;
using mlw_sample;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The purchase order, as Program.Main passes its values to SaveTo.
	/// </summary>
	public class PurchaseOrderTests
	{
		[Fact]
		public void SaveToWritesTheOrderWithARowPerPositiveQuantityAndTheTotal()
		{
			string tmpFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".rtf");
			bool tmpSaved = new PurchaseOrderRtf().SaveTo("Acme", "John", "Doe", "1 Main St", "", "Springfield",
				"12345", "IL", "USA", "555-0101", "555-0102", 2, 0, 1, 0, tmpFile);
			string tmpDoc = File.ReadAllText(tmpFile);
			File.Delete(tmpFile);

			Assert.True(tmpSaved);
			Assert.Contains("13272", tmpDoc);
			Assert.Contains("11276", tmpDoc);
			Assert.DoesNotContain("10924", tmpDoc);
			Assert.DoesNotContain("19568", tmpDoc);
			Assert.Contains("1180", tmpDoc);
			Assert.Contains("1279", tmpDoc);
		}
	}
}
