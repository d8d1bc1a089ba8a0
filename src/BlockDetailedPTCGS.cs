/*
 * Reports section 21, tendon heights, from ptcgs.dat in the folder named by the first program
 * argument. It writes one five-column table per cantilever or span in the text markup sent through
 * myWriter and, when a workbook is open, on a sheet of its own. ProcessBlock runs in two modes
 * chosen by PrintStatus: without it, it only sets Sec_21; with it, and only if Sec_21 is set, it
 * writes the heading and gathers rows. ReadBlockData collects the rows in the order left
 * cantilever, spans 1 to nSpan, right cantilever, and WriteBlock11 relies on that order and on 21
 * rows per block.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace ReportGenerator
{

    class BlockDetailedPTCGS
    {
        public CDoc myDoc;
        /// <summary>
        /// Reader over ptcgs.dat; ReadBlockData opens a new one on every call and closes it after
        /// its scan, so the file is read once per block.
        /// </summary>
        System.IO.StreamReader myReader;
        /// <summary>
        /// Rows of all blocks in block order, filled by ProcessBlock and consumed by WriteBlock11.
        /// </summary>
        System.Collections.Generic.List<string> DataLines = new System.Collections.Generic.List<string>();
        /// <summary>
        /// Heading lines for GeneralDataBlock.WriteTextBlock; cleared before use.
        /// </summary>
        System.Collections.Generic.List<string> TextLines = new System.Collections.Generic.List<string>();


        public BlockDetailedPTCGS(CDoc doc)
        {
            myDoc = doc;
        }
        private CDoc GetDocument()
        {
            return myDoc;
        }

        public void ProcessBlock()
        {
            string str = "";
            // The first argument, trimmed, is the folder that holds ptcgs.dat. Without the file
            // the section is skipped in both modes, so Sec_21 stays unset and nothing prints
            // later.
            str = GetDocument().ArgumentList[0].Trim() + "\\ptcgs.dat";
            // Read Block
            if (!System.IO.File.Exists(str))
                return;
            // Non-printing pass: only records that the section has a data file, so the printing
            // pass will output it.
            if (!GetDocument().PrintStatus)
                GetDocument().Sec_21 = true;

            if (GetDocument().PrintStatus)
            {
                // Printing pass writes nothing unless Sec_21 is set, as the non-printing pass sets
                // it.
                if (!GetDocument().Sec_21)
                    return;

                // Write Section Heading--------------------------------------------------
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 10, 1, 0, 1, 0);
                GeneralDataBlock.WriteBlankLine(1);
                TextLines.Clear();
                TextLines.Add(" 21 - TENDON HEIGHTS");
                GeneralDataBlock.WriteTextBlock(TextLines);
                GeneralDataBlock.WriteBlankLine(1);
                // With a workbook open, the section gets its own sheet named (21) with its title
                // at the top, and xlsRow and xlsCol are reset for the tables WriteBlock11 adds
                // below.
                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsSheet = GetDocument().xlsBook.addSheet("(21)");
                    GetDocument().xlsRow = 1; GetDocument().xlsCol = 1; GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
                    GetDocument().xlsPutStr(0, 0, "21 - TENDON HEIGHTS");
                }

                // When LeftCL is 1 the left cantilever rows replace the list's contents; otherwise
                // span rows are appended to what the field already holds. Each block drops three
                // comment lines after its header and stops at a line containing NOTE.
                if (GetDocument().LeftCL == 1)
                {
                    DataLines = ReadBlockData("LEFT CANTILEVER", 3, "NOTE", str); // skip 3 comment lines
                }
                // Span headers such as SPAN =3 are compared with spaces removed, so a file line
                // reading SPAN = 3 matches.
                for (int i = 1; i <= GetDocument().nSpan; i++)
                    DataLines.AddRange(ReadBlockData("SPAN =" + i.ToString().Trim(), 3, "NOTE", str)); // skip 3 comment lines

                if (GetDocument().RightCL == 1)
                {
                    DataLines.AddRange(ReadBlockData("RIGHT CANTILEVER", 3, "NOTE", str)); // skip 3 comment lines
                }
                // Tables are written only when some block yielded rows.
                if (DataLines != null && DataLines.Count > 0 && GetDocument().PrintStatus)
                    WriteBlock11(DataLines);
            }
        }
        /// <summary>
        /// Returns one block's lines: the non-blank lines after the first line whose trimmed text,
        /// spaces removed, starts with name (spaces removed, uppercased). Collection runs up to the
        /// next SPAN or RIGHTCANTILEVER header or end of file. It then drops the first
        /// nCommentLines and cuts everything from the first line containing EndOfBlockString. File
        /// lines are not uppercased, so headers must be uppercase in the file. A missing block
        /// gives an empty list.
        /// </summary>
        public System.Collections.Generic.List<string> ReadBlockData(string name, int nCommentLines, string EndOfBlockString, string FileName)
        {
            System.Collections.Generic.List<string> ReadList = new System.Collections.Generic.List<string>();
            String aL = "";
            Boolean first = false;

            myReader = new System.IO.StreamReader(FileName);
            while (myReader.EndOfStream != true)
            {
                aL = myReader.ReadLine();
                if (aL.Trim() != "")
                {
                    // The end check runs before the header test, so a span block's own header,
                    // which starts with SPAN, cannot end the scan; only a later header does.
                    if (aL.Trim().Replace(" ", "").StartsWith("SPAN") || aL.Trim().Replace(" ", "").StartsWith("RIGHTCANTILEVER"))
                    {
                        if (first)
                            break;
                    }
                    // The header line itself is consumed here and not added to the list.
                    if (aL.Trim().Replace(" ", "").StartsWith(name.Replace(" ", "").ToUpper()) && (!first))
                        first = true;
                    else
                    {
                        if (first)
                            ReadList.Add(aL);
                    }
                }
            }

            myReader.Close();

            // A block shorter than the comment count is dropped whole: 2 lines with nCommentLines
            // 3 returns empty.
            if (ReadList.Count >= nCommentLines)
                ReadList.RemoveRange(0, nCommentLines); // skip the 3 comment lines
            else
                ReadList.Clear();

            // remove the remaining lines (one comment line) at the end
            string Line = "";
            // Cut at the end marker: rows [a, b, NOTE x, c] become [a, b].
            for (int i = 0; i < ReadList.Count; i++)
            {
                Line = ReadList[i];
                if (Line.Trim().Contains(EndOfBlockString))
                {
                    ReadList.RemoveRange(i, ReadList.Count - i);
                    break;
                }
            }
            return ReadList;
        }
        /// <summary>
        /// Writes nData = LeftCL + RightCL + nSpan tables, one per block, taking rows ii*21 to
        /// ii*21+20 for block ii. DataLines must hold 21 rows per block or the indexing throws.
        /// </summary>
        public void WriteBlock11(System.Collections.Generic.List<string> DataLines)
        {
            string[] separator = { " " }; // for read and write action
            string[] items;

            int nData = GetDocument().LeftCL + GetDocument().RightCL + GetDocument().nSpan;
            string Str = "";
            // Block index that next gets page breaks; stepped by 2, so breaks fall before blocks
            // 2, 4, 6 and so on, giving two tables per page.
            int n = 2; // for page break

            if (DataLines.Count == 0)
                return;
            
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
            for (int ii = 0; ii < nData; ii++)
            {
                if (ii == n)
                {
                GetDocument().myWriter.WriteLine("~PAGEBREAK");
                GetDocument().myWriter.WriteLine("~PAGEBREAK");
                n = n + 2;
                }
            // Table preamble: blank title, the fixed 000 line, column count 5, five widths, header
            // names, then the units row whose leading ^ leaves the first cell empty.
            GetDocument().myWriter.WriteLine("~DATA_TAB");
                GetDocument().myWriter.WriteLine(" ");
                GetDocument().myWriter.WriteLine("000");
                GetDocument().myWriter.WriteLine("5");
                GetDocument().myWriter.WriteLine("7 8 9 9 9");
                GetDocument().myWriter.WriteLine("X/L X CGS^A CGS^B CGS^C");
                // Any unit other than US gets m and mm, the same as SI.
                if (GetDocument().Unit == "US")
                    GetDocument().myWriter.WriteLine("^ ft in in in");
                else if (GetDocument().Unit == "SI")
                    GetDocument().myWriter.WriteLine("^ m mm mm mm");
                else
                    GetDocument().myWriter.WriteLine("^ m mm mm mm");

            // With a left cantilever, block 0 is the cantilever, so block ii is span ii; without
            // one, block ii is span ii+1. The checks below override the first and last blocks.
            // Example: LeftCL 1, nSpan 2, RightCL 1 gives nData 4 and labels CL, SPAN^1, SPAN^2,
            // CR.
            if (GetDocument().LeftCL != 0)
                Str = "SPAN^" + ii;
             else
                Str = "SPAN^" + (ii + 1); 
            if (GetDocument().RightCL == 1 && ii == (nData - 1))
                Str = "CR";
            if (ii == 0 && GetDocument().LeftCL == 1)
                Str = "CL";

            // ^ SPAN^i ^ ^ ^
            GetDocument().myWriter.WriteLine("^ " + Str + " ^ ^ ^ ");  // The first chracter start with ^ , means first line blank 
            // xls
            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsCol = 1; GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
                // Block title on the sheet with ^ turned back into a space, followed by header and
                // unit rows, each on a new row starting at column 0.
                GetDocument().xlsPutStr(3, 0, Str.Trim().Replace("^", " "));
                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_CENTER;
                GetDocument().xlsRow++; GetDocument().xlsCol = 0;
                GetDocument().xlsPutStr(0, 1, "X/L"); GetDocument().xlsPutStr(0, 1, "X");
                GetDocument().xlsPutStr(0, 1, "CGS A"); GetDocument().xlsPutStr(0, 1, "CGS B"); GetDocument().xlsPutStr(0, 1, "CGS C");
                GetDocument().xlsRow++; GetDocument().xlsCol = 0;
                if (GetDocument().Unit == "US")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "ft");
                    GetDocument().xlsPutStr(0, 1, "in"); GetDocument().xlsPutStr(0, 1, "in"); GetDocument().xlsPutStr(0, 1, "in");
                }
                else if (GetDocument().Unit == "SI")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "m");
                    GetDocument().xlsPutStr(0, 1, "mm"); GetDocument().xlsPutStr(0, 1, "mm"); GetDocument().xlsPutStr(0, 1, "mm");
                }
                else
                {
                    GetDocument().xlsPutStr(0, 1, " "); 
                    GetDocument().xlsPutStr(0, 1, "m");
                    GetDocument().xlsPutStr(0, 1, "mm"); GetDocument().xlsPutStr(0, 1, "mm"); GetDocument().xlsPutStr(0, 1, "mm");  
                }
            }

                // Each row must split into at least five space-separated tokens; only the first
                // five are written.
                for (int jj = 0; jj < 21; jj++)
                {
                    items = DataLines[ii * 21 + jj].Split(separator, System.StringSplitOptions.RemoveEmptyEntries);
                    // COnvert spaces to ^ to allow blanks, and to ensure proper data formatting, ^ also indicates a blank for the header
                    GetDocument().myWriter.WriteLine(items[0].Trim().Replace(" ", "^") + " " + items[1].Trim().Replace(" ", "^") + " "
                          + items[2].Trim().Replace(" ", "^") + " " + items[3].Trim().Replace(" ", "^") + " " + items[4].Trim().Replace(" ", "^"));
                    // xls
                    if (GetDocument().xlsBook != null)
                    {
                        // Each data row goes on a new sheet row, its five tokens in successive
                        // cells.
                        GetDocument().xlsRow++; GetDocument().xlsCol = 0;
                         for (int i = 0; i <= 4; i++)  // Excel do not like \t to separate, so just skip
                           GetDocument().xlsPutStr(0, 1, items[i]); 
                    }
            }
                GetDocument().myWriter.WriteLine("~END_DATA_TAB");

            }
        }
        /// <summary>
        /// Pairs blocks two per nine-column table: X/L, X and three CGS columns from block 2*pair,
        /// then X and three CGS columns from block 2*pair+1. Integer division sets the table count,
        /// so with 3 blocks only blocks 0 and 1 are written. Writes to the text output only.
        /// </summary>
        public void WriteBlock11old(System.Collections.Generic.List<string> DataLines)
        {
            string[] separator = { " " }; // for read and write action
            string[] items, items1;

            int nData = GetDocument().LeftCL + GetDocument().RightCL + GetDocument().nSpan;
            int CLdata = GetDocument().LeftCL + GetDocument().RightCL;
            string str = "", str1 = "";

            if (DataLines.Count == 0)
                return;

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
            for (int ii = 0; ii < nData / 2; ii++)
            {
                // Pair ii holds blocks 2ii and 2ii+1; ii itself may be moved on below.
                int pair = ii;
                GetDocument().myWriter.WriteLine("~DATA_TAB");
                GetDocument().myWriter.WriteLine(" ");
                GetDocument().myWriter.WriteLine("000");
                GetDocument().myWriter.WriteLine("9");
                GetDocument().myWriter.WriteLine("7 8 9 9 9 8 9 9 9");
                GetDocument().myWriter.WriteLine("X/L X CGS^A CGS^B CGS^C X CGS^A CGS^B CGS^C");
                if (GetDocument().Unit == "US")
                    GetDocument().myWriter.WriteLine("^ ft in in in ft in in in");
                else if (GetDocument().Unit == "SI")
                    GetDocument().myWriter.WriteLine("^ m mm mm mm m mm mm mm");
                else
                    GetDocument().myWriter.WriteLine("^ m cm cm cm m cm cm cm");

                // Left label is CL for the first pair when there is a left cantilever, otherwise
                // span 2ii+1-LeftCL; the right label is otherwise span 2ii+2-LeftCL.
                if (ii == 0 && GetDocument().LeftCL == 1)
                    str = "CL";
                else
                    str = "SPAN^" + (ii * 2 + 1 - GetDocument().LeftCL);
                // The right block is the right cantilever when 2ii + LeftCL + RightCL equals
                // nData; setting ii to nData then ends the loop after this table. Example: LeftCL
                // 1, RightCL 1, nSpan 4 gives nData 6 and pairs CL/SPAN^1, SPAN^2/SPAN^3,
                // SPAN^4/CR.
                if (((2 * ii) + CLdata == nData) && GetDocument().RightCL == 1)
                {
                    str1 = "CR";
                    ii = GetDocument().LeftCL + GetDocument().RightCL + GetDocument().nSpan;
                }
                else
                    str1 = "SPAN^" + (ii * 2 + 2 - GetDocument().LeftCL);
                GetDocument().myWriter.WriteLine("^ " + str + " ^ ^ ^ " + str1 + " ^ ^ ^");  // The first chracter start with ^ , means first line blank 
                for (int jj = 0; jj < 21; jj++)
                {
                    // Rows are indexed by pair, not ii, because ii may have been moved past the
                    // end above.
                    items = DataLines[2 * pair * 21 + jj].Split(separator, System.StringSplitOptions.RemoveEmptyEntries);
                    // Only tokens 1 to 4 of the right block are used; the X/L value comes from the
                    // left block.
                    items1 = DataLines[(2 * pair + 1) * 21 + jj].Split(separator, System.StringSplitOptions.RemoveEmptyEntries);

                    // COnvert spaces to ^ to allow blanks, and to ensure proper data formatting, ^ also indicates a blank for the header
                    GetDocument().myWriter.WriteLine(items[0].Trim().Replace(" ", "^") + " " + items[1].Trim().Replace(" ", "^") + " "
                          + items[2].Trim().Replace(" ", "^") + " " + items[3].Trim().Replace(" ", "^") + " " + items[4].Trim().Replace(" ", "^") + " " + items1[1].Trim().Replace(" ", "^") + " "
                          + items1[2].Trim().Replace(" ", "^") + " " + items1[3].Trim().Replace(" ", "^") + " " + items1[4].Trim().Replace(" ", "^"));
                }
                GetDocument().myWriter.WriteLine("~END_DATA_TAB");
            }
        }
    }
}
