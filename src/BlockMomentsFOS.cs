/*
 * Reports section 6, moments reduced to face of support, from blk4567.dat in the folder named by
 * the first program argument. Output goes as text-markup tables through myWriter and, when a
 * workbook is open, onto a sheet of its own. ProcessBlock runs in a non-printing pass that sets
 * Sec_6, plus Sec_6_1 or Sec_6_2 for each subsection with rows, and in a printing pass that writes
 * only what those flags allow. Blocks 7.1, 7.2 and 7.3 are merged into table 6.1 by WriteBlock61,
 * with a load case label per source block, and block 7.4 becomes table 6.2 through WriteBlock62.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace ReportGenerator
{


    class BlockMomentsFOS
    {

        public CDoc myDoc;
        /// <summary>
        /// Reopened by every ReadBlockData call, so the file is scanned once per block.
        /// </summary>
        System.IO.StreamReader myReader;

        public BlockMomentsFOS(CDoc doc)
        {
            myDoc = doc;
        }
        private CDoc GetDocument()
        {
            return myDoc;
        }

        public void ProcessBlock()
        {
            // Without the file the section is skipped in both passes, leaving all three flags
            // unset.
            string FileName = GetDocument().ArgumentList[0].Trim() + "\\blk4567.dat";
            if (!System.IO.File.Exists(FileName))
                return;

            // Non-printing pass: record that section 6 exists.
            if (!GetDocument().PrintStatus)
                GetDocument().Sec_6 = true;

            if (GetDocument().PrintStatus)
            {
                // Printing pass: return unless Sec_6 is set.
                if (!GetDocument().Sec_6)
                    return;

                // Write Section Heading --------------------------------------------------------------------
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 10, 1, 0, 1, 0);
                GeneralDataBlock.WriteBlankLine(1);
                // TextLines is not cleared before this heading; WriteBlock61 and WriteBlock62
                // clear it before their own.
                TextLines.Add("6 - MOMENTS REDUCED TO FACE OF SUPPORT");
                GeneralDataBlock.WriteTextBlock(TextLines);
                GeneralDataBlock.WriteBlankLine(1);

                // With a workbook open, the section gets a sheet named (6) with its title at the
                // top, and xlsRow and xlsCol are reset for the tables that follow.
                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsSheet = GetDocument().xlsBook.addSheet("(6)");
                    GetDocument().xlsRow = 1; GetDocument().xlsCol = 1; GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
                    GetDocument().xlsPutStr(0, 0, "6 - MOMENTS REDUCED TO FACE OF SUPPORT");
                }
            }
            // Read and write to file all the data as is --------------------------------------------------------------
            DataLinesD = ReadBlockData("7.1 -", 2, "Note", FileName); // skip 2 comment lines
            // Blocks are read in both passes, because the non-printing pass needs their row counts
            // to decide which subsection flags to set. Blocks 7.1 to 7.3 each drop two comment
            // lines after the header.
            DataLinesSD = ReadBlockData("7.2 -", 2, "Note", FileName); // skip 2 comment lines
            DataLinesX = ReadBlockData("7.3 -", 2, "Note", FileName); // skip 2 comment lines

            // Table 6.1 exists when any of the three blocks has rows; the pass decides between
            // printing it and setting Sec_6_1, and WriteBlock61 also checks that flag itself.
            if (DataLinesD.Count + DataLinesSD.Count + DataLinesX.Count > 0)
            {
                if (GetDocument().PrintStatus)
                    WriteBlock61(DataLinesD, DataLinesSD, DataLinesX);
                if (!GetDocument().PrintStatus)
                    GetDocument().Sec_6_1 = true;
            }
            // Block 7.4 drops three comment lines; no later marker follows it, so it runs to its
            // Note line or end of file.
            DataLinesL = ReadBlockData("7.4 -", 3, "Note", FileName); // skip 3 comment lines

            if (DataLinesL != null && DataLinesL.Count > 0)
            {
                if (GetDocument().PrintStatus)
                    WriteBlock62(DataLinesL);
                if (!GetDocument().PrintStatus)
                    GetDocument().Sec_6_2 = true;
            }

        }
        /// <summary>
        /// Rows of blocks 7.1, 7.2, 7.3 and 7.4 in turn, each replaced by a fresh ReadBlockData
        /// list on every ProcessBlock call.
        /// </summary>
        System.Collections.Generic.List<string> DataLinesD = new System.Collections.Generic.List<string>();
        System.Collections.Generic.List<string> DataLinesSD = new System.Collections.Generic.List<string>();
        System.Collections.Generic.List<string> DataLinesX = new System.Collections.Generic.List<string>();
        System.Collections.Generic.List<string> DataLinesL = new System.Collections.Generic.List<string>();
        /// <summary>
        /// Heading lines shared by the section heading and both subsection headings.
        /// </summary>
        System.Collections.Generic.List<string> TextLines = new System.Collections.Generic.List<string>();

        /// <summary>
        /// Returns one block's lines: the non-blank lines after the first line containing name, up
        /// to the next 7.2 -, 7.3 - or 7.4 - line or end of file. It drops the first nCommentLines
        /// and cuts everything from the first line starting with EndOfBlockString. Uppercasing
        /// leaves names like 7.1 - unchanged. A block shorter than nCommentLines is kept whole; a
        /// missing block gives an empty list.
        /// </summary>
        public System.Collections.Generic.List<string> ReadBlockData(string name, int nCommentLines, string EndOfBlockString, string FileName)
        {
            System.Collections.Generic.List<string> ReadList = new System.Collections.Generic.List<string>(); String aL = "";
            Boolean first = false;

            myReader = new System.IO.StreamReader(FileName);
            while (myReader.EndOfStream != true)
            {
                aL = myReader.ReadLine();
                if (aL.Trim() != "")
                {
                    // Stop markers are tested before the header, so a block's own header line,
                    // which starts with one of them, cannot end the scan; only the next block's
                    // header does.
                    if (aL.Trim().StartsWith("7.2 -") || aL.Trim().StartsWith("7.3 -") || aL.Trim().StartsWith("7.4 -"))
                    {
                        if (first)
                            break;
                    }
                    // Contains lets the name sit anywhere on the header line; the header itself is
                    // not added.
                    if (aL.Contains(name.ToUpper()) && (!first))
                        first = true;
                    else
                    {
                        if (first)
                            ReadList.Add(aL);
                    }
                }
            }
            myReader.Close();
            if (ReadList.Count >= nCommentLines)
                ReadList.RemoveRange(0, nCommentLines); // skip the comment lines

            // remove the extra comment lines at the end
            string Line = "";
            for (int i = 0; i < ReadList.Count; i++)
            {
                Line = ReadList[i];
                // StartsWith is case-sensitive, so Note ends the block and NOTE does not. Example:
                // rows [r1, r2, Note x, r3] become [r1, r2].
                if (Line.Trim().StartsWith(EndOfBlockString))
                {
                    ReadList.RemoveRange(i, ReadList.Count - i);
                    break;
                }
            }
            return ReadList;
        }
        /// <summary>
        /// Writes table 6.1 with all SW rows, then SDL rows, then XL rows. The load case column is
        /// not in the data; it comes from which list a line belongs to. Does nothing unless Sec_6_1
        /// is set. Each line must split into at least four tokens: span, then left, midspan and
        /// right moments.
        /// </summary>
        public void WriteBlock61(System.Collections.Generic.List<string> DataLinesD,
            System.Collections.Generic.List<string> DataLinesSD, System.Collections.Generic.List<string> DataLinesX)
        {
            string[] separator = { " " }; // for read and write action
            string[] items;

            int i;

            if (!GetDocument().Sec_6_1)
                return;

            // Header
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
            TextLines.Clear();
            TextLines.Add("6.1 Reduced Moments at Face of Support (Excluding Live Load)");
            GeneralDataBlock.WriteTextBlock(TextLines);
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);

            // Five-column preamble: blank title, the fixed 000 line, column count, widths and
            // header names; the units row starts with ^ ^ so the span and load case cells stay
            // empty.
            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            GetDocument().myWriter.WriteLine("5");
            GetDocument().myWriter.WriteLine("7 7 11 11 11");
            GetDocument().myWriter.WriteLine("Span Load^Case ^Moment^^Left Moment^Midspan Moment^Right");
            // US gives k-ft, SI gives kN-m, and any other value gives T-m; the sheet units row
            // below follows the same choice.
            if (GetDocument().Unit == "US")
                GetDocument().myWriter.WriteLine("^ ^ k-ft k-ft k-ft");
            else if (GetDocument().Unit == "SI")
                GetDocument().myWriter.WriteLine("^ ^ kN-m kN-m kN-m");
            else 
                GetDocument().myWriter.WriteLine("^ ^ T-m T-m T-m");

            // xls
            if (GetDocument().xlsBook != null)
            {
                // The sheet gets the subtitle, then header cells split over lines, then a units
                // row, each row starting at column 0.
                GetDocument().xlsCol = 1; GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
                GetDocument().xlsPutStr(3, 0, "6.1 Reduced Moments at Face of Support (Excluding Live Load)");
                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_CENTER;
                GetDocument().xlsRow += 2; GetDocument().xlsCol = 0;
                GetDocument().xlsPutStr(0, 1, "Span"); GetDocument().xlsPutStr(0, 1, "Load\nCase"); GetDocument().xlsPutStr(0, 1, "Moment\nLeft"); GetDocument().xlsPutStr(0, 1, "Moment\nMidspan"); GetDocument().xlsPutStr(0, 1, "Moment\nRight");
                GetDocument().xlsRow++; GetDocument().xlsCol = 0;
                if (GetDocument().Unit == "US")
                {
                    GetDocument().xlsPutStr(0, 1, " ");GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "k-ft");GetDocument().xlsPutStr(0, 1, "k-ft");GetDocument().xlsPutStr(0, 1, "k-ft");
                }
                else if (GetDocument().Unit == "SI")
                {
                    GetDocument().xlsPutStr(0, 1, " ");GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "kN-m");GetDocument().xlsPutStr(0, 1, "kN-m");GetDocument().xlsPutStr(0, 1, "kN-m");
                }
                else
                {
                    GetDocument().xlsPutStr(0, 1, " "); GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "T-m"); GetDocument().xlsPutStr(0, 1, "T-m"); GetDocument().xlsPutStr(0, 1, "T-m");
                }
            }
            // Each row: span token, the inserted case label, then tokens 1 to 3; the sheet row
            // gets the same five values.
            foreach (string L in DataLinesD)
            {
                items = L.Split(separator, System.StringSplitOptions.RemoveEmptyEntries);
                // COnvert spaces to ^ to allow blanks, and to ensure proper data formatting
                GetDocument().myWriter.WriteLine(items[0].Trim() + " SW " + items[1].Trim().Replace(" ", "^") + " " 
                     + items[2].Trim().Replace(" ", "^") + " " + items[3].Trim().Replace(" ", "^"));
                // xls
                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsRow++; GetDocument().xlsCol = 0;
                    GetDocument().xlsPutStr(0, 1, items[0]); GetDocument().xlsPutStr(0, 1, "SW");
                    for (i = 1; i <= 3; i++) GetDocument().xlsPutStr(0, 1, items[i]);
                }
            }
            // Same layout for block 7.2 rows, labelled SDL.
            foreach (string L in DataLinesSD)
            {
                items = L.Split(separator, System.StringSplitOptions.RemoveEmptyEntries);
                // COnvert spaces to ^ to allow blanks, and to ensure proper data formatting
                GetDocument().myWriter.WriteLine(items[0].Trim() + " SDL " + items[1].Trim().Replace(" ", "^") + " "
                     + items[2].Trim().Replace(" ", "^") + " " + items[3].Trim().Replace(" ", "^"));
                // xls
                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsRow++; GetDocument().xlsCol = 0;
                    GetDocument().xlsPutStr(0, 1, items[0]); GetDocument().xlsPutStr(0, 1, "SDL");
                    for (i = 1; i <= 3; i++) GetDocument().xlsPutStr(0, 1, items[i]);
                }
            }
            // Same layout for block 7.3 rows, labelled XL.
            foreach (string L in DataLinesX)
            {
                items = L.Split(separator, System.StringSplitOptions.RemoveEmptyEntries);
                // COnvert spaces to ^ to allow blanks, and to ensure proper data formatting
                GetDocument().myWriter.WriteLine(items[0].Trim() + " XL " + items[1].Trim().Replace(" ", "^") + " "
                     + items[2].Trim().Replace(" ", "^") + " " + items[3].Trim().Replace(" ", "^"));
                // xls
                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsRow++; GetDocument().xlsCol = 0;
                    GetDocument().xlsPutStr(0, 1, items[0]); GetDocument().xlsPutStr(0, 1, "XL");
                    for (i = 1; i <= 3; i++) GetDocument().xlsPutStr(0, 1, items[i]);
                }
            }
            // One closing marker after all three lists, so they form a single table.
            GetDocument().myWriter.WriteLine("~END_DATA_TAB");

        }
        /// <summary>
        /// Writes table 6.2 from block 7.4 in seven columns: span, then the maximum and minimum
        /// moments at left, midspan and right, as the header names them. Does nothing unless
        /// Sec_6_2 is set. Each line must split into at least seven tokens.
        /// </summary>
        public void WriteBlock62(System.Collections.Generic.List<string> DataLinesL)
        {
            string[] separator = { " " }; // for read and write action
            string[] items;

            int i;

            if (!GetDocument().Sec_6_2)
                return;

            // Header
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
            TextLines.Clear();
            TextLines.Add("6.2 Reduced Moments at Face of Support (Live Load)");
            GeneralDataBlock.WriteTextBlock(TextLines);
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);

            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            // Seven columns: a 7-wide span column and six 11-wide moment columns; the units row
            // leaves the span cell blank.
            GetDocument().myWriter.WriteLine("7");
            GetDocument().myWriter.WriteLine("7 11 11 11 11 11 11");
            GetDocument().myWriter.WriteLine("Span Moment^Left^Max Moment^Left^Min Moment^Midspan^Max Moment^Midspan^Min Moment^Right^Max Moment^Right^Min");
            if (GetDocument().Unit == "US")
                GetDocument().myWriter.WriteLine("^ k-ft k-ft k-ft k-ft k-ft k-ft");
            else if (GetDocument().Unit == "SI")
                GetDocument().myWriter.WriteLine("^ kN-m kN-m kN-m kN-m kN-m kN-m");
            else
                GetDocument().myWriter.WriteLine("^ T-m T-m T-m T-m T-m T-m");

            // xls
            if (GetDocument().xlsBook != null)
            {
                // The sheet gets the subtitle, three-line header cells and a units row, then one
                // row per data line.
                GetDocument().xlsCol = 1; GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
                GetDocument().xlsPutStr(3, 0, "6.2 Reduced Moments at Face of Support (Live Load)");
                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_CENTER;
                GetDocument().xlsRow += 2; GetDocument().xlsCol = 0;
                GetDocument().xlsPutStr(0, 1, "Span");
                GetDocument().xlsPutStr(0, 1, "Moment\nLeft\nMax");
                GetDocument().xlsPutStr(0, 1, "Moment\nLeft\nMin");
                GetDocument().xlsPutStr(0, 1, "Moment\nMidspan\nMax");
                GetDocument().xlsPutStr(0, 1, "Moment\nMidspan\nMin");
                GetDocument().xlsPutStr(0, 1, "Moment\nRight\nMax");
                GetDocument().xlsPutStr(0, 1, "Moment\nRight\nMin");
                GetDocument().xlsRow++; GetDocument().xlsCol = 0;
                if (GetDocument().Unit == "US")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "k-ft"); GetDocument().xlsPutStr(0, 1, "k-ft");GetDocument().xlsPutStr(0, 1, "k-ft"); 
                    GetDocument().xlsPutStr(0, 1, "k-ft");GetDocument().xlsPutStr(0, 1, "k-ft");GetDocument().xlsPutStr(0, 1, "k-ft");
                }
                else if (GetDocument().Unit == "SI")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "kN-m"); GetDocument().xlsPutStr(0, 1, "kN-m"); GetDocument().xlsPutStr(0, 1, "kN-m");
                    GetDocument().xlsPutStr(0, 1, "kN-m"); GetDocument().xlsPutStr(0, 1, "kN-m"); GetDocument().xlsPutStr(0, 1, "kN-m");
                }
                else
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "T-m"); GetDocument().xlsPutStr(0, 1, "T-m"); GetDocument().xlsPutStr(0, 1, "T-m");
                    GetDocument().xlsPutStr(0, 1, "T-m"); GetDocument().xlsPutStr(0, 1, "T-m"); GetDocument().xlsPutStr(0, 1, "T-m");
                }
            }
            // Tokens 0 to 6 go, in order, to the text line and to seven successive sheet cells.
            foreach (string L in DataLinesL)
            {
                items = L.Split(separator, System.StringSplitOptions.RemoveEmptyEntries);
                // COnvert spaces to ^ to allow blanks, and to ensure proper data formatting
                GetDocument().myWriter.WriteLine(items[0].Trim() + " "
                        + items[1].Trim().Replace(" ", "^") + " " + items[2].Trim().Replace(" ", "^") + " "
                       + items[3].Trim().Replace(" ", "^") + " " + items[4].Trim().Replace(" ", "^") + " "
                       + items[5].Trim().Replace(" ", "^") + " " + items[6].Trim().Replace(" ", "^"));
                // xls
                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsRow++; GetDocument().xlsCol = 0;
                    for (i = 0; i <= 6; i++) GetDocument().xlsPutStr(0, 1, items[i]);
                }
            }
            // Closes the 6.2 table.
            GetDocument().myWriter.WriteLine("~END_DATA_TAB");

        }
    }
}
