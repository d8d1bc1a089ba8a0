/*
 * Builds report section 29 from rebar.dat in the folder given by the document's first argument.
 * ProcessBlock reads each region in order through ReadBlockData: the left cantilever when LeftCL
 * is 1, spans 1 to nSpan, then the right cantilever when RightCL is 1. When FOS is 1, it also
 * reads rows from after the SELECTED heading with ReadBlockDataFOS, merges and sorts them, and
 * trims the result with RemoveListBefore and RemoveListAfter. In print mode WriteBlock emits each
 * region as a tagged data table to the document's writer. It also mirrors the table on an Excel
 * sheet named "(29)" when a book is open. Outside print mode a call only flags Sec_29.
 */
using System.CodeDom.Compiler;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace ReportGenerator
{
	class BlockDetailedRebar
	{
		public CDoc myDoc;
		/// <summary>
		/// Shared by both readers and replaced by a new StreamReader on each call, so every read
		/// scans the file again from its start.
		/// </summary>
		StreamReader myReader;
		List<string> DataLines = new List<string>();
		/// <summary>
		/// Rows for the current region taken from after the SELECTED heading; used only when FOS is
		/// 1 and cleared after each merge.
		/// </summary>
		List<string> DataLinesFOS = new List<string>();
		/// <summary>
		/// Scratch list reused for every title, region name and note passed to
		/// GeneralDataBlock.WriteTextBlock.
		/// </summary>
		List<string> TextLines = new List<string>();

		public BlockDetailedRebar(CDoc doc)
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
			sFullName = GetDocument().ArgumentList[0].Trim() + "\\rebar.dat";

			// Without rebar.dat the section is skipped in both modes, leaving Sec_29 unchanged.
			if(!File.Exists(sFullName)) return;

			// A non-print call marks the section as present; a print call then returns early
			// unless Sec_29 is set.
			if(!GetDocument().PrintStatus)	GetDocument().Sec_29 = true;

			if(GetDocument().PrintStatus)	// Print Only
			{
				if(!GetDocument().Sec_29) return;

				GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 10, 1, 0, 1, 0);
				GeneralDataBlock.WriteBlankLine(1);
				TextLines.Clear();
				TextLines.Add(" 29 - DETAILED REBAR");
				GeneralDataBlock.WriteTextBlock(TextLines);
				GeneralDataBlock.WriteBlankLine(1);

				if(GetDocument().xlsBook != null)
				{
					// Each section gets its own sheet; xlsRow and xlsCol are reset so later cells
					// start from a known position on it.
					GetDocument().xlsSheet = GetDocument().xlsBook.addSheet("(29)");
					GetDocument().xlsRow = 1;
					GetDocument().xlsCol = 1;
					GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
					GetDocument().xlsPutStr(0, 0, "29 - DETAILED REBAR");
				}
			}
			
			// Regions are read in both modes, but WriteBlock runs only in print mode.
			if(GetDocument().LeftCL == 1)
			{
				DataLines = ReadBlockData("LEFT CANTILEVER", 3, "NOTE", sFullName);
				if(GetDocument().FOS == 1)
				{
					DataLinesFOS = ReadBlockDataFOS("LEFT CANTILEVER", 3, "NOTE", sFullName);
					DataLines.AddRange(DataLinesFOS);
					// List.Sort orders the merged rows by default string comparison, not by
					// numeric position, and the trims below depend on where the FOS rows land in
					// that order.
					DataLines.Sort();
					// Drops rows from the end until one contains the first FOS row; since that row
					// is in the list, the loop stops there at the latest. Example: sorted [a, b,
					// F0, c] becomes [a, b, F0]. At least one FOS row is required because index 0
					// is read.
					RemoveListAfter(DataLines, DataLinesFOS[0]);
					DataLinesFOS.Clear();
				}

				if(GetDocument().PrintStatus == true)WriteBlock(DataLines, "CL");
			}

			for(int s = 1; s <= GetDocument().nSpan; s++)
			{
				DataLines = ReadBlockData("SPAN =" + s.ToString().Trim(), 3, "NOTE", sFullName);
				if(GetDocument().FOS == 1)
				{
					DataLinesFOS = ReadBlockDataFOS("SPAN =" + s.ToString().Trim(), 3, "NOTE", sFullName);
					DataLines.AddRange(DataLinesFOS);
					DataLines.Sort();

					// Keeps the range from the first row containing FOS[0] to the last row
					// containing FOS[1]; for example [a, F0, b, F1, c] becomes [F0, b, F1]. At
					// least two FOS rows are required.
					RemoveListBefore(DataLines, DataLinesFOS[0]);
					RemoveListAfter(DataLines, DataLinesFOS[1]);
					DataLinesFOS.Clear();
				}

				if(GetDocument().PrintStatus == true)WriteBlock(DataLines, "SPAN " + s.ToString().Trim());
			}

			if(GetDocument().RightCL == 1)
			{
				DataLines = ReadBlockData("RIGHT CANTILEVER", 3, "NOTE", sFullName);
				if(GetDocument().FOS == 1)
				{
					DataLinesFOS = ReadBlockDataFOS("RIGHT CANTILEVER", 3, "NOTE", sFullName);
					DataLines.AddRange(DataLinesFOS);
					DataLines.Sort();
					// The right cantilever keeps everything from the first row containing FOS[0]
					// onward.
					RemoveListBefore(DataLines, DataLinesFOS[0]);
					DataLinesFOS.Clear();
				}

				if(GetDocument().PrintStatus == true)WriteBlock(DataLines, "CR");
			}

			if(GetDocument().PrintStatus)	// Print Only
			{
				TextLines.Clear();
				TextLines.Add("Note: Reinforcement requirements for Initial condition are included in Service block. Reinforcement requirements for UBC combination, if selected, are included in Analysis block.");
				GeneralDataBlock.WriteTextBlock(TextLines);
			 }
		}

		/// <summary>
		/// Captures the non-blank lines that follow the first line whose space-stripped text starts
		/// with the space-stripped, upper-cased name. Capture stops at the next line starting with
		/// SPAN, RIGHTCANTILEVER or SELECTED. It then drops nCommentLines leading lines and cuts at
		/// the first line containing EndOfBlockString. Example: [h1, h2, h3, r1, r2, NOTE x, r3]
		/// with 3 and "NOTE" gives [r1, r2]. Fewer captured lines than nCommentLines gives an empty
		/// list.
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

				// The stop markers end reading only once capture has begun; before that, such a
				// line is only tested as a possible start.
				if(s.Trim().Replace(" ", "").StartsWith("SPAN") || s.Trim().Replace(" ", "").StartsWith("RIGHTCANTILEVER") || s.Trim().Replace(" ", "").StartsWith("SELECTED"))
				{
					if(p == true) break;
				}
				// Only the first matching header starts capture, and the header line itself is
				// never stored.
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
		public void WriteBlock(List<string> DataLines, string SpanName)
		{
			string[] delim = new string[]	{" "};
			string[] LineValues;
			int i;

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
			GetDocument().myWriter.WriteLine("~DATA_TAB");
			GetDocument().myWriter.WriteLine(" ");
			GetDocument().myWriter.WriteLine("000");
			GetDocument().myWriter.WriteLine("8");
			GetDocument().myWriter.WriteLine("8 8 11 11 11 11 11 11");
			// Spaces separate the eight column headers, and words within one header are joined by
			// ^; the Excel copy splits them with a line break instead.
			GetDocument().myWriter.WriteLine("X/L X Analysis^Top Analysis^^Bot Minimum^Top Minimum^Bot Selected^Top Selected^^Bot");

			// Unit "US" gives ft and in2, "SI" gives m and mm2, and any other value, null
			// included, gives m and cm2. The leading ^ fills the unitless X/L column, which shows
			// as a blank cell in Excel.
			if(GetDocument().Unit == "US")
			{
				GetDocument().myWriter.WriteLine("^ ft in2 in2 in2 in2 in2 in2");
			}
			else if(GetDocument().Unit == "SI")
			{
				GetDocument().myWriter.WriteLine("^ m mm2 mm2 mm2 mm2 mm2 mm2");
			}
			else
			{
				GetDocument().myWriter.WriteLine("^ m cm2 cm2 cm2 cm2 cm2 cm2");
			}

			if(GetDocument().xlsBook != null)
			{
				GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_CENTER;
				// Each Excel row increments xlsRow and resets xlsCol to 0, then xlsPutStr fills
				// the cells in column order.
				GetDocument().xlsRow ++;
				GetDocument().xlsCol = 0;
				GetDocument().xlsPutStr(0, 1, "X/L");
				GetDocument().xlsPutStr(0, 1, "X");
				GetDocument().xlsPutStr(0, 1, "Analysis\nTop");
				GetDocument().xlsPutStr(0, 1, "Analysis\nBot");
				GetDocument().xlsPutStr(0, 1, "Minimum\nTop");
				GetDocument().xlsPutStr(0, 1, "Minimum\nBot");
				GetDocument().xlsPutStr(0, 1, "Selected\nTop");
				GetDocument().xlsPutStr(0, 1, "Selected\nBot");

				GetDocument().xlsRow ++;
				GetDocument().xlsCol = 0;
				if(GetDocument().Unit == "US")
				{
					GetDocument().xlsPutStr(0, 1, " ");
					GetDocument().xlsPutStr(0, 1, "ft");
					GetDocument().xlsPutStr(0, 1, "in2");
					GetDocument().xlsPutStr(0, 1, "in2");
					GetDocument().xlsPutStr(0, 1, "in2");
					GetDocument().xlsPutStr(0, 1, "in2");
					GetDocument().xlsPutStr(0, 1, "in2");
					GetDocument().xlsPutStr(0, 1, "in2");
				}
				else if(GetDocument().Unit == "SI")
				{
					GetDocument().xlsPutStr(0, 1, " ");
					GetDocument().xlsPutStr(0, 1, "m");
					GetDocument().xlsPutStr(0, 1, "mm2");
					GetDocument().xlsPutStr(0, 1, "mm2");
					GetDocument().xlsPutStr(0, 1, "mm2");
					GetDocument().xlsPutStr(0, 1, "mm2");
					GetDocument().xlsPutStr(0, 1, "mm2");
					GetDocument().xlsPutStr(0, 1, "mm2");
				}
				else
				{
					GetDocument().xlsPutStr(0, 1, " ");
					GetDocument().xlsPutStr(0, 1, "m");
					GetDocument().xlsPutStr(0, 1, "cm2");
					GetDocument().xlsPutStr(0, 1, "cm2");
					GetDocument().xlsPutStr(0, 1, "cm2");
					GetDocument().xlsPutStr(0, 1, "cm2");
					GetDocument().xlsPutStr(0, 1, "cm2");
					GetDocument().xlsPutStr(0, 1, "cm2");
				}
			}

			foreach(string Line1  in DataLines)
			{
				LineValues = Line1.Split(delim, StringSplitOptions.RemoveEmptyEntries);
				// Rows with fewer than eight tokens are skipped in both outputs, and tokens past
				// the eighth are ignored.
				if(LineValues.Length >= 8)
				{
					// The split already removed spaces, so each token is written unchanged,
					// separated by single spaces.
					GetDocument().myWriter.WriteLine(LineValues[0].Trim().Replace(" ", "^") + " " +
						LineValues[1].Trim().Replace(" ", "^") + " " +
						LineValues[2].Trim().Replace(" ", "^") + " " +
						LineValues[3].Trim().Replace(" ", "^") + " " +
						LineValues[4].Trim().Replace(" ", "^") + " " +
						LineValues[5].Trim().Replace(" ", "^") + " " +
						LineValues[6].Trim().Replace(" ", "^") + " " +
						LineValues[7].Trim().Replace(" ", "^")
						);

					if(GetDocument().xlsBook != null)
					{
						GetDocument().xlsRow ++;
						GetDocument().xlsCol = 0;
						for(i = 0; i <= 7; i++)
						{
							GetDocument().xlsPutStr(0, 1, LineValues[i]);
						}
					}
				}
			}
			GetDocument().myWriter.WriteLine("~END_DATA_TAB");
		}

		/// <summary>
		/// Works like ReadBlockData but reads only after the first line starting with SELECTED and
		/// does not stop at SELECTED. It finally removes every row containing "face of support". If
		/// no SELECTED line exists, the first loop reaches the end of the stream and an empty list
		/// is returned.
		/// </summary>
		private List<string> ReadBlockDataFOS(string name, int nCommentLines, string EndOfBlockString, string FileName)
		{
			List<string> MyDataList = new List<string>();
			string s = "";
			bool p = false;

			myReader = new StreamReader(FileName);

			while(!myReader.EndOfStream)	// Skip earlier part
			{
				s = myReader.ReadLine();
				if(s.Trim() == "") continue;
				// The SELECTED line is consumed here, so the second loop begins with the line
				// after it.
				if(s.Trim().Replace(" ", "").StartsWith("SELECTED")) break;
			}

			while(!myReader.EndOfStream)
			{
				s = myReader.ReadLine();
				if(s.Trim() == "") continue;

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
			int j;
			for(j = 0; j < MyDataList.Count; j++)
			{
				SingleString = MyDataList[j];
				if(SingleString.Trim().Contains(EndOfBlockString))
				{
					MyDataList.RemoveRange(j, MyDataList.Count - j);
					break;
				}
			}

			//Remove all face of support lines;
			j = 0;
			// The index advances only when nothing was removed, so consecutive "face of support"
			// rows are all caught.
			while(MyDataList.Count > j)
			{
				SingleString = MyDataList[j];
				if(SingleString.Trim().Contains("face of support"))
				{
					MyDataList.RemoveAt(j);
					continue;
				}
				j ++;
			}
			return MyDataList;
		}

		/// <summary>
		/// Removes leading rows up to the first one containing CutLine, which is kept; empties the
		/// list if no row matches.
		/// </summary>
		private void RemoveListBefore(List<string> DataLines, string CutLine)
		{
			string SingleString = "";

			while(DataLines.Count > 0)
			{
				SingleString = DataLines[0];
				if(SingleString.Contains(CutLine))	return;
				DataLines.RemoveAt(0);
			}
		}
		
		/// <summary>
		/// Mirror of RemoveListBefore working from the end: it keeps the last row containing
		/// CutLine and everything before it.
		/// </summary>
		private void RemoveListAfter(List<string> DataLines, string CutLine)
		{
			string SingleString = "";

			while(DataLines.Count > 0)
			{
				SingleString = DataLines[DataLines.Count - 1];
				if(SingleString.Contains(CutLine))	return;
				DataLines.RemoveAt(DataLines.Count - 1);
			}
		}
	}
}
