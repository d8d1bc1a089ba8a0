/*
 * Builds report section 14 (deflections) from mspdef.dat, which sits in the folder given by the
 * first program argument. ProcessBlock runs in two passes, chosen by the document's PrintStatus.
 * With PrintStatus false it only sets Sec_14, plus a Sec_14_n flag for each subsection from 14.1
 * to 14.4 that has data. With PrintStatus true and Sec_14 set, it writes the section heading, a
 * table for each flagged subsection and a closing note. ReadBlockData cuts one subsection's lines
 * out of the file, and WriteBlock14n writes them as a ~DATA_TAB text table and, when a workbook is
 * open, as rows on a sheet named "(14)".
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using libxl;

namespace ReportGenerator
{
    class BlockDeflection
    {
        /// <summary>
        /// Shared report state lives on this object: input folder, pass flags, text writer,
        /// workbook and the Excel cursor (xlsRow, xlsCol, xlsAlignH) that every write here moves.
        /// </summary>
        public CDoc myDoc;
        /// <summary>
        /// Reassigned on every ReadBlockData call and closed before that call returns, so it
        /// carries nothing from one call to the next.
        /// </summary>
        StreamReader myReader;

        /// <summary>
        /// Holds one subsection at a time; ProcessBlock overwrites it on each loop pass before
        /// handing it to WriteBlock14n.
        /// </summary>
        List<string> DataLines = new List<string>();
        /// <summary>
        /// Scratch list for GeneralDataBlock.WriteTextBlock; it is cleared before each use so
        /// earlier lines are not written again.
        /// </summary>
        List<string> TextLines = new List<string>();
        //------------------------------------------------
        public BlockDeflection(CDoc doc)
        {
            myDoc = doc;
        }
        //--------------------------------
        CDoc GetDocument()
        {
            return myDoc;
        }
        //----------------------------
        public void ProcessBlock()
        {
            string fName = "";

            // A missing file ends the method at once, so section 14 is neither flagged nor
            // printed.
            fName = GetDocument().ArgumentList[0].Trim() + "\\mspdef.dat";
            if (!File.Exists(fName))
            {
                return;
            }

            // Non-printing pass: record that the section exists so that a later printing pass will
            // produce it.
            if (GetDocument().PrintStatus == false)
            {
                GetDocument().Sec_14 = true;
            }

            if (GetDocument().PrintStatus == true)
            {
                // Printing pass: an unflagged section is skipped entirely, including the
                // subsection loop and the closing note.
                if (GetDocument().Sec_14 != true) return;

                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 10, 1, 0, 1, 0);
                GeneralDataBlock.WriteBlankLine(1);
                TextLines.Clear();
                TextLines.Add(" 14 - DEFLECTIONS");
                GeneralDataBlock.WriteTextBlock(TextLines);
                GeneralDataBlock.WriteBlankLine(1);

                // Excel output is optional. Without a workbook only the text stream is written.
                // With one, the section gets its own sheet, and the cursor reset here is where
                // WriteBlock14n's row increments start.
                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsSheet = GetDocument().xlsBook.addSheet("(14)");
                    GetDocument().xlsRow = 1; GetDocument().xlsCol = 1;
                    GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
                    GetDocument().xlsPutStr(0, 0, "14 - DEFLECTIONS");
                }
            }

            // Subsections are found by heading. For example, iblock 2 gives HeadPrefix "14.3" and
            // the search key "14.3 - ". The loop runs in both passes: the non-printing pass uses
            // it to set Sec_14_n flags, and the printing pass writes the subsections those flags
            // allow.
            for (int iblock = 0, N = 4; iblock < N; iblock++)
            {
                string HeadPrefix = "14." + (iblock + 1).ToString();
                // After the heading, four non-blank lines are dropped, and the block ends at the
                // first line containing NOTE.
                DataLines = ReadBlockData(HeadPrefix.Trim() + " - ", 4, "NOTE", fName);
                if (DataLines != null && DataLines.Count > 0)
                {
                    if (GetDocument().PrintStatus == true)
                    {
                        WriteBlock14n(DataLines, iblock, HeadPrefix);
                    }
                    if (GetDocument().PrintStatus == false)
                    {
                        GetDocument().Sec_14_n[iblock] = true;
                    }
                }
            }

            // The note is written whenever the section prints, even if none of the four
            // subsections had data.
            if (GetDocument().PrintStatus == true)
            {
                TextLines.Clear();
                TextLines.Add("Note: Deflections are calculated using effective moment of inertia of cracked sections.");
                GeneralDataBlock.WriteTextBlock(TextLines);
            }
        }
        //-----------------------------------
        public List<string> ReadBlockData(string name, int nCommentLines, string EndOfBlockString, string FileName)
        {
            // Reads the whole file from the start on every call. It keeps the non-blank lines
            // after the first line containing name in upper case; the heading line itself is not
            // kept.
            List<string> Lines = new List<string>();

            string OneLine = "";
            bool FoundIt = false;

            myReader = new StreamReader(FileName);
            while (!myReader.EndOfStream)
            {
                OneLine = myReader.ReadLine();

                if (OneLine.Trim() == "")
                {
                    continue;
                }
                
                // Collection stops at the next subsection heading. The check applies only after
                // FoundIt is set, so a block's own heading never stops it. Only 14.2 to 14.4 act
                // as stop markers, so the 14.4 block runs to the end of the file unless
                // EndOfBlockString cuts it first.
                if(OneLine.Trim().Contains("14.2 -") || OneLine.Trim().Contains("14.3 -") || OneLine.Trim().Contains("14.4 -"))
                {
                    if (FoundIt == true)
                    {
                        break;
                    }
                }

                if (OneLine.Contains(name.ToUpper()) && FoundIt == false)
                {
                    FoundIt = true;
                    continue;
                }

                if (FoundIt == true)
                {
                    Lines.Add(OneLine);
                }
            }
            myReader.Close();

            // Drops the leading nCommentLines lines, and a block shorter than that becomes empty.
            // Blank lines were skipped while reading, so they never count toward nCommentLines.
            if (Lines.Count >= nCommentLines)
            {
                Lines.RemoveRange(0, nCommentLines);
            }
            else
            {
                Lines.Clear();   
            }

            string TA = "";
            // Cuts the block at the first line containing EndOfBlockString, removing that line and
            // everything after it. Example: with nCommentLines 4, a heading followed by 4 lines, 3
            // data rows and a NOTE line yields the 3 data rows.
            for (int lin = 0; lin < Lines.Count; lin++)
            {
                TA = Lines[lin];
                if (TA.Trim().Contains(EndOfBlockString))
                {
                    Lines.RemoveRange(lin, Lines.Count - lin);
                    break;
                }
            }

            return Lines;
        }
        //----------------------------------------------------------------------------------
        public void WriteBlock14n(List<string> DataLines, int iblock, string HeadPrefix)
        {
            // Writes nothing unless the subsection was flagged by a non-printing pass and has at
            // least one data line.
            if (GetDocument().Sec_14_n[iblock] == false) return;
            if (DataLines.Count == 0) return;

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);

            TextLines.Clear();
            // Example: HeadPrefix "14.2" with iblock 1 gives "14.2 Maximum Span Deflections -
            // Service Combination 2".
            TextLines.Add(HeadPrefix.Trim() + " Maximum Span Deflections - Service Combination " + (iblock + 1).ToString());
            GeneralDataBlock.WriteTextBlock(TextLines);

            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsCol = 1; GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
                GetDocument().xlsPutStr(3, 0, TextLines[0]);
            }
            
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);

            // The table header is the ~DATA_TAB marker, a blank line, "000", the column count, one
            // width per column, the space-separated column titles and a unit row whose leading "^"
            // stands under Span. The count, the widths and the titles must stay the same length.
            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");

            string[] strColumns = { " ", "(", ")" };
            string[] strArray;

            // PTMode 1 adds the SW+PT column, giving 9 columns instead of 8.
            if (GetDocument().PTMode == 1)
            {
                GetDocument().myWriter.WriteLine("9");                
                GetDocument().myWriter.WriteLine("8 8 8 9 12 12 12 12 12");                
                GetDocument().myWriter.WriteLine("Span SW SW+PT SW+PT+SDL SW+PT+SDL+Creep LL X Sustained Total");
                // Any unit other than US or SI falls back to centimetres, both here and in the
                // Excel unit row.
                if (GetDocument().Unit == "US")
                {
                    GetDocument().myWriter.WriteLine("^ in in in in in in in in");
                }
                else if (GetDocument().Unit == "SI")
                {
                    GetDocument().myWriter.WriteLine("^ mm mm mm mm mm mm mm mm");
                }
                else 
                {
                    GetDocument().myWriter.WriteLine("^ cm cm cm cm cm cm cm cm");
                }

                // The Excel header repeats the text titles, putting line breaks inside the long
                // ones. xlsRow moves down two rows for the titles and one more for the units, and
                // xlsCol restarts at 0 for each row.
                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_CENTER;

                    GetDocument().xlsRow = GetDocument().xlsRow + 2; GetDocument().xlsCol = 0;
                    GetDocument().xlsPutStr(0, 1, "Span");
                    GetDocument().xlsPutStr(0, 1, "SW");
                    GetDocument().xlsPutStr(0, 1, "SW+PT");
                    GetDocument().xlsPutStr(0, 1, "SW+PT\n+SDL");
                    GetDocument().xlsPutStr(0, 1, "SW+PT\n+SDL\n+Creep");
                    GetDocument().xlsPutStr(0, 1, "LL");
                    GetDocument().xlsPutStr(0, 1, "X");
                    GetDocument().xlsPutStr(0, 1, "Sustained");
                    GetDocument().xlsPutStr(0, 1, "Total");

                    GetDocument().xlsRow++; GetDocument().xlsCol = 0;
                    if (GetDocument().Unit == "US")
                    {
                        GetDocument().xlsPutStr(0, 1, " ");
                        GetDocument().xlsPutStr(0, 1, "in");
                        GetDocument().xlsPutStr(0, 1, "in");
                        GetDocument().xlsPutStr(0, 1, "in");
                        GetDocument().xlsPutStr(0, 1, "in");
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
                        GetDocument().xlsPutStr(0, 1, "cm");
                        GetDocument().xlsPutStr(0, 1, "cm");
                        GetDocument().xlsPutStr(0, 1, "cm");
                        GetDocument().xlsPutStr(0, 1, "cm");
                    }
                }
            }
            // Without PTMode 1 the SW+PT column is left out and the combined titles lose their PT
            // term, so every later pair starts one token earlier.
            if (GetDocument().PTMode != 1)
            {
                GetDocument().myWriter.WriteLine("8");
                GetDocument().myWriter.WriteLine("8 8 8 12 12 12 12 12"); 
                GetDocument().myWriter.WriteLine("Span SW SW+SDL SW+SDL+Creep LL X Sustained Total");
                if (GetDocument().Unit == "US")
                {
                    GetDocument().myWriter.WriteLine("^ in in in in in in in");
                }
                else if (GetDocument().Unit == "SI")
                {
                    GetDocument().myWriter.WriteLine("^ mm mm mm mm mm mm mm");
                }
                else
                {
                    GetDocument().myWriter.WriteLine("^ cm cm cm cm cm cm cm");
                }

                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_CENTER;

                    GetDocument().xlsRow = GetDocument().xlsRow + 2; GetDocument().xlsCol = 0;
                    GetDocument().xlsPutStr(0, 1, "Span");
                    GetDocument().xlsPutStr(0, 1, "SW");
                    GetDocument().xlsPutStr(0, 1, "SW+SDL");
                    GetDocument().xlsPutStr(0, 1, "SW+SDL\n+Creep");
                    GetDocument().xlsPutStr(0, 1, "LL");
                    GetDocument().xlsPutStr(0, 1, "X");
                    GetDocument().xlsPutStr(0, 1, "Sustained");
                    GetDocument().xlsPutStr(0, 1, "Total");

                    GetDocument().xlsRow++; GetDocument().xlsCol = 0;
                    if (GetDocument().Unit == "US")
                    {
                        GetDocument().xlsPutStr(0, 1, " ");
                        GetDocument().xlsPutStr(0, 1, "in");
                        GetDocument().xlsPutStr(0, 1, "in");
                        GetDocument().xlsPutStr(0, 1, "in");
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
                        GetDocument().xlsPutStr(0, 1, "cm");
                        GetDocument().xlsPutStr(0, 1, "cm");
                        GetDocument().xlsPutStr(0, 1, "cm");
                    }
                }
            }

            foreach (string iline in DataLines)
            {
                // Parentheses count as separators. A value written as 0.4 (500) therefore splits
                // into the tokens 0.4 and 500, and the rebuilt line puts the second token of each
                // pair back in parentheses as 0.4(500).
                strArray = iline.Split(strColumns, StringSplitOptions.RemoveEmptyEntries);

                // PTMode 1 rows need at least 14 tokens: four single values, then five
                // value/parenthesised pairs at tokens 4-5, 6-7, 8-9, 10-11 and 12-13. That gives
                // the 9 columns declared in the header.
                if (GetDocument().PTMode == 1)
                {
                    GetDocument().myWriter.WriteLine(strArray[0].Trim() + " " + strArray[1].Trim().Replace(" ", "^") + " " + strArray[2].Trim().Replace(" ", "^") + " " + strArray[3].Trim().Replace(" ", "^") + " " + strArray[4].Trim().Replace(" ", "^") + "(" + strArray[5].Trim().Replace(" ", "^") + ") " + strArray[6].Trim().Replace(" ", "^") + "(" + strArray[7].Trim().Replace(" ", "^") + ") " + strArray[8].Trim().Replace(" ", "^") + "(" + strArray[9].Trim().Replace(" ", "^") + ") " + strArray[10].Trim().Replace(" ", "^") + "(" + strArray[11].Trim().Replace(" ", "^") + ") "
                                                + strArray[12].Trim().Replace(" ", "^") + "(" + strArray[13].Trim().Replace(" ", "^") + ")");

                    if (GetDocument().xlsBook != null)
                    {
                        GetDocument().xlsRow++; GetDocument().xlsCol = 0;
                        for (int jj = 0; jj <= 3; jj++)
                        {
                            GetDocument().xlsPutStr(0, 1, strArray[jj]);
                        }

                        // Each pair goes into one cell as the value, a line break and the
                        // bracketed token. jj steps through 4, 6, 8, 10 and 12, reading tokens jj
                        // and jj + 1 each time.
                        for (int jj = 4; jj <= 12; jj += 2)
                        {
                            GetDocument().xlsPutStr(0, 1, strArray[jj].Trim() + "\n(" + strArray[jj + 1].Trim() + ")");
                        }
                    }
                }
                else
                {
                    // Other modes need at least 13 tokens: three single values, then five pairs at
                    // tokens 3-4 through 11-12, giving the 8 declared columns.
                    GetDocument().myWriter.WriteLine(strArray[0].Trim() + " " + strArray[1].Trim().Replace(" ", "^") + " " + strArray[2].Trim().Replace(" ", "^") + " " + strArray[3].Trim().Replace(" ", "^") + "(" + strArray[4].Trim().Replace(" ", "^") + ") " + strArray[5].Trim().Replace(" ", "^") + "(" + strArray[6].Trim().Replace(" ", "^") + ") " + strArray[7].Trim().Replace(" ", "^") + "(" + strArray[8].Trim().Replace(" ", "^") + ") "
                                                + strArray[9].Trim().Replace(" ", "^") + "(" + strArray[10].Trim().Replace(" ", "^") + ") "
                                                + strArray[11].Trim().Replace(" ", "^") + "(" + strArray[12].Trim().Replace(" ", "^") + ")");

                    if (GetDocument().xlsBook != null)
                    {
                        GetDocument().xlsRow++; GetDocument().xlsCol = 0;
                        for (int jj = 0; jj <= 2; jj++)
                        {
                            GetDocument().xlsPutStr(0, 1, strArray[jj]);
                        }

                        // Pairs start at token 3 here, so jj takes 3, 5, 7, 9 and 11.
                        for (int jj = 3; jj <= 11; jj += 2)
                        {
                            GetDocument().xlsPutStr(0, 1, strArray[jj].Trim() + "\n(" + strArray[jj + 1].Trim() + ")");
                        }
                    }
                }
            }
            // Closes the table opened by ~DATA_TAB, after one output row per data line.
            GetDocument().myWriter.WriteLine("~END_DATA_TAB");
        }
    }
}
