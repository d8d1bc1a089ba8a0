/*
 * Writes report section 34, demand moment against moment capacity, from whitespace-separated text
 * files in the folder given by the document's first argument. ProcessBlock works in two modes
 * keyed on the document's PrintStatus. Without it, ProcessBlock only sets section flags. With it,
 * ProcessBlock writes headings and, for the left cantilever, each span and the right cantilever,
 * asks ReadBlockData for that block's rows and hands them to WriteBlock34_1 or WriteBlock34_2.
 * Those methods convert lengths and moments to the document's unit system, then write one tagged
 * table to the document's writer and, when a workbook is open, the same strings to the current
 * sheet.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ReportGenerator
{
	/// <summary>
	/// Output goes to the CDoc's writer and workbook and through the static GeneralDataBlock
	/// helpers; the only state kept here is two scratch lists and the reader.
	/// </summary>
	class BlockMomentCapacity
	{
		#region Public Field
		public CDoc myDoc;
		#endregion

		#region Private Fields
		/// <summary>
		/// Opened anew by each ReadBlockData call and closed after its loop, so the input file is
		/// read again from the start for every block lookup.
		/// </summary>
		private StreamReader myReader;

		/// <summary>
		/// Holds the list returned by ReadBlockData for the block being written, replaced on every
		/// lookup.
		/// </summary>
		private List<string> DataLines = new List<string>();
		/// <summary>
		/// Scratch buffer for headings passed to WriteTextBlock; each user clears it first, since
		/// leftover lines would otherwise be printed again.
		/// </summary>
		private List<string> TextLines = new List<string>();
		#endregion

		// Constructor
		public BlockMomentCapacity(CDoc doc)
        {
            myDoc = doc;
        }

		private CDoc  GetDocument()
		{
			return myDoc;
        }

		public void  ProcessBlock()
		{
			// With PrintStatus false nothing is written: the call only marks section 34 and, by
			// MomentCapacityMode, subsection 34.1 (mode 1) or 34.2 (any other value), and these
			// flags decide what the printing call below emits.
			if (!GetDocument().PrintStatus)
			{
				if (myDoc.MomentCapacityMode == 1)
				{
					GetDocument().Sec_34 = true;
					GetDocument().Sec_34_1 = true;
				}
				else
				{
					GetDocument().Sec_34 = true;
					GetDocument().Sec_34_2 = true;
				}
				return ;
			}

			// 20170118 current style setting
			GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 10, 1, 0, 1, 0);
			GeneralDataBlock.WriteBlankLine(1);

			TextLines.Clear();
			// The section title and the "(34)" sheet appear only when Sec_34 is set; xlsRow and
			// xlsCol are reset to 1 for the new sheet, and later rows on it advance from there.
			if (GetDocument().Sec_34)
			{
				TextLines.Add(" 34 DEMAND MOMENT AND MOMENT CAPACITY");
				GeneralDataBlock.WriteTextBlock(TextLines);
				GeneralDataBlock.WriteBlankLine(1);

				if (GetDocument().xlsBook != null)
				{
					GetDocument().xlsSheet = GetDocument().xlsBook.addSheet("(34)");
					GetDocument().xlsRow = 1;
					GetDocument().xlsCol = 1;
					GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
					GetDocument().xlsPutStr(0, 0, "34 DEMAND MOMENT AND MOMENT CAPACITY");
				}
			}

			//-------------------------------------------
			// Demand Moment Capacity
			//-------------------------------------------
			string FileName;
			// Initial Capacity
			// 20170124 move up for MomentCapacityMode:2
			int spanOffset;
			int i;
			if (GetDocument().Sec_34_1)
			{
				// ArgumentList[0] is used as the folder; if the file is absent, 34.1 is skipped
				// entirely, including its heading and note.
				FileName = GetDocument().ArgumentList[0].Trim() + "\\initialCapacity.inv";
				if (File.Exists(FileName))
				{
					GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
					TextLines.Clear();
					TextLines.Add("34.1 - Based on User Entered Values");
					TextLines.Add(" ");
					GeneralDataBlock.WriteTextBlock(TextLines);

					if (GetDocument().xlsBook != null)
					{
						GetDocument().xlsCol = 1;
						GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
						GetDocument().xlsPutStr(3, 0, TextLines[0]);
					}

					// spanOffset shifts span keys only when a left cantilever block is printed
					// before the spans; otherwise it stays 0 and span i is read from "SPAN =i".
					spanOffset = 0;
					if (GetDocument().LeftCL == 1)
					{
						// An empty result, from a missing block or one holding only the dropped
						// first row, makes WriteBlock34_1 return without printing even the span
						// heading.
						DataLines = ReadBlockData("LEFT CANTILEVER", 1, "NOTE", FileName);
						WriteBlock34_1(DataLines, "CL");
						spanOffset = 1;
					}
					for (i = 1; i <= GetDocument().nSpan; i++)
					{
						// The label reads SPAN (i + spanOffset) in the file, so with a left
						// cantilever span 1 is looked up as "SPAN =2"; the file counts the
						// cantilever as its own span. The heading shows SPAN i, as in 34.2.
						DataLines = ReadBlockData("SPAN =" + (i + spanOffset).ToString().Trim(), 1, "NOTE", FileName);
						// 20180124 - initialCapacity.inv started with SPAN CL, SPAN 1...
						WriteBlock34_1(DataLines, "SPAN " + (i).ToString().Trim());
					}
					if (GetDocument().RightCL == 1)
					{
						DataLines = ReadBlockData("RIGHT CANTILEVER", 1, "NOTE", FileName);
						WriteBlock34_1(DataLines, "CR");
					}

					// The note is printed once after all blocks, even if every block came back
					// empty.
					TextLines.Clear();
					TextLines.Add("Note: Capacity is calculated with the user entered rebar and PT");
					GeneralDataBlock.WriteTextBlock(TextLines);
				}
			}

			// Design Capacity
			// MomentCapacityMode:1 will also need 34.2 Def:GubunUI=? report.
			//   changing MomentCapacityMode to 2, which will copy designCapacity.inv and MeCapa.out to super design folder
			// 20150713 GetDocument().Sec_34_2, instated of ProgVersion
			if (GetDocument().Sec_34_2)
			{
				// Same flow as 34.1, read from designCapacity.inv and closed with its own note.
				FileName = GetDocument().ArgumentList[0].Trim() + "\\designCapacity.inv";
				if (File.Exists(FileName))
				{
					GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
					TextLines.Clear();
					TextLines.Add("34.2 - Based on Designed Values");
					TextLines.Add(" ");
					GeneralDataBlock.WriteTextBlock(TextLines);

					if (GetDocument().xlsBook != null)
					{
						GetDocument().xlsCol = 1;
						GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
						GetDocument().xlsPutStr(3, 0, TextLines[0]);
					}

					// Moment Capacity
					spanOffset = 0;
					if (GetDocument().LeftCL == 1)
					{
						DataLines = ReadBlockData("LEFT CANTILEVER", 1, "NOTE", FileName);
						WriteBlock34_2(DataLines, "CL");
						spanOffset = 1;
					}
					for (i = 1; i <= GetDocument().nSpan; i++)
					{
						// The lookup key is shifted by spanOffset like in 34.1, and the printed
						// heading below uses the unshifted i, so the heading shows SPAN 1 while
						// the data comes from "SPAN =2" when a left cantilever exists.
						DataLines = ReadBlockData("SPAN =" + (i + spanOffset).ToString().Trim(), 1, "NOTE", FileName);
						WriteBlock34_2(DataLines, "SPAN " + (i).ToString().Trim());
					}
					if (GetDocument().RightCL == 1)
					{
						DataLines = ReadBlockData("RIGHT CANTILEVER", 1, "NOTE", FileName);
						WriteBlock34_2(DataLines, "CR");
					}

					TextLines.Clear();
					TextLines.Add("Note: Capacity is calculated with the rebar and PT required for the design, including user defined base reinforcement");
					GeneralDataBlock.WriteTextBlock(TextLines);
				}
			}
		}

		/// <summary>
		/// Writes one block's heading and an eight-column table; each input row must split into at
		/// least eight tokens, of which tokens 1 to 5 are converted and tokens 0, 6 and 7 are
		/// copied as read.
		/// </summary>
		public void WriteBlock34_1(List<string> DataLines, string SpanName)
		{
			string[] LineData;
			string[] Delimiter = new string[]{" "};
			int i;

			if (DataLines.Count == 0)
			{
				return;
			}

			GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
			TextLines.Clear();
			TextLines.Add(SpanName);
			GeneralDataBlock.WriteTextBlock(TextLines);
			if (GetDocument().xlsBook != null)
			{
				GetDocument().xlsCol = 1;
				GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
				GetDocument().xlsPutStr(3, 0, TextLines[0]);
			}

			// Data Table
			GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
			// The table opens with a ~DATA_TAB marker, a blank line, a 000 line, the column count
			// 8, eight column widths, then header and unit rows; spaces separate columns, so words
			// within one header cell are joined by ^ and a lone ^ marks an empty unit cell.
			GetDocument().myWriter.WriteLine("~DATA_TAB");
			GetDocument().myWriter.WriteLine(" ");
			GetDocument().myWriter.WriteLine("000");
			GetDocument().myWriter.WriteLine("8");
			GetDocument().myWriter.WriteLine("8 8 12 12 12 12 12 12");
			GetDocument().myWriter.WriteLine("X/L X Demand^Moment^Pos Demand^Moment^Neg Moment^Capacity^Pos Moment^Capacity^Neg Demand/Capacity^Pos Demand/Capacity^Neg");
			// "US" and "SI" pick their own labels; any other value, null included, falls to the
			// T-m labels, matching the three-way split of the conversion below.
			switch (GetDocument().Unit)
			{
				case "US":
					GetDocument().myWriter.WriteLine("^ ft k-ft k-ft k-ft k-ft ^ ^");
					break;
				case "SI":
					GetDocument().myWriter.WriteLine("^ m kN-m kN-m kN-m kN-m ^ ^");
					break;
				default:
					GetDocument().myWriter.WriteLine("^ m T-m T-m T-m T-m ^ ^");
					break;
			}

			// Excel
			if (GetDocument().xlsBook!=null)
			{
				// Two workbook rows mirror the text header: xlsRow is bumped and xlsCol reset to 0
				// before each run of eight xlsPutStr calls, and \n splits each header cell into
				// three lines.
				GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_CENTER;
				GetDocument().xlsRow = GetDocument().xlsRow + 1;

				GetDocument().xlsCol = 0;
				GetDocument().xlsPutStr(0, 1, "X/L");
				GetDocument().xlsPutStr(0, 1, "X");
				GetDocument().xlsPutStr(0, 1, "Demand\nMoment\nPos");
				GetDocument().xlsPutStr(0, 1, "Demand\nMoment\nNeg");
				GetDocument().xlsPutStr(0, 1, "Moment\nCapacity\nPos");
				GetDocument().xlsPutStr(0, 1, "Moment\nCapacity\nNeg");
				GetDocument().xlsPutStr(0, 1, "Demand/\nCapacity\nPos");
				GetDocument().xlsPutStr(0, 1, "Demand/\nCapacity\nNeg");

				GetDocument().xlsRow = GetDocument().xlsRow + 1;
				GetDocument().xlsCol = 0;
				switch (GetDocument().Unit)
				{
					case "US":
						GetDocument().xlsPutStr(0, 1, " ");
						GetDocument().xlsPutStr(0, 1, "ft");
						GetDocument().xlsPutStr(0, 1, "k-ft");
						GetDocument().xlsPutStr(0, 1, "k-ft");
						GetDocument().xlsPutStr(0, 1, "k-ft");
						GetDocument().xlsPutStr(0, 1, "k-ft");
						GetDocument().xlsPutStr(0, 1, " ");
						GetDocument().xlsPutStr(0, 1, " ");
						break;
					case "SI":
						GetDocument().xlsPutStr(0, 1, " ");
						GetDocument().xlsPutStr(0, 1, "m");
						GetDocument().xlsPutStr(0, 1, "kN-m");
						GetDocument().xlsPutStr(0, 1, "kN-m");
						GetDocument().xlsPutStr(0, 1, "kN-m");
						GetDocument().xlsPutStr(0, 1, "kN-m");
						GetDocument().xlsPutStr(0, 1, " ");
						GetDocument().xlsPutStr(0, 1, " ");
						break;
					default:
						GetDocument().xlsPutStr(0, 1, " ");
						GetDocument().xlsPutStr(0, 1, "m");
						GetDocument().xlsPutStr(0, 1, "T-m");
						GetDocument().xlsPutStr(0, 1, "T-m");
						GetDocument().xlsPutStr(0, 1, "T-m");
						GetDocument().xlsPutStr(0, 1, "T-m");
						GetDocument().xlsPutStr(0, 1, " ");
						GetDocument().xlsPutStr(0, 1, " ");
						break;
				}
			}

			// One variable per branch and column; each holds a converted value only long enough to
			// format it.
			double a, b, c, d, e, f, g, h, j, k, l, m, n, o, p;
			foreach (string DataLine in DataLines)
			{
				// RemoveEmptyEntries collapses runs of spaces, so column alignment in the file
				// doesn't matter; only the space character splits, not tabs.
				LineData = DataLine.Split(Delimiter, StringSplitOptions.RemoveEmptyEntries);
				if (GetDocument().Unit == "SI")
				{
					// SI: the length is divided by 1000 and each moment by 1e6, printed with two
					// decimals, e.g. 2500 gives 2.50 and 1.5e8 gives 150.00.
					a = float.Parse(LineData[1]) / 1000.0;
					LineData[1] = a.ToString("F2");
					b = float.Parse(LineData[2]) / 1000000.0;
					LineData[2] = b.ToString("F2");
					c = float.Parse(LineData[3]) / 1000000.0;
					LineData[3] = c.ToString("F2");
					d = float.Parse(LineData[4]) / 1000000.0;
					LineData[4] = d.ToString("F2");
					e = float.Parse(LineData[5]) / 1000000.0;
					LineData[5] = e.ToString("F2");
				}
				else if (GetDocument().Unit == "US")
				{
					// US: the length is divided by 25.4 and then 12, so 3048 gives 10.00; each
					// moment is divided by 1.3558e+06, so 2.7116e+06 gives 2.00.
					f = float.Parse(LineData[1]) / 25.4 / 12;
					LineData[1] = f.ToString("F2");
					g = float.Parse(LineData[2]) / 1.3558e+06;
					LineData[2] = g.ToString("F2");
					h = float.Parse(LineData[3]) / 1.3558e+06;
					LineData[3] = h.ToString("F2");
					j = float.Parse(LineData[4]) / 1.3558e+06;
					LineData[4] = j.ToString("F2");
					k = float.Parse(LineData[5]) / 1.3558e+06;
					LineData[5] = k.ToString("F2");
				}
				else
				{
					// Any other unit: the length is divided by 1000 as in SI, moments by 1e7, so
					// 4.5e7 gives 4.50.
					l = float.Parse(LineData[1]) / 1000.0;
					LineData[1] = l.ToString("F2");
					m = float.Parse(LineData[2]) / 10000000.0;
					LineData[2] = m.ToString("F2");
					n = float.Parse(LineData[3]) / 10000000.0;
					LineData[3] = n.ToString("F2");
					o = float.Parse(LineData[4]) / 10000000.0;
					LineData[4] = o.ToString("F2");
					p = float.Parse(LineData[5]) / 10000000.0;
					LineData[5] = p.ToString("F2");
				}

				// Data table
				GetDocument().myWriter.WriteLine(LineData[0].Trim().Replace(" ", "^") + " " + LineData[1].Trim().Replace(" ", "^") + " " + LineData[2].Trim().Replace(" ", "^") + " " + LineData[3].Trim().Replace(" ", "^") + " " + LineData[4].Trim().Replace(" ", "^") + " " + LineData[5].Trim().Replace(" ", "^") + " " + LineData[6].Trim().Replace(" ", "^") + " " + LineData[7].Trim().Replace(" ", "^"));

				// Excel
				if (GetDocument().xlsBook != null)
				{
					// Each data row gets its own workbook row, filled with the same formatted
					// strings as the text table.
					GetDocument().xlsRow = GetDocument().xlsRow + 1;
					GetDocument().xlsCol = 0;
					for (i = 0; i <= 7; i++)
					{
						GetDocument().xlsPutStr(0, 1, LineData[i]);
					}
				}
			}
			// Closes the table; the opening marker is written only when rows were passed in,
			// because an empty list returned earlier.
			GetDocument().myWriter.WriteLine("~END_DATA_TAB");
		}

		/// <summary>
		/// Same layout and conversions as WriteBlock34_1; only the calling subsection and its
		/// source file differ.
		/// </summary>
		public void WriteBlock34_2(List<string> DataLines, string SpanName)
		{
			string[] LineData;
			string[] Delimiter = new string[]{" "};
			int i;

			if (DataLines.Count == 0)
			{
				return;
			}

			GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
			TextLines.Clear();
			TextLines.Add(SpanName);
			GeneralDataBlock.WriteTextBlock(TextLines);
			if (GetDocument().xlsBook != null)
			{
				GetDocument().xlsCol = 1;
				GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
				GetDocument().xlsPutStr(3, 0, TextLines[0]);
			}

			// Data Table
			GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
			// The table header here must stay in step with WriteBlock34_1 so both subsections
			// print identical columns.
			GetDocument().myWriter.WriteLine("~DATA_TAB");
			GetDocument().myWriter.WriteLine(" ");
			GetDocument().myWriter.WriteLine("000");
			GetDocument().myWriter.WriteLine("8");
			GetDocument().myWriter.WriteLine("8 8 12 12 12 12 12 12");
			GetDocument().myWriter.WriteLine("X/L X Demand^Moment^Pos Demand^Moment^Neg Moment^Capacity^Pos Moment^Capacity^Neg Demand/Capacity^Pos Demand/Capacity^Neg");
			switch (GetDocument().Unit)
			{
				case "US":
					GetDocument().myWriter.WriteLine("^ ft k-ft k-ft k-ft k-ft ^ ^");
					break;
				case "SI":
					GetDocument().myWriter.WriteLine("^ m kN-m kN-m kN-m kN-m ^ ^");
					break;
				default:
					GetDocument().myWriter.WriteLine("^ m T-m T-m T-m T-m ^ ^");
					break;
			}
			
			// Excel
			if (GetDocument().xlsBook != null)
			{
				GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_CENTER;

				GetDocument().xlsRow = GetDocument().xlsRow + 1;

				GetDocument().xlsCol = 0;
				GetDocument().xlsPutStr(0, 1, "X/L");
				GetDocument().xlsPutStr(0, 1, "X");
				GetDocument().xlsPutStr(0, 1, "Demand\nMoment\nPos");
				GetDocument().xlsPutStr(0, 1, "Demand\nMoment\nNeg");
				GetDocument().xlsPutStr(0, 1, "Moment\nCapacity\nPos");
				GetDocument().xlsPutStr(0, 1, "Moment\nCapacity\nNeg");
				GetDocument().xlsPutStr(0, 1, "Demand/\nCapacity\nPos");
				GetDocument().xlsPutStr(0, 1, "Demand/\nCapacity\nNeg");

				GetDocument().xlsRow = GetDocument().xlsRow + 1;
				GetDocument().xlsCol = 0;
				switch (GetDocument().Unit)
				{
					case "US":
						GetDocument().xlsPutStr(0, 1, " ");
						GetDocument().xlsPutStr(0, 1, "ft");
						GetDocument().xlsPutStr(0, 1, "k-ft");
						GetDocument().xlsPutStr(0, 1, "k-ft");
						GetDocument().xlsPutStr(0, 1, "k-ft");
						GetDocument().xlsPutStr(0, 1, "k-ft");
						GetDocument().xlsPutStr(0, 1, " ");
						GetDocument().xlsPutStr(0, 1, " ");
						break;
					case "SI":
						GetDocument().xlsPutStr(0, 1, " ");
						GetDocument().xlsPutStr(0, 1, "m");
						GetDocument().xlsPutStr(0, 1, "kN-m");
						GetDocument().xlsPutStr(0, 1, "kN-m");
						GetDocument().xlsPutStr(0, 1, "kN-m");
						GetDocument().xlsPutStr(0, 1, "kN-m");
						GetDocument().xlsPutStr(0, 1, " ");
						GetDocument().xlsPutStr(0, 1, " ");
						break;
					default:
						GetDocument().xlsPutStr(0, 1, " ");
						GetDocument().xlsPutStr(0, 1, "m");
						GetDocument().xlsPutStr(0, 1, "T-m");
						GetDocument().xlsPutStr(0, 1, "T-m");
						GetDocument().xlsPutStr(0, 1, "T-m");
						GetDocument().xlsPutStr(0, 1, "T-m");
						GetDocument().xlsPutStr(0, 1, " ");
						GetDocument().xlsPutStr(0, 1, " ");
						break;
				}

			}

			double a, b, c, d, e, f, g, h, j, k, l, m, n, o, p;
			foreach (string DataLine in DataLines)
			{
				LineData = DataLine.Split(Delimiter, StringSplitOptions.RemoveEmptyEntries);

				// The unit branches repeat those of WriteBlock34_1, so a change to one conversion
				// must be made in both methods.
				if (GetDocument().Unit == "SI")
				{
					a = float.Parse(LineData[1]) / 1000.0;
					LineData[1] = a.ToString("F2");

					b = float.Parse(LineData[2]) / 1000000.0;
					LineData[2] = b.ToString("F2");

					c = float.Parse(LineData[3]) / 1000000.0;
					LineData[3] = c.ToString("F2");

					d = float.Parse(LineData[4]) / 1000000.0;
					LineData[4] = d.ToString("F2");

					e = float.Parse(LineData[5]) / 1000000.0;
					LineData[5] = e.ToString("F2");
				}
				else if (GetDocument().Unit == "US")
				{
					f = float.Parse(LineData[1]) / 25.4 / 12;
					LineData[1] = f.ToString("F2");
					g = float.Parse(LineData[2]) / 1.3558e+06;
					LineData[2] = g.ToString("F2");
					h = float.Parse(LineData[3]) / 1.3558e+06;
					LineData[3] = h.ToString("F2");
					j = float.Parse(LineData[4]) / 1.3558e+06;
					LineData[4] = j.ToString("F2");
					k = float.Parse(LineData[5]) / 1.3558e+06;
					LineData[5] = k.ToString("F2");
				}
				else
				{
					// METRIC [T-m]
					l = float.Parse(LineData[1]) / 1000.0;
					LineData[1] = l.ToString("F2");

					m = float.Parse(LineData[2]) / 10000000.0;
					LineData[2] = m.ToString("F2");

					n = float.Parse(LineData[3]) / 10000000.0;
					LineData[3] = n.ToString("F2");

					o = float.Parse(LineData[4]) / 10000000.0;
					LineData[4] = o.ToString("F2");

					p = float.Parse(LineData[5]) / 10000000.0;
					LineData[5] = p.ToString("F2");
				}

				// Data Table
				GetDocument().myWriter.WriteLine(LineData[0].Trim().Replace(" ", "^") + " " + LineData[1].Trim().Replace(" ", "^") + " " + LineData[2].Trim().Replace(" ", "^") + " " + LineData[3].Trim().Replace(" ", "^") + " " + LineData[4].Trim().Replace(" ", "^") + " " + LineData[5].Trim().Replace(" ", "^") + " " + LineData[6].Trim().Replace(" ", "^") + " " + LineData[7].Trim().Replace(" ", "^"));

				// Excel
				if (GetDocument().xlsBook != null)
				{
					GetDocument().xlsRow = GetDocument().xlsRow + 1;
					GetDocument().xlsCol = 0;
					for (i = 0; i <= 7; i++)
					{
						GetDocument().xlsPutStr(0, 1, LineData[i]);
					}
				}
			}
			GetDocument().myWriter.WriteLine("~END_DATA_TAB");
		}


		/// <summary>
		/// Returns the rows of the block whose header line begins with name, compared with all
		/// spaces removed and name upper-cased, so "SPAN =2" matches a line "SPAN = 2". Rows run
		/// from the line after the header up to the next line starting with SPAN, RIGHTCANTILEVER,
		/// SELECTED or MOMENTCAPACITY, skipping blank lines. The first nCommentLines rows are then
		/// dropped, and everything from the first row containing EndOfBlockString is cut. A header
		/// that never appears yields an empty list.
		/// </summary>
		public List<string> ReadBlockData(string name, int nCommentLines, string EndOfBlockString, string FileName)
		{
			List<string> DataLines = new List<string>();

			string TextLine = "";
			bool startReading = false;
			myReader = new StreamReader(FileName);
			while (!myReader.EndOfStream)
			{
				TextLine = myReader.ReadLine();

				if (TextLine.Trim() == "")
				{
					continue;
				}
				// This check runs before the name test, so once reading has begun the next block
				// header ends the loop; before that, such lines fall through and may themselves
				// match name.
				if (TextLine.Trim().Replace(" ", "").StartsWith("SPAN") || TextLine.Trim().Replace(" ", "").StartsWith("RIGHTCANTILEVER") || TextLine.Trim().Replace(" ", "").StartsWith("SELECTED") || TextLine.Trim().Replace(" ", "").StartsWith("MOMENTCAPACITY"))
				{
					if (startReading)
					{
						break;
					}
				}

				// Only the first matching header starts a block, and the header line itself is not
				// stored.
				if (TextLine.Trim().Replace(" ", "").StartsWith(name.Replace(" ", "").ToUpper()) && !startReading)
				{
					startReading = true;
				}
				else if (startReading)
				{
					DataLines.Add(TextLine);
				}
			}
			myReader.Close();

			// extract comment lines
			if (DataLines.Count >= nCommentLines)
			{
				DataLines.RemoveRange(0, nCommentLines);
			}
			else
			{
				DataLines.Clear();
			}

			string Line = "";
			for (int i = 0; i < DataLines.Count; i++)
			{
				Line = DataLines[i];
				// Contains is used, so a row with the marker anywhere in it ends the block, and
				// that row and all after it are removed.
				if (Line.Trim().Contains(EndOfBlockString))
				{
					DataLines.RemoveRange(i, DataLines.Count - i);
					break;
				}
			}

			return DataLines;
		}
	}
}
