/*
 * Turns the lateral moment envelope file, found in the folder named by the first document
 * argument, into report section 9. That section has tables 9.1 and 9.2 and, when redistribution is
 * on, a 9.3 table taken from a second file. ProcessBlock runs against the shared CDoc in two
 * modes: with PrintStatus false it only sets Sec_9 and the Sec_9_x flag of each block that has
 * data, and with PrintStatus true it writes the heading, the tables and a footnote. Each table is
 * cut from its file by ReadBlockData and passed to a WriteBlock9x method, which writes only when
 * its flag is set, so the flags must be set, as the non-printing mode does, before printing.
 * Output goes to the document's text writer as a tagged table and, when a workbook is open, to a
 * new sheet through the document's shared row and column cursor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using libxl;
using System.IO;

namespace ReportGenerator
{
	class BlockFactoredLateralMoment
	{
		/// <summary>
		/// Shared report state read and changed here: arguments, print mode, unit system, options,
		/// text writer, workbook cursor and the section flags linking the two modes.
		/// </summary>
		public CDoc myDoc;
		/// <summary>
		/// Replaced by a new reader on each ReadBlockData call and closed after that file is read
		/// to the end.
		/// </summary>
		private StreamReader myReader;
		/// <summary>
		/// Reused for every block; each ReadBlockData call replaces it with a fresh list.
		/// </summary>
		private List<string> DataLines = new List<string>();
		/// <summary>
		/// Buffer handed to GeneralDataBlock.WriteTextBlock; each table title and the footnote
		/// clear it before adding their line.
		/// </summary>
		private List<string> TextLines = new List<string>();

		/// <summary>
		/// Only keeps the document reference; no file is opened until ProcessBlock runs.
		/// </summary>
		public BlockFactoredLateralMoment(CDoc doc)
		{
			this.myDoc = doc;
		}

		/// <summary>
		/// Gets the document.
		/// </summary>
		private CDoc GetDocument()
		{
			return myDoc;
		}

		/// <summary>
		/// Processes the block.
		/// </summary>
		public void ProcessBlock()
		{
			// Both modes need lat_env.dat in the folder given by the first argument; without it
			// the method returns before setting or checking any flag, so section 9 is left out
			// entirely.
			string myFile = "";
			// --- environment lateral moments 
			myFile = GetDocument().ArgumentList[0].Trim() + "\\lat_env.dat";
			if (!File.Exists(myFile))
			{
				return;
			}

			// In the non-printing mode the section is marked present here; each block below sets
			// its own flag only if it yields rows.
			if (!GetDocument().PrintStatus)
			{
				GetDocument().Sec_9 = true;
			}
			if (GetDocument().PrintStatus)
			{
				// In printing mode a cleared Sec_9 suppresses the heading, every table and the
				// footnote.
				if (!GetDocument().Sec_9)
				{
					return;
				}

				// --- write block name
				GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 10, 1, 0, 1, 0);
				GeneralDataBlock.WriteBlankLine(1);
				TextLines.Add("9 - FACTORED LATERAL MOMENTS ENVELOPE");
				GeneralDataBlock.WriteTextBlock(TextLines);
				GeneralDataBlock.WriteBlankLine(1);

				if (GetDocument().xlsBook != null)
				{
					// An open workbook gets its own sheet for this section; the shared cursor is
					// reset to row 1, column 1 before the left-aligned title, and the table
					// writers carry on from that cursor.
					GetDocument().xlsSheet = GetDocument().xlsBook.addSheet("(9)");
					GetDocument().xlsRow = 1;
					GetDocument().xlsCol = 1;
					GetDocument().xlsAlignH = (AlignH)AlignH.ALIGNH_LEFT;
					GetDocument().xlsPutStr(0, 0, "9 - FACTORED LATERAL MOMENTS ENVELOPE");
				}
			}

			// ------------------------ block 9.1
			// --- read data from file
			DataLines = ReadBlockData("15.1 -", 3, "Envelope", myFile);

			// ReadBlockData returns the rows after the '15.1 -' heading, minus the three lines
			// that follow it, up to the first 'Envelope' line; an empty result leaves Sec_9_1
			// unset, so 9.1 is omitted when printing.
			if ((DataLines != null) && (DataLines.Count > 0))
			{
				// --- write block data
				if (GetDocument().PrintStatus)
				{
					WriteBlock91(DataLines);
				}
				if (!GetDocument().PrintStatus)
				{
					GetDocument().Sec_9_1 = true;
				}
			}

			// ------------------------ block 9.2
			// --- read data from file
			DataLines = ReadBlockData("15.2 -", 4, "Note", myFile);

			// Block 9.2 comes from the same file: rows after the '15.2 -' heading, minus four
			// lines, up to a 'Note' line, the next '15.3 -' heading or the end of the file.
			if ((DataLines != null) && (DataLines.Count > 0))
			{
				// --- write block data
				if (GetDocument().PrintStatus)
				{
					WriteBlock92(DataLines);
				}
				if (!GetDocument().PrintStatus)
				{
					GetDocument().Sec_9_2 = true;
				}
			}

			// ------------------------ block 9.3
			if (GetDocument().Redistributed == 1)
			{
				// --- redistributed factored moments
				myFile = GetDocument().ArgumentList[0].Trim() + "\\fm_lat_rds.dat";
				// The redistributed table is read from fm_lat_rds.dat only when Redistributed
				// equals 1; if that file is missing, 9.3 is dropped while 9.1 and 9.2 stay.
				if (File.Exists(myFile))
				{
					// --- read data from file
					DataLines = ReadBlockData("15.3 -", 3, "Note", myFile);

					if ((DataLines != null) && (DataLines.Count > 0))
					{
						// --- write block data
						if (GetDocument().PrintStatus)
						{
							WriteBlock93(DataLines);
						}
						if (!GetDocument().PrintStatus)
						{
							GetDocument().Sec_9_3 = true;
						}
					}
				}
			}

			// --- write footnote
			if (GetDocument().PrintStatus)
			{
				// The footnote prints whenever the section heading did, even if no table had data;
				// FOS equal to 2 selects the centerline wording and any other value the
				// face-of-support wording.
				GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
				TextLines.Clear();
				if (GetDocument().FOS == 2)
				{
					TextLines.Add("Note: Moments are reported at centerline");
				} 
				else
				{
					TextLines.Add("Note: Moments are reported at face of support");
				}
				
				GeneralDataBlock.WriteTextBlock(TextLines);      
			}
		}


		/// <summary>
		/// Reads the block data.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="nCommentLines">The n comment lines.</param>
		/// <param name="EndOfBlockString">The end of block string.</param>
		public List<string> ReadBlockData(string name, int nCommentLines, string EndOfBlockString, string FileName)
		{
			// Captures non-blank lines after the first line containing the upper-cased name and
			// stops at the next '15.2 -' or '15.3 -' heading or at end of file. The start line
			// itself is not kept, and the stop test only breaks once capture has begun, so a name
			// that is itself one of those headings still starts a block. Example: heading, three
			// header lines, five rows, then an 'Envelope' line gives five rows with nCommentLines
			// 3.
			List<string> ReadLine = new List<string>();
			string myLine = "";
			bool StartSearch = false;

			// The file is opened anew and scanned from the start for each block, so blocks can be
			// read in any order.
			myReader = new StreamReader(FileName);
			while (!myReader.EndOfStream)
			{
				myLine = myReader.ReadLine();
				if (myLine.Trim() == "")
				{
					continue;
				}

				// --- stop reading
				if ((myLine.Trim().StartsWith("15.2 -")) 
				|| (myLine.Trim().StartsWith("15.3 -")))
				{
					if (StartSearch)
					{
						break;
					}
				}

				// The match is case-sensitive and looks anywhere in the untrimmed line; after
				// capture starts, a later line containing the name is kept as data.
				if ((myLine.Contains(name.ToUpper())) && (!StartSearch))
				{
					StartSearch = true;
				}
				else if (StartSearch)
				{
					ReadLine.Add(myLine);
	
				}
			}     
            myReader.Close();

			// With fewer captured lines than nCommentLines nothing is removed, so those lines come
			// back as data.
			if (ReadLine.Count >= nCommentLines)
			{
				ReadLine.RemoveRange(0, nCommentLines);
			}

			string line = "";
			// Everything from the first line whose trimmed text starts with EndOfBlockString is
			// cut; if none does, all captured lines after the header are returned.
			for (int c = 0; c < ReadLine.Count; c++)
			{
				line = ReadLine[c];
				if (line.Trim().StartsWith(EndOfBlockString))
				{
					ReadLine.RemoveRange(c, ReadLine.Count - c);
					break;
				}
			}

			// Never null; the list is empty when no line contains the name.
			return ReadLine;
		}

		/// <summary>
		/// Writes the 9.1 table with three columns (span, left and right moment) and one row per
		/// data line.
		/// </summary>
		public void WriteBlock91(List<string> DataLines)
		{
			string[] separator = { " " };
			string[] values;
			int col;

			// Flag set by the non-printing mode; without it this writes nothing even when rows are
			// passed in.
			if (!GetDocument().Sec_9_1)
			{
				return;
			}

			if (DataLines.Count == 0)
			{
				return;
			}

			GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
			TextLines.Clear();
			TextLines.Add("9.1 Input Lateral Moments");
			GeneralDataBlock.WriteTextBlock(TextLines);
			
			GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
			// The table is framed by ~DATA_TAB and ~END_DATA_TAB; after the marker and a blank
			// line come a fixed '000' line, the column count and one width per column, so the
			// count, the widths, the header cells, the unit cells and each row's fields must stay
			// equal in number when columns change.
			GetDocument().myWriter.WriteLine("~DATA_TAB");
			GetDocument().myWriter.WriteLine(" ");

			GetDocument().myWriter.WriteLine("000");
			GetDocument().myWriter.WriteLine("3");
			GetDocument().myWriter.WriteLine("7 11 11");

			// Header and unit lines are split on spaces into one cell per column; a lone '^' fills
			// a cell with no text, here the units cell under Span.
			GetDocument().myWriter.WriteLine("Span Left Right");
			// 'US' gives k-ft, 'SI' gives kN-m and any other value, including null, gives T-m; the
			// workbook branch below repeats the same choice.
			if (GetDocument().Unit == "US")
			{
				GetDocument().myWriter.WriteLine("^ k-ft k-ft");
			} 
			else if (GetDocument().Unit == "SI")
			{
				GetDocument().myWriter.WriteLine("^ kN-m kN-m");
			} 
			else
			{
				GetDocument().myWriter.WriteLine("^ T-m T-m");
			}

			// The workbook copy puts the title, then the header two rows down, then units and each
			// data row one row further, with xlsCol reset to 0 at the start of each row on the
			// shared cursor.
			if (GetDocument().xlsBook != null)
			{
				GetDocument().xlsCol = 1;
			    GetDocument().xlsAlignH = (AlignH)AlignH.ALIGNH_LEFT;
			    GetDocument().xlsPutStr(3, 0, "9.1 Input Lateral Moments");
				GetDocument().xlsAlignH = (AlignH)AlignH.ALIGNH_CENTER;
				
				// --- table header
				GetDocument().xlsRow += 2;
                GetDocument().xlsCol = 0;
				GetDocument().xlsPutStr(0, 1, "Span");
				GetDocument().xlsPutStr(0, 1, "Left");
				GetDocument().xlsPutStr(0, 1, "Right");
				
				// --- units
				GetDocument().xlsRow += 1;
                GetDocument().xlsCol = 0;
				if (GetDocument().Unit == "US")
				{
					GetDocument().xlsPutStr(0, 1, " ");
					GetDocument().xlsPutStr(0, 1, "k-ft");
					GetDocument().xlsPutStr(0, 1, "k-ft");
				} 
				else if (GetDocument().Unit == "SI")
				{
					GetDocument().xlsPutStr(0, 1, " ");
					GetDocument().xlsPutStr(0, 1, "kN-m");
					GetDocument().xlsPutStr(0, 1, "kN-m");
				} 
				else
				{
					GetDocument().xlsPutStr(0, 1, " ");
					GetDocument().xlsPutStr(0, 1, "T-m");
					GetDocument().xlsPutStr(0, 1, "T-m");
				}
			}
			foreach (string DataLine in DataLines)
			{
				// Fields are split on runs of spaces, so a row needs at least three tokens or
				// indexing throws; extra tokens are ignored.
				values = DataLine.Split(separator, StringSplitOptions.RemoveEmptyEntries);
				GetDocument().myWriter.WriteLine(values[0].Trim() + " " 
					+ values[1].Trim().Replace(" ", "^") + " "
					+ values[2].Trim().Replace(" ", "^"));

				if (GetDocument().xlsBook != null)
				{
					// --- data lines
					GetDocument().xlsRow += 1;
                    GetDocument().xlsCol = 0;
					for (col = 0; col <= 2; col++)
					{
						GetDocument().xlsPutStr(0, 1, values[col]);
					}
				}
			}
			GetDocument().myWriter.WriteLine("~END_DATA_TAB");
		}

		/// <summary>
		/// Writes the 9.2 table of seven columns: span, then maximum and minimum moments at the
		/// left, middle and right.
		/// </summary>
		public void WriteBlock92(List<string> DataLines)
		{
			string[] separator = { " " };
			string[] values;
			int col;
			if (!GetDocument().Sec_9_2)
			{
				return;
			}

			if (DataLines.Count == 0)
			{
				return;
			}

			GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
			TextLines.Clear();
			TextLines.Add("9.2 Factored Lateral Moments (Not Redistributed)");
			GeneralDataBlock.WriteTextBlock(TextLines);
			
			GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
			GetDocument().myWriter.WriteLine("~DATA_TAB");
			GetDocument().myWriter.WriteLine(" ");

			GetDocument().myWriter.WriteLine("000");
			GetDocument().myWriter.WriteLine("7");
			GetDocument().myWriter.WriteLine("7 11 11 11 11 11 11");

			// The concatenation yields seven space-separated cells, such as 'Left^^^^^^^^Max' and
			// '^^^Middle^^^^Min', where '^' runs join the two words of each cell, matching the
			// column count of 7.
			GetDocument().myWriter.WriteLine("Span Left" + "^" + "^" + "^" + "^" + "^" + "^" + "^" + "^" +
			"Max Left" + "^" + "^" + "^" + "^" + "^" + "^" + "^" + "^" + "^" +
			"Min " + "^" + "^" + "^" + 
			"Middle" + "^" + "^" + "^" + "^" + 
			"Max " + "^" + "^" + "^" + 
			"Middle" + "^" + "^" + "^" + "^" + 
			"Min Right" + "^" + "^" + "^" + "^" + "^" + "^" +
			"Max Right" + "^" + "^" + "^" + "^" + "^" + "^" + "^" +
			"Min");
			if (GetDocument().Unit == "US")
			{
				GetDocument().myWriter.WriteLine("^ k-ft k-ft k-ft k-ft k-ft k-ft");
			} 
			else if (GetDocument().Unit == "SI")
			{
				GetDocument().myWriter.WriteLine("^ kN-m kN-m kN-m kN-m kN-m kN-m");
			} 
			else
			{
				GetDocument().myWriter.WriteLine("^ T-m T-m T-m T-m T-m T-m");
			}

			if (GetDocument().xlsBook != null)
			{
				GetDocument().xlsCol = 1;
			    GetDocument().xlsAlignH = (AlignH)AlignH.ALIGNH_LEFT;
			    GetDocument().xlsPutStr(3, 0, "9.2 Factored Lateral Moments (Not Redistributed)");
				GetDocument().xlsAlignH = (AlignH)AlignH.ALIGNH_CENTER;

				// --- table header
				GetDocument().xlsRow += 2;
                GetDocument().xlsCol = 0;
				GetDocument().xlsPutStr(0, 1, "Span");
				// Workbook header cells put the two words on separate lines with a newline instead
				// of '^'.
				GetDocument().xlsPutStr(0, 1, "Left" + "\n" + "Max");
				GetDocument().xlsPutStr(0, 1, "Left" + "\n" + "Min");
				GetDocument().xlsPutStr(0, 1, "Middle" + "\n" + "Max");
				GetDocument().xlsPutStr(0, 1, "Middle" + "\n" + "Min");
				GetDocument().xlsPutStr(0, 1, "Right" + "\n" + "Max");
				GetDocument().xlsPutStr(0, 1, "Right" + "\n" + "Min");

				// --- units
				GetDocument().xlsRow += 1;
                GetDocument().xlsCol = 0;
				if (GetDocument().Unit == "US")
				{
					GetDocument().xlsPutStr(0, 1, " ");
					GetDocument().xlsPutStr(0, 1, "k-ft");
					GetDocument().xlsPutStr(0, 1, "k-ft");
					GetDocument().xlsPutStr(0, 1, "k-ft");
					GetDocument().xlsPutStr(0, 1, "k-ft");
					GetDocument().xlsPutStr(0, 1, "k-ft");
					GetDocument().xlsPutStr(0, 1, "k-ft");
				} 
				else if (GetDocument().Unit == "SI")
				{
					GetDocument().xlsPutStr(0, 1, " ");
					GetDocument().xlsPutStr(0, 1, "kN-m");
					GetDocument().xlsPutStr(0, 1, "kN-m");
					GetDocument().xlsPutStr(0, 1, "kN-m");
					GetDocument().xlsPutStr(0, 1, "kN-m");
					GetDocument().xlsPutStr(0, 1, "kN-m");
					GetDocument().xlsPutStr(0, 1, "kN-m");
				} 
				else
				{
					GetDocument().xlsPutStr(0, 1, " ");
					GetDocument().xlsPutStr(0, 1, "T-m");
					GetDocument().xlsPutStr(0, 1, "T-m");
					GetDocument().xlsPutStr(0, 1, "T-m");
					GetDocument().xlsPutStr(0, 1, "T-m");
					GetDocument().xlsPutStr(0, 1, "T-m");
					GetDocument().xlsPutStr(0, 1, "T-m");
				}
			}

			foreach (string DataLine in DataLines)
			{
				// Each row needs at least seven tokens; a shorter row throws at indexing.
				values = DataLine.Split(separator, StringSplitOptions.RemoveEmptyEntries);
				GetDocument().myWriter.WriteLine(values[0].Trim() + " "
					+ values[1].Trim().Replace(" ", "^") + " "
					+ values[2].Trim().Replace(" ", "^") + " "
					+ values[3].Trim().Replace(" ", "^") + " "
					+ values[4].Trim().Replace(" ", "^") + " "
					+ values[5].Trim().Replace(" ", "^") + " "
					+ values[6].Trim().Replace(" ", "^"));

				if (GetDocument().xlsBook != null)
				{
					// --- data lines
					GetDocument().xlsRow += 1;
                    GetDocument().xlsCol = 0;
					for (col = 0; col <= 6; col++)
					{
						GetDocument().xlsPutStr(0, 1, values[col]);
					}
				}
			}
			GetDocument().myWriter.WriteLine("~END_DATA_TAB");
		}

		/// <summary>
		/// Writes the 9.3 table: the seven 9.2 columns plus left and right redistribution
		/// coefficients, nine in all, from the redistribution file.
		/// </summary>
		public void WriteBlock93(List<string> DataLines)
		{
			string[] separator = { " " };
			string[] values;
			int col;

			if (!GetDocument().Sec_9_3)
			{
				return;
			}

			if (DataLines.Count == 0)
			{
				return;
			}

			GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
			TextLines.Clear();
			TextLines.Add("9.3 Factored Lateral Moments (Redistributed)");
			GeneralDataBlock.WriteTextBlock(TextLines);

			GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
			GetDocument().myWriter.WriteLine("~DATA_TAB");
			GetDocument().myWriter.WriteLine(" ");

			GetDocument().myWriter.WriteLine("000");
			// Nine columns, the two coefficient columns with width 10; they have no unit, hence
			// the trailing '^ ^' on each unit line.
			GetDocument().myWriter.WriteLine("9");
			GetDocument().myWriter.WriteLine("7 11 11 11 11 11 11 10 10");

			// Same seven cells as 9.2, then 'Redist.^Coef.^Left' and 'Redist.^Coef^Right' as cells
			// eight and nine.
			GetDocument().myWriter.WriteLine("Span Left" + "^" + "^" + "^" + "^" + "^" + "^" + "^" + "^" +
			"Max Left" + "^" + "^" + "^" + "^" + "^" + "^" + "^" + "^" + "^" +
			"Min " + "^" + "^" + "^" +
			"Middle" + "^" + "^" + "^" + "^" +
			"Max " + "^" + "^" + "^" +
			"Middle" + "^" + "^" + "^" + "^" +
			"Min Right" + "^" + "^" + "^" + "^" + "^" + "^" +
			"Max Right" + "^" + "^" + "^" + "^" + "^" + "^" + "^" +
			"Min Redist." + "^" + "Coef." + "^" + "Left Redist." + "^" + "Coef" + "^" + "Right");
			if (GetDocument().Unit == "US")
			{
				GetDocument().myWriter.WriteLine("^ k-ft k-ft k-ft k-ft k-ft k-ft ^ ^");
			}
			else if (GetDocument().Unit == "SI")
			{
				GetDocument().myWriter.WriteLine("^ kN-m kN-m kN-m kN-m kN-m kN-m ^ ^");
			}
			else
			{
				GetDocument().myWriter.WriteLine("^ T-m T-m T-m T-m T-m T-m ^ ^");
			}

			if (GetDocument().xlsBook != null)
			{
				GetDocument().xlsCol = 1;
				GetDocument().xlsAlignH = (AlignH)AlignH.ALIGNH_LEFT;
				GetDocument().xlsPutStr(3, 0, "9.3 Factored Lateral Moments (Redistributed)");
				GetDocument().xlsAlignH = (AlignH)AlignH.ALIGNH_CENTER;

				// --- table header
				GetDocument().xlsRow += 2;
                GetDocument().xlsCol = 0;
				GetDocument().xlsPutStr(0, 1, "Span");
				GetDocument().xlsPutStr(0, 1, "Left" + "\n" + "Max");
				GetDocument().xlsPutStr(0, 1, "Left" + "\n" + "Min");
				GetDocument().xlsPutStr(0, 1, "Middle" + "\n" + "Max");
				GetDocument().xlsPutStr(0, 1, "Middle" + "\n" + "Min");
				GetDocument().xlsPutStr(0, 1, "Right" + "\n" + "Max");
				GetDocument().xlsPutStr(0, 1, "Right" + "\n" + "Min");
				GetDocument().xlsPutStr(0, 1, "Redist." + "\n" + "Coef." + "\n" + "Left");
				GetDocument().xlsPutStr(0, 1, "Redist." + "\n" + "Coef." + "\n" + "Right");

				// --- units
				GetDocument().xlsRow += 1;
                GetDocument().xlsCol = 0;
				if (GetDocument().Unit == "US")
				{
					GetDocument().xlsPutStr(0, 1, " ");
					GetDocument().xlsPutStr(0, 1, "k-ft");
					GetDocument().xlsPutStr(0, 1, "k-ft");
					GetDocument().xlsPutStr(0, 1, "k-ft");
					GetDocument().xlsPutStr(0, 1, "k-ft");
					GetDocument().xlsPutStr(0, 1, "k-ft");
					GetDocument().xlsPutStr(0, 1, "k-ft");
					// Blank unit cells under the two coefficient columns keep the workbook row
					// aligned with its nine headers.
					GetDocument().xlsPutStr(0, 1, " ");
					GetDocument().xlsPutStr(0, 1, " ");
				}
				else if (GetDocument().Unit == "SI")
				{
					GetDocument().xlsPutStr(0, 1, " ");
					GetDocument().xlsPutStr(0, 1, "kN-m");
					GetDocument().xlsPutStr(0, 1, "kN-m");
					GetDocument().xlsPutStr(0, 1, "kN-m");
					GetDocument().xlsPutStr(0, 1, "kN-m");
					GetDocument().xlsPutStr(0, 1, "kN-m");
					GetDocument().xlsPutStr(0, 1, "kN-m");
					GetDocument().xlsPutStr(0, 1, " ");
					GetDocument().xlsPutStr(0, 1, " ");
				}
				else
				{
					GetDocument().xlsPutStr(0, 1, " ");
					GetDocument().xlsPutStr(0, 1, "T-m");
					GetDocument().xlsPutStr(0, 1, "T-m");
					GetDocument().xlsPutStr(0, 1, "T-m");
					GetDocument().xlsPutStr(0, 1, "T-m");
					GetDocument().xlsPutStr(0, 1, "T-m");
					GetDocument().xlsPutStr(0, 1, "T-m");
					GetDocument().xlsPutStr(0, 1, " ");
					GetDocument().xlsPutStr(0, 1, " ");
				}
			}

			foreach (string DataLine in DataLines)
			{
				// Each row needs at least nine tokens; a shorter row throws at indexing.
				values = DataLine.Split(separator, StringSplitOptions.RemoveEmptyEntries);
				GetDocument().myWriter.WriteLine(values[0].Trim() + " "
					+ values[1].Trim().Replace(" ", "^") + " "
					+ values[2].Trim().Replace(" ", "^") + " "
					+ values[3].Trim().Replace(" ", "^") + " "
					+ values[4].Trim().Replace(" ", "^") + " "
					+ values[5].Trim().Replace(" ", "^") + " "
					+ values[6].Trim().Replace(" ", "^")  + " "
					+ values[7].Trim().Replace(" ", "^") + " "
					+ values[8].Trim().Replace(" ", "^"));

				if (GetDocument().xlsBook != null)
				{
					// --- data lines
					GetDocument().xlsRow += 1;
                    GetDocument().xlsCol = 0;
					for (col = 0; col <= 8; col++)
					{
						GetDocument().xlsPutStr(0, 1, values[col]);
					}
				}
			}
			GetDocument().myWriter.WriteLine("~END_DATA_TAB");
		}
	}
}
