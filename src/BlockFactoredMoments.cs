/*
 * Reads the factored moment envelope from blk10_env.dat, and the redistributed moments from
 * fm_rds.dat when redistribution is on, and writes them as section 8 of the report. ProcessBlock
 * is the entry point and runs in two modes. With PrintStatus false it only sets the document's
 * Sec_8 flags to record which subsections have data. With PrintStatus true it writes the section
 * title, one table per flagged subsection and a closing note. ReadBlockData cuts one numbered
 * block of lines out of a file, and each WriteBlock8x turns those lines into a ~DATA_TAB table on
 * the document's writer and, when a workbook is open, into sheet rows that move the shared xlsRow
 * and xlsCol cursor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;

namespace ReportGenerator
{
    /// <summary>
    /// Turns the section-10 result blocks of the analysis output files into report section 8; the
    /// file block numbers and the report subsection numbers differ, so "10.4 -" feeds 8.3 and "10.5
    /// -" feeds 8.4.
    /// </summary>
    class BlockFactoredMoments
    {
        /// <summary>
        /// Shared report state: the writer, the unit system, the Sec_8 flags, the PrintStatus mode
        /// and the Excel cursor all live here and are read or changed by every method.
        /// </summary>
        public CDoc myDoc;
        /// <summary>
        /// Reader for the file ReadBlockData is scanning; it is replaced on each call and closed
        /// once the scan loop reaches the end of the stream or a stop marker.
        /// </summary>
        StreamReader myReader;
        /// <summary>
        /// Lines of the block most recently read; ProcessBlock reassigns it before each subsection.
        /// </summary>
        List<string> DataLines = new List<string>();
        /// <summary>
        /// Lines handed to GeneralDataBlock.WriteTextBlock; the WriteBlock8x methods and the
        /// closing note clear it first, but the section title is added without clearing.
        /// </summary>
        List<string> TextLines = new List<string>();

        /// <summary>
        /// Keeps the document only; no file is read until ProcessBlock runs.
        /// </summary>
        public BlockFactoredMoments(CDoc doc)
        {
            this.myDoc = doc;
        }
        /// <summary>
        /// Every method reaches the document through this accessor rather than the field directly.
        /// </summary>
        private CDoc GetDocument()
        {
            return this.myDoc;
        }
        /// <summary>
        /// Must be called with PrintStatus false before it is called with PrintStatus true, because
        /// the write pass and each WriteBlock8x return early unless the matching Sec flag was set,
        /// and this class sets those flags only when PrintStatus is false.
        /// </summary>
        public void ProcessBlock()
        {
            // The first program argument is taken as the folder that holds the analysis output
            // files; the file name is appended after a backslash.
            string FileName = GetDocument().ArgumentList[0].Trim() + "\\blk10_env.dat";

            if (File.Exists(FileName))
            {
                // In the flag pass, an existing envelope file is enough to mark section 8 present,
                // before any of its blocks is checked for data.
                if (GetDocument().PrintStatus == false) GetDocument().Sec_8 = true;
                if (GetDocument().PrintStatus)
                {
                    // In the write pass, a section that was never flagged is skipped whole, and
                    // returning here also skips the redistributed table and the closing note.
                    if (GetDocument().Sec_8 == false) return;
                    GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 10, true, false, true, false);
                    GeneralDataBlock.WriteBlankLine(1);
                    // TextLines is not cleared before this add, so the title is written together
                    // with whatever the list already holds.
                    TextLines.Add("8 - FACTORED MOMENTS AND REACTIONS ENVELOPE");
                    GeneralDataBlock.WriteTextBlock(TextLines);
                    GeneralDataBlock.WriteBlankLine(1);
                    // Excel output is optional; with no workbook open, only the text report is
                    // written.
                    if (GetDocument().xlsBook != null)
                    {
                        // Each report section gets its own sheet, and the cursor is reset to row
                        // 1, column 1 so the subsection writers start below the title.
                        GetDocument().xlsSheet = GetDocument().xlsBook.addSheet("(8)");
                        GetDocument().xlsRow = 1; GetDocument().xlsCol = 1;
                        GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
                        GetDocument().xlsPutStr(0, 0, "8 - FACTORED MOMENTS AND REACTIONS ENVELOPE");
                    }
                }
                //8.1 ====================================================
                DataLines = ReadBlockData("10.1 -", 3, "Note", FileName);
                // ReadBlockData returns an empty list when the "10.1 -" marker is missing, so a
                // missing block leaves Sec_8_1 unset and the table is skipped in both passes.
                if (DataLines != null && DataLines.Count > 0)
                {
                    // The same pattern repeats for each subsection: write in the print pass, set
                    // the flag in the flag pass.
                    if (GetDocument().PrintStatus != false) WriteBlock81(DataLines);
                    if (GetDocument().PrintStatus == false) GetDocument().Sec_8_1 = true;
                }
                //8.2 ===================================================
                DataLines = ReadBlockData("10.2 -", 3, "Note", FileName);
                // The 10.2 block is read with 3 header lines dropped and ends at the first "Note"
                // line or at the "10.4 -" marker.
                if (DataLines != null && DataLines.Count > 0)
                {
                    if (GetDocument().PrintStatus != false) WriteBlock82(DataLines);
                    if (GetDocument().PrintStatus == false) GetDocument().Sec_8_2 = true;
                }
                //10.4 : 8.3 =================================================
                DataLines = ReadBlockData("10.4 -", 2, "Note", FileName);
                // Block 10.4 has only 2 header lines before its data rows, so the second argument
                // is 2 rather than 3.
                if (DataLines != null && DataLines.Count > 0)
                {
                    if (GetDocument().PrintStatus != false) WriteBlock83(DataLines);
                    if (GetDocument().PrintStatus == false) GetDocument().Sec_8_3 = true;
                }
            }


            // The redistributed table is considered only when Redistributed is exactly 1; any
            // other value skips the fm_rds.dat lookup entirely.
            if (GetDocument().Redistributed == 1)
            {
                FileName = GetDocument().ArgumentList[0].Trim() + "\\fm_rds.dat";
                // Unlike the envelope file, this file's data is not read in the flag pass; its
                // existence alone sets Sec_8_4.
                if (File.Exists(FileName))
                {
                    //8.4 ==================================================
                    if (GetDocument().PrintStatus == false) GetDocument().Sec_8_4 = true;
                    // The block is read only in the print pass, so an empty "10.5 -" block still
                    // leaves Sec_8_4 true from the flag pass, and WriteBlock84 then returns on its
                    // own empty-list check.
                    if (GetDocument().PrintStatus)
                    {
                        // In fm_rds.dat the block carries the number 10.5; the reader's stop
                        // markers are 10.2 and 10.4, so the rows end at the first "Note" line or
                        // at the end of the file.
                        DataLines = ReadBlockData("10.5 -", 3, "Note", FileName);
                        if (DataLines != null && DataLines.Count > 0)
                        {
                            if (GetDocument().PrintStatus != false) WriteBlock84(DataLines);
                            if (GetDocument().PrintStatus == false) GetDocument().Sec_8_4 = true;
                        }
                    }
                }
            }
            // The note closes the section whenever the write pass gets this far, whether or not
            // either data file existed.
            if (GetDocument().PrintStatus)
            {
                TextLines.Clear();
                // FOS equal to 2 selects the centerline wording; any other value, including 0,
                // gives the face-of-support wording.
                if (GetDocument().FOS == 2) TextLines.Add("Note: Moments are reported at centerline");
                else TextLines.Add("Note: Moments are reported at face of support");
                GeneralDataBlock.WriteTextBlock(TextLines);
            }
        }
        /// <summary>
        /// Scans FileName for the first line containing name upper-cased, collects the following
        /// non-blank lines, drops the first nCommentLines of them and cuts the list at the first
        /// line starting with EndOfBlockString. It returns an empty list, never null, when the
        /// marker is absent.
        /// </summary>
        public List<string> ReadBlockData(string name, int nCommentLines, string EndOfBlockString, string FileName)
        {
            List<string> sList = new List<string>();
            string myLine = "";
            bool readAction = false;

            // The file is reopened on every call, so each subsection scans the file from its first
            // line.
            myReader = new StreamReader(FileName);
            while (myReader.EndOfStream == false)
            {
                myLine = myReader.ReadLine();
                // Blank lines are skipped before any test, so they neither end a block nor count
                // toward nCommentLines.
                if (myLine.Trim() == "") continue;
                // The stop test runs before the start test and only while collecting. Reading
                // "10.1 -", a later "10.2 -" line ends the block, while the "10.2 -" header itself
                // can still start a read because collecting is false at that point.
                if ((myLine.Trim().StartsWith("10.2 -") || myLine.Trim().StartsWith("10.4 -")) && (readAction == true)) break;
                // Contains rather than StartsWith is used, so the marker may sit anywhere on the
                // header line; the header line itself is never added.
                if ((myLine.Contains(name.ToUpper())) && (readAction == false))
                {
                    readAction = true;
                    continue;
                }
                // Every non-blank line after the header is kept until a stop marker or the end of
                // the stream is reached.
                if (readAction) sList.Add(myLine);
            }
            myReader.Close();
            // Drops the column header lines. If fewer lines than nCommentLines were collected,
            // nothing is removed and the short list goes on to the Note search. For example, 3
            // header lines plus 5 data rows give 8 entries, and removing 3 leaves the 5 rows.
            if (sList.Count >= nCommentLines) sList.RemoveRange(0, nCommentLines);
            String s = "";
            // Truncates at the first trimmed line that starts with EndOfBlockString, removing that
            // line and everything after it; with no such line the list is returned whole.
            for (int i = 0; i < sList.Count; i++)
            {
                s = sList[i];
                if (s.Trim().StartsWith(EndOfBlockString))
                {
                    sList.RemoveRange(i, sList.Count - i);
                    break;
                }
            }
            // The caller treats a non-empty list as proof that the subsection has data.
            return sList;
        }
        /// <summary>
        /// Writes subsection 8.1 as a 7-column table: a span label followed by maximum and minimum
        /// moments at the left, middle and right.
        /// </summary>
        public void WriteBlock81(List<string> DataLines)
        {
            string[] delimitChars = { " " };
            string[] myLine;

            // Runs only after a flag pass has marked 8.1, and writes nothing, not even the
            // heading, for an empty list.
            if (GetDocument().Sec_8_1 == false) return;
            if (DataLines.Count == 0) return;
            //====
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, true, false, false, false);
            TextLines.Clear();
            TextLines.Add("8.1 Factored Design Moments (Not Redistributed)");
            GeneralDataBlock.WriteTextBlock(TextLines);
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, false, false, false, false);
            //====
            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            // The column count must agree with the seven widths on the next line and with the
            // seven tokens written for each data row.
            GetDocument().myWriter.WriteLine("7");
            GetDocument().myWriter.WriteLine("7 11 11 11 11 11 11");
            // Columns in the header and unit rows are separated by single spaces, and '^' joins
            // the words inside one column so they are not split into separate cells.
            GetDocument().myWriter.WriteLine("Span Left^^^^^^^^Max Left^^^^^^^^^Min ^^^Middle^^^^Max ^^^Middle^^^^Min Right^^^^^^Max Right^^^^^^^Min");
            // A Unit of "US" or "SI" selects its own labels; any other value falls through to the
            // T-m labels. The leading "^" fills the span column, which has no unit.
            if (GetDocument().Unit == "US") GetDocument().myWriter.WriteLine("^ k-ft k-ft k-ft k-ft k-ft k-ft");
            else if (GetDocument().Unit == "SI") GetDocument().myWriter.WriteLine("^ kN-m kN-m kN-m kN-m kN-m kN-m");
            else GetDocument().myWriter.WriteLine("^ T-m T-m T-m T-m T-m T-m");
            //Excel =========
            if (GetDocument().xlsBook != null)
            {
                // The subsection title goes on the current row with left alignment; the column
                // headers that follow are centered.
                GetDocument().xlsCol = 1;
                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
                GetDocument().xlsPutStr(3, 0, "8.1 Factored Design Moments (Not Redistributed)");
                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_CENTER;
                // Leaves a gap of two rows below the title; xlsCol is reset to 0 so the headers
                // fill across from the first column.
                GetDocument().xlsRow = GetDocument().xlsRow + 2;
                GetDocument().xlsCol = 0;
                GetDocument().xlsPutStr(0, 1, "Span");
                // Excel headers stack their words with "\n" where the text table joins them with
                // '^', and each call gets the same (0, 1) arguments as it moves along the row.
                GetDocument().xlsPutStr(0, 1, "Left\nMax"); GetDocument().xlsPutStr(0, 1, "Left\nMin");
                GetDocument().xlsPutStr(0, 1, "Middle\nMax"); GetDocument().xlsPutStr(0, 1, "Middle\nMin");
                GetDocument().xlsPutStr(0, 1, "Right\nMax"); GetDocument().xlsPutStr(0, 1, "Right\nMin");
                GetDocument().xlsRow = GetDocument().xlsRow + 1;
                GetDocument().xlsCol = 0;
                // The unit row repeats the Unit test of the text table, so both outputs always
                // label the columns alike.
                if (GetDocument().Unit == "US")
                {
                    GetDocument().xlsPutStr(0, 1, " "); GetDocument().xlsPutStr(0, 1, "k-ft");
                    GetDocument().xlsPutStr(0, 1, "k-ft"); GetDocument().xlsPutStr(0, 1, "k-ft");
                    GetDocument().xlsPutStr(0, 1, "k-ft"); GetDocument().xlsPutStr(0, 1, "k-ft");
                    GetDocument().xlsPutStr(0, 1, "k-ft");
                }
                else if (GetDocument().Unit == "SI")
                {
                    GetDocument().xlsPutStr(0, 1, " "); GetDocument().xlsPutStr(0, 1, "kN-m");
                    GetDocument().xlsPutStr(0, 1, "kN-m"); GetDocument().xlsPutStr(0, 1, "kN-m");
                    GetDocument().xlsPutStr(0, 1, "kN-m"); GetDocument().xlsPutStr(0, 1, "kN-m");
                    GetDocument().xlsPutStr(0, 1, "kN-m");
                }
                else
                {
                    GetDocument().xlsPutStr(0, 1, " "); GetDocument().xlsPutStr(0, 1, "T-m");
                    GetDocument().xlsPutStr(0, 1, "T-m"); GetDocument().xlsPutStr(0, 1, "T-m");
                    GetDocument().xlsPutStr(0, 1, "T-m"); GetDocument().xlsPutStr(0, 1, "T-m");
                    GetDocument().xlsPutStr(0, 1, "T-m");
                }
            }
            // Each data line must split into at least seven space-separated tokens, or the
            // indexing below throws; any extra tokens are ignored.
            foreach (string s in DataLines)
            {
                // RemoveEmptyEntries collapses runs of spaces, so right-aligned numeric columns in
                // the file split cleanly into tokens.
                myLine = s.Split(delimitChars, StringSplitOptions.RemoveEmptyEntries);
                // The first token is written as it stands and the next six follow, separated by
                // single spaces, in the same order as the header row.
                GetDocument().myWriter.WriteLine(myLine[0].Trim() + " " + myLine[1].Trim().Replace(" ", "^") + " " +
                        myLine[2].Trim().Replace(" ", "^") + " " + myLine[3].Trim().Replace(" ", "^") + " " +
                        myLine[4].Trim().Replace(" ", "^") + " " + myLine[5].Trim().Replace(" ", "^") + " " +
                        myLine[6].Trim().Replace(" ", "^"));
                //Excel =========
                if (GetDocument().xlsBook != null)
                {
                    // Each data row moves the cursor down one row and back to column 0, then
                    // writes the same seven tokens as text cells.
                    GetDocument().xlsRow = GetDocument().xlsRow + 1;
                    GetDocument().xlsCol = 0;
                    for (int i = 0; i <= 6; i++) GetDocument().xlsPutStr(0, 1, myLine[i]);
                }
            }
            // Closes the table; the lines written above belong to one ~DATA_TAB block only when
            // they sit between these markers.
            GetDocument().myWriter.WriteLine("~END_DATA_TAB");
        }
        /// <summary>
        /// Writes subsection 8.2: a joint label, maximum and minimum reactions, and the maximum and
        /// minimum moments in the lower and upper columns, seven columns in all.
        /// </summary>
        public void WriteBlock82(List<string> DataLines)
        {
            string[] delimitChars = { " " };
            string[] myLine;

            if (GetDocument().Sec_8_2 == false) return;
            if (DataLines.Count == 0) return;
            //====
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, true, false, false, false);
            TextLines.Clear();
            TextLines.Add("8.2 Reactions and Column Moments");
            GeneralDataBlock.WriteTextBlock(TextLines);
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, false, false, false, false);
            //====
            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            GetDocument().myWriter.WriteLine("7");
            GetDocument().myWriter.WriteLine("7 11 11 11 11 11 11");
            // The moment headers have four words each, joined by '^' here and by "\n" in the Excel
            // headers further down.
            GetDocument().myWriter.WriteLine("Joint Reaction^Max Reaction^Min Moment^Lower^Column^Max Moment^Lower^Column^Min Moment^Upper^Column^Max Moment^Upper^Column^Min");
            // Reactions carry force units (k, kN, T) and the column moments carry moment units;
            // any Unit other than US or SI again gets the T labels.
            if (GetDocument().Unit == "US") GetDocument().myWriter.WriteLine("^ k k k-ft k-ft k-ft k-ft");
            else if (GetDocument().Unit == "SI") GetDocument().myWriter.WriteLine("^ kN kN kN-m kN-m kN-m kN-m");
            else GetDocument().myWriter.WriteLine("^ T T T-m T-m T-m T-m");
            //Excel =========
            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsCol = 1;
                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
                GetDocument().xlsPutStr(3, 0, "8.2 Reactions and Column Moments");
                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_CENTER;
                GetDocument().xlsRow = GetDocument().xlsRow + 2;
                GetDocument().xlsCol = 0;
                GetDocument().xlsPutStr(0, 1, "Joint");
                GetDocument().xlsPutStr(0, 1, "Reaction\nMax"); GetDocument().xlsPutStr(0, 1, "Reaction\nMin");
                GetDocument().xlsPutStr(0, 1, "Moment\nLower\nColumn\nMax"); GetDocument().xlsPutStr(0, 1, "Moment\nLower\nColumn\nMin");
                GetDocument().xlsPutStr(0, 1, "Moment\nUpper\nColumn\nMax"); GetDocument().xlsPutStr(0, 1, "Moment\nUpper\nColumn\nMin");
                GetDocument().xlsRow = GetDocument().xlsRow + 1;
                GetDocument().xlsCol = 0;
                if (GetDocument().Unit == "US")
                {
                    GetDocument().xlsPutStr(0, 1, " "); GetDocument().xlsPutStr(0, 1, "k");
                    GetDocument().xlsPutStr(0, 1, "k"); GetDocument().xlsPutStr(0, 1, "k-ft");
                    GetDocument().xlsPutStr(0, 1, "k-ft"); GetDocument().xlsPutStr(0, 1, "k-ft");
                    GetDocument().xlsPutStr(0, 1, "k-ft");
                }
                else if (GetDocument().Unit == "SI")
                {
                    GetDocument().xlsPutStr(0, 1, " "); GetDocument().xlsPutStr(0, 1, "kN");
                    GetDocument().xlsPutStr(0, 1, "kN"); GetDocument().xlsPutStr(0, 1, "kN-m");
                    GetDocument().xlsPutStr(0, 1, "kN-m"); GetDocument().xlsPutStr(0, 1, "kN-m");
                    GetDocument().xlsPutStr(0, 1, "kN-m");
                }
                else
                {
                    GetDocument().xlsPutStr(0, 1, " "); GetDocument().xlsPutStr(0, 1, "T");
                    GetDocument().xlsPutStr(0, 1, "T"); GetDocument().xlsPutStr(0, 1, "T-m");
                    GetDocument().xlsPutStr(0, 1, "T-m"); GetDocument().xlsPutStr(0, 1, "T-m");
                    GetDocument().xlsPutStr(0, 1, "T-m");
                }
            }
            // Each data line must give at least seven tokens, in the header order.
            foreach (string s in DataLines)
            {
                myLine = s.Split(delimitChars, StringSplitOptions.RemoveEmptyEntries);
                GetDocument().myWriter.WriteLine(myLine[0].Trim() + " " + myLine[1].Trim().Replace(" ", "^") + " " +
                        myLine[2].Trim().Replace(" ", "^") + " " + myLine[3].Trim().Replace(" ", "^") + " " +
                        myLine[4].Trim().Replace(" ", "^") + " " + myLine[5].Trim().Replace(" ", "^") + " " +
                        myLine[6].Trim().Replace(" ", "^"));
                //Excel =========
                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsRow = GetDocument().xlsRow + 1;
                    GetDocument().xlsCol = 0;
                    // Cells are written as the raw tokens, so numbers arrive in the sheet as text.
                    for (int i = 0; i <= 6; i++) GetDocument().xlsPutStr(0, 1, myLine[i]);
                }
            }
            GetDocument().myWriter.WriteLine("~END_DATA_TAB");
        }
        /// <summary>
        /// Writes subsection 8.3, built from file block 10.4: a span label and the moments at left,
        /// midspan and right.
        /// </summary>
        public void WriteBlock83(List<string> DataLines)
        {
            string[] delimitChars = { " " };
            string[] myLine;

            if (GetDocument().Sec_8_3 == false) return;
            if (DataLines.Count == 0) return;
            //====
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, true, false, false, false);
            TextLines.Clear();
            TextLines.Add("8.3 Secondary Moments");
            GeneralDataBlock.WriteTextBlock(TextLines);
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, false, false, false, false);
            //====
            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            // Four columns here, matched by four widths on the next line and by the four tokens
            // written per row and per Excel row.
            GetDocument().myWriter.WriteLine("4");
            // The span column is narrower than the value columns, the same split used by the other
            // tables.
            GetDocument().myWriter.WriteLine("7 11 11 11");
            GetDocument().myWriter.WriteLine("Span Left Midspan Right");
            if (GetDocument().Unit == "US") GetDocument().myWriter.WriteLine("^ k-ft k-ft k-ft");
            else if (GetDocument().Unit == "SI") GetDocument().myWriter.WriteLine("^ kN-m kN-m kN-m");
            else GetDocument().myWriter.WriteLine("^ T-m T-m T-m");
            //Excel =========
            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsCol = 1;
                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
                GetDocument().xlsPutStr(3, 0, "8.3 Secondary Moments");
                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_CENTER;
                GetDocument().xlsRow = GetDocument().xlsRow + 2;
                GetDocument().xlsCol = 0;
                GetDocument().xlsPutStr(0, 1, "Span");
                GetDocument().xlsPutStr(0, 1, "Left"); GetDocument().xlsPutStr(0, 1, "Midspan");
                GetDocument().xlsPutStr(0, 1, "Right");
                GetDocument().xlsRow = GetDocument().xlsRow + 1;
                GetDocument().xlsCol = 0;
                if (GetDocument().Unit == "US")
                {
                    GetDocument().xlsPutStr(0, 1, " "); GetDocument().xlsPutStr(0, 1, "k-ft");
                    GetDocument().xlsPutStr(0, 1, "k-ft"); GetDocument().xlsPutStr(0, 1, "k-ft");
                }
                else if (GetDocument().Unit == "SI")
                {
                    GetDocument().xlsPutStr(0, 1, " "); GetDocument().xlsPutStr(0, 1, "kN-m");
                    GetDocument().xlsPutStr(0, 1, "kN-m"); GetDocument().xlsPutStr(0, 1, "kN-m");
                }
                else
                {
                    GetDocument().xlsPutStr(0, 1, " "); GetDocument().xlsPutStr(0, 1, "T-m");
                    GetDocument().xlsPutStr(0, 1, "T-m"); GetDocument().xlsPutStr(0, 1, "T-m");
                }
            }
            // Each data line needs at least four tokens; tokens after the fourth are dropped.
            foreach (string s in DataLines)
            {
                myLine = s.Split(delimitChars, StringSplitOptions.RemoveEmptyEntries);
                GetDocument().myWriter.WriteLine(myLine[0].Trim() + " " + myLine[1].Trim().Replace(" ", "^") + " " +
                        myLine[2].Trim().Replace(" ", "^") + " " + myLine[3].Trim().Replace(" ", "^"));
                //Excel =========
                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsRow = GetDocument().xlsRow + 1;
                    GetDocument().xlsCol = 0;
                    // Writes tokens 0 to 3, matching the four header cells.
                    for (int i = 0; i <= 3; i++) GetDocument().xlsPutStr(0, 1, myLine[i]);
                }
            }
            GetDocument().myWriter.WriteLine("~END_DATA_TAB");
        }
        /// <summary>
        /// Writes subsection 8.4 from fm_rds.dat: the six redistributed moment envelopes plus the
        /// left and right redistribution coefficients, nine columns in all.
        /// </summary>
        public void WriteBlock84(List<string> DataLines)
        {
            string[] delimitChars = { " " };
            string[] myLine;

            if (GetDocument().Sec_8_4 == false) return;
            if (DataLines.Count == 0) return;
            //====
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, true, false, false, false);
            TextLines.Clear();
            TextLines.Add("8.4 Factored Design Moments (Redistributed)");
            GeneralDataBlock.WriteTextBlock(TextLines);
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, false, false, false, false);
            //====
            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            // Nine columns: one span label, six moments and two coefficients, which take width 10
            // on the next line.
            GetDocument().myWriter.WriteLine("9");
            GetDocument().myWriter.WriteLine("7 11 11 11 11 11 11 10 10");
            // The coefficient headers are single '^'-joined columns.
            GetDocument().myWriter.WriteLine("Span Left^^^^^^^^Max Left^^^^^^^^^Min ^^^Middle^^^^Max ^^^Middle^^^^Min Right^^^^^^Max Right^^^^^^^Min Redist.^Coef.^Left Redist.^Coef^Right");
            // The two trailing "^" entries leave the coefficient columns without a unit, since the
            // coefficients have none.
            if (GetDocument().Unit == "US") GetDocument().myWriter.WriteLine("^ k-ft k-ft k-ft k-ft k-ft k-ft ^ ^");
            else if (GetDocument().Unit == "SI") GetDocument().myWriter.WriteLine("^ kN-m kN-m kN-m kN-m kN-m kN-m ^ ^");
            else GetDocument().myWriter.WriteLine("^ T-m T-m T-m T-m T-m T-m ^ ^");
            //Excel =========
            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsCol = 1;
                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
                GetDocument().xlsPutStr(3, 0, "8.4 Factored Design Moments (Redistributed)");
                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_CENTER;
                GetDocument().xlsRow = GetDocument().xlsRow + 2;
                GetDocument().xlsCol = 0;
                GetDocument().xlsPutStr(0, 1, "Span");
                GetDocument().xlsPutStr(0, 1, "Left\nMax"); GetDocument().xlsPutStr(0, 1, "Left\nMin");
                GetDocument().xlsPutStr(0, 1, "Middle\nMax"); GetDocument().xlsPutStr(0, 1, "Middle\nMin");
                GetDocument().xlsPutStr(0, 1, "Right\nMax"); GetDocument().xlsPutStr(0, 1, "Right\nMin");
                // The two coefficient headers match the text table, and their unit cells below are
                // written as a single space.
                GetDocument().xlsPutStr(0, 1, "Redist.\nCoef.\nLeft"); GetDocument().xlsPutStr(0, 1, "Redist.\nCoef.\nRight");
                GetDocument().xlsRow = GetDocument().xlsRow + 1;
                GetDocument().xlsCol = 0;
                if (GetDocument().Unit == "US")
                {
                    GetDocument().xlsPutStr(0, 1, " "); GetDocument().xlsPutStr(0, 1, "k-ft");
                    GetDocument().xlsPutStr(0, 1, "k-ft"); GetDocument().xlsPutStr(0, 1, "k-ft");
                    GetDocument().xlsPutStr(0, 1, "k-ft"); GetDocument().xlsPutStr(0, 1, "k-ft");
                    GetDocument().xlsPutStr(0, 1, "k-ft"); GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                }
                else if (GetDocument().Unit == "SI")
                {
                    GetDocument().xlsPutStr(0, 1, " "); GetDocument().xlsPutStr(0, 1, "kN-m");
                    GetDocument().xlsPutStr(0, 1, "kN-m"); GetDocument().xlsPutStr(0, 1, "kN-m");
                    GetDocument().xlsPutStr(0, 1, "kN-m"); GetDocument().xlsPutStr(0, 1, "kN-m");
                    GetDocument().xlsPutStr(0, 1, "kN-m"); GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                }
                else
                {
                    GetDocument().xlsPutStr(0, 1, " "); GetDocument().xlsPutStr(0, 1, "T-m");
                    GetDocument().xlsPutStr(0, 1, "T-m"); GetDocument().xlsPutStr(0, 1, "T-m");
                    GetDocument().xlsPutStr(0, 1, "T-m"); GetDocument().xlsPutStr(0, 1, "T-m");
                    GetDocument().xlsPutStr(0, 1, "T-m"); GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                }
            }
            foreach (string s in DataLines)
            {
                // Each data line needs at least nine tokens; with fewer, the indexing below throws
                // before the row is written.
                myLine = s.Split(delimitChars, StringSplitOptions.RemoveEmptyEntries);
                GetDocument().myWriter.WriteLine(myLine[0].Trim() + " " + myLine[1].Trim().Replace(" ", "^") + " " +
                        myLine[2].Trim().Replace(" ", "^") + " " + myLine[3].Trim().Replace(" ", "^") + " " +
                        myLine[4].Trim().Replace(" ", "^") + " " + myLine[5].Trim().Replace(" ", "^") + " " +
                        myLine[6].Trim().Replace(" ", "^") + " " + myLine[7].Trim().Replace(" ", "^") + " " +
                        myLine[8].Trim().Replace(" ", "^"));
                //Excel =========
                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsRow = GetDocument().xlsRow + 1;
                    GetDocument().xlsCol = 0;
                    // Writes all nine tokens, so the sheet row lines up with the two-row header
                    // above it.
                    for (int i = 0; i <= 8; i++) GetDocument().xlsPutStr(0, 1, myLine[i]);
                }
            }
            // Ends the 8.4 table; the closing note from ProcessBlock follows it in the print pass.
            GetDocument().myWriter.WriteLine("~END_DATA_TAB");
        }
    }
}
