/*
 * Builds a purchase order as an RTF document through one RtfFile object and writes it to a file.
 * SaveTo issues its calls in document order: properties and margins, a page header and footer, a
 * banner and title table, a billing and vendor table, a product table with a row for each positive
 * quantity, and a signature block. Customer strings go through AddText, while fixed markup goes
 * through AddHtml. A running total is summed from the rows that are emitted and printed in the
 * last row. A failed save is reported in a message box and yields false.
 */
using System.Windows.Forms;
using MyLittleWriter;

namespace mlw_sample
{
	/// <summary>
	/// Create a purchase order RTF file with myLittleWriter 
	/// then save it to the given file
	/// return true if the report have been generated, false if an error was encountered
	/// </summary>
	public class PurchaseOrderRtf
	{
		public PurchaseOrderRtf()
		{
		}
		/// <summary>
		/// Takes the customer's billing details, four quantities that each drive one optional
		/// product row, and the output path. Returns whether SaveToFile succeeded.
		/// </summary>
		public bool SaveTo(
			string company, 
			string fname, 
			string lname, 
			string address1,
			string address2,
			string city,
			string zipcode,
			string state,
			string country,
			string phone,
			string fax,
			int mla_sql_whe,
			int mla_sql,
			int mlw,
			int mld,			
			string pFileName)
		{	
			// Every later call appends to this one object, so body content appears in the order it
			// is added below.
			RtfFile rtfFile=new RtfFile();
			Color black=new Color(0,0,0);
			Color white=new Color(255,255,255);
			// total sums the amounts of the emitted rows only. qt holds the quantity of the
			// product being handled and is overwritten for each product.
			double total=0;
			int qt=0;

			// Set doc info
			rtfFile.DefaultLang = (int) MyLittleWriter.LID.en_US;
			
			rtfFile.Title = "Purchase Order";
			rtfFile.Author = "John Sample";
			rtfFile.Manager = "John Sample";
			rtfFile.Company = "Example Tools";
			rtfFile.DocComment = "RTF File generated from myLittleWriter Live Demo";

			// set page margins (in twips)
			rtfFile.LeftMargin = 750;
			// With 1440 twips to the inch, each 750-twip margin is about 0.52 inch.
			rtfFile.RightMargin = 750;
			rtfFile.TopMargin = 750;
			rtfFile.BottomMargin = 750;

			//-------------------------------------------------------
			// Open page header
			//-------------------------------------------------------
			rtfFile.OpenHeader();
				// Open table for the logo
				rtfFile.OpenTable("centered");

					// The two cells of this row are 4000 and 6000 twips wide, so the header spans
					// 10000 twips, the same width used by the body tables.
					rtfFile.NewRow();

						// Image logo
						rtfFile.NewCell(4000);
							rtfFile.InsertImageFromUrl("http://www.tools.example/livedemo/mlw/logo.png", "PNG");
						
						// The font is set before the address text so that this text is in 8-point
						// Arial.
						rtfFile.SetFontProp("FontName", "Arial");	
						rtfFile.SetFontProp("FontSize", 8);	
						rtfFile.AddHtml("<br>12, rue de l'Exemple<br>00 000 Exempleville - France");

						// Report Title
						rtfFile.NewCell(6000, "bottom");
							rtfFile.AddHtml("<right><b>This document has been generated on-the-fly with ");
							rtfFile.AddHyperlink("http://www.tools.example/mlw", "myLittleWriter");				
				rtfFile.CloseTable();
			rtfFile.CloseHeader();

			//-------------------------------------------------------
			// Open page footer
			//-------------------------------------------------------
			rtfFile.OpenFooter();
				rtfFile.OpenTable("centered");
					rtfFile.NewRow(false, 100);

						// Report date
						rtfFile.NewCell(4000, null, null, "single", false, false, true, false);
							// These cells pass the same border flags as the TOTAL amount cell,
							// which is marked bottom border only.
							rtfFile.SetFontProp("FontName", "Arial");	
							rtfFile.SetFontProp("FontSize", 8);	
							// DATE is a Word field evaluated by the reader when the file is opened
							// or printed, not when it is generated. Its format picture gives day,
							// abbreviated month and four-digit year.
							rtfFile.InsertField("DATE \\@ \"d MMM yyyy\"");
				
						// Page number
						rtfFile.NewCell(6000, null, null, "single", false, false, true, false);
							// PAGE and NUMPAGES are likewise filled in by the reader, giving text
							// such as page 2/3.
							rtfFile.AddHtml("<right>page ");
							rtfFile.InsertField("PAGE");
							rtfFile.AddHtml("/");
							rtfFile.InsertField("NUMPAGES");							
				rtfFile.CloseTable();
			rtfFile.CloseFooter();

			// Add empty line			
			rtfFile.AddHtml("<p><br>");

			//-------------------------------------------------------
			// the BILL TO and VENDOR INFO table
			//-------------------------------------------------------
			rtfFile.OpenTable("centered");
				// Fax to message
				rtfFile.NewRow(false,0,0,100,100);
				// A single full-width 10000-twip cell holds the fax banner. Its font is switched
				// to white so the text shows against the black passed with the cell.
				rtfFile.NewCell(10000, black,"centered");
				rtfFile.SetFontProp("FontColor", white);
				rtfFile.SetFontProp("FontSize", 14);
				rtfFile.AddHtml("<center><b>SIGN AND FAX TO 1-555-555-0100</b>");

				// Title row
				rtfFile.NewRow(false,1500,0,0,100,100);
					rtfFile.NewCell(10000,"centered");
					// Switches back to black so the title does not keep the white set for the
					// banner.
					rtfFile.SetFontProp("FontColor",black);
					rtfFile.AddHtml("<center><b>PURCHASE ORDER</b>");
			rtfFile.CloseTable();
			
			// Black 10-point is set again before the next table because the size was last set to
			// 14 for the banner.
			rtfFile.SetFontProp("FontColor",black);
			rtfFile.SetFontProp("FontSize", 10);
			rtfFile.OpenTable("centered");
				rtfFile.NewRow();
				// Customer info
				rtfFile.NewCell(7000);
					rtfFile.AddHtml("<p><b>Billing Info</b>");
					
					// The customer's own values go in with AddText, so that a tag or entity in them
					// is kept as text rather than read as HTML.
					rtfFile.AddHtml("<br><b>");
					rtfFile.AddText(company);
					rtfFile.AddHtml("</b>");
					rtfFile.AddHtml("<br>Attn to ");
					rtfFile.AddText(fname+ " "+lname);
					// Each optional address part is skipped when it equals the empty string, so no
					// blank line is left for it.
					if(address1!="")
					{
						rtfFile.AddHtml("<br>");
						rtfFile.AddText(address1);
					}
					if (address2!="")
					{
						rtfFile.AddHtml("<br>");
						rtfFile.AddText(address2);
					}
					if (city!="")
					{
						rtfFile.AddHtml("<br>");
						rtfFile.AddText(city);
					}
					// State and zip code continue the city line rather than starting new lines.
					// For example, city Denver, state CO and zip 80202 give Denver, CO 80202. They
					// are appended even when city is empty.
					if(state!="")
						rtfFile.AddText(", "+state);
					if (zipcode!="")
						rtfFile.AddText(" "+zipcode);
					if (country!="")
					{
						rtfFile.AddHtml("<br>");
						rtfFile.AddText(country);
					}
					// The phone and fax lines are written whatever their value, unlike the address
					// parts above.
					rtfFile.AddHtml("<br>T: ");
					rtfFile.AddText(phone);
					rtfFile.AddHtml("<br>F: ");
					rtfFile.AddText(fax);				
				// Vendor info
				rtfFile.NewCell(3000);
					// The vendor cell is 3000 twips wide, filling the row to 10000 together with
					// the 7000-twip customer cell.
					rtfFile.AddHtml("<p><b>Vendor Info</b>");
					
					rtfFile.AddHtml("<br><b>Example Reseller</b>");
					rtfFile.AddHtml("<br>100 Example Court");
					rtfFile.AddHtml("<br>Suite 250");
					rtfFile.AddHtml("<br>Springfield, CO  00000");
					rtfFile.AddHtml("<br>U.S.A.");
			rtfFile.CloseTable();

			// Add empty lines
			rtfFile.AddHtml("<p><br><br><br><br>");

			//-------------------------------------------------------
			// the PRODUCT TABLE
			//-------------------------------------------------------
				
			rtfFile.OpenTable("centered");
				
				// Header row
				rtfFile.NewRow(true);
					// The five column widths (1000, 6100, 500, 1200 and 1200) add up to 10000
					// twips. Every product row repeats these widths so the columns line up.
					rtfFile.NewCell(1000, null, null, "single", false, false, false, true);	// Top border only
						rtfFile.AddHtml("<b>Prod. ID</b>");
					rtfFile.NewCell(6100, null, null, "single", false, false, false, true); // Top border only
						rtfFile.AddHtml("<b>Name</b>");
					rtfFile.NewCell(500, null, null, "single", false, false, false, true); // Top border only
						rtfFile.AddHtml("<center><b>Qty</b>");
					rtfFile.NewCell(1200, null, null, "single", false, false, false, true); // Top border only
						rtfFile.AddHtml("<center><b>Price</b>");
					rtfFile.NewCell(1200, null, null, "single", false, false, false, true); // Top border only
						rtfFile.AddHtml("<center><b>Amount</b>");

				// mla_sql_whe
				qt=mla_sql_whe;
				// A row is emitted only for a positive quantity. Zero or negative quantities add
				// no row and nothing to total.
				if(qt>0)
				{
					rtfFile.NewRow(false, 300);
						rtfFile.NewCell(1000, "bottom");
							rtfFile.AddText("13272");

						rtfFile.NewCell(6100, "bottom");
							rtfFile.AddText("myLittleAdmin WebHosting Edition");

						rtfFile.NewCell(500, "bottom");
							rtfFile.AddText(mla_sql_whe.ToString());

						rtfFile.NewCell(1200, "bottom");
							rtfFile.AddHtml("<right>$ 590.00");

						rtfFile.NewCell(1200, "bottom");
							// The amount is the integer product of quantity and unit price. A
							// quantity of 3 gives 3*590 = 1770, printed as $ 1770 without the two
							// decimals shown for the unit price.
							rtfFile.AddHtml("<right>$ " + (qt*590).ToString());
					total+=qt*590;
				}
			
				// mla_sql
				qt=mla_sql;
				// This row repeats the layout above with its own code, name and unit price of 350.
				// The next two rows follow the same pattern at 99.
				if(qt>0)
				{
					rtfFile.NewRow(false, 300);
						rtfFile.NewCell(1000, "bottom");
							rtfFile.AddText("10924");

						rtfFile.NewCell(6100, "bottom");
							rtfFile.AddText("myLittleAdmin For SQL Server and MSDE");

						rtfFile.NewCell(500, "bottom");
							rtfFile.AddText(mla_sql.ToString());

						rtfFile.NewCell(1200, "bottom");
							rtfFile.AddHtml("<right>$ 350.00");

						rtfFile.NewCell(1200, "bottom");
							rtfFile.AddHtml("<right>$ " + (qt*350).ToString());
					total+=qt*350;
				}
			
				// mlw
				qt=mlw;
				if(qt>0)
				{
					rtfFile.NewRow(false, 300);
						rtfFile.NewCell(1000, "bottom");
							rtfFile.AddText("11276");

						rtfFile.NewCell(6100, "bottom");
							rtfFile.AddText("myLittleWriter");

						rtfFile.NewCell(500, "bottom");
							rtfFile.AddText(mlw.ToString());

						rtfFile.NewCell(1200, "bottom");
							rtfFile.AddHtml("<right>$ 99.00");

						rtfFile.NewCell(1200, "bottom");
							rtfFile.AddHtml("<right>$ " + (qt*99).ToString());
					total+=qt*99;
				}
			
				// mld
				qt=mld;
				if(qt>0)
				{
					rtfFile.NewRow(false, 300);
						rtfFile.NewCell(1000, "bottom");
							rtfFile.AddText("19568");

						rtfFile.NewCell(6100, "bottom");
							rtfFile.AddText("myLittleDatagrid");

						rtfFile.NewCell(500, "bottom");
							rtfFile.AddText(mld.ToString());

						rtfFile.NewCell(1200, "bottom");
							rtfFile.AddHtml("<right>$ 99.00");

						rtfFile.NewCell(1200, "bottom");
							rtfFile.AddHtml("<right>$ " + (qt*99).ToString());
					total+=qt*99;
				}
			
				// Total
				rtfFile.NewRow(false, 500);
					// 8800 twips is the sum of the first four product columns, so the total lands
					// under the Amount column.
					rtfFile.NewCell(8800, "bottom");
						rtfFile.AddHtml("<right><b>TOTAL");
					rtfFile.NewCell(1200, null, "bottom", "single", false, false, true, false);	// bottomborder only
						// total is a double holding a sum of whole numbers. With quantities 3, 0,
						// 2 and 0 it is 1770 + 198 = 1968 and prints as $ 1968.
						rtfFile.AddHtml("<right>$ "+total.ToString());
			rtfFile.CloseTable();

			// Add empty lines
			rtfFile.AddHtml("<p><br><br><br><br>");

			//-------------------------------------------------------
			// the SIGNATURE
			//-------------------------------------------------------
			rtfFile.AddHtml("<b>Date and signature : </b>....................................................................<br>");
			// The signature block repeats the company and contact name, again through AddText.
			rtfFile.AddHtml("<br><b>");
			rtfFile.AddText(company);
			rtfFile.AddHtml("</b>, ");
			rtfFile.AddHtml("<br>");
			rtfFile.AddText(fname+" "+lname);

			// SaveToFile signals failure with a negative result. The error text is then shown in a
			// modal message box before false is returned, so the caller gets only the false
			// result.
			if(rtfFile.SaveToFile(pFileName) < 0) // To save it to the disk
			{				
				MessageBox.Show(rtfFile.ErrorDescription);
				return false;
			}
			return true;
		} // SaveTo() function
	} // PurchaseOrderRtf class
} // namespace
