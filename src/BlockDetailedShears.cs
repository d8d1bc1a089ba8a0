/*
 * Builds report section 24 from shears.dat in the folder given by the document's first argument.
 * Outside print mode ProcessBlock only flags Sec_24. In print mode, if the flag is set, it writes
 * the title and reads each region with ReadBlockData: the left cantilever when LeftCL is 1, spans
 * 1 to nSpan, then the right cantilever when RightCL is 1. Non-empty results go to WriteBlock11,
 * which writes a tagged data table to the document's writer, seven or nine columns wide depending
 * on PTMode. When a book is open, WriteBlock11 also mirrors the table on an Excel sheet named
 * "(24)".
 */
using System.CodeDom.Compiler;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace ReportGenerator
{
	class BlockDetailedShears
	{
		public CDoc myDoc;
		/// <summary>
		/// Replaced by a new StreamReader on each ReadBlockData call, so every read scans the file
		/// again from its start.
		/// </summary>
		StreamReader myReader;
		List<string> DataLines = new List<string>();
		/// <summary>
		/// Scratch list reused for the title and each region name passed to
		/// GeneralDataBlock.WriteTextBlock.
		/// </summary>
		List<string> TextLines = new List<string>();

		public BlockDetailedShears(CDoc doc)
		{
			myDoc = doc;
		}

		CDoc GetDocument()
		{
			return myDoc;
		}

		public void ProcessBlock()
		{
			string sFullName = "";
			sFullName = GetDocument().ArgumentList[0].Trim() + "\\shears.dat";

			// A missing shears.dat skips the section in both modes, leaving Sec_24 unchanged.
			if(!File.Exists(sFullName)) return;

			// A non-print call only records that the section exists; no data is read in that pass.
			if(!GetDocument().PrintStatus)	GetDocument().Sec_24 = true;

			if(GetDocument().PrintStatus)	// Print Only
			{
				// A print call emits nothing unless Sec_24 is already set.
				if(!GetDocument().Sec_24) return;

				GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 10, 1, 0, 1, 0);
				GeneralDataBlock.WriteBlankLine(1);
				TextLines.Clear();
				TextLines.Add(" 24 - DETAILED SHEARS");
				GeneralDataBlock.WriteTextBlock(TextLines);
				GeneralDataBlock.WriteBlankLine(1);

				if(GetDocument().xlsBook != null)
				{
					// Each section gets its own sheet; xlsRow and xlsCol are reset so
					// WriteBlock11's cells start from a known position.
					GetDocument().xlsSheet = GetDocument().xlsBook.addSheet("(24)");
					GetDocument().xlsRow = 1;
					GetDocument().xlsCol = 1;
					GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
					GetDocument().xlsPutStr(0, 0, "24 - DETAILED SHEARS");
				}
				
				if(GetDocument().LeftCL == 1)
				{
					// Two heading lines are dropped after the region header, and rows stop at the
					// first line containing NOTE.
					DataLines = ReadBlockData("LEFT CANTILEVER", 2, "NOTE", sFullName);
					if(DataLines != null && DataLines.Count > 0 && GetDocument().PrintStatus == true)
					{
						WriteBlock11(DataLines, "CL");
					}
				}

				for(int s = 1; s <= GetDocument().nSpan; s++)
				{
					// "SPAN =" plus the number loses its spaces before matching, so for span 3 it
					// matches a line starting "SPAN=3" or "SPAN = 3".
					DataLines = ReadBlockData("SPAN =" + s.ToString().Trim(), 2, "NOTE", sFullName);
					if(DataLines != null && DataLines.Count > 0 && GetDocument().PrintStatus == true)
					{
						WriteBlock11(DataLines, "SPAN " + s.ToString().Trim());
					}
				}

				if(GetDocument().RightCL == 1)
				{
					DataLines = ReadBlockData("RIGHT CANTILEVER", 2, "NOTE", sFullName);
					if(DataLines != null && DataLines.Count > 0 && GetDocument().PrintStatus == true)
					{
						WriteBlock11(DataLines, "CR");
					}
				}
			}
		}

		/// <summary>
		/// Captures the non-blank lines that follow the first line whose space-stripped text starts
		/// with the space-stripped, upper-cased name. Capture stops at the next line starting with
		/// SPAN or RIGHTCANTILEVER. It then drops nCommentLines leading lines, or everything if
		/// fewer were captured, and cuts at the first line containing EndOfBlockString. Example:
		/// [h1, h2, r1, r2, NOTE, r3] with 2 and "NOTE" gives [r1, r2]. The header line is never
		/// stored, and a list is always returned.
		/// </summary>
		public List<string> ReadBlockData(string name, int nCommentLines, string EndOfBlockString, string FileName)
		{
			List<string> MyDataList = new List<string>();
			string s = "";
			bool p = false;

			myReader = new StreamReader(FileName);

			while(!myReader.EndOfStream)
			{
				s = myReader.ReadLine();
				if(s.Trim() == "") continue;

				// There is no SELECTED marker here, so the last region runs to the end of the file
				// or to the NOTE cut.
				if(s.Trim().Replace(" ", "").StartsWith("SPAN") || s.Trim().Replace(" ", "").StartsWith("RIGHTCANTILEVER"))
				{
					if(p == true) break;
				}
				if(s.Trim().Replace(" ", "").StartsWith(name.Replace(" ", "").ToUpper()) && p == false)
				{
					p = true;
				}
				else if(p == true)
				{
					MyDataList.Add(s);
				}
			}
			myReader.Close();

			if(MyDataList.Count >= nCommentLines)
			{
				MyDataList.RemoveRange(0, nCommentLines);
			}
			else
			{
				MyDataList.Clear();
			}

			string SingleString = "";
			for(int i = 0; i<MyDataList.Count; i++)
			{
				SingleString = MyDataList[i];
				if(SingleString.Trim().Contains(EndOfBlockString))
				{
					MyDataList.RemoveRange(i, MyDataList.Count - i);
					break;
				}
			}

			return MyDataList;
		}

		// all local string array start at 0
		public void WriteBlock11(List<string> DataLines, string SpanName)
		{
			string[] delim = new string[]	{" "};
			string[] LineValues;
			int i, j;

			if(DataLines.Count == 0)	return;

			GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
			TextLines.Clear();
			TextLines.Add(SpanName);
			GeneralDataBlock.WriteTextBlock(TextLines);

			if(GetDocument().xlsBook != null)
			{
				GetDocument().xlsCol = 1;
				GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
				GetDocument().xlsPutStr(3, 0, TextLines[0]);
			}

			GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
			// PTMode 1 adds the PT and Secondary columns, giving nine; any other value writes only
			// the first seven.
			if(GetDocument().PTMode == 1)	// General 
			{
				GetDocument().myWriter.WriteLine("~DATA_TAB");
				GetDocument().myWriter.WriteLine(" ");
				GetDocument().myWriter.WriteLine("000");
				GetDocument().myWriter.WriteLine("9");
				GetDocument().myWriter.WriteLine("7 7 11 11 11 11 11 11 11");
				GetDocument().myWriter.WriteLine("X/L X SW SDL XL LL^Min LL^Max PT Secondary");

				// Unit "US" gives ft and k, "SI" gives m and kN, and any other value gives m and
				// T. The leading ^ fills the unitless X/L column, which shows as a blank cell in
				// Excel.
				if(GetDocument().Unit == "US")
				{
					GetDocument().myWriter.WriteLine("^ ft k k k k k k k");
				}
				else if(GetDocument().Unit == "SI")
				{
					GetDocument().myWriter.WriteLine("^ m kN kN kN kN kN kN kN");
				}
				else
				{
					GetDocument().myWriter.WriteLine("^ m T T T T T T T");
				}

				if(GetDocument().xlsBook != null)
				{
					GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_CENTER;
					// Each Excel row increments xlsRow and resets xlsCol to 0 before the cells are
					// put in column order.
					GetDocument().xlsRow ++;
					GetDocument().xlsCol = 0;
					GetDocument().xlsPutStr(0, 1, "X/L");
					GetDocument().xlsPutStr(0, 1, "X");
					GetDocument().xlsPutStr(0, 1, "SW");
					GetDocument().xlsPutStr(0, 1, "SDL");
					GetDocument().xlsPutStr(0, 1, "XL");
					GetDocument().xlsPutStr(0, 1, "LL\nMin");
					GetDocument().xlsPutStr(0, 1, "LL\nMax");
					GetDocument().xlsPutStr(0, 1, "PT");
					GetDocument().xlsPutStr(0, 1, "Secondary");

					GetDocument().xlsRow ++;
					GetDocument().xlsCol = 0;
					if(GetDocument().Unit == "US")
					{
						GetDocument().xlsPutStr(0, 1, " ");
						GetDocument().xlsPutStr(0, 1, "ft");
						GetDocument().xlsPutStr(0, 1, "k");
						GetDocument().xlsPutStr(0, 1, "k");
						GetDocument().xlsPutStr(0, 1, "k");
						GetDocument().xlsPutStr(0, 1, "k");
						GetDocument().xlsPutStr(0, 1, "k");
						GetDocument().xlsPutStr(0, 1, "k");
						GetDocument().xlsPutStr(0, 1, "k");
					}
					else if(GetDocument().Unit == "SI")
					{
						GetDocument().xlsPutStr(0, 1, " ");
						GetDocument().xlsPutStr(0, 1, "m");
						GetDocument().xlsPutStr(0, 1, "kN");
						GetDocument().xlsPutStr(0, 1, "kN");
						GetDocument().xlsPutStr(0, 1, "kN");
						GetDocument().xlsPutStr(0, 1, "kN");
						GetDocument().xlsPutStr(0, 1, "kN");
						GetDocument().xlsPutStr(0, 1, "kN");
						GetDocument().xlsPutStr(0, 1, "kN");
					}
					else
					{
						GetDocument().xlsPutStr(0, 1, " ");
						GetDocument().xlsPutStr(0, 1, "m");
						GetDocument().xlsPutStr(0, 1, "T");
						GetDocument().xlsPutStr(0, 1, "T");
						GetDocument().xlsPutStr(0, 1, "T");
						GetDocument().xlsPutStr(0, 1, "T");
						GetDocument().xlsPutStr(0, 1, "T");
						GetDocument().xlsPutStr(0, 1, "T");
						GetDocument().xlsPutStr(0, 1, "T");
					}
				}

				foreach(string Line1  in DataLines)
				{
					// Rows are not length-checked: each must split into at least nine tokens, or
					// indexing throws IndexOutOfRangeException. Extra tokens are ignored.
					LineValues = Line1.Split(delim, StringSplitOptions.RemoveEmptyEntries);
					GetDocument().myWriter.WriteLine(LineValues[0].Trim().Replace(" ", "^") + " " +
						LineValues[1].Trim().Replace(" ", "^") + " " +
						LineValues[2].Trim().Replace(" ", "^") + " " +
						LineValues[3].Trim().Replace(" ", "^") + " " +
						LineValues[4].Trim().Replace(" ", "^") + " " +
						LineValues[5].Trim().Replace(" ", "^") + " " +
						LineValues[6].Trim().Replace(" ", "^") + " " +
						LineValues[7].Trim().Replace(" ", "^") + " " +
						LineValues[8].Trim().Replace(" ", "^")
						);

					if(GetDocument().xlsBook != null)
					{
						GetDocument().xlsRow ++;
						GetDocument().xlsCol = 0;
						for(i = 0; i <= 8; i++)
						{
							GetDocument().xlsPutStr(0, 1, LineValues[i]);
						}
					}
				}
			}
			else	// Single Span or
			{
				GetDocument().myWriter.WriteLine("~DATA_TAB");
				GetDocument().myWriter.WriteLine(" ");
				GetDocument().myWriter.WriteLine("000");
				GetDocument().myWriter.WriteLine("7");
				GetDocument().myWriter.WriteLine("7 7 11 11 11 11 11");
				GetDocument().myWriter.WriteLine("X/L X SW SDL XL LL^Min LL^Max");

				if(GetDocument().Unit == "US")
				{
					GetDocument().myWriter.WriteLine("^ ft k k k k k");
				}
				else if(GetDocument().Unit == "SI")
				{
					GetDocument().myWriter.WriteLine("^ m kN kN kN kN kN");
				}
				else
				{
					GetDocument().myWriter.WriteLine("^ m T T T T T");
				}

				if(GetDocument().xlsBook != null)
				{
					GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_CENTER;
					GetDocument().xlsRow ++;
					GetDocument().xlsCol = 0;
					GetDocument().xlsPutStr(0, 1, "X/L");
					GetDocument().xlsPutStr(0, 1, "X");
					GetDocument().xlsPutStr(0, 1, "SW");
					GetDocument().xlsPutStr(0, 1, "SDL");
					GetDocument().xlsPutStr(0, 1, "XL");
					GetDocument().xlsPutStr(0, 1, "LL\nMin");
					GetDocument().xlsPutStr(0, 1, "LL\nMax");

					GetDocument().xlsRow ++;
					GetDocument().xlsCol = 0;
					if(GetDocument().Unit == "US")
					{
						GetDocument().xlsPutStr(0, 1, " ");
						GetDocument().xlsPutStr(0, 1, "ft");
						GetDocument().xlsPutStr(0, 1, "k");
						GetDocument().xlsPutStr(0, 1, "k");
						GetDocument().xlsPutStr(0, 1, "k");
						GetDocument().xlsPutStr(0, 1, "k");
						GetDocument().xlsPutStr(0, 1, "k");
					}
					else if(GetDocument().Unit == "SI")
					{
						GetDocument().xlsPutStr(0, 1, " ");
						GetDocument().xlsPutStr(0, 1, "m");
						GetDocument().xlsPutStr(0, 1, "kN");
						GetDocument().xlsPutStr(0, 1, "kN");
						GetDocument().xlsPutStr(0, 1, "kN");
						GetDocument().xlsPutStr(0, 1, "kN");
						GetDocument().xlsPutStr(0, 1, "kN");
					}
					else
					{
						GetDocument().xlsPutStr(0, 1, " ");
						GetDocument().xlsPutStr(0, 1, "m");
						GetDocument().xlsPutStr(0, 1, "T");
						GetDocument().xlsPutStr(0, 1, "T");
						GetDocument().xlsPutStr(0, 1, "T");
						GetDocument().xlsPutStr(0, 1, "T");
						GetDocument().xlsPutStr(0, 1, "T");
					}
				}

				foreach(string Line1  in DataLines)
				{
					// Each row here needs at least seven tokens; any beyond the seventh are left
					// out of both outputs.
					LineValues = Line1.Split(delim, StringSplitOptions.RemoveEmptyEntries);
					GetDocument().myWriter.WriteLine(LineValues[0].Trim().Replace(" ", "^") + " " +
						LineValues[1].Trim().Replace(" ", "^") + " " +
						LineValues[2].Trim().Replace(" ", "^") + " " +
						LineValues[3].Trim().Replace(" ", "^") + " " +
						LineValues[4].Trim().Replace(" ", "^") + " " +
						LineValues[5].Trim().Replace(" ", "^") + " " +
						LineValues[6].Trim().Replace(" ", "^"));

					if(GetDocument().xlsBook != null)
					{
						GetDocument().xlsRow ++;
						GetDocument().xlsCol = 0;
						for(j = 0; j <= 6; j++)
						{
							GetDocument().xlsPutStr(0, 1, LineValues[j]);
						}
					}
				}
			}
			// Both branches share this closing marker, so each table opened above is closed.
			GetDocument().myWriter.WriteLine("~END_DATA_TAB");
		}
	}
}
