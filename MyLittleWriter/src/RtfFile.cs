using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Text.RegularExpressions;

namespace MyLittleWriter
{
	/// <summary>
	/// A class that allows you to create a RTF file from within your C#.NET application.
	/// </summary>
	public class RtfFile
	{
		# region attributes

		// These attributes are used internally
		private char[] randAr;
		private int arIdx = 0;
		private int cellWidth = 0;
		private string version = "1.0";
		private string release = "$Revision: 1.18 $";
		private int defaultLang = (int)LID.en_US;
		private int paperWidth = 11907;
		private int paperHeight = 16840;
		private bool landscape = false;
		private int leftMargin = 650;
		private int rightMargin = 650;
		private int topMargin = 650;
		private int bottomMargin = 650;
		private int[] listPos = {720, 1440, 2160, 2880, 3600, 4320, 5040, 5760, 6480};
		private string customVar1 = "";
		private string customVar2 = "";
		private string customVar3 = "";
		private string customVar4 = "";
		private string customVar5 = "";
		private string customVar6 = "";
		private string customVar7 = "";
		private string customVar8 = "";
		private string customVar9 = "";
		private string customVar10 = "";
		private ArrayList fonts = new ArrayList();
		private ArrayList colors = new ArrayList();
		private bool tblOpen = false;
		private bool rowOpen = false;
		private string cellContents = "";
		private string tableAlign = "";
		private string rowContents = "";
		private string cellDef = "";
		private string rowDef = "";
		private bool listProps = false;
		private bool listOpen = false;
		private bool itemOpen = false;
		private int listCount = 0;
		private ArrayList listDefs = new ArrayList();
		private bool hdrOpen = false;
		private bool ftrOpen = false;
		private string hdr = "";
		private string ftr = "";
		private string spanText = "";
		private string body = "";
		private string spanProps = "";
		private Error e = new Error("");

		# endregion

		/// <summary>
		/// The constructor for the RtfFile class.
		/// </summary>
		public RtfFile()
		{
			string tmpRandom = @"7PRN6tACEW5KcxOQ3v1X9i0mwjg82LVl4STMfJGqhHFDYeatNpyZun";
			randAr = tmpRandom.ToCharArray();
			arIdx = 0;
		}


		#region propertys
		// Read-only propertys
		/// <summary>
		/// Returns the current version number of the DLL.
		/// </summary>
		public string Version
		{
			get{return this.version;}
		}

		/// <summary>
		/// Returns the current release string of the DLL.
		/// </summary>
		public string Release
		{
			get{return this.release;}
		}

		/// <summary>
		/// Returns an error number.
		/// </summary>
		public int ErrorNumber
		{
			get{return e.Number;}
		}

		/// <summary>
		/// Returns an error description.
		/// </summary>
		public string ErrorDescription
		{
			get{return e.Description;}
		}


		// Read\\Write propertys
		private string title;
		/// <summary>
		/// Sets/returns the title of the document.
		/// </summary>
		public string Title
		{
			get{return title;}
			set{title = value;}	
		}

		private string subject;
		/// <summary>
		/// Sets/returns the Subject of the document.
		/// </summary>
		public string Subject
		{
			get{return subject;}
			set{subject = value;}
		}

		private string author;
		/// <summary>
		/// Sets/returns the name of the author of the document.
		/// </summary>
		public string Author
		{
			get{return author;}
			set{author = value;}
		}

		private string manager;
		/// <summary>
		/// Sets/returns the name of the manager of the author.
		/// </summary>
		public string Manager
		{
			get{return manager;}
			set{manager = value;}
		}

		private string company;
		/// <summary>
		/// Sets/returns the name of the company of the author. 
		/// </summary>
		public string Company
		{
			get{return company;}
			set{company = value;}
		}

		private string lastOperator;
		/// <summary>
		/// Sets/returns the name of the last operator of the document.
		/// </summary>
		public string Operator
		{
			get{return lastOperator;}
			set{lastOperator = value;}
		}

		private string category;
		/// <summary>
		/// Sets/returns the category of the document (e.g. letter).
		/// </summary>
		public string Category
		{
			get{return category;}
			set{category = value;}
		}

		private string keywords;
		/// <summary>
		/// Sets/returns a comma delimited list of keywords.
		/// </summary>
		public string Keywords
		{
			get{return keywords;}
			set{keywords = value;}
		}

		private string comment;
		/// <summary>
		/// Sets/returns a comment string.
		/// </summary>
		public string DocComment
		{
			get{return comment;}
			set{comment = value;}
		}

		/// <summary>
		/// Sets/returns the default language ID of the document.
		/// </summary>
		public int DefaultLang
		{
			get{return defaultLang;}
			set{defaultLang = value;}
		}

		/// <summary>
		/// Sets/returns the paper width in twips (1 pt = 20 twips, 72 pts = 1 inch).
		/// </summary>
		public int PaperWidth
		{
			get{return paperWidth;}
			set{paperWidth = value;}
		}

		/// <summary>
		/// Sets/returns the paper height in twips (1 pt = 20 twips, 72 pts = 1 inch).
		/// </summary>
		public int PaperHeight
		{
			get{return paperHeight;}
			set{paperHeight = value;}
		}

		/// <summary>
		/// Sets/returns the left margin in twips (1 pt = 20 twips, 72 pts = 1 inch).
		/// </summary>
		public int LeftMargin
		{
			get{return leftMargin;}
			set{leftMargin = value;}
		}

		/// <summary>
		/// Sets/returns the right margin in twips (1 pt = 20 twips, 72 pts = 1 inch).
		/// </summary>
		public int RightMargin
		{
			get{return rightMargin;}
			set{rightMargin = value;}
		}

		/// <summary>
		/// Sets/returns the top margin in twips (1 pt = 20 twips, 72 pts = 1 inch).
		/// </summary>
		public int TopMargin
		{
			get{return topMargin;}
			set{topMargin = value;}
		}

		/// <summary>
		/// Sets/returns the bottom margin in twips (1 pt = 20 twips, 72 pts = 1 inch).
		/// </summary>
		public int BottomMargin
		{
			get{return bottomMargin;}
			set{bottomMargin = value;}
		}

		/// <summary>
		/// Sets/returns whether the orientation is landscape or not.
		/// </summary>
		public bool Landscape
		{
			get{return landscape;}
			set{landscape = value;}
		}

		/// <summary>
		/// Sets/returns a string to be used in a merge field.
		/// </summary>
		public string CustomVar1
		{
			get{return customVar1;}
			set{customVar1 = value;}
		}

		/// <summary>
		/// Sets/returns a string to be used in a merge field.
		/// </summary>
		public string CustomVar2
		{
			get{return customVar2;}
			set{customVar2 = value;}
		}

		/// <summary>
		/// Sets/returns a string to be used in a merge field.
		/// </summary>
		public string CustomVar3
		{
			get{return customVar3;}
			set{customVar3 = value;}
		}

		/// <summary>
		/// Sets/returns a string to be used in a merge field.
		/// </summary>
		public string CustomVar4
		{
			get{return customVar4;}
			set{customVar4 = value;}
		}

		/// <summary>
		/// Sets/returns a string to be used in a merge field.
		/// </summary>
		public string CustomVar5
		{
			get{return customVar5;}
			set{customVar5 = value;}
		}

		/// <summary>
		/// Sets/returns a string to be used in a merge field.
		/// </summary>
		public string CustomVar6
		{
			get{return customVar6;}
			set{customVar6 = value;}
		}

		/// <summary>
		/// Sets/returns a string to be used in a merge field.
		/// </summary>
		public string CustomVar7
		{
			get{return customVar7;}
			set{customVar7 = value;}
		}

		/// <summary>
		/// Sets/returns a string to be used in a merge field.
		/// </summary>
		public string CustomVar8
		{
			get{return customVar8;}
			set{customVar8 = value;}
		}

		/// <summary>
		/// Sets/returns a string to be used in a merge field.
		/// </summary>
		public string CustomVar9
		{
			get{return customVar9;}
			set{customVar9 = value;}
		}

		/// <summary>
		/// Sets/returns a string to be used in a merge field.
		/// </summary>
		public string CustomVar10
		{
			get{return customVar10;}
			set{customVar10 = value;}
		}
		#endregion

		#region private methods
		// Private methods
		private string generateRtfHeader()
		{
			return @"{\rtf1\ansi\ansicpg1252\uc1\deff0" + version + @"";
		}

		private string generateInfoGroup()
		{
			string tmpInfo = @"{\info";
			tmpInfo = tmpInfo + @"{\title " + title + @"}";
			tmpInfo = tmpInfo + @"{\subject " + subject + @"}";
			tmpInfo = tmpInfo + @"{\author " + author + @"}";
			tmpInfo = tmpInfo + @"{\manager " + manager + @"}";
			tmpInfo = tmpInfo + @"{\company " + company + @"}";
			tmpInfo = tmpInfo + @"{\operator " + lastOperator + @"}";
			tmpInfo = tmpInfo + @"{\category " + category + @"}";
			tmpInfo = tmpInfo + @"{\keywords " + keywords + @"}";
			tmpInfo = tmpInfo + @"{\doccomm " + comment + @"}";
			return tmpInfo + @"}";
		}

		/// <summary>
		/// Returns the index of the font in the font table, adding the font if needed. The match
		/// ignores case, and the name is stored lower-cased, so "Arial" and "arial" share one \fN
		/// index. The first font stored becomes \f0, which is the default font set by \deff0.
		/// </summary>
		private int storeFonts(string font)
		{
			int posn = -1;
			string tmpFont;

			// check to see if font exists (case insensitive)
			tmpFont = font.ToLower();
			for (int i=0; i < fonts.Count; i++)
			{
				if (fonts[i].ToString().ToLower() == tmpFont)
				{
					posn = i;
					break;
				}
			}

			// return result
			// if we found the font, return current pos
			if (posn >= 0)
			{
				return posn;
			}

			// if we did not find the font, add it to the arrayList and return its position
			fonts.Add(tmpFont);
			// New fonts are appended, so earlier indices never shift and \fN codes already written
			// into the body stay valid.
			return fonts.Count - 1;
		}

		private string generateFontTable()
		{
			string tmpFont = @"{\fonttbl";
			for (int i=0; i < fonts.Count; i++)
			{
				// The loop index is the font number, so the order of the table must match the
				// order used by storeFonts. Every font is declared as the swiss family whatever
				// its name.
				tmpFont = tmpFont + @"{\f" + i + @"\fswiss " + fonts[i].ToString() + @";}";
			}
			return tmpFont + @"}";
		}

		/// <summary>
		/// Returns the 1-based \cfN index of the colour, adding it to the table if needed. Index 0
		/// is left for the automatic colour, so the first stored colour is 1.
		/// </summary>
		private int storeColors(Color clr)
		{
			int posn = -1;
			for (int i=0; i < colors.Count; i++)
			{
				if (clr.Equals((Color)colors[i]))
				{
					posn = i;
					break;
				}
			}

			// return result
			// if we found the color, return current pos
			if (posn >= 0)
			{
				// Adds 1 to turn the 0-based list position into the 1-based RTF colour index. For
				// example, list position 2 gives \cf3.
				return posn + 1;
			}

			// if we did not find the color, add it to the arrayList and return arrayList size
			colors.Add(clr);
			// After Add, Count equals the new colour's 1-based index.
			return colors.Count;
		}

		private string generateColorTable()
		{
			Color tmpColor;
			string tmpColors = @"{\colortbl;";
			for (int i=0; i < colors.Count; i++)
			{
				tmpColor = (Color)colors[i];
				// The ";" after \colortbl leaves an empty first entry, which is colour 0
				// (automatic). This is what makes the +1 offset in storeColors line up. For
				// example, one red colour gives {\colortbl;\red255\green0\blue0;}.
				tmpColors = tmpColors + @"\red" + tmpColor.Red
					+ @"\green" + tmpColor.Green
					+ @"\blue" + tmpColor.Blue + @";";
			}
			return tmpColors + @"}";
		}

		/// <summary>
		/// Builds the page size and margins, all in twips.
		/// </summary>
		private string generatePageSetup()
		{
			string tmpHdr = @"";
			// In landscape the stored width and height swap places. For example, 11907 x 16840 is
			// written as \paperw16840\paperh11907.
			tmpHdr = tmpHdr + @"\paperw" + (landscape ? paperHeight : paperWidth);
			tmpHdr = tmpHdr + @"\paperh" + (landscape ? paperWidth : paperHeight);
			tmpHdr = tmpHdr + @"\margl" + leftMargin;
			tmpHdr = tmpHdr + @"\margr" + rightMargin;
			tmpHdr = tmpHdr + @"\margt" + topMargin;
			tmpHdr = tmpHdr + @"\margb" + bottomMargin;
			return tmpHdr + @"";
		}

		/// <summary>
		/// Builds a complete header ("sn") or footer group into hdr or ftr. Any other pSt value is
		/// treated as the footer. A null pAlign gives left alignment, and a null pFont gives
		/// "arial".
		/// </summary>
		private void openStyle(string pSt, string pTxt, string pAlign, string pFont, int pSize)
		{
			string tmpStyle = @"{" + (pSt == "sn" ? @"\s0" : @"\sbasedon10") + @"\widctlpar";
			if (pAlign==null)
			{
				tmpStyle = tmpStyle + @"\q0";
			} else {
				switch(pAlign.ToLower())
				{
					case "left": tmpStyle = tmpStyle + @"\q0";
						break;
					case "right": tmpStyle = tmpStyle + @"\q2";
						break;
					case "center": tmpStyle = tmpStyle + @"\q1";
						break;
					default: tmpStyle = tmpStyle + @"\q0";
						break;
				}
			}
			// RTF \fs is measured in half-points, so a size of 10 is written as \fs20. The font is
			// registered here, so it appears in the font table even if nothing else uses it.
			tmpStyle = tmpStyle + @"\f" + storeFonts(pFont==null ? "arial" : pFont) + @"\fs" + (pSize * 2);
			// \s matches newlines and tabs too. That means they have already become \~ before the
			// \n and \x09 replacements run.
			string tmpTxt = Regex.Replace(pTxt, @"\s", @"\~");
			tmpTxt = Regex.Replace(tmpTxt, @"\n", @"");
			tmpTxt = Regex.Replace(tmpTxt, @"\x09", @"\tab");
			tmpStyle = tmpStyle + @" " + tmpTxt + @"}";
			tmpStyle = Regex.Replace(tmpStyle, @"\[\!\#\]", @" ");
			tmpStyle = Regex.Replace(tmpStyle, @"\<\!\#\>", @"");
			if (pSt==@"sn")
			{
				hdr = tmpStyle + @"";
			} else {
				ftr = tmpStyle + @"";
			}
		}

		/// <summary>
		/// Writes one \list per SetListOn call, each with the nine levels RTF needs. The list ids
		/// and \lsN numbers run from 1 to listCount and match the \ls value that OpenItem writes.
		/// </summary>
		private string generateListTable()
		{
			int[] tmpDef;
			string tmpStyle = @"{\*\listtable";

			// define each list with its nine levels
			for (int i=1; i <= listCount; i++)
			{
				tmpStyle = tmpStyle + @"{\list\listtemplateid" + i.ToString() + @"\listhybrid";
				for (int lvl=0; lvl < 9; lvl++)
				{
					// Each entry in listDefs is {type, startAt}. The types are 1 number, 2 alpha,
					// 3 bullet and 4 alphabet, as set in SetListOn.
					tmpDef = (int[])listDefs[i - 1];
					switch(tmpDef[0])
					{
						case 1:
							if (lvl == 0)
							{
								// Only the first level uses the start value the caller asked for.
								// Deeper levels always start at 1.
								tmpStyle = tmpStyle + @"{\listlevel\levelstartat" + tmpDef[1].ToString() + @"\levelnfc0\leveljc0\levelfollow0{\leveltext\'";
							} else {
								tmpStyle = tmpStyle + @"{\listlevel\levelstartat1\levelnfc0\leveljc0\levelfollow0{\leveltext\'";
							}
							// This is the length byte of \leveltext, written as two hex digits.
							// Level index 2 gives (2+1)*2 = 6, which is "06".
							tmpStyle = tmpStyle + asciiToHex((lvl + 1) * 2);
							for (int j=0; j <= lvl; j++)
							{
								tmpStyle = tmpStyle + @"\'" + asciiToHex(j) + @".";
							}
							tmpStyle = tmpStyle + @";}{\levelnumbers";
							for (int j=0; j <= lvl; j++)
							{
								// These are the offsets inside leveltext where the level numbers
								// sit: 1, 3, 5 and so on. For lvl 1 this writes \'01\'03.
								tmpStyle = tmpStyle + @"\'" + asciiToHex(j * 2 + 1);
							}
							tmpStyle = tmpStyle + @";}";
							break;
						case 2:
							if (lvl == 0)
							{
								tmpStyle = tmpStyle + @"{\listlevel\levelstartat" + tmpDef[1].ToString() + @"\leveljc0\levelfollow0";
							} else {
								// Deeper levels cycle their numbering format with lvl % 3, so
								// levels 3 and 6 share a format, as do levels 1, 4 and 7.
								switch(lvl % 3)
								{
									case 0: tmpStyle = tmpStyle + @"{\listlevel\levelstartat1\levelnfc0\leveljc0\levelfollow0";
										break;
									case 1: tmpStyle = tmpStyle + @"{\listlevel\levelstartat1\levelnfc4\leveljc0\levelfollow0";
										break;
									case 2: tmpStyle = tmpStyle + @"{\listlevel\levelstartat1\levelnfc2\leveljc0\levelfollow0";
										break;
								}
							}
							tmpStyle = tmpStyle + @"{\leveltext\'02\'" + formatNumber(lvl, 2) + @".;}{\levelnumbers\'01;}";
							break;
						case 3:
							if (lvl == 0)
							{
								tmpStyle = tmpStyle + @"{\listlevel\levelnfc23\levelstartat" + tmpDef[1].ToString() + @"\leveljc0\levelfollow0";
							} else {
								tmpStyle = tmpStyle + @"{\listlevel\levelnfc23\levelstartat1\leveljc0\levelfollow0";
							}
							switch(lvl % 4)
							{
								case 0: tmpStyle = tmpStyle + @"{\leveltext\'01\u8226 ?;}";
									break;
								case 1: tmpStyle = tmpStyle + @"{\leveltext\'01o;}";
									break;
								case 2: tmpStyle = tmpStyle + @"{\leveltext\'01\u9642 ?;}";
									break;
								case 3: tmpStyle = tmpStyle + @"{\leveltext\'01-;}";
									break;
							}
							tmpStyle = tmpStyle + @"{\levelnumbers;}";
							break;
						case 4:
							if (lvl == 0)
							{
								tmpStyle = tmpStyle + @"{\listlevel\levelstartat" + tmpDef[1].ToString() + @"\levelnfc4\leveljc0\levelfollow0{\leveltext\'02\'" + formatNumber(lvl, 2) + @".;}{\levelnumbers\'01;}";
							} else {
								switch(lvl % 3)
								{
									case 0: tmpStyle = tmpStyle + @"{\listlevel\levelstartat1\levelnfc4\leveljc0\levelfollow0{\leveltext\'02\'" + formatNumber(lvl, 2) + @".;}{\levelnumbers\'01;}";
										break;
									case 1: tmpStyle = tmpStyle + @"{\listlevel\levelstartat1\levelnfc3\leveljc0\levelfollow0{\leveltext\'02\'" + formatNumber(lvl, 2) + @".;}{\levelnumbers\'01;}";
										break;
									case 2: tmpStyle = tmpStyle + @"{\listlevel\levelstartat1\levelnfc2\leveljc0\levelfollow0{\leveltext\'02\'" + formatNumber(lvl, 2) + @".;}{\levelnumbers\'01;}";
										break;
								}
							}
							break;
					}
					// The hanging indent is -360 twips. The left indent comes from listPos, so
					// there must be at least nine entries, one for each level 0 to 8.
					tmpStyle = tmpStyle + @"\fi-360\li" + listPos[lvl].ToString() + @"\lin" + listPos[lvl].ToString() + @"}";
				}
				tmpStyle = tmpStyle + @"\listid" + i.ToString() + @"}";
			}
			tmpStyle = tmpStyle + @"}";

			//define each listoverridecount as being a listid
			tmpStyle = tmpStyle + @"{\listoverridetable";
			for (int i=1; i <= listCount; i++)
			{
				// Each override maps \lsN to \listidN one-to-one and has no level overrides.
				tmpStyle = tmpStyle + @"{\listoverride\listid" + i.ToString() + @"\listoverridecount0\ls" + i.ToString() + @"}";
			}

			return tmpStyle + @"}";
		}

		/// <summary>
		/// Left-pads with zeros to pPad characters and never truncates. formatNumber(3, 2) gives
		/// "03", and formatNumber(123, 2) gives "123".
		/// </summary>
		private string formatNumber(int pNum, int pPad)
		{
			string tmpStr = pNum.ToString();
			while (tmpStr.Length < pPad) {tmpStr = @"0" + tmpStr;}
			return tmpStr;
		}

		/// <summary>
		/// Returns two lower-case hex digits, or more for values above 255. asciiToHex(10) gives
		/// "0a".
		/// </summary>
		private string asciiToHex(int pChar)
		{
			StringBuilder strOut = new StringBuilder();
			strOut.AppendFormat("{0:x2}", pChar);
			return strOut.ToString(); 
		}

		/// <summary>
		/// Before the style changes, the pending text is flushed as its own group with the old
		/// properties. This stops the new property from applying to text already added. The text
		/// goes to the first open target, checked in this order: table cell, header, footer, then
		/// body.
		/// </summary>
		private void appendText(string pProp, string pPattern, bool pOn)
		{
			if (spanText != @"")
			{
				if (tblOpen)
				{
					cellContents = cellContents + @"{" + spanProps + spanText + @"}";
				} else if (hdrOpen) {
					hdr = hdr + @"{" + spanProps + spanText + @"}";
				} else if (ftrOpen) {
					ftr = ftr + @"{" + spanProps + spanText + @"}";
				} else {
					body = body + @"{" + spanProps + spanText + @"}";
				}
				spanText = @"";
			}
			// pPattern is used as a regular expression and matched without regard to case. Its
			// matches are removed from spanProps before pProp is added again when pOn is true.
			spanProps = Regex.Replace(spanProps, pPattern, @"", RegexOptions.IgnoreCase);
			if (pOn)
			{
				spanProps = spanProps + pProp + @" ";
			}
		}

		/// <summary>
		/// Flushes the pending span and then adds the paragraph-level control word pTxt. Inside a
		/// table cell or a list item, no backslash is added in front of pTxt. The order of the
		/// checks decides which buffer gets the text.
		/// </summary>
		private void closeParagraph(string pTxt)
		{
			if (tblOpen)
			{
				cellContents = cellContents + (spanText == @"" ? pTxt : @"{" + spanProps + spanText + @"}" + pTxt);
			} else if (hdrOpen) {
				hdr = hdr + (spanText == @"" ? @"\" + pTxt : @"{" + spanProps + spanText + @"}\" + pTxt);
			} else if (ftrOpen) {
				ftr = ftr + (spanText == @"" ? @"\" + pTxt : @"{" + spanProps + spanText + @"}\" + pTxt);
			} else if (itemOpen) {
				body = body + (spanText == @"" ? pTxt : @"{" + spanProps + spanText + @"}" + pTxt);
			} else {
				body = body + (spanText == @"" ? @"\" + pTxt : @"{" + spanProps + spanText + @"}\" + pTxt);
			}
			spanText = @"";
		}

		/// <summary>
		/// Reads the stream to the end into a byte array of exactly the right size. A buffer size
		/// below 1 falls back to 32768.
		/// </summary>
		private byte[] readAll(Stream pStr, int pBufsize)
		{
			if (pBufsize<1) {pBufsize=32768;}
			byte[] ar = new byte[pBufsize];
			int pos = 0, b;

			while ((b = pStr.Read(ar, pos, (ar.Length-pos))) > 0)
			{
				pos = pos + b;
				// When the buffer is full, one probe byte is read to tell whether the stream has
				// ended. At the end, the full buffer is returned as it is, without copying.
				// Otherwise the buffer doubles and the probe byte is kept.
				if (pos == ar.Length)
				{
					int c = pStr.ReadByte();
					if (c == -1) {return ar;}
					byte[] ar2 = new byte[ar.Length*2];
					Array.Copy(ar, ar2, ar.Length);
					ar2[pos] = (byte)c;
					ar = ar2;
					pos++;
				}
			}

			// resize the array to the correct size all bytes read
			byte[] ar3 = new byte[pos];
			Array.Copy(ar, ar3, pos);
			return ar3;
		}

		/// <summary>
		/// Checks only the leading signature bytes: 8 for PNG and 3 for JPEG. Data shorter than the
		/// signature, or of any other type, returns false.
		/// </summary>
		private bool isValidImage(byte[] pBlob, string pType)
		{
			string imgHex;
			StringBuilder tmpHex = new StringBuilder();
			switch(pType.ToLower())
			{
				case "pngblip":
					if (pBlob.Length < 8) {return false;}
					for (int i=0; i < 8; i++)
					{
						tmpHex.AppendFormat("{0:x2}", pBlob[i]);
					}
					imgHex = "89504e470d0a1a0a";
					break;
				case "jpegblip":
					if (pBlob.Length < 3) {return false;}
					for (int i=0; i < 3; i++)
					{
						tmpHex.AppendFormat("{0:x2}", pBlob[i]);
					}
					imgHex = "ffd8ff";
					break;
				default:
					return false;
			}

			return (tmpHex.ToString() == imgHex);
		}

		private string randomCode(string pVal)
		{
			StringBuilder tmpStr = new StringBuilder();
			char[] pValAr = pVal.ToCharArray();
			int tmpChar; 
			for (int i=0; i < pValAr.Length; i++)
			{
				tmpChar = (int)pValAr[i];
				if (tmpChar <= 127)
				{
					if (tmpChar > 64 && tmpChar < 123)
					{
						tmpStr.Append((char)(tmpChar>96 ? randAr[arIdx++]+32 : randAr[arIdx++]));
						if (arIdx >= randAr.Length) {arIdx = 0;}
					} else {
						tmpStr.Append(pValAr[i]);
					}
				} else {
					tmpStr.AppendFormat("\\u{0}?", tmpChar);
				}
			}
			return tmpStr.ToString();
		}

		/// <summary>
		/// Returns the cell border control words for one side, or "" if the style or the side is
		/// not known. Style and side are matched without regard to case.
		/// </summary>
		private string borderString(string pSide, string pStyle, int pWidth)
		{
			string tmpBrd;
			string tmpStr;
			switch(pStyle.ToLower())
			{
				case "single": tmpBrd = @"\brdrs";
					break;
				case "double": tmpBrd = @"\brdrdb";
					break;
				case "thick": tmpBrd = @"\brdrth";
					break;
				case "shadow": tmpBrd = @"\brdrsh";
					break;
				case "dotted": tmpBrd = @"\brdrdot";
					break;
				case "dashed": tmpBrd = @"\brdrdash";
					break;
				case "hairline": tmpBrd = @"\brdrhair";
					break;
				default: tmpBrd = @"";
					break;
			}

			if (tmpBrd != @"")
			{
				switch(pSide.ToLower())
				{
					case "left": tmpStr = @"\clbrdrl" + tmpBrd;
						break;
					case "right": tmpStr = @"\clbrdrr" + tmpBrd;
						break;
					case "top": tmpStr = @"\clbrdrt" + tmpBrd;
						break;
					case "bottom": tmpStr = @"\clbrdrb" + tmpBrd;
						break;
					default: tmpStr = @"";
						break;
				}
				// A "0" is appended after the width, so the value is multiplied by ten. A width of
				// 2 is written as \brdrw20, and a width of 0 as \brdrw00.
				tmpStr = tmpStr + @"\brdrw" + pWidth.ToString() + @"0";
			} else {
				tmpStr = @"";
			}
			return tmpStr;
		}
		# endregion

		# region public methods

		#region settings

		// Settings Functions
		/// <summary>
		/// Returns application version information.
		/// </summary>
		/// <returns>A string containing version info.</returns>
		public string About()
		{
			return @"MyLittleWriter " + version + @" (" + release + @") by Lorlavia Software Ltd <alsabex@lorlavia.co.uk>";
		}

		// Text Functions
		/// <summary>
		/// Set the current status of various font characteristics for styling text.
		/// </summary>
		/// <param name="pProp">The characteristic be set on the current properties. Options: bold, italic, underline, strike, allcaps, smallcaps (each also with " off").</param>
		/// <param name="pOn">Sets the value of this characteristic to its value.</param>
		/// <returns>A negative error number on failure.</returns>
		public int SetFontProp(string pProp, bool pOn)
		{
			// The lookup table is built once and then shared through StaticTables.FontPropLookup. Keys
			// must be lower case, because the lookup lower-cases pProp.
			if (StaticTables.FontPropLookup == null)
			{
				Hashtable fontpropLookup = new Hashtable(26, 0.5f); 
				fontpropLookup.Add("bold", 0);  
				fontpropLookup.Add("bold off", 1);  
				fontpropLookup.Add("italic", 2);  
				fontpropLookup.Add("italic off", 3);  
				fontpropLookup.Add("underline", 4);  
				fontpropLookup.Add("underline off", 5);  
				fontpropLookup.Add("strike", 6);  
				fontpropLookup.Add("strike off", 7);  
				fontpropLookup.Add("allcaps", 8);  
				fontpropLookup.Add("allcaps off", 9);  
				fontpropLookup.Add("smallcaps", 10);  
				fontpropLookup.Add("smallcaps off", 11);  
				StaticTables.FontPropLookup = fontpropLookup;
			}
			
			string tmpProp;
			string tmpVal;
			object tmpIdx = StaticTables.FontPropLookup[pProp.ToLower()];
			
			// A property that is not known, or a key missing from the table, sets error -11, and
			// no text is flushed.
			switch(tmpIdx == null ? -1 : (int)tmpIdx)
			{
				case 0:  tmpProp = @"\b"; tmpVal = @"1";
					break;
				case 1:  tmpProp = @"\b"; tmpVal = @"0";
					break;
				case 2:  tmpProp = @"\i"; tmpVal = @"1";
					break;
				case 3:  tmpProp = @"\i"; tmpVal = @"0";
					break;
				case 4:  tmpProp = @"\ul"; tmpVal = @"1";
					break;
				case 5:  tmpProp = @"\ul"; tmpVal = @"0";
					break;
				case 6:  tmpProp = @"\strike"; tmpVal = @"1";
					break;
				case 7:  tmpProp = @"\strike"; tmpVal = @"0";
					break;
				case 8:  tmpProp = @"\caps"; tmpVal = @"1";
					break;
				case 9:  tmpProp = @"\caps"; tmpVal = @"0";
					break;
				case 10:  tmpProp = @"\scaps"; tmpVal = @"1";
					break;
				case 11:  tmpProp = @"\scaps"; tmpVal = @"0";
					break;
				default:
					e.Number = -11;
					return e.Number;
			}
			// tmpVal "0" is the " off" name; the pattern removes the property's earlier setting.
			appendText(tmpProp, Regex.Escape(tmpProp) + @" ", pOn && tmpVal == @"1");
			return 1;
		}

		/// <summary>
		/// Set the current status of various font characteristics for styling text.
		/// </summary>
		/// <param name="pProp">The characteristic be set on the current properties. Options: fontsize.</param>
		/// <param name="pSize">The font size.</param>
		/// <returns>A negative error number on failure.</returns>
		public int SetFontProp(string pProp, int pSize)
		{
			string tmpProp;
			string tmpPattern;
			
			switch(pProp.ToLower())
			{
				// The size is doubled into half-points for \fs. For example, 12 gives \fs24.
				case "fontsize": tmpProp = @"\fs" + (pSize * 2); tmpPattern = @"\\fs\d+ ";
					break;
				default:
					e.Number = -11;
					return e.Number;
			}
			appendText(tmpProp, tmpPattern, true);
			return 1;
		}

		/// <summary>
		/// Set the current status of various font characteristics for styling text.
		/// </summary>
		/// <param name="pProp">The characteristic be set on the current properties. Options: font, fontname.</param>
		/// <param name="pValue">The string to set the characteristic to.</param>
		/// <returns>A negative error number on failure.</returns>
		public int SetFontProp(string pProp, string pValue)
		{
			string tmpProp;
			string tmpPattern;
			
			switch(pProp.ToLower())
			{
				case "font": 
				case "fontname": 
					tmpProp = @"\f" + storeFonts(pValue); tmpPattern = @"\\f\d+ "; 
					break;
				default:
					e.Number = -11;
					return e.Number;
			}
			appendText(tmpProp, tmpPattern, true);
			return 1;
		}

		/// <summary>
		/// Set the current status of various font characteristics for styling text.
		/// </summary>
		/// <param name="pProp">The characteristic be set on the current properties. Options: color, fontcolor, highlight.</param>
		/// <param name="pColor">The color to set the characteristic to.</param>
		/// <returns>A negative error number on failure.</returns>
		public int SetFontProp(string pProp, Color pColor)
		{
			string tmpProp;
			string tmpPattern;
			
			switch(pProp.ToLower())
			{
				case "color": 
				case "fontcolor": 
					// Colour indices come from storeColors, so they start at 1, and \cf0 stays the
					// automatic colour.
					tmpProp = @"\cf" + storeColors(pColor); tmpPattern = @"\\cf\d+ "; 
					break;
				case "highlight": 
					tmpProp = @"\highlight" + storeColors(pColor); tmpPattern = @"\\highlight\d+ "; 
					break;
				default:
					e.Number = -11;
					return e.Number;
			}
			appendText(tmpProp, tmpPattern, true);
			return 1;
		}

		/// <summary>
		/// Resets the font characteristic to default.
		/// </summary>
		public void ResetFontProp()
		{
			closeSpan();
		}

		/// <summary>
		/// Flushes the pending span into the current target and clears every active property. Text
		/// added afterwards starts with default styling.
		/// </summary>
		private void closeSpan()
		{
			if (spanText != @"")
			{
				if (tblOpen)
				{
					cellContents = cellContents + @"{" + spanProps + spanText + @"}";
				} else if (hdrOpen) {
					hdr = hdr + @"{" + spanProps + spanText + @"}";
				} else if (ftrOpen) {
					ftr = ftr + @"{" + spanProps + spanText + @"}";
				} else {
					body = body + @"{" + spanProps + spanText + @"}";
				}
				spanText = @"";
			}
			spanProps = @"";
		}

		/// <summary>
		/// This function sets the text alignment.
		/// </summary>
		/// <param name="pAlignment">A string containing the required alignment. Options: left, center, right, justify</param>
		/// <returns>A negative error number on failure.</returns>
		public int SetAlignment(string pAlignment)
		{
			string parID;
			switch(pAlignment.ToLower())
			{
				case "left": parID = @"q0"; // left alignment
					break;
				case "center": parID = @"q1"; // center alignment
					break;
				case "right": parID = @"q2"; // right alignment
					break;
				case "justify": parID = @"q3"; // justified alignment
					break;
				default:
					e.Number = -12;
					return e.Number;
			}
			closeParagraph(parID);
			return 1;
		}

		/// <summary>
		/// This function implements the <i>\sl</i> control word - this sets the line spacing to <i>pSpace</i> twip
		/// as a minimum.
		/// </summary>
		/// <param name="pSpace">The line spacing (in twip).</param>
		public void SetLineSpacing(int pSpace)
		{
			SetLineSpacing(pSpace, false);
		}

		/// <summary>
		/// This function implements the <i>\sl</i> control word - this sets the line spacing to <i>pSpace</i> twip.
		/// </summary>
		/// <param name="pSpace">The line spacing (in twip).</param>
		/// <param name="pExactly">If <i>true</i> then the line spacing is exactly <i>pSpace</i> twip. If <i>false</i> then line spacing is minimum (i.e. increases with content).</param>
		public void SetLineSpacing(int pSpace, bool pExactly)
		{
			// A negative \sl value means "exactly". For example, SetLineSpacing(240, true) writes
			// \sl-240, and with false it writes \sl240.
			string spacing = @"sl" + (pExactly ? @"-" : @"") + pSpace.ToString();
			closeParagraph(spacing);
		}
		
		/// <summary>
		/// Add text to the rtf file. You may use this multiple times in a session as it automatically appends the text.
		/// </summary>
		/// <param name="pTxt">A string containing the text.</param>
		public void AddText(string pTxt)
		{
			// Every whitespace character becomes a non-breaking space (\~), and a tab has already
			// been turned into \~ before the \x09 replacement runs.
			string tmpTxt = Regex.Replace(pTxt, @"\s", @"\~");
			tmpTxt = Regex.Replace(tmpTxt, @"\n", @"");
			tmpTxt = Regex.Replace(tmpTxt, @"\x09", @"\tab");
			spanText = spanText + randomCode(tmpTxt);
		}

		/// <summary>
		/// Add HTML text to the file. This is used for a small number of common tags for the current version.
		/// </summary>
		/// <param name="pHtml">A string containing your HTML.</param>
		public void AddHtml(string pHtml)
		{
			if (StaticTables.TagLookup == null)
			{
				Hashtable tagLookup = new Hashtable(88, 0.5f); 
				tagLookup.Add("<b>", 0);  
				tagLookup.Add("</b>", 1);  
				tagLookup.Add("<strong>", 2);  
				tagLookup.Add("</strong>", 3);  
				tagLookup.Add("<i>", 4);  
				tagLookup.Add("</i>", 5);  
				tagLookup.Add("<em>", 6);  
				tagLookup.Add("</em>", 7);  
				tagLookup.Add("<u>", 8);  
				tagLookup.Add("</u>", 9);  
				tagLookup.Add("<ins>", 10);  
				tagLookup.Add("</ins>", 11);  
				tagLookup.Add("<strike>", 12);  
				tagLookup.Add("</strike>", 13);  
				tagLookup.Add("<del>", 14);  
				tagLookup.Add("</del>", 15);  
				tagLookup.Add("<s>", 16);  
				tagLookup.Add("</s>", 17);  
				tagLookup.Add("<caps>", 18);  
				tagLookup.Add("</caps>", 19);  
				tagLookup.Add("<allcaps>", 20);  
				tagLookup.Add("</allcaps>", 21);  
				tagLookup.Add("<smallcaps>", 22);  
				tagLookup.Add("</smallcaps>", 23);  
				tagLookup.Add("<font color=black>", 24);  
				tagLookup.Add("</font>", 25);  
				tagLookup.Add("<font color=green>", 26);  
				tagLookup.Add("</font green>", 27);  
				tagLookup.Add("<font color=blue>", 28);  
				tagLookup.Add("</font blue>", 29);  
				tagLookup.Add("<font color=red>", 30);  
				tagLookup.Add("</font red>", 31);  
				tagLookup.Add("<left>", 32);  
				tagLookup.Add("<center>", 33);  
				tagLookup.Add("<right>", 34);  
				tagLookup.Add("<justify>", 35);  
				tagLookup.Add("<newpage>", 36);  
				tagLookup.Add("<ul>", 37);  
				tagLookup.Add("</ul>", 38);  
				tagLookup.Add("<ol>", 39);  
				tagLookup.Add("</ol>", 40);  
				tagLookup.Add("<li>", 41);  
				tagLookup.Add("</li>", 42);  
				
				StaticTables.TagLookup = tagLookup;
			}
			
			// Tabs, newlines and runs of two or more whitespace characters are removed entirely,
			// not collapsed to one space.
			string tmpHTML = Regex.Replace(pHtml, @"(\t|\n|\s\s+)", "");
			// Each of these tags and entities is replaced by the matching CustomVar string. An
			// empty CustomVar removes the tag, because the properties default to "".
			tmpHTML = Regex.Replace(tmpHTML, @"<br>", customVar1, RegexOptions.IgnoreCase);
			tmpHTML = Regex.Replace(tmpHTML, @"<br />", customVar2, RegexOptions.IgnoreCase);
			tmpHTML = Regex.Replace(tmpHTML, @"<br/>", customVar3, RegexOptions.IgnoreCase);
			tmpHTML = Regex.Replace(tmpHTML, @"&nbsp;", customVar4, RegexOptions.IgnoreCase);
			tmpHTML = Regex.Replace(tmpHTML, @"&gt;", customVar5, RegexOptions.IgnoreCase);
			tmpHTML = Regex.Replace(tmpHTML, @"&lt;", customVar6, RegexOptions.IgnoreCase);
			tmpHTML = Regex.Replace(tmpHTML, @"&copy;", customVar7, RegexOptions.IgnoreCase);
			tmpHTML = Regex.Replace(tmpHTML, @"&reg;", customVar8, RegexOptions.IgnoreCase);
			tmpHTML = Regex.Replace(tmpHTML, @"&amp;", customVar9, RegexOptions.IgnoreCase);
			tmpHTML = Regex.Replace(tmpHTML, @"&quot;", customVar10, RegexOptions.IgnoreCase);
			string tmpTags = @"(b|/b|strong|/strong|i|/i|em|/em|u|/u|ins|/ins|strike|/strike|del|/del|s|/s|caps|/caps|allcaps|/allcaps|smallcaps|/smallcaps|font color=black|/font|font color=green|/font green|font color=blue|/font blue|font color=red|/font red|left|center|right|justify|newpage|ul|/ul|ol|/ol|li|/li)";
			// Each match is one known tag and the text after it, up to the next known tag or the end.
			Regex htmlManager = new Regex(@"(<" + tmpTags + @">)(.*?)(?=<" + tmpTags + @">|$)", RegexOptions.IgnoreCase);
			MatchCollection tmpHTMLC = htmlManager.Matches(tmpHTML);
			string tmpS;
			if (tmpHTMLC.Count > 0 && tmpHTMLC[0].Groups[0].Index > 0)
			{
				tmpS = tmpHTML.Substring(0, tmpHTMLC[0].Groups[0].Index);
				AddText(tmpS);
			} else if (tmpHTMLC.Count == 0) {
				AddText(tmpHTML);
			}
			for (int i=0; i < tmpHTMLC.Count; i++)
			{
				tmpS = tmpHTMLC[i].Groups[0].Value;
				int a = tmpHTMLC[i].Groups[1].Length;
				int l = tmpHTMLC[i].Groups[0].Length - tmpHTMLC[i].Groups[1].Length;
				tmpS = tmpS.Substring(a, l);
				string tmpTag = tmpHTMLC[i].Groups[1].Value;
				object tmpIdx = StaticTables.TagLookup[tmpTag.ToLower()];
				switch(tmpIdx == null ? -1 : (int)tmpIdx)
				{
					case 0: 
						SetFontProp("bold", true);
						break;
					case 1: 
						SetFontProp("bold", false);
						break;
					case 2: 
						SetFontProp("bold", true);
						break;
					case 3: 
						SetFontProp("bold", false);
						break;
					case 4: 
						SetFontProp("italic", true);
						break;
					case 5: 
						SetFontProp("italic", false);
						break;
					case 6: 
						SetFontProp("italic", true);
						break;
					case 7: 
						SetFontProp("italic", false);
						break;
					case 8: 
						SetFontProp("underline", true);
						break;
					case 9: 
						SetFontProp("underline", false);
						break;
					case 10: 
						SetFontProp("underline", true);
						break;
					case 11: 
						SetFontProp("underline", false);
						break;
					case 12: 
						SetFontProp("strike", true);
						break;
					case 13: 
						SetFontProp("strike", false);
						break;
					case 14: 
						SetFontProp("strike", true);
						break;
					case 15: 
						SetFontProp("strike", false);
						break;
					case 16: 
						SetFontProp("strike", true);
						break;
					case 17: 
						SetFontProp("strike", false);
						break;
					case 18: 
						SetFontProp("allcaps", true);
						break;
					case 19: 
						SetFontProp("allcaps", false);
						break;
					case 20: 
						SetFontProp("allcaps", true);
						break;
					case 21: 
						SetFontProp("allcaps", false);
						break;
					case 22: 
						SetFontProp("smallcaps", true);
						break;
					case 23: 
						SetFontProp("smallcaps", false);
						break;
					case 24: 
						SetFontProp("color", new Color(0, 0, 0));
						break;
					case 25: 
						SetFontProp("color", new Color(0, 0, 0));
						break;
					case 26: 
						SetFontProp("color", new Color(0, 128, 0));
						break;
					case 27: 
						SetFontProp("color", new Color(0, 0, 0));
						break;
					case 28: 
						SetFontProp("color", new Color(0, 0, 255));
						break;
					case 29: 
						SetFontProp("color", new Color(0, 0, 0));
						break;
					case 30: 
						SetFontProp("color", new Color(255, 0, 0));
						break;
					case 31: 
						SetFontProp("color", new Color(0, 0, 0));
						break;
					case 32: 
						SetAlignment("left");
						break;
					case 33: 
						SetAlignment("center");
						break;
					case 34: 
						SetAlignment("right");
						break;
					case 35: 
						SetAlignment("justify");
						break;
					case 36: 
						NewPage();
						break;
					case 37: 
						SetListOn("bullet");
						break;
					case 38: 
						SetListOff();
						break;
					case 39: 
						SetListOn("number");
						break;
					case 40: 
						SetListOff();
						break;
					case 41: 
						OpenItem();
						break;
					case 42: 
						CloseItem();
						break;
					default:
						break;
				}	
				AddText(tmpS);
			}
		}

		/// <summary>
		/// Add a valid HTML document as a file input.
		/// </summary>
		/// <param name="pFileName">The name of the input file to open (with path information)</param>
		/// <returns>A negative error number on failure.</returns>
		public int AddHtmlFile(string pFileName)
		{
			// A missing file returns -20 and adds nothing. The file is read with the default
			// encoding of File.OpenText.
			if (File.Exists(pFileName))
			{
				StreamReader s = File.OpenText(pFileName);
				string tmpHtml = s.ReadToEnd();
				s.Close();
				AddHtml(tmpHtml);
			} else {
				e.Number = -20;
				return e.Number;
			}
			return 1;
		}


		/// <summary>
		/// Inserts a field into the document without a default text value.
		/// </summary>
		/// <param name="pName">The field name.</param>
		public void InsertField(string pName)
		{
			InsertField(pName, null);
		}
		
		/// <summary>
		/// Inserts a field into the document.
		/// </summary>
		/// <param name="pName">The field name.</param>
		/// <param name="pDefault">The default text.</param>
		public void InsertField(string pName, string pDefault)
		{
			// Whitespace in the field instruction becomes \~. The default text goes through the
			// same conversion as AddText, and a null default gives an empty result group.
			spanText = spanText + @"{\field{\*\fldinst " + spanProps + Regex.Replace(pName, @"\s", @"\~") + @"}{" 
				+ spanProps + (pDefault==null ? @"" : randomCode(pDefault)) + @"}}";
		}

		/// <summary>
		/// Inserts an image from a file.
		/// </summary>
		/// <param name="pFileName">The name of the image file (with path information).</param>
		/// <param name="pFileType">The image type. Options: jpeg, jpg, png.</param>
		/// <returns>A negative error number on failure.</returns>
		public int InsertImage(string pFileName, string pFileType)
		{
			return InsertImage(pFileName, pFileType, 100);
		}

		/// <summary>
		/// Inserts an image from a file.
		/// </summary>
		/// <param name="pFileName">The name of the image file (with path information).</param>
		/// <param name="pFileType">The image type. Options: jpeg, jpg, png.</param>
		/// <param name="pSize">The width and height of the image.</param>
		/// <returns>A negative error number on failure.</returns>
		public int InsertImage(string pFileName, string pFileType, int pSize)
		{
			return InsertImage(pFileName, pFileType, pSize, pSize);
		}

		/// <summary>
		/// Inserts an image from a file.
		/// </summary>
		/// <param name="pFileName">The name of the image file (with path information).</param>
		/// <param name="pFileType">The image type. Options: jpeg, jpg, png.</param>
		/// <param name="pWidth">The width of the image.</param>
		/// <param name="pHeight">The height of the image.</param>
		/// <returns>A negative error number on failure.</returns>
		public int InsertImage(string pFileName, string pFileType, int pWidth, int pHeight)
		{
			return insertImage(pFileName, pFileType, pWidth, pHeight);
		}

		/// <summary>
		/// The file type is checked before the file is touched, so a bad type returns -17 even when
		/// the path does not exist. A missing file returns -19. Bytes whose signature does not
		/// match the type return -18.
		/// </summary>
		private int insertImage(string fileName, string fileType, int width, int height)
		{
			string fType;
			switch(fileType.ToLower())
			{
				case "jpeg": fType = @"jpegblip"; 
					break;
				case "jpg": fType = @"jpegblip";
					break;
				case "png": fType = @"pngblip";
					break;
				default: 
					e.Number = -17;
					return e.Number;
			}
			if (File.Exists(fileName))
			{
				Stream f = File.OpenRead(fileName);
				byte[] b = readAll(f, -1);
				f.Close();
				if (isValidImage(b, fType))
				{
					StringBuilder strOut = new StringBuilder();

					// Image data is embedded as hex, two characters per byte, so the RTF grows to
					// about twice the size of the image.
					for (int i=0; i < b.Length; i++)
					{
						strOut.AppendFormat("{0:x2}", b[i]);
					}
					// \picw and \pich are written exactly as given, with no scaling.
					spanText = spanText + @"{\pict\" + fType + @"\bliptag1508841543"
					                + @"\picw" + width + @"\pich" + height
					                + @" " + strOut + @"}";
					return 1;
				} else {
					e.Number = -18;
					return e.Number;
				}
			} else {
				e.Number = -19;
				return e.Number;
			}
		}

		/// <summary>
		/// Inserts an image read from a URL.
		/// </summary>
		/// <param name="pURL">The address of the image.</param>
		/// <param name="pFileType">The image type. Options: jpeg, jpg, png.</param>
		/// <returns>A negative error number on failure.</returns>
		public int InsertImageFromUrl(string pURL, string pFileType)
		{
			return InsertImageFromUrl(pURL, pFileType, 100);
		}

		/// <summary>
		/// Inserts an image read from a URL.
		/// </summary>
		/// <param name="pURL">The address of the image.</param>
		/// <param name="pFileType">The image type. Options: jpeg, jpg, png.</param>
		/// <param name="pSize">The width and height of the image.</param>
		/// <returns>A negative error number on failure.</returns>
		public int InsertImageFromUrl(string pURL, string pFileType, int pSize)
		{
			return InsertImageFromUrl(pURL, pFileType, pSize, pSize);
		}

		/// <summary>
		/// Inserts an image read from a URL.
		/// </summary>
		/// <param name="pURL">The address of the image.</param>
		/// <param name="pFileType">The image type. Options: jpeg, jpg, png.</param>
		/// <param name="pWidth">The width of the image.</param>
		/// <param name="pHeight">The height of the image.</param>
		/// <returns>A negative error number on failure.</returns>
		public int InsertImageFromUrl(string pURL, string pFileType, int pWidth, int pHeight)
		{
			return insertImageFromUrl(pURL, pFileType, pWidth, pHeight);
		}

		private int insertImageFromUrl(string url, string fileType, int width, int height)
		{
			string fType;
			switch(fileType.ToLower())
			{
				case "jpeg": fType = @"jpegblip"; 
					break;
				case "jpg": fType = @"jpegblip";
					break;
				case "png": fType = @"pngblip";
					break;
				default: 
					e.Number = -25;
					return e.Number;
			}

			// Only WebException is caught (-27), and its message is appended to the error
			// description. A signature mismatch returns -26.
			try
			{
				byte[] b;
				using (System.Net.WebClient wc = new System.Net.WebClient())
				using (Stream f = wc.OpenRead(url))
				{
					b = readAll(f, -1);
					f.Close();
				}
				if (isValidImage(b, fType))
				{
					StringBuilder strOut = new StringBuilder();

					for (int i=0; i < b.Length; i++)
					{
						strOut.AppendFormat("{0:x2}", b[i]);
					}
					spanText = spanText + @"{\pict\" + fType + @"\bliptag1508841543" 
						+ @"\picw" + width + @"\pich" + height
						+ @" " + strOut + @"}";
					return 1;
				} else {
					e.Number = -26;
					return e.Number;
				}
			}
			catch (System.Net.WebException exc)
			{
				e.Number = -27;
				e.Description = e.Description + "\n" + exc.Message + "\n";
				return e.Number;
			}
		}

		/// <summary>
		/// Inserts an image from a byte array.
		/// </summary>
		/// <param name="pBlob">The image data.</param>
		/// <param name="pFileType">The image type. Options: jpeg, jpg, png.</param>
		/// <returns>A negative error number on failure.</returns>
		public int InsertImageFromBlob(byte[] pBlob, string pFileType)
		{
			return InsertImageFromBlob(pBlob, pFileType, 100);
		}

		/// <summary>
		/// Inserts an image from a byte array.
		/// </summary>
		/// <param name="pBlob">The image data.</param>
		/// <param name="pFileType">The image type. Options: jpeg, jpg, png.</param>
		/// <param name="pSize">The width and height of the image.</param>
		/// <returns>A negative error number on failure.</returns>
		public int InsertImageFromBlob(byte[] pBlob, string pFileType, int pSize)
		{
			return InsertImageFromBlob(pBlob, pFileType, pSize, pSize);
		}

		/// <summary>
		/// Inserts an image from a byte array.
		/// </summary>
		/// <param name="pBlob">The image data.</param>
		/// <param name="pFileType">The image type. Options: jpeg, jpg, png.</param>
		/// <param name="pWidth">The width of the image.</param>
		/// <param name="pHeight">The height of the image.</param>
		/// <returns>A negative error number on failure.</returns>
		public int InsertImageFromBlob(byte[] pBlob, string pFileType, int pWidth, int pHeight)
		{
			return insertImageFromBlob(pBlob, pFileType, pWidth, pHeight);
		}

		private int insertImageFromBlob(byte[] pBlob, string fileType, int width, int height)
		{
			string fType;
			switch(fileType.ToLower())
			{
				case "jpeg": fType = @"jpegblip"; 
					break;
				case "jpg": fType = @"jpegblip";
					break;
				case "png": fType = @"pngblip";
					break;
				default: 
					e.Number = -31;
					return e.Number;
			}

			// The blob is checked without being copied, and a blob shorter than the signature
			// returns -32.
			if (isValidImage(pBlob, fType))
			{
				StringBuilder strOut = new StringBuilder();
				for (int i=0; i < pBlob.Length; i++)
				{
					strOut.AppendFormat("{0:x2}", pBlob[i]);
				}
				spanText = spanText + @"{\pict\" + fType + @"\bliptag1508841543"
					+ @"\picw" + width + @"\pich" + height
					+ @" " + strOut + @"}";
				return 1;
			} else {
				e.Number = -32;
				return e.Number;
			}
		}


		/// <summary>
		/// Adds a hyperlink to the body. The other (visible) text of the link is assumed to be the same as that of the url.
		/// </summary>
		/// <param name="pLink">The target of the hyperlink</param>
		public void AddHyperlink(string pLink)
		{
			AddHyperlink(pLink, pLink, false);
		}

		/// <summary>
		/// Adds a hyperlink to the body. The other (visible) text of the link is set to a diiferent value than that of the url or bookmark.
		/// </summary>
		/// <param name="pLink">The target of the hyperlink</param>
		/// <param name="pLabel">The visible text of the link</param>
		public void AddHyperlink(string pLink, string pLabel)
		{
			AddHyperlink(pLink, pLabel, false);
		}

		/// <summary>
		/// Adds a hyperlink to the body. The other (visible) text of the link is set to a diiferent value than that of the url or bookmark, and may be flagged to indicate whether the link is a bookmark or not.
		/// </summary>
		/// <param name="pLink">The target of the hyperlink</param>
		/// <param name="pLabel">The visible text of the link</param>
		/// <param name="pIsBookmark">If true, then the link is assumed to be a bookmark. Otherwise it will be loaded as straight html.</param>
		public void AddHyperlink(string pLink, string pLabel, bool pIsBookmark)
		{
			string tmpType = @"HYPERLINK";
			if (pIsBookmark)
			{
				tmpType = tmpType + @" \l ";
			}
			// The target is written inside double quotes. With pIsBookmark the \l switch makes it
			// a link to a bookmark in the document.
			tmpType = tmpType + @"""" + pLink + @"""";
			InsertField(tmpType, pLabel);
		}

		/// <summary>
		/// Adds a bookmark at the current point.
		/// </summary>
		/// <param name="pLabel">The name of the bookmark.</param>
		public void AddBookmark(string pLabel)
		{
			spanText = spanText + @"{\*\bkmkstart " + pLabel + @"}{\*\bkmkend " + pLabel + @"}";
		}

		/// <summary>
		/// Opens a list.
		/// </summary>
		public void SetListOn()
		{
			SetListOn("number", 1);
		}

		/// <summary>
		/// Opens a list.
		/// </summary>
		/// <param name="pListType">The type of list. Options: bullet, number, alpha, alphabet.</param>
		public void SetListOn(string pListType)
		{
			SetListOn(pListType, 1);
		}

		/// <summary>
		/// Opens a list.
		/// </summary>
		/// <param name="pListType">The type of list. Options: bullet, number, alpha, alphabet.</param>
		/// <param name="pListStartAt">At what value does the List start at.</param>
		public void SetListOn(string pListType, int pListStartAt)
		{
			// A list type that is not known falls back to a numbered list. Every call adds a new
			// list definition, so listCount is also the \ls number of the list opened most
			// recently.
			int[] tmpListDef;
			switch(pListType.ToLower())
			{
				case "number": tmpListDef = new int[2]{1, pListStartAt};
					break;
				case "alpha": tmpListDef = new int[2]{2, pListStartAt};
					break;
				case "bullet": tmpListDef = new int[2]{3, pListStartAt};
					break;
				case "alphabet": tmpListDef = new int[2]{4, pListStartAt};
					break;
				default: tmpListDef = new int[2]{1, pListStartAt};
					break;
			}
			listDefs.Add(tmpListDef);
			// Once set, listProps is never cleared, so the list table is written whenever any list
			// was opened.
			listProps = true;
			listOpen = true;
			listCount++;
		}

		/// <summary>
		/// Closes a currently open List.
		/// </summary>
		public void SetListOff()
		{
			closeList();
		}

		private void closeList()
		{
			if (listOpen)
			{
				listOpen = false;
				spanText = spanText + @"";
			}
		}

		/// <summary>
		/// Adds a new item to the List.
		/// </summary>
		public void OpenItem()
		{
			OpenItem(0);
		}

		/// <summary>
		/// Adds a new item to the List.
		/// </summary>
		/// <param name="pLevel">The indent level of the new item. Level 0 is 720 Twips. Each subsequent level adds 720 twips.</param>
		public void OpenItem(int pLevel)
		{
			OpenItem(pLevel, 0);
		}

		/// <summary>
		/// Adds a new item to the List.
		/// </summary>
		/// <param name="pLevel">The indent level of the new item. Level 0 is 720 Twips. Each subsequent level adds 720 twips.</param>
		/// <param name="pSpaceBefore">The vertical space above the list item.</param>
		public void OpenItem(int pLevel, int pSpaceBefore)
		{
			OpenItem(pLevel, pSpaceBefore, 0);
		}

		/// <summary>
		/// Adds a new item to the List.
		/// </summary>
		/// <param name="pLevel">The indent level of the new item. Level 0 is 720 Twips. Each subsequent level adds 720 twips.</param>
		/// <param name="pSpaceBefore">The vertical space above the list item.</param>
		/// <param name="pSpaceAfter">The vertical space below the list item.</param>
		public void OpenItem(int pLevel, int pSpaceBefore, int pSpaceAfter)
		{
			// An item opened with no list open starts a default numbered list. An open item is
			// closed first, so items never nest.
			if (!listOpen)
			{
				SetListOn();
			}
			if (itemOpen)
			{
				CloseItem();
			}
			itemOpen = true;
			// The level is capped at 8 to stay inside listPos. A negative level is not guarded
			// here.
			if (pLevel > 8) {pLevel = 8;}
			spanText = spanText + @"\li" + listPos[pLevel] + @"\lin" + listPos[pLevel]
				+ @"\aspalpha\aspnum\faauto\ls" + listCount + @"\ilvl" + pLevel;
			// The "{" opened here is closed by closeItem. \sb and \sa are in twips.
			spanText = spanText + @"\sb" + pSpaceBefore + @"\sa" + pSpaceAfter + @"{";
		}

		/// <summary>
		/// Closes an item in the List.
		/// </summary>
		public void CloseItem()
		{
			closeItem();
		}

		private void closeItem()
		{
			if (itemOpen)
			{
				itemOpen = false;
				spanText = spanText + @"}";
			}
		}

		/// <summary>
		/// Starts a table
		/// </summary>
		/// <returns>A negative error number if a table is already open</returns>
		public int OpenTable()
		{
			return OpenTable("left");
		}

		/// <summary>
		/// Starts a table
		/// </summary>
		/// <param name="pTableAlign">Optional argument to force a table alignment. Options: left, center, right.</param>
		/// <returns>A negative error number if a table is already open</returns>
		public int OpenTable(string pTableAlign)
		{
			// Opening a second table while one is open returns -13 and changes nothing.
			if (tblOpen)
			{
				e.Number = -13;
				return e.Number;
			}
			// Pending text is flushed as its own paragraph with \par, and \pard then resets
			// paragraph formatting before the rows begin.
			if (spanText != @"")
			{
				if (hdrOpen)
				{
					hdr = hdr + @"{" + spanProps + spanText + @"}\par ";
				} else if (ftrOpen) {
					ftr = ftr + @"{" + spanProps + spanText + @"}\par ";
				} else {
					body = body + @"{" + spanProps + spanText + @"}\par ";
				}
				spanText = @"";
			}
			if (hdrOpen)
			{
				hdr = hdr + @"\pard";
			} else if (ftrOpen) {
				ftr = ftr + @"\pard";
			} else {
				body = body + @"\pard";
			}
			tblOpen = true;
			switch(pTableAlign.ToLower())
			{
				case "right": tableAlign = @"{\trqr}";
					break;
				case "center":
				case "centered": tableAlign = @"{\trqc}";
					break;
				default: tableAlign = @"{\trqleft}";
					break;
			}
			return 1;
		}

		/// <summary>
		/// Finish writing a table
		/// </summary>
		/// <returns>A negative error number if a table is not open</returns>
		public int CloseTable()
		{
			// Closing when no table is open returns -14.
			if (!tblOpen)
			{
				e.Number = -14;
				return e.Number;
			}
			tblOpen = false;
			rowContents = rowContents + cellDef + cellContents + @"{" + spanProps + spanText + @"<$.";
			spanText = @"";
			cellContents = @"";
			rowOpen = false;
			if (hdrOpen)
			{
				hdr = hdr + rowDef + rowContents + @"}";
			} else if (ftrOpen) {
				ftr = ftr + rowDef + rowContents + @"}";
			} else { 
				body = body + rowDef + rowContents + @"}";
			}
			rowContents = @"";
			return 1;
		}

		/// <summary>
		/// Starts a table row.
		/// </summary>
		/// <returns>A negative error number on failure</returns>
		public int NewRow()
		{
			return NewRow(false);
		}

		/// <summary>
		/// Starts a table row.
		/// </summary>
		/// <param name="pTableHeaderFlag">Set to true if the row is a table header</param>
		/// <returns>A negative error number on failure</returns>
		public int NewRow(bool pTableHeaderFlag)
		{
			return NewRow(pTableHeaderFlag, -1);
		}

		/// <summary>
		/// Starts a table row.
		/// </summary>
		/// <param name="pTableHeaderFlag">Set to true if the row is a table header</param>
		/// <param name="pLeftPadding">Left padding measured in Twips. Note, set to -1 for default.</param>
		/// <param name="pRightPadding">Right padding measured in Twips. Note, set to -1 for default.</param>
		/// <param name="pTopPadding">Top padding measured in Twips. No padding on this side by default.</param>
		/// <param name="pBottomPadding">Bottom padding measured in Twips. No padding on this side by default.</param>
		/// <returns>A negative error number on failure</returns>
		public int NewRow(bool pTableHeaderFlag, int pLeftPadding, int pRightPadding, int pTopPadding, int pBottomPadding)
		{
			return NewRow(pTableHeaderFlag, -1, pLeftPadding, pRightPadding, pTopPadding, pBottomPadding);
		}

		/// <summary>
		/// Starts a table row.
		/// </summary>
		/// <param name="pTableHeaderFlag">Set to true if the row is a table header</param>
		/// <param name="pHeight">Height of the row. Set to -1 for default.</param>
		/// <returns>A negative error number on failure</returns>
		public int NewRow(bool pTableHeaderFlag, int pHeight)
		{
			return NewRow(pTableHeaderFlag, pHeight, -1, -1, -1, -1);
		}

		/// <summary>
		/// Starts a table row.
		/// </summary>
		/// <param name="pTableHeaderFlag">Set to true if the row is a table header</param>
		/// <param name="pHeight">Height of the row. Set to -1 for default.</param>
		/// <param name="pLeftPadding">Left padding measured in Twips. Note, set to -1 for default.</param>
		/// <param name="pRightPadding">Right padding measured in Twips. Note, set to -1 for default.</param>
		/// <param name="pTopPadding">Top padding measured in Twips. No padding on this side by default.</param>
		/// <param name="pBottomPadding">Bottom padding measured in Twips. No padding on this side by default.</param>
		/// <returns>A negative error number on failure</returns>
		public int NewRow(bool pTableHeaderFlag, int pHeight, int pLeftPadding, int pRightPadding, int pTopPadding, int pBottomPadding)
		{
			// Rows need an open table, otherwise the result is -14. Any row already open is
			// written out before the new row definition is started.
			if (!tblOpen)
			{
				e.Number = -14;
				return e.Number;
			}
			if (rowOpen)
			{
				rowContents = rowContents + cellDef + cellContents + @"{" + spanProps + spanText + @"<$.";
				cellContents = @"";
				spanText = @"";
				rowOpen = false;
				if (hdrOpen)
				{
					hdr = hdr + rowDef + rowContents;
				} else if (ftrOpen) {
					ftr = ftr + rowDef + rowContents;
				} else {
					body = body + rowDef + rowContents;
				}
				rowContents = @"";
				rowDef = @"";
			}
			// Cell right edges add up from zero for each row.
			cellWidth = 0;
			rowDef = @"*" + tableAlign + (pTableHeaderFlag ? @"+" : @"");
			// The height and each padding value are written only when 0 or above, so -1 means "use
			// the default".
			if (pHeight >= 0)
			{
				rowDef = rowDef + @".." + pHeight.ToString();
			}
			if (pLeftPadding >= 0)
			{
				rowDef = rowDef + @"!!" + pLeftPadding.ToString();
			}
			if (pRightPadding >= 0)
			{
				rowDef = rowDef + @"##" + pRightPadding.ToString();
			}
			if (pTopPadding >= 0)
			{
				rowDef = rowDef + @"@@" + pTopPadding.ToString();
			}
			if (pBottomPadding >= 0)
			{
				rowDef = rowDef + @"&&" + pBottomPadding.ToString();
			}
			rowDef = rowDef + @"";
			return 1;
		}

		/// <summary>
		/// Starts a cell within a table.
		/// </summary>
		/// <param name="pWidth">Width of cell measured in twips. Corresponds roughtly to horizontal space occupied by the cell.</param>
		/// <returns>A negative error number on failure</returns>
		public int NewCell(int pWidth)
		{
			return NewCell(pWidth, null, null);
		}

		/// <summary>
		/// Starts a cell within a table.
		/// </summary>
		/// <param name="pWidth">Width of cell measured in twips. Corresponds roughtly to horizontal space occupied by the cell.</param>
		/// <param name="pVAlign">Vertical Align Characterstic of the cell. Options: bottom, top, center.</param>
		/// <returns>A negative error number on failure</returns>
		public int NewCell(int pWidth, string pVAlign)
		{
			return NewCell(pWidth, null, pVAlign);
		}

		/// <summary>
		/// Starts a cell within a table.
		/// </summary>
		/// <param name="pWidth">Width of cell measured in twips. Corresponds roughtly to horizontal space occupied by the cell.</param>
		/// <param name="pBgColor">Background color of the cell.</param>
		/// <returns>A negative error number on failure</returns>
		public int NewCell(int pWidth, Color pBgColor)
		{
			return NewCell(pWidth, pBgColor, null);
		}

		/// <summary>
		/// Starts a cell within a table.
		/// </summary>
		/// <param name="pWidth">Width of cell measured in twips. Corresponds roughtly to horizontal space occupied by the cell.</param>
		/// <param name="pBgColor">Background color of the cell.</param>
		/// <param name="pVAlign">Vertical Align Characterstic of the cell. Options: bottom, top, center.</param>
		/// <returns>A negative error number on failure</returns>
		public int NewCell(int pWidth, Color pBgColor, string pVAlign)
		{
			return NewCell(pWidth, pBgColor, pVAlign, null, false, false, false, false);
		}

		/// <summary>
		/// Starts a cell within a table.
		/// </summary>
		/// <param name="pWidth">Width of cell measured in twips. Corresponds roughtly to horizontal space occupied by the cell.</param>
		/// <param name="pBgColor">Background color of the cell.</param>
		/// <param name="pVAlign">Vertical Align Characterstic of the cell. Options: bottom, top, center.</param>
		/// <param name="pBorderStyle">The style of border for any side set to true in the parameters below. Options: single, double.</param>
		/// <param name="pLeftBorderFlag">Set to true to include a border on this side.</param>
		/// <param name="pRightBorderFlag">Set to true to include a border on this side.</param>
		/// <param name="pTopBorderFlag">Set to true to include a border on this side.</param>
		/// <param name="pBottomBorderFlag">Set to true to include a border on this side.</param>
		/// <returns>A negative error number on failure</returns>
		public int NewCell(int pWidth, Color pBgColor, string pVAlign, string pBorderStyle, bool pLeftBorderFlag, bool pRightBorderFlag, bool pTopBorderFlag, bool pBottomBorderFlag)
		{
			// A side with its flag cleared gets an empty style and width 0, and borderString then
			// writes nothing for that side.
			return NewCell(pWidth, pBgColor, pVAlign, 
				           (pLeftBorderFlag ? pBorderStyle : @""), (pLeftBorderFlag ? 1 : 0), 
						   (pRightBorderFlag ? pBorderStyle : @""), (pRightBorderFlag ? 1 : 0), 
						   (pTopBorderFlag ? pBorderStyle : @""), (pTopBorderFlag ? 1 : 0), 
						   (pBottomBorderFlag ? pBorderStyle : @""), (pBottomBorderFlag ? 1 : 0));
		}

		/// <summary>
		/// Starts a cell within a table.
		/// </summary>
		/// <param name="pWidth">Width of cell measured in twips. Corresponds roughtly to horizontal space occupied by the cell.</param>
		/// <param name="pBgColor">Background color of the cell.</param>
		/// <param name="pVAlign">Vertical Align Characterstic of the cell. Options: bottom, top, center.</param>
		/// <param name="pLeftBorderStyle">The style of border for the left side. Options: single, double.</param>
		/// <param name="pLeftBorderWidth">The width of border for the left side. Options 0, 1, 2.</param>
		/// <param name="pRightBorderStyle">The style of border for the right side. Options: single, double.</param>
		/// <param name="pRightBorderWidth">The width of border for the right side. Options 0, 1, 2.</param>
		/// <param name="pTopBorderStyle">The style of border for the top side. Options: single, double.</param>
		/// <param name="pTopBorderWidth">The width of border for the top side. Options 0, 1, 2.</param>
		/// <param name="pBottomBorderStyle">The style of border for the bottom side. Options: single, double.</param>
		/// <param name="pBottomBorderWidth">The width of border for the bottom side. Options 0, 1, 2.</param>
		/// <returns>A negative error number on failure</returns>
		public int NewCell(int pWidth, Color pBgColor, string pVAlign, string pLeftBorderStyle, int pLeftBorderWidth, string pRightBorderStyle, int pRightBorderWidth, string pTopBorderStyle, int pTopBorderWidth, string pBottomBorderStyle, int pBottomBorderWidth)
		{
			int tmpColor = 0;
			if (!tblOpen)
			{
				e.Number = -14;
				return e.Number;
			}
			if (rowOpen)
			{
				rowContents = rowContents + cellDef + cellContents + @"{" + spanProps + spanText + @"<$.";
				spanText = @"";
				cellContents = @"";
				cellDef = @"";
			}
			rowOpen = true;
			rowDef = rowDef + borderString("left", pLeftBorderStyle, pLeftBorderWidth);
			rowDef = rowDef + borderString("right", pRightBorderStyle, pRightBorderWidth);
			rowDef = rowDef + borderString("top", pTopBorderStyle, pTopBorderWidth);
			rowDef = rowDef + borderString("bottom", pBottomBorderStyle, pBottomBorderWidth);
			if (pVAlign != null)
			{
				switch(pVAlign.ToLower())
				{
					case "top": rowDef = rowDef + @"\clvertalt";
						break;
					case "center":
					case "centered": rowDef = rowDef + @"\clvertalc";
						break;
					case "bottom": rowDef = rowDef + @"\clvertalb";
						break;
					default: break;
				}
			}
			// \cellx takes the right edge measured from the row's left side, not the cell's own
			// width. Widths of 2000 and 3000 give \cellx2000 and then \cellx5000.
			cellWidth = cellWidth + pWidth;
			if (pBgColor != null)
			{
				// The background colour is added to the colour table here, so the \clcbpat index
				// is valid when the document is built.
				tmpColor = storeColors(pBgColor);
				rowDef = rowDef + @"\clshdrawnil\clcbpat" + tmpColor;
			}
			rowDef = rowDef + @"\cellx" + cellWidth.ToString() + @"";
			cellDef = @"";
			if (pBgColor != null)
			{
				cellDef = cellDef + @"{\plain\tx5040" + @"\cb" + tmpColor;
			}
			return 1;
		}

		#endregion

		#region page controls

		/// <summary>
		/// Starts a new page.
		/// </summary>
		public void NewPage()
		{
			newPage();
		}

		private void newPage()
		{
			spanText = spanText + @"";
		}

		/// <summary>
		/// Adds a header to the doucument - it can include any text you want in it.
		/// </summary>
		/// <param name="pTxt">The text content of the header.</param>
		public void AddHeader(string pTxt)
		{
			AddHeader(pTxt, "left");
		}

		/// <summary>
		/// Adds a header to the doucument - it can include any text you want in it.
		/// </summary>
		/// <param name="pTxt">The text content of the header.</param>
		/// <param name="pAlign">Text alignment to be used in the header. Options: left, right, center.</param>
		public void AddHeader(string pTxt, string pAlign)
		{
			AddHeader(pTxt, pAlign, "arial");
		}

		/// <summary>
		/// Adds a header to the doucument - it can include any text you want in it.
		/// </summary>
		/// <param name="pTxt">The text content of the header.</param>
		/// <param name="pAlign">Text alignment to be used in the header. Options: left, right, center.</param>
		/// <param name="pFont">The font to be used in the header.</param>
		public void AddHeader(string pTxt, string pAlign, string pFont)
		{
			AddHeader(pTxt, pAlign, pFont, 10);
		}

		/// <summary>
		/// Adds a header to the doucument - it can include any text you want in it.
		/// </summary>
		/// <param name="pTxt">The text content of the header.</param>
		/// <param name="pAlign">Text alignment to be used in the header. Options: left, right, center.</param>
		/// <param name="pFont">The font to be used in the header.</param>
		/// <param name="pSize">The font size to be used in the header.</param>
		public void AddHeader(string pTxt, string pAlign, string pFont, int pSize)
		{
			// Pending body text is flushed before the header, so it is not moved inside the header
			// group.
			if (spanText != @"")
			{
				body = body + @"{" + spanProps + spanText + @"}";
				spanText = @"";
			}
			openStyle("sn", pTxt, pAlign, pFont, pSize);
			// openStyle sets hdr on every call, so the new group is added to the body here each
			// time.
			if (hdr != "")
			{
				body = body + hdr;
			}
		}

		/// <summary>
		/// Adds a footer to the doucument - it can include any text you want in it.
		/// </summary>
		/// <param name="pTxt">The text content of the footer.</param>
		public void AddFooter(string pTxt)
		{
			AddFooter(pTxt, "left");
		}

		/// <summary>
		/// Adds a footer to the doucument - it can include any text you want in it.
		/// </summary>
		/// <param name="pTxt">The text content of the footer.</param>
		/// <param name="pAlign">Text alignment to be used in the footer. Options: left, right, center.</param>
		public void AddFooter(string pTxt, string pAlign)
		{
			AddFooter(pTxt, pAlign, "arial");
		}

		/// <summary>
		/// Adds a footer to the doucument - it can include any text you want in it.
		/// </summary>
		/// <param name="pTxt">The text content of the footer.</param>
		/// <param name="pAlign">Text alignment to be used in the footer. Options: left, right, center.</param>
		/// <param name="pFont">The font to be used in the footer.</param>
		public void AddFooter(string pTxt, string pAlign, string pFont)
		{
			AddFooter(pTxt, pAlign, pFont, 10);
		}

		/// <summary>
		/// Adds a footer to the doucument - it can include any text you want in it.
		/// </summary>
		/// <param name="pTxt">The text content of the footer.</param>
		/// <param name="pAlign">Text alignment to be used in the footer. Options: left, right, center.</param>
		/// <param name="pFont">The font to be used in the footer.</param>
		/// <param name="pSize">The font size to be used in the footer.</param>
		public void AddFooter(string pTxt, string pAlign, string pFont, int pSize)
		{
			if (spanText != @"")
			{
				body = body + @"{" + spanProps + spanText + @"}";
				spanText = @"";
			}
			openStyle("sb", pTxt, pAlign, pFont, pSize);
			if (ftr != "")
			{
				body = body + ftr;
			}
		}

		/// <summary>
		/// Opens a Header field for regular editing options.
		/// </summary>
		public void OpenHeader()
		{
			OpenHeader(false);
		}

		/// <summary>
		/// Opens a Header field for regular editing options.
		/// </summary>
		/// <param name="pFirstPageOnly">If true, this header will be used on the first page of any new section with this option set to true.</param>
		public void OpenHeader(bool pFirstPageOnly)
		{
			// Opening a header closes any open footer first, and the same is done the other way
			// round in OpenFooter. This means only one of them is ever open. Pending body text is
			// flushed so it stays outside the header.
			if (ftrOpen)
			{
				CloseFooter();
			}
			if (spanText != @"")
			{
				body = body + @"{" + spanProps + spanText + @"}";
				spanText = @"";
			}
			hdrOpen = true;
			// \headerf applies only to the first page of a section. The two braces opened here are
			// closed by closeHeader.
			hdr = pFirstPageOnly ? @"{\headerf{" : @"{\header{";
		}

		/// <summary>
		/// Closes an open Header.
		/// </summary>
		public void CloseHeader()
		{
			closeHeader();
		}

		private void closeHeader()
		{
			// The span is reset while hdrOpen is still true, so pending text is flushed into the
			// header and not into the body.
			ResetFontProp();
			hdr = hdr + @"\par}}";
			hdrOpen = false;
			body = body + hdr;
		}

		/// <summary>
		/// Opens a Footer field for regular editing options.
		/// </summary>
		public void OpenFooter()
		{
			OpenFooter(false);
		}

		/// <summary>
		/// Opens a Footer field for regular editing options.
		/// </summary>
		/// <param name="pFirstPageOnly">If true, this footer will be used on the first page of any new section with this option set to true.</param>
		public void OpenFooter(bool pFirstPageOnly)
		{
			if (hdrOpen)
			{
				CloseHeader();
			}
			if (spanText != @"")
			{
				body = body + @"{" + spanProps + spanText + @"}";
				spanText = @"";
			}
			ftrOpen = true;
			ftr = pFirstPageOnly ? @"{\footerf{" : @"{\footer{";
		}

		/// <summary>
		/// Closes an open Footer.
		/// </summary>
		public void CloseFooter()
		{
			closeFooter();
		}

		private void closeFooter()
		{
			// The span is reset while ftrOpen is still true, so pending text is flushed into the
			// footer.
			ResetFontProp();
			ftr = ftr + @"\par}}";
			ftrOpen = false;
			body = body + ftr;
		}


		/// <summary>
		/// Starts a new section (with continuously numbered pages, same orientation). Note that you can change certain page properties within this section.
		/// </summary>
		public void NewSection()
		{
			NewSection(false);
		}

		/// <summary>
		/// Starts a new section (with restarted page numbering, same orientation). Note that you can change certain page properties within this section.
		/// </summary>
		/// <param name="pNumRestart">If true, page numbering will restart with this new section.</param>
		public void NewSection(bool pNumRestart)
		{
			NewSection(pNumRestart, landscape);
		}

		/// <summary>
		/// Starts a new section (with restarted page numbering). Note that you can change certain page properties within this section.
		/// </summary>
		/// <param name="pNumRestart">If true, page numbering will restart with this new section.</param>
		/// <param name="pLandscape">If true, the page orientation will be switched to Landscape.</param>
		public void NewSection(bool pNumRestart, bool pLandscape)
		{
			if (spanText != @"")
			{
				body = body + @"{" + spanProps + spanText + @"}";
				spanText = @"";
			}
			// \sect ends the current section. \sectd then resets the section properties of the new
			// one, and \pgnrestart restarts its page numbering.
			body = body + @"\sect";
			if (pNumRestart)
			{
				body = body + @"\sectd\pgnrestart";
			}
			// For landscape the width and height values are swapped, as in generatePageSetup.
			body = body + (pLandscape ? @"\lndscpsxn\pgwsxn" + paperHeight + @"\pghsxn" + paperWidth : @"\pgwsxn" + paperWidth + @"\pghsxn" + paperHeight);
		}

		/// <summary>
		/// Starts a new section with a specific column distribution.
		/// </summary>
		/// <param name="pColCount">The number of columns required.</param>
		public void Column(int pColCount)
		{
			Column(pColCount, false, false, 720);
		}

		/// <summary>
		/// Starts a new section with a specific column distribution.
		/// </summary>
		/// <param name="pColCount">The number of columns required.</param>
		/// <param name="pNewPageFlag">Set to true if the columns will begin at the top of a new page.</param>
		public void Column(int pColCount, bool pNewPageFlag)
		{
			Column(pColCount, pNewPageFlag, false, 720);
		}

		/// <summary>
		/// Starts a new section with a specific column distribution.
		/// </summary>
		/// <param name="pColCount">The number of columns required.</param>
		/// <param name="pNewPageFlag">Set to true if the columns will begin at the top of a new page.</param>
		/// <param name="pLineBetweenColFlag">Set to true if the columns are linked by a continuous visible line.</param>
		public void Column(int pColCount, bool pNewPageFlag, bool pLineBetweenColFlag)
		{
			Column(pColCount, pNewPageFlag, pLineBetweenColFlag, 720);
		}

		/// <summary>
		/// Starts a new section with a specific column distribution.
		/// </summary>
		/// <param name="pColCount">The number of columns required.</param>
		/// <param name="pNewPageFlag">Set to true if the columns will begin at the top of a new page.</param>
		/// <param name="pLineBetweenColFlag">Set to true if the columns are linked by a continuous visible line.</param>
		/// <param name="pSpaceBetweenCol">The space (in twips) between columns.</param>
		public void Column(int pColCount, bool pNewPageFlag, bool pLineBetweenColFlag, int pSpaceBetweenCol)
		{
			if (spanText != @"")
			{
				body = body + @"{" + spanProps + spanText + @"}";
				spanText = @"";
			}
			body = body + @"\sect";
			// \sbkpage starts the next section on a new page, and \sbknone starts it without a
			// break.
			body = body + (pNewPageFlag ? @"\sbkpage" : @"\sbknone");
			body = body + @"\cols" + pColCount.ToString();
			// \colsx is the gap between columns in twips, 720 by default.
			body = body + @"\colsx" + pSpaceBetweenCol.ToString();
			if (pLineBetweenColFlag)
			{
				body = body + @"\linebetcol";
			}
		}
		# endregion
		
		/// <summary>
		/// Creates a string containing a valid Rtf document using the instance variables that have been set up.
		/// </summary>
		/// <returns>A string containing the fully defined Rtf document.</returns>
		public string CreateRtfDocument()
		{
			return rtfDoc();
		}

		private string rtfDoc()
		{
			// An open table is closed first so that its rows reach the body before the document is
			// built.
			if (tblOpen)
			{
				CloseTable();
			}

			// processing the hold properties
			string strRtf = @"{\rtf1\ansi\ansicpg1252\uc1\deff0";
			object[] tmpMth = new object[6];
			tmpMth[0] = strRtf;
			tmpMth[1] = @"{\deff1\adeflang1025";
			tmpMth[2] = defaultLang;
			tmpMth[3] = @"\adeflang";
			tmpMth[4] = defaultLang;
			tmpMth[5] = @"";
			// The document is built in this order: header group, info, font table, colour table,
			// list table, then page setup. Fonts and colours must all be registered before this
			// point, because the tables are generated once here.
			strRtf = string.Concat(tmpMth);
			strRtf = strRtf + generateInfoGroup();
			strRtf = strRtf + generateFontTable();
			strRtf = strRtf + generateColorTable();
			if (listProps)
			{
				strRtf = strRtf + generateListTable();
			}
			strRtf = strRtf + generateRtfHeader();
			strRtf = strRtf + generatePageSetup();

			// process the last span in the body section
			if (spanText != @"")
			{
				body = body + @"{" + spanProps + spanText + @"}";
				spanText = @"";
			}

			// closure
			strRtf = strRtf + @"" + body + @"}";
			return strRtf;
		}


		/// <summary>
		/// Saves a valid Rtf document using the instance variables that have been set up.
		/// </summary>
		/// <param name="pFileName">The filename (with path) that you wish to save the document to.</param>
		/// <returns>A negative error number on failure</returns>
		public int SaveToFile(string pFileName)
		{
			try
			{
				// The document is written with StreamWriter's default encoding. Only IOException
				// is mapped to -30, with its message added to the error description.
				using (StreamWriter sw = new StreamWriter(pFileName))
				{
					sw.Write(CreateRtfDocument());
					sw.Flush();
					sw.Close();
				}
			}
			catch (IOException exc)
			{
				e.Number = -30;
				e.Description = e.Description + "\n" + exc.Message + "\n";
				return e.Number;
			}
			return 1;
		}

		# endregion

	}
}
