/*
 * Builds report section 17, a table of maximum crack widths per span, from crack_width.dat in the
 * folder named by the document's first argument. ProcessBlock reads the document's PrintStatus and
 * Sec_17 flags to decide what to do. A non-printing call only marks the section as present. A
 * printing call writes the section heading, pulls the span rows out of the file with ReadBlockData
 * and passes them to WriteBlock17. WriteBlock17 writes those rows as a ~DATA_TAB block to the
 * document's writer. When an Excel workbook is open, it also puts them on the sheet created here,
 * moving the document's shared xlsRow/xlsCol cursor.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace ReportGenerator
{
    class BlockCrackWidth
    {
        /// <summary>
        /// Shared report state read and changed here: the output writer, the section flag, the unit
        /// system and the Excel workbook, sheet and cursor.
        /// </summary>
        public CDoc myDoc;

        /// <summary>
        /// Opened anew on each ReadBlockData call and closed once the whole file has been read.
        /// </summary>
        private StreamReader myReader;
        /// <summary>
        /// Replaced with the list returned by ReadBlockData.
        /// </summary>
        private List<string> DataLines = new List<string>();
        /// <summary>
        /// Scratch list for headings; it is cleared before each use because WriteTextBlock writes
        /// every line it holds.
        /// </summary>
        private List<string> TextLines = new List<string>();

        public BlockCrackWidth(CDoc doc)
        {
            myDoc = doc;
        }

        private CDoc GetDocument() 
            {return myDoc;}

        public void ProcessBlock()
        {
            string filepath = "";
            // The first argument is taken as a folder, and the file name is appended after a
            // backslash.
            filepath = GetDocument().ArgumentList[0].Trim() + @"\crack_width.dat";

            // Without the file, the section is neither flagged nor written.
            if (!File.Exists(filepath))
            {
                return;
            }

            // On a non-printing call, the section is flagged as soon as the file exists, whether
            // or not the span table holds rows.
            if (!GetDocument().PrintStatus)
            {
                GetDocument().Sec_17 = true;
            }
            if (GetDocument().PrintStatus)
            {
                // A printing call writes nothing unless Sec_17 is already true.
                if (!GetDocument().Sec_17)
                {
                    return;
                }

                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 10, 1, 0, 1, 0);
                GeneralDataBlock.WriteBlankLine(1);
                TextLines.Clear();
                TextLines.Add(" 17 - CRACK WIDTH SUMMARY");
                GeneralDataBlock.WriteTextBlock(TextLines);
                GeneralDataBlock.WriteBlankLine(1);

                // Excel output happens only when a workbook exists; each section gets its own
                // sheet, and the cursor restarts at row 1, column 1.
                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsSheet = GetDocument().xlsBook.addSheet("(17)");
                    GetDocument().xlsRow = 1;
                    GetDocument().xlsCol = 1;
                    GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
                    GetDocument().xlsPutStr(0, 0, "17 - CRACK WIDTH SUMMARY");
                }
            }

            string  name = "17 - MAXIMUM SPAN CRACK WIDTHS";
            // After the header line, 4 non-blank lines are dropped as column headings, and the
            // table ends at the first line containing NOTE.
            DataLines = ReadBlockData(name.Trim(), 4, "NOTE", filepath);
            // An empty table leaves only the section heading in the output.
            if (DataLines != null && DataLines.Count > 0)
            {
                if (GetDocument().PrintStatus)
                {
                    WriteBlock17(DataLines, name);
                }
                if (!GetDocument().PrintStatus)
                {
                    GetDocument().Sec_17 = true;
                }
            }


        }

        /// <summary>
        /// Returns the non-blank lines after the first line containing name in upper case. The
        /// first nCommentLines of them are dropped, and so is everything from the first remaining
        /// line that contains EndOfBlockString. For example, a header, 4 heading lines, 3 span
        /// lines, a NOTE line and further text give nCommentLines 4 and return the 3 span lines.
        /// </summary>
        public List<string> ReadBlockData(string name, int nCommentLines, string EndOfBlockString, string FileName)
        {
            List<string> DataLineList = new List<string>(); ;
            string tmpString = "";
            bool bStart = false;

            myReader = new StreamReader(FileName);
            while (!myReader.EndOfStream)
            {
                tmpString = myReader.ReadLine();
                // Blank lines are skipped everywhere, so they never count toward nCommentLines.
                if (tmpString.Trim() == "") { continue; }
                // The match is case-sensitive against the file line, and only name is upper-cased.
                // After the start, later lines holding the header text again are kept as data.
                if (tmpString.Contains(name.ToUpper()) && bStart == false)
                {
                    bStart = true;
                }
                else if (bStart == true)
                {
                    DataLineList.Add(tmpString);
                }
            }
            myReader.Close();

            // With fewer lines than nCommentLines, everything is treated as comment and the result
            // is empty.
            if (DataLineList.Count >= nCommentLines)
            {
                DataLineList.RemoveRange(0, nCommentLines);
            }
            else
            {
                DataLineList.Clear();
            }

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

        /// <summary>
        /// Writes nothing unless the section is flagged and there is at least one row.
        /// </summary>
        public void WriteBlock17(List<string> DataLines, string HeadPrefix)
        {
            string[] Tempstr;
            if (!GetDocument().Sec_17)
            {
                return;
            }
            if (DataLines.Count == 0)
            {
                return;
            }

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
            TextLines.Clear();
            TextLines.Add("17.1 Maximum Span Crack Widths");
            GeneralDataBlock.WriteTextBlock(TextLines);
            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsCol = 1;
                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
                GetDocument().xlsPutStr(3, 0, TextLines[0]);
            }

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
            // "5" matches the five widths on the next line and the five header columns. A caret
            // joins words within one header cell, where the Excel header uses a newline.
            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            GetDocument().myWriter.WriteLine("5");
            GetDocument().myWriter.WriteLine("8 12 12 12 12");
            GetDocument().myWriter.WriteLine("Span Quasi^Allowable Quasi^Calculated Frequent^Allowable Frequent^Calculated");

            // Any unit setting other than US or SI gets centimetre labels. The leading caret fills
            // the Span column.
            if (GetDocument().Unit == "US") { GetDocument().myWriter.WriteLine("^ in in in in"); }
            else if (GetDocument().Unit == "SI") { GetDocument().myWriter.WriteLine("^ mm mm mm mm"); }
            else { GetDocument().myWriter.WriteLine("^ cm cm cm cm"); }

            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_CENTER;
                // The cursor moves two rows below the subsection title before the header cells are
                // written.
                GetDocument().xlsRow = GetDocument().xlsRow + 2;
                GetDocument().xlsCol = 0;
                GetDocument().xlsPutStr(0, 1, "Span");
                GetDocument().xlsPutStr(0, 1, "Quasi\nAllowable");
                GetDocument().xlsPutStr(0, 1, "Quasi\nCalculated");
                GetDocument().xlsPutStr(0, 1, "Frequent\nAllowable");
                GetDocument().xlsPutStr(0, 1, "Frequent\nCalculated");
                GetDocument().xlsRow++;
                GetDocument().xlsCol = 0;
                if (GetDocument().Unit == "US")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "in");
                    GetDocument().xlsPutStr(0, 1, "in");
                    GetDocument().xlsPutStr(0, 1, "in");
                    GetDocument().xlsPutStr(0, 1, "in");
                }
                else if (GetDocument().Unit == "SI")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "mm");
                    GetDocument().xlsPutStr(0, 1, "mm");
                    GetDocument().xlsPutStr(0, 1, "mm");
                    GetDocument().xlsPutStr(0, 1, "mm");
                }
                else
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "cm");
                    GetDocument().xlsPutStr(0, 1, "cm");
                    GetDocument().xlsPutStr(0, 1, "cm");
                    GetDocument().xlsPutStr(0, 1, "cm");
                }
            }

            foreach (string Linez in DataLines)
            {
                // Each data line must split into at least five space-separated fields; only the
                // first five are written, and a shorter line throws IndexOutOfRangeException.
                Tempstr = Linez.Split(" ".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
                GetDocument().myWriter.WriteLine(Tempstr[0].Trim() + " " + 
                                                Tempstr[1].Trim().Replace(" ", "^") + " " +
                                                Tempstr[2].Trim().Replace(" ", "^") + " " +
                                                Tempstr[3].Trim().Replace(" ", "^") + " " +
                                                Tempstr[4].Trim().Replace(" ", "^") + " ");

                if (GetDocument().xlsBook != null)
                {
                    // Each span takes one new spreadsheet row starting in column 0.
                    GetDocument().xlsRow++;
                    GetDocument().xlsCol = 0; 
                    for (int i = 0; i <= 4; i++)
                    {
                      GetDocument().xlsPutStr(0, 1, Tempstr[i]);
                    }
                }
           }

            GetDocument().myWriter.WriteLine("~END_DATA_TAB");
        }
    }
}
