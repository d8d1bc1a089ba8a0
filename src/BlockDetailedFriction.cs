/*
 * Builds report section 31, tendon friction and long-term stress losses, from friction_detail.dat
 * in the folder named by the document's first argument. ProcessBlock handles Sec_31 and the
 * section heading the same way as the other block writers. It then reads the blocks TENDON_A,
 * TENDON_B and TENDON_C in turn, and each ReadBlockData call re-reads the whole file. When
 * printing, WriteBlock11 splits each tendon's lines into fixed 24-line stations. In the text
 * report, it lays these out two stations side by side per ~DATA_TAB table, with a single-station
 * table for an odd last station. In Excel, it writes every station as its own table on the
 * section's sheet.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace ReportGenerator
{
    class BlockDetailedFriction
    {
        /// <summary>
        /// Shared report state: writer, Sec_31 flag, unit system and the Excel workbook, sheet and
        /// cursor.
        /// </summary>
        public CDoc myDoc;

        /// <summary>
        /// Opened anew for each ReadBlockData call and closed after the full read.
        /// </summary>
        private StreamReader myReader;
        private List<string> DataLines = new List<string>();
        private List<string> TextLines = new List<string>();

        public BlockDetailedFriction(CDoc doc)
        {
            myDoc = doc;
        }

        private CDoc GetDocument() 
            {return myDoc;}

        public void ProcessBlock()
        {
            string filepath = ""; 
            filepath = GetDocument().ArgumentList[0].Trim() + @"\friction_detail.dat";
            if (!File.Exists(filepath)) { return; }
 
            // A non-printing call flags the section as soon as the file exists, without looking at
            // its tendon blocks.
            if (!GetDocument().PrintStatus){ GetDocument().Sec_31 = true; }
            if (GetDocument().PrintStatus)
            {
                // A printing call skips the whole section unless Sec_31 was already set.
                if (!GetDocument().Sec_31) { return; }
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 10, 1, 0, 1, 0);
                GeneralDataBlock.WriteBlankLine(1);
                TextLines.Clear();
                TextLines.Add(" 31 - DETAILED FRICTION AND LONGTERM STRESS LOSSES");
                GeneralDataBlock.WriteTextBlock(TextLines);
                GeneralDataBlock.WriteBlankLine(1); 
                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsSheet = GetDocument().xlsBook.addSheet("(31)");
                    GetDocument().xlsRow = 1;
                    GetDocument().xlsCol = 1;
                    GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
                    GetDocument().xlsPutStr(0, 0, "31 - DETAILED FRICTION AND LONGTERM STRESS LOSSES");
                }
            }

            // No lines are skipped after a tendon header; a line containing NOTE ends the block
            // early. On a non-printing call, the three reads still run, and their results are
            // discarded.
            DataLines = ReadBlockData("TENDON_A", 0, "NOTE", filepath);
            if (GetDocument().PrintStatus) { WriteBlock11(DataLines, "TENDON_A"); }
            DataLines = ReadBlockData("TENDON_B", 0, "NOTE", filepath);
            if (GetDocument().PrintStatus) { WriteBlock11(DataLines, "TENDON_B"); }
            DataLines = ReadBlockData("TENDON_C", 0, "NOTE", filepath);
            if (GetDocument().PrintStatus) { WriteBlock11(DataLines, "TENDON_C"); }
        }

        public List<string> ReadBlockData(string name, int nCommentLines, string EndOfBlockString, string FileName)
        {
            List<string> DataLineList = new List<string>(); ;
            string tmpString = "";
            bool bStart = false;

            myReader = new StreamReader(FileName);
            while (!myReader.EndOfStream)
            {
                tmpString = myReader.ReadLine();
                if (tmpString.Trim() == "") { continue;}
                // Once a block has started, a line beginning TENDON_B or TENDON_C ends it, so
                // TENDON_A stops at TENDON_B, TENDON_B at TENDON_C, and TENDON_C runs to the end
                // of the file or its NOTE line. This test runs before the start test, so the
                // header line of the block being read never ends it.
                if (tmpString.Trim().Replace(" ", "").StartsWith("TENDON_B") ||
                    tmpString.Trim().Replace(" ", "").StartsWith("TENDON_C"))
                {
                    if (bStart) { break; }
                }
                // Spaces are removed from both sides before comparing, but only name is
                // upper-cased, so the file header must be upper case.
                if ((tmpString.Trim().Replace(" ", "").StartsWith(name.Replace(" ","").ToUpper())) 
                    && bStart == false)
                {
                    bStart = true;
                }
                else if (bStart) 
                {
                    DataLineList.Add(tmpString);
                }
            }
            myReader.Close();

            // clean up data by removing extra comments and lines after EndOfBlockString
            if (DataLineList.Count >= nCommentLines)
            {
                DataLineList.RemoveRange(0, nCommentLines);
            }
            else  // assume all is comment
            {
                DataLineList.Clear(); 
            }

            // Remove lines from EndOfBlockString onward
            string LineString = "";
            for (int i = 0; i < DataLineList.Count; i++)
            {
                LineString = DataLineList[i];
                if (LineString.Trim().Contains(EndOfBlockString))
                {
                    DataLineList.RemoveRange(i, DataLineList.Count - i);
                    break;
                }
            }
            return DataLineList;
        }

        public void WriteBlock11(List<string> DataLines, string Name)
        {
            // Write body text
            string[] Tempstr, TempStr1;
            // With no lines, not even the tendon name is written.
            if (DataLines.Count == 0) { return; }
            TextLines.Clear();

			GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
			TextLines.Add(Name);
			GeneralDataBlock.WriteTextBlock(TextLines);
			if (GetDocument().xlsBook != null)
			{
				GetDocument().xlsCol = 1;
				GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
				GetDocument().xlsPutStr(3, 0, TextLines[0]);
			}

			GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
			// pos/neg two stations each time
			int nStations = DataLines.Count / 24;
			string x1 = "", x2 = "", x3 = "";
            // Stations are paired (0,1), (2,3) and so on. For nStations 5 the pairs are (0,1) and
            // (2,3); at i = 4 the break below fires, and station 4 is left for the single-station
            // table. Lines beyond the last whole multiple of 24 are never read.
            for (int i = 0; i < nStations; i=i+2)
            {
				// for odd number of stations
				if (i == nStations - 1) { break; }

				GetDocument().myWriter.WriteLine("~DATA_TAB");
				GetDocument().myWriter.WriteLine(" ");
				GetDocument().myWriter.WriteLine("000");
				GetDocument().myWriter.WriteLine("9");
				// Nine widths and nine columns: X/L, then X and three stresses for each of the two
				// stations.
				GetDocument().myWriter.WriteLine("7 8 9 9 9 8 9 9 9");
				GetDocument().myWriter.WriteLine("X/L X Initial^Stress Longterm^Loss Final^Stress X Initial^Stress Longterm^Loss Final^Stress");
				if (GetDocument().Unit == "US") {GetDocument().myWriter.WriteLine("^ ft ksi ksi ksi ft ksi ksi ksi");}
				else if (GetDocument().Unit == "SI") { GetDocument().myWriter.WriteLine("^ m MPa MPa Mpa m MPa MPa MPa"); }
                else {GetDocument().myWriter.WriteLine("^ m T/cm2 T/cm2 T/cm2 m T/cm2 T/cm2 T/cm2");}
				x1 = DataLines[i * 24].Replace(" ", "^");
				x2 = DataLines[(i+1) * 24].Replace(" ", "^");
				GetDocument().myWriter.WriteLine("^ " + x1 + " ^ ^ ^ " + x2 + " ^ ^ ^");
				for (int j = 0; j < 21; j++)
				{
					Tempstr = DataLines[i*24+j+3].Split(" ".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
					TempStr1 = DataLines[(i + 1) * 24 + j+3].Split(" ".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
					
					GetDocument().myWriter.WriteLine(Tempstr[0].Trim().Replace(" ", "^") + " " +
													Tempstr[1].Trim().Replace(" ", "^") + " " +
													Tempstr[2].Trim().Replace(" ", "^") + " " +
													Tempstr[3].Trim().Replace(" ", "^") + " " +
													Tempstr[4].Trim().Replace(" ", "^") + " " +
													TempStr1[1].Trim().Replace(" ", "^") + " " +
													TempStr1[2].Trim().Replace(" ", "^") + " " +
													TempStr1[3].Trim().Replace(" ", "^") + " " +
													TempStr1[4].Trim().Replace(" ", "^"));
				}
				GetDocument().myWriter.WriteLine("~END_DATA_TAB");
            }
            // Nonzero for any odd station count. For example, IEEERemainder(5, 2) is 1 and
            // IEEERemainder(3, 2) is -1, because 1.5 rounds to 2. Zero stations gives 0, so a
            // tendon shorter than 24 lines prints only its name.
            if (Math.IEEERemainder(nStations, 2) != 0)
            {
				GetDocument().myWriter.WriteLine("~DATA_TAB");
				GetDocument().myWriter.WriteLine(" ");
				GetDocument().myWriter.WriteLine("000");
				GetDocument().myWriter.WriteLine("5");
				GetDocument().myWriter.WriteLine("7 8 9 9 9");
				GetDocument().myWriter.WriteLine("X/L X Initial^Stress Longterm^Loss Final^Stress");
				if (GetDocument().Unit == "US") { GetDocument().myWriter.WriteLine("^ ft ksi ksi ksi"); }
				else if (GetDocument().Unit == "SI") { GetDocument().myWriter.WriteLine("^ m MPa MPa MPa"); }
				else { GetDocument().myWriter.WriteLine("^ m T/cm2 T/cm2 T/cm2"); }
				// The last station, at index nStations - 1, is the one the pairing loop left out.
				x1 = DataLines[(nStations - 1) * 24].Replace(" ", "^");
				GetDocument().myWriter.WriteLine("^ " + x1 + " ^ ^ ^ ");
				for (int j = 0; j < 21; j++)
				{
					Tempstr = DataLines[(nStations - 1) * 24 + j + 3].Split(" ".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);

					GetDocument().myWriter.WriteLine(Tempstr[0].Trim().Replace(" ", "^") + " " +
													Tempstr[1].Trim().Replace(" ", "^") + " " +
													Tempstr[2].Trim().Replace(" ", "^") + " " +
													Tempstr[3].Trim().Replace(" ", "^") + " " +
													Tempstr[4].Trim().Replace(" ", "^"));
				}
				GetDocument().myWriter.WriteLine("~END_DATA_TAB");
            }
			if (GetDocument().xlsBook != null)
			{
				// The spreadsheet gets no pairing. Every station, odd or even, is written with its
				// label, its own header and unit rows, and its 21 rows of five fields.
				for (int i = 0; i < nStations; i++)
				{
					
						x1 = DataLines[i * 24];
						GetDocument().xlsCol = 1;
						GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
						// The label goes on its own row above the column headers.
						GetDocument().xlsPutStr(2, 0, x1);
						GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_CENTER;

						GetDocument().xlsRow++;
						GetDocument().xlsCol = 0;
						GetDocument().xlsPutStr(0, 1, "X/L");
						GetDocument().xlsPutStr(0, 1, "X");
						GetDocument().xlsPutStr(0, 1, "Initial\nStress");
						GetDocument().xlsPutStr(0, 1, "Longterm\nLoss");
						GetDocument().xlsPutStr(0, 1, "Final\nStress");
						GetDocument().xlsRow++;
						GetDocument().xlsCol = 0;
	          
						if (GetDocument().Unit == "US")
						{
							GetDocument().xlsPutStr(0, 1, " ");
							GetDocument().xlsPutStr(0, 1, "ft");
							GetDocument().xlsPutStr(0, 1, "ksi");
							GetDocument().xlsPutStr(0, 1, "ksi");
							GetDocument().xlsPutStr(0, 1, "ksi");
						}
						else if (GetDocument().Unit == "SI")
						{
							GetDocument().xlsPutStr(0, 1, " ");
							GetDocument().xlsPutStr(0, 1, "m");
							GetDocument().xlsPutStr(0, 1, "MPa");
							GetDocument().xlsPutStr(0, 1, "MPa");
							GetDocument().xlsPutStr(0, 1, "MPa");
						}
						else
						{
							GetDocument().xlsPutStr(0, 1, " ");
							GetDocument().xlsPutStr(0, 1, "m");
							GetDocument().xlsPutStr(0, 1, "T/cm2");
							GetDocument().xlsPutStr(0, 1, "T/cm2");
							GetDocument().xlsPutStr(0, 1, "T/cm2");
						}

						for (int j = 0; j < 21; j++)
						{
							Tempstr = DataLines[i* 24 + j + 3].Split(" ".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
							GetDocument().xlsRow++;
							GetDocument().xlsCol = 0; 
							for (int k = 0; k <= 4; k++)
							{
								GetDocument().xlsPutStr(0, 1, Tempstr[k]);
							}
						}
				}
			}
        }
    }
}
