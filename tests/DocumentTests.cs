using System.IO;
using MyLittleWriter;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The document, its paragraphs and its page layout.
	/// </summary>
	public class DocumentTests
	{
		[Fact]
		public void InfoPageSetupAndSaveReachTheDocument()
		{
			RtfFile tmpRtf = new RtfFile();
			tmpRtf.Title = "T";
			tmpRtf.Subject = "S";
			tmpRtf.Author = "A";
			tmpRtf.Manager = "M";
			tmpRtf.Company = "C";
			tmpRtf.Operator = "O";
			tmpRtf.Category = "G";
			tmpRtf.Keywords = "K";
			tmpRtf.DocComment = "D";
			tmpRtf.DefaultLang = (int)LID.en_US + 1;
			tmpRtf.LeftMargin = 1;
			tmpRtf.RightMargin = 2;
			tmpRtf.TopMargin = 3;
			tmpRtf.BottomMargin = 4;
			tmpRtf.Landscape = true;
			tmpRtf.AddText("1");
			string tmpFile = Path.GetTempFileName();
			Assert.Equal(1, tmpRtf.SaveToFile(tmpFile));
			string tmpSaved = File.ReadAllText(tmpFile);
			File.Delete(tmpFile);
			string tmpDoc = tmpRtf.CreateRtfDocument();

			Assert.Equal(tmpDoc, tmpSaved);
			Assert.Contains(@"{\info{\title T}{\subject S}{\author A}{\manager M}{\company C}{\operator O}{\category G}{\keywords K}{\doccomm D}}", tmpDoc);
			Assert.Contains("1034", tmpDoc);
			Assert.Contains(@"\paperw16840\paperh11907\margl1\margr2\margt3\margb4", tmpDoc);
			Assert.DoesNotContain(@"\listtable", tmpDoc);
		}

		[Fact]
		public void AlignmentAndLineSpacing()
		{
			RtfFile tmpRtf = new RtfFile();
			string tmpEmpty = new RtfFile().CreateRtfDocument();
			Assert.Equal(-12, tmpRtf.SetAlignment("middle"));
			Assert.Equal(-12, tmpRtf.ErrorNumber);
			Assert.Equal(tmpEmpty, tmpRtf.CreateRtfDocument());

			Assert.Equal(1, tmpRtf.SetAlignment("Justify"));
			tmpRtf.SetLineSpacing(240, true);
			tmpRtf.SetLineSpacing(300);
			string tmpDoc = tmpRtf.CreateRtfDocument();
			Assert.EndsWith(@"\sl-240\sl300}", tmpDoc);
		}

		[Fact]
		public void SectionsAndColumns()
		{
			RtfFile tmpRtf = new RtfFile();
			tmpRtf.Landscape = true;
			tmpRtf.NewSection(true);
			tmpRtf.NewSection(false, false);
			tmpRtf.NewSection();
			tmpRtf.Column(2, true);
			tmpRtf.Column(2, false, true, 360);

			Assert.EndsWith(@"\sect\sectd\pgnrestart\lndscpsxn\pgwsxn16840\pghsxn11907\sect\pgwsxn11907\pghsxn16840"
				+ @"\sect\lndscpsxn\pgwsxn16840\pghsxn11907\sect\sbkpage\cols2\colsx720\sect\sbknone\cols2\colsx360\linebetcol}", tmpRtf.CreateRtfDocument());
		}

		[Fact]
		public void AboutHoldsVersionAndRelease()
		{
			RtfFile tmpRtf = new RtfFile();
			Assert.Contains(tmpRtf.Version + " (" + tmpRtf.Release + ")", tmpRtf.About());
		}
	}
}
