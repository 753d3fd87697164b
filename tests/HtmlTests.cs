using System.IO;
using MyLittleWriter;
using Xunit;

namespace Tests
{
	/// <summary>
	/// AddHtml gives the same document as the matching AddText and SetFontProp calls.
	/// </summary>
	public class HtmlTests
	{
		[Theory]
		[InlineData("b", "bold")]
		[InlineData("STRONG", "bold")]
		[InlineData("i", "italic")]
		[InlineData("em", "italic")]
		[InlineData("u", "underline")]
		[InlineData("ins", "underline")]
		[InlineData("strike", "strike")]
		[InlineData("del", "strike")]
		[InlineData("s", "strike")]
		[InlineData("caps", "allcaps")]
		[InlineData("allcaps", "allcaps")]
		[InlineData("smallcaps", "smallcaps")]
		public void ATagStylesTheTextBetweenItAndItsClosingTag(string pTag, string pProp)
		{
			RtfFile tmpHtml = new RtfFile();
			tmpHtml.AddHtml("a<" + pTag + ">b<p>c</" + pTag + ">d");

			RtfFile tmpText = new RtfFile();
			tmpText.AddText("a");
			tmpText.SetFontProp(pProp, true);
			tmpText.AddText("b<p>c");
			tmpText.SetFontProp(pProp, false);
			tmpText.AddText("d");

			Assert.Equal(tmpText.CreateRtfDocument(), tmpHtml.CreateRtfDocument());
		}

		[Theory]
		[InlineData("font color=black", "/font", 0, 0, 0)]
		[InlineData("font color=green", "/font green", 0, 128, 0)]
		[InlineData("font color=blue", "/font blue", 0, 0, 255)]
		[InlineData("font color=red", "/font red", 255, 0, 0)]
		public void AFontTagSetsItsColourAndItsClosingTagSetsBlack(string pTag, string pClose, int pRed, int pGreen, int pBlue)
		{
			RtfFile tmpHtml = new RtfFile();
			tmpHtml.AddHtml("<" + pTag + ">x<" + pClose + ">y");

			RtfFile tmpText = new RtfFile();
			tmpText.SetFontProp("color", new Color(pRed, pGreen, pBlue));
			tmpText.AddText("x");
			tmpText.SetFontProp("color", new Color(0, 0, 0));
			tmpText.AddText("y");

			Assert.Equal(tmpText.CreateRtfDocument(), tmpHtml.CreateRtfDocument());
		}

		[Fact]
		public void AddHtmlFileReadsTheFileAndCustomVarsReplaceTheirTags()
		{
			RtfFile tmpHtml = new RtfFile();
			Assert.Equal(-20, tmpHtml.AddHtmlFile(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())));
			Assert.Equal(-20, tmpHtml.ErrorNumber);
			tmpHtml.CustomVar1 = "a";
			tmpHtml.CustomVar2 = "b";
			tmpHtml.CustomVar3 = "c";
			tmpHtml.CustomVar4 = "d";
			tmpHtml.CustomVar5 = "e";
			tmpHtml.CustomVar6 = "f";
			tmpHtml.CustomVar7 = "g";
			tmpHtml.CustomVar8 = "h";
			tmpHtml.CustomVar9 = "i";
			tmpHtml.CustomVar10 = "j";
			string tmpFile = Path.GetTempFileName();
			File.WriteAllText(tmpFile, "1<BR>2<br />3<br/>4&nbsp;5&gt;6&lt;7&copy;8&reg;9&amp;0&quot;<b>x");
			Assert.Equal(1, tmpHtml.AddHtmlFile(tmpFile));
			File.Delete(tmpFile);

			RtfFile tmpText = new RtfFile();
			tmpText.AddText("1a2b3c4d5e6f7g8h9i0j");
			tmpText.SetFontProp("bold", true);
			tmpText.AddText("x");

			Assert.Equal(tmpText.CreateRtfDocument(), tmpHtml.CreateRtfDocument());
		}
	}
}
