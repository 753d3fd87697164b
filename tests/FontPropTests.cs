using MyLittleWriter;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Styled text through SetFontProp.
	/// </summary>
	public class FontPropTests
	{
		[Fact]
		public void EachCallReplacesItsOwnPropertyAndLeavesTheOthers()
		{
			RtfFile tmpRtf = new RtfFile();
			tmpRtf.SetFontProp("fontsize", 8);
			tmpRtf.SetFontProp("bold", true);
			tmpRtf.AddText("1");
			tmpRtf.SetFontProp("bold", false);
			tmpRtf.AddText("2");
			tmpRtf.SetFontProp("bold", true);
			tmpRtf.SetFontProp("bold off", true);
			tmpRtf.SetFontProp("fontsize", 12);
			Assert.Equal(1, tmpRtf.SetFontProp("FontName", "Arial"));
			Assert.Equal(1, tmpRtf.SetFontProp("FontColor", new Color(0, 0, 0)));
			Assert.Equal(1, tmpRtf.SetFontProp("FontColor", new Color(255, 255, 255)));
			tmpRtf.AddText("3");
			Assert.EndsWith(@"{\fs16 \b 1}{\fs16 2}{\fs24 \f0 \cf2 3}}", tmpRtf.CreateRtfDocument());

			Assert.Equal(-11, tmpRtf.SetFontProp("blink", true));
			Assert.Equal(-11, tmpRtf.SetFontProp("size", 8));
			Assert.Equal(-11, tmpRtf.SetFontProp("face", "Arial"));
			Assert.Equal(-11, tmpRtf.SetFontProp("background", new Color(0, 0, 0)));
		}

		[Fact]
		public void EachFontAndColourHasItsEntryAtTheNumberTheTextUses()
		{
			RtfFile tmpRtf = new RtfFile();
			tmpRtf.SetFontProp("font", "Arial");
			tmpRtf.SetFontProp("color", new Color(0, 0, 0));
			tmpRtf.AddText("1");
			tmpRtf.SetFontProp("color", new Color(255, 255, 255));
			tmpRtf.AddText("2");
			string tmpDoc = tmpRtf.CreateRtfDocument();

			Assert.Contains(@"{\fonttbl{\f0\fswiss arial;}}{\colortbl;\red0\green0\blue0;\red255\green255\blue255;}", tmpDoc);
			Assert.EndsWith(@"{\f0 \cf1 1}{\f0 \cf2 2}}", tmpDoc);
		}
	}
}
