/*
 * Builds report section 35, the detailed deflection tables, from up to four files named
 * DSPDEF_CMB1.DAT to DSPDEF_CMB4.DAT in the folder given by the first argument. ProcessBlock runs
 * in two passes chosen by the document's PrintStatus. With PrintStatus false it only records which
 * combination files exist, in Sec_35 and Sec_35_n. With PrintStatus true it writes headings and,
 * for each flagged file, calls ReadBlockData for the left cantilever, each span and the right
 * cantilever, then hands the rows to WriteBlock11. WriteBlock11 emits them as a ~DATA_TAB block to
 * the document's writer and, when a workbook is open, to an Excel sheet. The document's xlsRow and
 * xlsCol fields are shared Excel state, set or advanced here before xlsPutStr calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Windows.Forms;

namespace ReportGenerator
{
    class BlockDetailedDeflections
    {
        /// <summary>
        /// Shared report document supplying the flags, argument list, text writer and Excel fields
        /// that every method here reads or updates.
        /// </summary>
        public CDoc myDoc;
        /// <summary>
        /// Reassigned by each ReadBlockData call and closed there before it returns, so no reader
        /// stays open between calls.
        /// </summary>
        private StreamReader myReader;
        /// <summary>
        /// Holds the rows of the segment most recently read; ProcessBlock replaces it with each
        /// ReadBlockData result before passing it to WriteBlock11.
        /// </summary>
        private List<string> DataLines = new List<string>();
        /// <summary>
        /// Scratch list for one heading at a time; it is cleared before each use because headings
        /// are written from it by index 0.
        /// </summary>
        private List<string> TextLines = new List<string>();
        //-------------------------------------------------- 
        public BlockDetailedDeflections(CDoc doc)
        {
            //--- 
            myDoc = doc;
        }
        //---------------------------------------------------
        private CDoc GetDocument()
        {
            return myDoc;
        }
        //--------------------------------------------------------------
        public void ProcessBlock()
        {
            string BlockFileName = "";
            string TempString;
            // The number of combination files probed and printed is fixed at four, giving the
            // suffixes CMB1 to CMB4; Sec_35_n is indexed 0 to 3, so it needs at least four
            // entries.
            int nCOMB = 4;   //*** NOTE: Bridge MUST have Service I + DL + Creep + PT

            int i, j;

            // Detection pass: nothing is written here, only the flags that the print pass later
            // relies on.
            if (!GetDocument().PrintStatus)
            {
                for (j = 0; j < nCOMB; j++)
                {
                    // For example, an argument of "C:\Run " with j = 0 is trimmed and gives
                    // "C:\Run\DSPDEF_CMB1.DAT".
                    BlockFileName = GetDocument().ArgumentList[0].Trim() + "\\DSPDEF_CMB" + (j + 1).ToString() + ".DAT";
                    // Flags are only ever set to true here; a missing file leaves whatever value
                    // the flag already had.
                    if (File.Exists(BlockFileName)) { GetDocument().Sec_35 = true; GetDocument().Sec_35_n[j] = true; }
                }
            }

            //--- Write the block
            if (GetDocument().PrintStatus)
            {
                // The print pass depends on an earlier detection pass; if no combination file was
                // found then, the whole section, heading included, is skipped.
                if (!GetDocument().Sec_35) return;

                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 10, 1, 0, 1, 0);
                GeneralDataBlock.WriteBlankLine(1);
                TextLines.Clear();
                TextLines.Add(" 35 - DETAILED DEFLECTIONS");
                GeneralDataBlock.WriteTextBlock(TextLines);
                GeneralDataBlock.WriteBlankLine(1);

                // The Excel output is optional and keyed only on xlsBook being non-null; each
                // print pass adds a new sheet named "(35)" and resets the row and column fields
                // before writing the title.
                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsSheet = GetDocument().xlsBook.addSheet("(35)");
                    GetDocument().xlsRow = 1;
                    GetDocument().xlsCol = 1;
                    GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
                    GetDocument().xlsPutStr(0, 0, "35 - DETAILED DEFLECTIONS");
                }

                for (i = 0; i < nCOMB; i++)
                {
                    // The file is checked again because the flag comes from the earlier pass, and
                    // a file that has since disappeared is skipped without error.
                    if (GetDocument().Sec_35_n[i])
                    {
                        BlockFileName = GetDocument().ArgumentList[0].Trim() + "\\DSPDEF_CMB" + (i + 1).ToString() + ".DAT";
                        if (File.Exists(BlockFileName))
                        {
                            //--- Write comment by default
                            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
                            // For i = 1 this gives "35.2 - Detailed Deflections - Service
                            // Combination 2", numbering subsections from the combination index.
                            TempString = "35." + (i + 1).ToString() + " - Detailed Deflections - Service Combination " + (i + 1).ToString();
                            TextLines.Clear();
                            TextLines.Add(TempString);
                            GeneralDataBlock.WriteTextBlock(TextLines);
                            GeneralDataBlock.WriteBlankLine(1);
                            if (GetDocument().xlsBook != null)
                            {
                                GetDocument().xlsCol = 1;
                                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
                                GetDocument().xlsPutStr(3, 0, TextLines[0]);
                            }

                            // The left cantilever is read before the spans and the right
                            // cantilever after them, so the tables follow the bridge from left to
                            // right; each segment reopens the file.
                            if (GetDocument().LeftCL == 1)
                            {
                                DataLines = ReadBlockData("LEFT CANTILEVER", 3, "NOTE", BlockFileName);
                                if (DataLines != null && DataLines.Count > 0)
                                {
                                    if (GetDocument().PrintStatus) WriteBlock11(DataLines, "CL");
                                }
                            }

                            for (j = 1; j <= GetDocument().nSpan; j++)
                            {
                                // ReadBlockData strips spaces from both sides of the comparison,
                                // so the key "SPAN =2" matches a header written as "SPAN = 2" or
                                // "SPAN=2".
                                DataLines = ReadBlockData("SPAN =" + j.ToString().Trim(), 3, "NOTE", BlockFileName);
                                if (DataLines != null && DataLines.Count > 0)
                                {
                                    // The subsection label passed on becomes the table title, for
                                    // example "SPAN 3" for j = 3.
                                    if (GetDocument().PrintStatus) WriteBlock11(DataLines, "SPAN " + j.ToString().Trim());
                                }
                            }


                            // Only a value of exactly 1 enables the right cantilever table, as
                            // with LeftCL.
                            if (GetDocument().RightCL == 1)
                            {
                                DataLines = ReadBlockData("RIGHT CANTILEVER", 3, "NOTE", BlockFileName);
                                if (DataLines != null && DataLines.Count > 0)
                                {
                                    if (GetDocument().PrintStatus) WriteBlock11(DataLines, "CR");
                                }
                            }


                        }//*** System.IO.File.Exists(BlockFileName)
                    }
                }//*** for (i = 0; i < nCOMB; i++)
            }

        }
        //--------------------------------------------------------------
        public List<string> ReadBlockData(string name, int nCommentLines, string EndOfBlockString, string FileName)
        {
            // Collects the lines after the first header that starts with name, skips nCommentLines
            // leading lines, and truncates at the first line containing EndOfBlockString; the
            // result is never null and is empty when the header is missing or too short.
            List<string> Lines = new List<string>();

            string tempString = "";
            bool Read = false;

            // Every call reads the file from its start, so segments may appear in any order in the
            // file.
            myReader = new StreamReader(FileName);

            while (!myReader.EndOfStream)
            {
                tempString = myReader.ReadLine();

                // Blank lines are dropped entirely, so they neither end a segment nor count toward
                // the leading comment lines.
                if (tempString.Trim() == "") continue;

                // Once reading has begun, the next SPAN or RIGHT CANTILEVER header ends the
                // segment; this test runs before the header match, so while Read is still false a
                // SPAN line simply falls through to be compared with name.
                if (tempString.Trim().Replace(" ", "").StartsWith("SPAN") || (tempString.Trim().Replace(" ", "").StartsWith("RIGHTCANTILEVER")))
                {
                    if (Read) break;
                }

                // Both sides are compared with spaces removed; name is upper-cased but the file
                // line is not, so the header must be upper case in the file. The header line
                // itself is not collected because of the continue.
                if (tempString.Trim().Replace(" ", "").StartsWith(name.Replace(" ", "").ToUpper()) && !Read)
                {
                    Read = true;
                    continue;
                }

                if (Read) Lines.Add(tempString);
            }

            myReader.Close();

            // With nCommentLines = 3 and five collected lines, the first three are dropped and
            // lines four and five remain; two or fewer collected lines give an empty list.
            if (Lines.Count >= nCommentLines) Lines.RemoveRange(0, nCommentLines);
            else Lines.Clear();

            string tempList = "";

            for (int i = 0; i < Lines.Count; i++)
            {
                tempList = Lines[i];
                // The terminator is searched after the leading lines are removed; with "NOTE" on
                // the second remaining line, only the first remaining line is kept.
                if (tempList.Trim().Contains(EndOfBlockString))
                {
                    Lines.RemoveRange(i, Lines.Count - i);
                    break;
                }
            }

            return Lines;
        }
        //----------------------------------------------------- 
        public void WriteBlock11(List<string> DataLines, string SpanName)
        {
            // Splitting on single spaces with RemoveEmptyEntries turns any run of spaces into one
            // separator, so fixed-width columns become plain tokens.
            string[] StringOfDelimiters = { " " };
            string[] tempStringArray;
            string tempString;
            int i;

            // An empty list writes nothing, not even the span name or an empty data table.
            if (DataLines.Count == 0) return;

            //--- Write Name of Span
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
            TextLines.Clear();
            TextLines.Add(SpanName);
            GeneralDataBlock.WriteTextBlock(TextLines);
            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsCol = 1;
                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
                // The span name goes into the sheet with the same arguments as the combination
                // heading in ProcessBlock.
                GetDocument().xlsPutStr(3, 0, TextLines[0]);
            }

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);   //*** This smaller font fits in one line more data

            // With PTMode equal to 1 the table has ten columns, including the SW+PT column; any
            // other value gives the nine-column layout below.
            if (GetDocument().PTMode == 1)  //*** IF PT Post-Tensioning IS INCLUDED
            {
                // The table is written as a marker line, a blank line, "000", the column count,
                // the column widths, the titles, the unit line, the data rows and a closing
                // marker; the count "10" must match the ten widths and ten titles.
                GetDocument().myWriter.WriteLine("~DATA_TAB");
                GetDocument().myWriter.WriteLine(" ");
                GetDocument().myWriter.WriteLine("000");

                GetDocument().myWriter.WriteLine("10");
                GetDocument().myWriter.WriteLine("7 7 10 10 12 12 10 10 10 10");

                // Titles are separated by single spaces, so no title may contain a space.
                GetDocument().myWriter.WriteLine("X/L X SW SW+PT SW+PT+SDL SW+PT+SDL+Creep LL XL Sustained Total");

                if (GetDocument().Unit == "US")
                {
                    // The leading "^" fills the unitless X/L slot so the unit line also has ten
                    // tokens.
                    GetDocument().myWriter.WriteLine("^ ft in in in in in in in in");
                }
                else if (GetDocument().Unit == "SI")
                {
                    GetDocument().myWriter.WriteLine("^ m mm mm mm mm mm mm mm mm");
                }
                else
                {
                    // Any Unit value other than "US" or "SI", including an empty one, falls
                    // through to metres and centimetres.
                    GetDocument().myWriter.WriteLine("^ m cm cm cm cm cm cm cm cm");
                }

                //--- Create Header Titles to Excel file
                if (GetDocument().xlsBook != null)
                {
                    // The sheet header takes two rows: xlsRow is advanced and xlsCol reset to 0
                    // before the titles and again before the units, and each xlsPutStr call writes
                    // one header cell.
                    GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_CENTER;
                    GetDocument().xlsRow++;
                    GetDocument().xlsCol = 0;
                    GetDocument().xlsPutStr(0, 1, "X/L");
                    GetDocument().xlsPutStr(0, 1, "X");
                    GetDocument().xlsPutStr(0, 1, "SW");
                    GetDocument().xlsPutStr(0, 1, "SW+PT");
                    // The embedded newlines break the long combination titles over several lines
                    // within one cell.
                    GetDocument().xlsPutStr(0, 1, "SW+PT\n+SDL");
                    GetDocument().xlsPutStr(0, 1, "SW+PT\n+SDL\n+Creep");
                    GetDocument().xlsPutStr(0, 1, "LL");
                    GetDocument().xlsPutStr(0, 1, "XL");
                    GetDocument().xlsPutStr(0, 1, "Sustained");
                    GetDocument().xlsPutStr(0, 1, "Total");
                    GetDocument().xlsRow++;
                    GetDocument().xlsCol = 0;

                    if (GetDocument().Unit == "US")
                    {
                        GetDocument().xlsPutStr(0, 1, " ");
                        GetDocument().xlsPutStr(0, 1, "ft");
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
                        GetDocument().xlsPutStr(0, 1, "m");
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
                        GetDocument().xlsPutStr(0, 1, "m");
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

                foreach (string Line in DataLines)
                {
                    // Each data line must split into at least ten tokens or the indexing below
                    // throws; tokens beyond the tenth are ignored.
                    tempStringArray = Line.Split(StringOfDelimiters, StringSplitOptions.RemoveEmptyEntries);
                    tempString = tempStringArray[0].Trim().Replace(" ", "^") + " "
                                    + tempStringArray[1].Trim().Replace(" ", "^") + " "
                                    + tempStringArray[2].Trim().Replace(" ", "^") + " "
                                    + tempStringArray[3].Trim().Replace(" ", "^") + " "
                                    + tempStringArray[4].Trim().Replace(" ", "^") + " "
                                    + tempStringArray[5].Trim().Replace(" ", "^") + " "
                                    + tempStringArray[6].Trim().Replace(" ", "^") + " "
                                    + tempStringArray[7].Trim().Replace(" ", "^") + " "
                                    + tempStringArray[8].Trim().Replace(" ", "^") + " "
                                    + tempStringArray[9].Trim().Replace(" ", "^");
                    // The row is written as ten space-separated tokens, matching the ten widths
                    // declared in the table header.
                    GetDocument().myWriter.WriteLine(tempString);

                    //--- Write row to the Excel sheet...
                    if (GetDocument().xlsBook != null)
                    {
                        // Each data row starts a new sheet row with the column reset to 0, and the
                        // raw tokens are written in order, one call per cell.
                        GetDocument().xlsRow++;
                        GetDocument().xlsCol = 0;
                        for (i = 0; i <= 9; i++) { GetDocument().xlsPutStr(0, 1, tempStringArray[i]); }
                    }
                }   //--- foreach Data Line
            }   //*** if PT Mode (PT Post-Tensioning IS INCLUDED)
            else    ///*** IF PT Post-Tensioning IS NOT INCLUDED
            {
                // The non-PT layout mirrors the PT one with the SW+PT column removed, so the
                // count, widths, titles and units all have nine entries.
                GetDocument().myWriter.WriteLine("~DATA_TAB");
                GetDocument().myWriter.WriteLine(" ");
                GetDocument().myWriter.WriteLine("000");

                GetDocument().myWriter.WriteLine("9");
                GetDocument().myWriter.WriteLine("7 7 10 10 12 10 10 10 10");
                GetDocument().myWriter.WriteLine("X/L X SW SW+SDL SW+SDL+Creep LL X Sustained Total");

                if (GetDocument().Unit == "US")
                {
                    GetDocument().myWriter.WriteLine("^ ft in in in in in in in");
                }
                else if (GetDocument().Unit == "SI")
                {
                    GetDocument().myWriter.WriteLine("^ m mm mm mm mm mm mm mm");
                }
                else
                {
                    GetDocument().myWriter.WriteLine("^ m cm cm cm cm cm cm cm");
                }

                //--- Create Header Titles to Excel file
                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_CENTER;
                    GetDocument().xlsRow++;
                    GetDocument().xlsCol = 0;
                    GetDocument().xlsPutStr(0, 1, "X/L");
                    GetDocument().xlsPutStr(0, 1, "X");
                    GetDocument().xlsPutStr(0, 1, "SW");
                    GetDocument().xlsPutStr(0, 1, "SW+SDL");
                    GetDocument().xlsPutStr(0, 1, "SW+SDL\n+Creep");
                    GetDocument().xlsPutStr(0, 1, "LL");
                    GetDocument().xlsPutStr(0, 1, "X");
                    GetDocument().xlsPutStr(0, 1, "Sustained");
                    GetDocument().xlsPutStr(0, 1, "Total");
                    GetDocument().xlsRow++;
                    GetDocument().xlsCol = 0;

                    if (GetDocument().Unit == "US")
                    {
                        GetDocument().xlsPutStr(0, 1, " ");
                        GetDocument().xlsPutStr(0, 1, "ft");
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
                        GetDocument().xlsPutStr(0, 1, "m");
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
                        GetDocument().xlsPutStr(0, 1, "m");
                        GetDocument().xlsPutStr(0, 1, "cm");
                        GetDocument().xlsPutStr(0, 1, "cm");
                        GetDocument().xlsPutStr(0, 1, "cm");
                        GetDocument().xlsPutStr(0, 1, "cm");
                        GetDocument().xlsPutStr(0, 1, "cm");
                        GetDocument().xlsPutStr(0, 1, "cm");
                        GetDocument().xlsPutStr(0, 1, "cm");
                    }
                }


                foreach (string Line in DataLines)
                {
                    // Here each line needs at least nine tokens, and only the first nine are
                    // written.
                    tempStringArray = Line.Split(StringOfDelimiters, StringSplitOptions.RemoveEmptyEntries);
                    tempString = tempStringArray[0].Trim().Replace(" ", "^") + " "
                                    + tempStringArray[1].Trim().Replace(" ", "^") + " "
                                    + tempStringArray[2].Trim().Replace(" ", "^") + " "
                                    + tempStringArray[3].Trim().Replace(" ", "^") + " "
                                    + tempStringArray[4].Trim().Replace(" ", "^") + " "
                                    + tempStringArray[5].Trim().Replace(" ", "^") + " "
                                    + tempStringArray[6].Trim().Replace(" ", "^") + " "
                                    + tempStringArray[7].Trim().Replace(" ", "^") + " "
                                    + tempStringArray[8].Trim().Replace(" ", "^");
                    GetDocument().myWriter.WriteLine(tempString);

                    //--- Write row to the Excel sheet...
                    if (GetDocument().xlsBook != null)
                    {
                        GetDocument().xlsRow++;
                        GetDocument().xlsCol = 0;
                        // The sheet row gets the same nine tokens written to the text table, so
                        // both outputs stay column-aligned.
                        for (i = 0; i <= 8; i++) { GetDocument().xlsPutStr(0, 1, tempStringArray[i]); }
                    }
                }   //--- foreach Data Line
            }   //*** if not PT Mode 

            // The closing marker follows either branch, so every call that gets past the empty
            // check writes one complete table block.
            GetDocument().myWriter.WriteLine("~END_DATA_TAB");

            

        }
    }
}
