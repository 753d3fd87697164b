using MyLittleWriter;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Fields, links, lists, tables, headers and footers.
	/// </summary>
	public class ContentTests
	{
		[Fact]
		public void FieldsWithAndWithoutDefault()
		{
			RtfFile tmpRtf = new RtfFile();
			tmpRtf.InsertField("PAGE");
			tmpRtf.InsertField("DATE \\@ x", "2024");
			// Without a default the field result is an empty group. Spaces in the instruction are
			// written as \~.
			Assert.EndsWith(@"{{\field{\*\fldinst PAGE}{}}{\field{\*\fldinst DATE\~\@\~x}{2024}}}}", tmpRtf.CreateRtfDocument());
		}

		[Fact]
		public void LinksAndBookmarks()
		{
			RtfFile tmpRtf = new RtfFile();
			tmpRtf.AddHyperlink("http://www.tools.example/", "1");
			tmpRtf.AddHyperlink("mark", "2", true);
			tmpRtf.AddBookmark("mark");
			// The third argument makes a link to a bookmark and adds \l. A bookmark is written as
			// an empty start and end pair.
			Assert.EndsWith(@"{{\field{\*\fldinst HYPERLINK""http://www.tools.example/""}{1}}"
				+ @"{\field{\*\fldinst HYPERLINK\~\l\~""mark""}{2}}{\*\bkmkstart mark}{\*\bkmkend mark}}}", tmpRtf.CreateRtfDocument());
		}

		[Fact]
		public void EachListGetsItsOwnDefinition()
		{
			RtfFile tmpRtf = new RtfFile();
			tmpRtf.OpenItem(9);
			tmpRtf.SetListOn("bullet");
			tmpRtf.OpenItem(1, 20, 40);
			tmpRtf.CloseItem();
			tmpRtf.SetListOff();
			tmpRtf.SetListOn("alpha", 3);
			tmpRtf.SetListOn("alphabet");
			string tmpDoc = tmpRtf.CreateRtfDocument();

			// Template ids follow creation order. That includes list 1, made for the item opened
			// before any SetListOn. A repeated SetListOn without SetListOff still adds a new list.
			Assert.Contains(@"{\list\listtemplateid1\listhybrid{\listlevel\levelstartat1\levelnfc0", tmpDoc);
			Assert.Contains(@"{\list\listtemplateid2\listhybrid{\listlevel\levelnfc23\levelstartat1", tmpDoc);
			Assert.Contains(@"{\list\listtemplateid3\listhybrid{\listlevel\levelstartat3\leveljc0", tmpDoc);
			Assert.Contains(@"{\list\listtemplateid4\listhybrid{\listlevel\levelstartat1\levelnfc4", tmpDoc);
			Assert.Contains(@"\levelnfc3\leveljc0\levelfollow0{\leveltext\'02\'01.;}", tmpDoc);
			Assert.Contains(@"{\listoverride\listid4\listoverridecount0\ls4}}", tmpDoc);
			// OpenItem's second and third arguments appear as \sb and \sa spacing.
			Assert.Contains(@"\li6480\lin6480\aspalpha\aspnum\faauto\ls1\ilvl8\sb0\sa0{}"
				+ @"\li1440\lin1440\aspalpha\aspnum\faauto\ls2\ilvl1\sb20\sa40{}", tmpDoc);
		}

		[Fact]
		public void CellEdgesAddUpWithinARow()
		{
			RtfFile tmpRtf = new RtfFile();
			Assert.Equal(-14, tmpRtf.NewRow());
			Assert.Equal(-14, tmpRtf.NewCell(100));
			Assert.Equal(-14, tmpRtf.CloseTable());
			Assert.Equal(1, tmpRtf.OpenTable());
			Assert.Equal(-13, tmpRtf.OpenTable("right"));
			Assert.Equal(1, tmpRtf.NewRow(true, 300, 10, 20, 30, 40));
			Assert.Equal(1, tmpRtf.NewCell(2000));
			Assert.Equal(1, tmpRtf.NewCell(3000, new Color(1, 2, 3), "top", "double", true, false, false, false));
			Assert.Equal(1, tmpRtf.NewRow());
			Assert.Equal(1, tmpRtf.NewCell(1000));
			Assert.Equal(1, tmpRtf.CloseTable());
			string tmpDoc = tmpRtf.CreateRtfDocument();

			// \cellx is the cumulative right edge: 2000, then 2000 + 3000 = 5000. The next row
			// restarts at 1000.
			Assert.Contains(@"300!!10##20@@30&&40\cellx2000\clbrdrl\brdrdb\brdrw10\clvertalt\clshdrawnil\clcbpat1\cellx5000", tmpDoc);
			Assert.Contains(@"\cellx1000", tmpDoc);
			Assert.DoesNotContain(@"\cellx6000", tmpDoc);
		}

		[Fact]
		public void CenteredAlignsAsCenter()
		{
			string[] tmpDocs = new string[2];
			string[] tmpAligns = {"center", "centered"};
			for (int i = 0; i < 2; i++)
			{
				RtfFile tmpRtf = new RtfFile();
				tmpRtf.OpenTable(tmpAligns[i]);
				tmpRtf.NewRow();
				tmpRtf.NewCell(1000, tmpAligns[i]);
				tmpRtf.CloseTable();
				tmpDocs[i] = tmpRtf.CreateRtfDocument();
			}
			Assert.Equal(tmpDocs[0], tmpDocs[1]);
		}

		[Fact]
		public void HeadersAndFootersHoldWhatIsAddedToThem()
		{
			RtfFile tmpRtf = new RtfFile();
			tmpRtf.AddHeader("1", "right", "Courier", 12);
			tmpRtf.AddFooter("2");
			tmpRtf.OpenHeader();
			tmpRtf.AddText("3");
			tmpRtf.OpenFooter(true);
			tmpRtf.AddText("4");
			tmpRtf.CloseFooter();
			string tmpDoc = tmpRtf.CreateRtfDocument();

			// Font names are lowercased, and Courier from the header takes f0 ahead of the default
			// arial.
			Assert.Contains(@"{\fonttbl{\f0\fswiss courier;}{\f1\fswiss arial;}}", tmpDoc);
			Assert.Contains(@"\f0\fs24 1}", tmpDoc);
			// Sizes are doubled into half-points, so 12 becomes \fs24 and the default 10 becomes
			// \fs20. OpenFooter(true) writes \footerf.
			Assert.EndsWith(@"\f1\fs20 2}{\header{{3}\par}}{\footerf{{4}\par}}}", tmpDoc);
		}
	}
}
