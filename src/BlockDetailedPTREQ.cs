/*
 * Builds report section 28, the required post-tensioning tables, from ptreq.dat in the folder
 * named by the first program argument. Output goes as markup lines to CDoc.myWriter and, when an
 * Excel book exists, to a sheet named "(28)". ProcessBlock runs in one of two modes set by
 * CDoc.PrintStatus: without printing it only sets Sec_28, and with printing it writes the heading
 * and calls ReadBlockData once per cantilever and span. It then passes the joined rows to
 * WriteBlock11, which prints tables of four spans each and one final table for any leftover one to
 * three spans. All of these share CDoc's writer, its xlsRow/xlsCol cursor and the Sec_28 flag, so
 * the non-printing pass must come before the printing one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using libxl;//for report output to Excel

namespace ReportGenerator
{
    /// <summary>
    /// Report block for section 28; it keeps no results of its own between calls apart from the
    /// DataLines and TextLines buffers.
    /// </summary>
    class BlockDetailedPTREQ
    {
        /// <summary>
        /// Shared report state: input arguments, span counts, units, output writer, Excel book and
        /// cursor are all read from or written to here.
        /// </summary>
        public CDoc myDoc;

        /// <summary>
        /// Opened anew by each ReadBlockData call and closed before that call returns, so it holds
        /// no open file between calls.
        /// </summary>
        private StreamReader myReader;//объект, позволяющий работать с файлами


        /// <summary>
        /// Rows for every span joined in file order: left cantilever, spans 1..nSpan, then right
        /// cantilever, 21 rows each; WriteBlock11 finds a span's rows only by this position, so the
        /// order and count matter.
        /// </summary>
        private List<string> DataLines = new List<string>();
        private List<string> TextLines = new List<string>();//text lines of the block

        //Constructor
        public BlockDetailedPTREQ(CDoc doc)
        {
            myDoc = doc;//keep reference to CDoc object (in Main form)
        }

        private CDoc GetDocument() { return myDoc; }//get the CDoc object

        public void ProcessBlock()
        {
            string FilePath = "";
            
            // ArgumentList[0] is treated as a folder path, and the file name is joined to it with
            // a backslash.
            FilePath = GetDocument().ArgumentList[0].Trim() + "\\ptreq.dat";//path to ptreq.dat file
            // A missing file returns before Sec_28 is touched or anything is written, so the
            // section then stays out of the report.
            if (!File.Exists(FilePath)) { return; }//no file - no data
 
            // Non-printing pass: it only records that this section has data, for the printing pass
            // to check at the next step.
            if (!GetDocument().PrintStatus)
            { GetDocument().Sec_28 = true; }

            if (GetDocument().PrintStatus)
            {
                // Printing pass: the section is written only when Sec_28 was set earlier, by the
                // non-printing pass or elsewhere in CDoc.
                if (!GetDocument().Sec_28) { return; }

                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 10, 1, 0, 1, 0);
                GeneralDataBlock.WriteBlankLine(1);

                TextLines.Clear();
                // The leading space is part of the printed text, as in the note line below.
                TextLines.Add(" 28 - REQUIRED POST-TENSIONING");//section name
                GeneralDataBlock.WriteTextBlock(TextLines);
                GeneralDataBlock.WriteBlankLine(1);

                //write to Excel
                if (GetDocument().xlsBook != null)
                {
                    // Each run of this section adds its own sheet and moves the Excel cursor to
                    // row 1, column 1 before the title is put in.
                    GetDocument().xlsSheet = GetDocument().xlsBook.addSheet("(28)");
                    GetDocument().xlsRow = 1; GetDocument().xlsCol = 1;
                    GetDocument().xlsAlignH = AlignH.ALIGNH_LEFT;
                    GetDocument().xlsPutStr(0, 0, "28 - REQUIRED POST-TENSIONING");//section name
                }

                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 10, 0, 0, 0, 0);

                TextLines.Clear();
                TextLines.Add(" Note: Required post-tensioning force based on stress conditions");
                GeneralDataBlock.WriteTextBlock(TextLines);
                GeneralDataBlock.WriteBlankLine(1);

                // Assigning here replaces the list, and the calls below append, which keeps the
                // left cantilever rows first as WriteBlock11 expects.
                if (GetDocument().LeftCL == 1)//left cantilevel is
                {
                    // Each block skips 2 comment lines after its header and ends at the first line
                    // containing "NOTE".
                    DataLines = ReadBlockData("LEFT CANTILEVER", 2, "NOTE", FilePath);
                }
                for (int i = 1; i <= GetDocument().nSpan; i++)
                {
                    // ReadBlockData removes spaces before matching, so "SPAN =3" matches a file
                    // header written as "SPAN = 3" or "SPAN=3".
                    DataLines.AddRange(ReadBlockData("SPAN =" + i.ToString().Trim(), 2, "NOTE", FilePath));
                }
                if (GetDocument().RightCL == 1)////right cantilevel is
                {
                    DataLines.AddRange(ReadBlockData("RIGHT CANTILEVER", 2, "NOTE", FilePath));
                }
                // PrintStatus is already known to be true here, so the tables are always written
                // once this point is reached.
                if (GetDocument().PrintStatus) { WriteBlock11(DataLines, "CR"); }
            }//if PrintStatus
        }
        //========================
        //name - building block name
        //nCommentLines - number of comment lines after building block name line
        //ЕndOfBlockString - marker of block's end
        //FileName - pathname of input data file
        public List<string> ReadBlockData(string name, int nCommentLines, string EndOfBlockString, string FileName)
        {
            // Collected lines of the requested block; it starts empty, so a block that is absent
            // from the file gives an empty list.
            List<string> Lines = new List<string>();
            string sLine = "";
            // Becomes true at the block's own header line; until then lines are only scanned, not
            // kept.
            bool h1 = false;

            //read lines from file
            myReader = new StreamReader(FileName);

            while (!myReader.EndOfStream)
            {
                sLine = myReader.ReadLine();//read next line from file
                // Blank lines are dropped before any check, so they count neither as comment lines
                // nor as data rows.
                if (sLine.Trim() == "")//empty line
                {
                    continue;
                }
                //build finishing string
                if (sLine.Trim().Replace(" ", "").StartsWith("SPAN") ||
                    sLine.Trim().Replace(" ", "").StartsWith("RIGHTCANTILEVER"))
                {
                    // A SPAN or RIGHT CANTILEVER header ends the block only after its own header
                    // was found. This check runs before the header match, so a span's own
                    // "SPAN=..." header does not end it, a LEFT CANTILEVER block ends at the first
                    // SPAN header, and a RIGHT CANTILEVER block runs to the end of the file.
                    if (h1) { break; }
                    //this is the limit string for this data block
                }
                //bulding strings
                if (sLine.Trim().Replace(" ", "").StartsWith(name.Replace(" ", "").ToUpper()) && (!h1))
                {
                    // Only the first matching line counts as the header. The name is upper-cased
                    // but the file line is not, so the header must be upper case in the file.
                    h1 = true;
                }
                else if (h1)
                {
                    // Everything after the header is kept here, including the comment lines and
                    // the end marker line; both are removed after reading.
                    Lines.Add(sLine);
                }
            }

            // The file is closed before the lines are trimmed, so the next call can open it again
            // from the start.
            myReader.Close();

            // Drops the comment lines after the header; a block shorter than nCommentLines gives
            // an empty list rather than an error.
            if (Lines.Count >= nCommentLines)
            {
                Lines.RemoveRange(0, nCommentLines);
            }
            else { Lines.Clear(); }

            string TempString = "";
            for (int i = 0; i < Lines.Count; i++)
            {
                TempString = Lines[i];
                // The cut is at the first line containing the marker (case-sensitive), and the
                // marker line goes with it. Example: header, 2 comment lines, 21 rows, then a
                // "NOTE" line returns exactly the 21 rows. With no marker, everything up to the
                // next header is kept.
                if (TempString.Trim().Contains(EndOfBlockString))
                {
                    Lines.RemoveRange(i, Lines.Count - i);
                    break;
                }
            }

            // The caller gets a new list on each call, so appending it to DataLines does not alias
            // this method's data.
            return Lines;
        }
        //========================
        public void WriteBlock11(List<string> DataLines, string SpanName)
        {
            // Single-space separator; with RemoveEmptyEntries, runs of spaces between values count
            // as one break.
            string[] z0 = { " " };
            string[] z1, z2, z3, z4, z5;
            // Cantilevers count as spans here, with LeftCL and RightCL used as 0/1 counts; e.g.
            // LeftCL 1, nSpan 3, RightCL 1 gives nSpans = 5.
            int nSpans = GetDocument().LeftCL + GetDocument().RightCL + GetDocument().nSpan;

            // Nothing at all is written, not even an empty table, when no rows were read.
            if (DataLines.Count == 0) { return; }//no data
            
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
            
            int CurrentSpan = nSpans;
            // Integer division gives the number of full four-span tables; e.g. nSpans = 5 gives
            // one table here, and the leftover span is handled after the loop.
            for (int k = 0; k < nSpans / 4; k++)
            {
                //HTML
                GetDocument().myWriter.WriteLine("~DATA_TAB");
                GetDocument().myWriter.WriteLine(" ");//title
                GetDocument().myWriter.WriteLine("000");//left indent
                // Each table block is a "~DATA_TAB" line, then title, indent, column count, one
                // entry per column, headings, units and span labels, then data rows and
                // "~END_DATA_TAB".
                GetDocument().myWriter.WriteLine("9");//9 columns

                // Nine entries, one per column: the shared X/L column followed by an X and PT pair
                // for each of the four spans.
                GetDocument().myWriter.WriteLine("7 8 12 8 12 8 12 8 12");
                // X/L appears once because it is taken only from the first span of the group.
                GetDocument().myWriter.WriteLine("X/L X PT X PT X PT X PT");

                //write units of measure
                if (GetDocument().Unit == "US")
                { GetDocument().myWriter.WriteLine("^ ft k ft k ft k ft k"); }
                else if (GetDocument().Unit == "SI")
                { GetDocument().myWriter.WriteLine("^ m kN m kN m kN m kN"); }
                else
                { GetDocument().myWriter.WriteLine("^ m T m T m T m T"); }

                //Spans
                string s1, s2, s3, s4;
                // The number is shifted down by LeftCL so that the left cantilever takes position
                // 1 and the spans after it are numbered from 1. Example: LeftCL 1, k 0 gives SPAN
                // 0..3 before the CL/CR overrides below.
                s1 = "SPAN^" + (k * 4 + 1 - GetDocument().LeftCL);
                s2 = "SPAN^" + (k * 4 + 2 - GetDocument().LeftCL);
                s3 = "SPAN^" + (k * 4 + 3 - GetDocument().LeftCL);
                s4 = "SPAN^" + (k * 4 + 4 - GetDocument().LeftCL);
                if ((k == 0) && (GetDocument().LeftCL == 1))
                {
                    // With a left cantilever, the first column of the first table is that
                    // cantilever, whose computed number would be 0.
                    s1 = "CL";
                }
                // CR applies only when this group ends exactly at the last position. Example:
                // LeftCL 1, nSpan 2, RightCL 1 gives nSpans 4 and labels CL, SPAN 1, SPAN 2, CR.
                if ((4 * (k + 1) == nSpans) && (GetDocument().RightCL == 1))
                {
                    s4 = "CR";
                }
                // Cells in a markup line are separated by spaces, so "^" stands for a space inside
                // a cell or for a cell with no text; the Excel writes turn it back into a space.
                GetDocument().myWriter.WriteLine("^ " + s1 + " ^ " + s2 + " ^ " + s3 + " ^ " + s4 + " ^ ");

                //write to Excel
                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsAlignH = AlignH.ALIGNH_CENTER;
                    // The Excel cursor moves down three rows from where the previous table or
                    // title ended, and each row starts again at column 0.
                    GetDocument().xlsRow = GetDocument().xlsRow + 3; GetDocument().xlsCol = 0;
                    GetDocument().xlsPutStr(0, 2, s1.Replace("^", " "));
                    GetDocument().xlsPutStr(0, 2, s2.Replace("^", " "));
                    GetDocument().xlsPutStr(0, 2, s3.Replace("^", " "));
                    GetDocument().xlsPutStr(0, 2, s4.Replace("^", " "));

                    GetDocument().xlsAlignH = AlignH.ALIGNH_CENTER;
                    GetDocument().xlsRow = GetDocument().xlsRow + 1; GetDocument().xlsCol = 0;
                    // The Excel heading row mirrors the markup heading line, with one X/PT pair
                    // per span.
                    GetDocument().xlsPutStr(0, 1, "X/L");
                    GetDocument().xlsPutStr(0, 1, "X"); GetDocument().xlsPutStr(0, 1, "PT");
                    GetDocument().xlsPutStr(0, 1, "X"); GetDocument().xlsPutStr(0, 1, "PT");
                    GetDocument().xlsPutStr(0, 1, "X"); GetDocument().xlsPutStr(0, 1, "PT");
                    GetDocument().xlsPutStr(0, 1, "X"); GetDocument().xlsPutStr(0, 1, "PT");

                    // The unit row has a blank X/L cell and then a unit pair per span; any Unit
                    // other than "US" or "SI" falls back to m and T.
                    GetDocument().xlsRow = GetDocument().xlsRow + 1; GetDocument().xlsCol = 0;
                    if (GetDocument().Unit == "US")
                    {
                        GetDocument().xlsPutStr(0, 1, " ");
                        GetDocument().xlsPutStr(0, 1, "ft"); GetDocument().xlsPutStr(0, 1, "k");
                        GetDocument().xlsPutStr(0, 1, "ft"); GetDocument().xlsPutStr(0, 1, "k");
                        GetDocument().xlsPutStr(0, 1, "ft"); GetDocument().xlsPutStr(0, 1, "k");
                        GetDocument().xlsPutStr(0, 1, "ft"); GetDocument().xlsPutStr(0, 1, "k");
                    }
                    else if (GetDocument().Unit == "SI")
                    {
                        GetDocument().xlsPutStr(0, 1, " ");
                        GetDocument().xlsPutStr(0, 1, "m"); GetDocument().xlsPutStr(0, 1, "kN");
                        GetDocument().xlsPutStr(0, 1, "m"); GetDocument().xlsPutStr(0, 1, "kN");
                        GetDocument().xlsPutStr(0, 1, "m"); GetDocument().xlsPutStr(0, 1, "kN");
                        GetDocument().xlsPutStr(0, 1, "m"); GetDocument().xlsPutStr(0, 1, "kN");
                    }
                    else
                    {
                        GetDocument().xlsPutStr(0, 1, " ");
                        GetDocument().xlsPutStr(0, 1, "m"); GetDocument().xlsPutStr(0, 1, "T");
                        GetDocument().xlsPutStr(0, 1, "m"); GetDocument().xlsPutStr(0, 1, "T");
                        GetDocument().xlsPutStr(0, 1, "m"); GetDocument().xlsPutStr(0, 1, "T");
                        GetDocument().xlsPutStr(0, 1, "m"); GetDocument().xlsPutStr(0, 1, "T");
                    }
                }//write to Excel

                // Each span is assumed to supply 21 rows, each with at least three values; fewer
                // rows or values make the indexing throw.
                for (int i = 0; i < 21; i++)
                {
                    // Row i of span j in group k is at (k*4 + j)*21 + i; e.g. group 1, second
                    // span, row 5 is DataLines[(4+1)*21+5] = DataLines[110].
                    z1 = DataLines[(k * 4) * 21 + i].Split(z0, StringSplitOptions.RemoveEmptyEntries);
                    z2 = DataLines[(k * 4 + 1) * 21 + i].Split(z0, StringSplitOptions.RemoveEmptyEntries);
                    z3 = DataLines[(k * 4 + 2) * 21 + i].Split(z0, StringSplitOptions.RemoveEmptyEntries);
                    z4 = DataLines[(k * 4 + 3) * 21 + i].Split(z0, StringSplitOptions.RemoveEmptyEntries);

                    // One output row joins X/L from the first span with X and PT, values 1 and 2,
                    // from each of the four spans.
                    GetDocument().myWriter.WriteLine(
                        z1[0].Trim().Replace(" ", "^") + " " + z1[1].Trim().Replace(" ", "^") + " " + z1[2].Trim().Replace(" ", "^") + " " +
                        z2[1].Trim().Replace(" ", "^") + " " + z2[2].Trim().Replace(" ", "^") + " " +
                        z3[1].Trim().Replace(" ", "^") + " " + z3[2].Trim().Replace(" ", "^") + " " +
                        z4[1].Trim().Replace(" ", "^") + " " + z4[2].Trim().Replace(" ", "^"));

                    //write to Excel
                    if (GetDocument().xlsBook != null)
                    {
                        // Each data row adds one Excel row in the same order as the markup row:
                        // X/L, then X and PT per span.
                        GetDocument().xlsRow = GetDocument().xlsRow + 1; GetDocument().xlsCol = 0;
                        GetDocument().xlsPutStr(0, 1, z1[0]); GetDocument().xlsPutStr(0, 1, z1[1]); GetDocument().xlsPutStr(0, 1, z1[2]);
                        GetDocument().xlsPutStr(0, 1, z2[1]); GetDocument().xlsPutStr(0, 1, z2[2]);
                        GetDocument().xlsPutStr(0, 1, z3[1]); GetDocument().xlsPutStr(0, 1, z3[2]);
                        GetDocument().xlsPutStr(0, 1, z4[1]); GetDocument().xlsPutStr(0, 1, z4[2]);
                    }//write to Excel
                }
                //HTML
                GetDocument().myWriter.WriteLine("~END_DATA_TAB");
            }
//............................
            int n0 = (int)Math.IEEERemainder(nSpans, 4);
            // IEEERemainder rounds the quotient to the nearest integer, with ties to even, so it
            // can go negative. For nSpans 3 it gives 3 - 4 = -1, moved here to 3; for 6 it gives
            // -2, moved to 2; for 2 it gives 2 directly. Adding 4 turns it into the usual
            // remainder 0..3.
            if (n0 < 0) { n0 = n0 + 4; }

            // One span left over: it is the last span in DataLines and gets its own 3-column
            // table.
            if (n0 == 1) //1 span
            {
                GetDocument().myWriter.WriteLine("~DATA_TAB");
                GetDocument().myWriter.WriteLine(" ");//title
                GetDocument().myWriter.WriteLine("000");//left indent
                GetDocument().myWriter.WriteLine("3");//3 columns
                GetDocument().myWriter.WriteLine("7 8 12");
                GetDocument().myWriter.WriteLine("X/L X PT");

                //write units of measure
                if (GetDocument().Unit == "US")
                { GetDocument().myWriter.WriteLine("^ ft k"); }
                else if (GetDocument().Unit == "SI")
                { GetDocument().myWriter.WriteLine("^ m kN"); }
                else
                { GetDocument().myWriter.WriteLine("^ m T"); }

                //Spans
                string s1;
                // The leftover span is the right cantilever if there is one, otherwise the last
                // numbered span. Example: LeftCL 1, nSpan 4, RightCL 0 gives SPAN 4.
                if (GetDocument().RightCL == 1)
                {
                    s1 = "CR";
                }
                else
                {
                    s1 = "SPAN^" + GetDocument().nSpan;
                }
                // Single label line for the one-span table, with no trailing cell as in the wider
                // tables.
                GetDocument().myWriter.WriteLine("^ " + s1);

                //write to Excel
                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsAlignH = AlignH.ALIGNH_CENTER;
                    // Same Excel layout as the four-span tables, cut down to one X/PT pair.
                    GetDocument().xlsRow = GetDocument().xlsRow + 3; GetDocument().xlsCol = 0;
                    GetDocument().xlsPutStr(0, 2, s1.Replace("^", " "));
                    
                    GetDocument().xlsAlignH = AlignH.ALIGNH_CENTER;
                    GetDocument().xlsRow = GetDocument().xlsRow + 1; GetDocument().xlsCol = 0;
                    GetDocument().xlsPutStr(0, 1, "X/L");
                    GetDocument().xlsPutStr(0, 1, "X"); GetDocument().xlsPutStr(0, 1, "PT");

                    GetDocument().xlsRow = GetDocument().xlsRow + 1; GetDocument().xlsCol = 0;
                    if (GetDocument().Unit == "US")
                    {
                        GetDocument().xlsPutStr(0, 1, " ");
                        GetDocument().xlsPutStr(0, 1, "ft"); GetDocument().xlsPutStr(0, 1, "k");
                    }
                    else if (GetDocument().Unit == "SI")
                    {
                        GetDocument().xlsPutStr(0, 1, " ");
                        GetDocument().xlsPutStr(0, 1, "m"); GetDocument().xlsPutStr(0, 1, "kN");
                    }
                    else
                    {
                        GetDocument().xlsPutStr(0, 1, " ");
                        GetDocument().xlsPutStr(0, 1, "m"); GetDocument().xlsPutStr(0, 1, "T");
                    }
                }//write to Excel

                //read data
                for (int i = 0; i < 21; i++)
                {
                    // (nSpans - 1)*21 is the start of the last 21 rows, which is the block just
                    // after the full four-span groups.
                    z1 = DataLines[(nSpans - 1) * 21 + i].Split(z0, StringSplitOptions.RemoveEmptyEntries);

                    GetDocument().myWriter.WriteLine(
                        z1[0].Trim().Replace(" ", "^") + " " + z1[1].Trim().Replace(" ", "^") + " " + z1[2].Trim().Replace(" ", "^"));

                    //write to Excel
                    if (GetDocument().xlsBook != null)
                    {
                        GetDocument().xlsRow = GetDocument().xlsRow + 1; GetDocument().xlsCol = 0;
                        GetDocument().xlsPutStr(0, 1, z1[0]); GetDocument().xlsPutStr(0, 1, z1[1]); GetDocument().xlsPutStr(0, 1, z1[2]);
                    }//write to Excel
                }
                //HTML
                GetDocument().myWriter.WriteLine("~END_DATA_TAB");
            }//1 span

            // Two spans left over: the last two positions in DataLines, shown as a 5-column table.
            if (n0 == 2) //2 spans
            {
                GetDocument().myWriter.WriteLine("~DATA_TAB");
                GetDocument().myWriter.WriteLine(" ");//title
                GetDocument().myWriter.WriteLine("000");//left indent
                GetDocument().myWriter.WriteLine("5");//5 columns

                GetDocument().myWriter.WriteLine("7 8 12 8 12");
                GetDocument().myWriter.WriteLine("X/L X PT X PT");

                if (GetDocument().Unit == "US")
                { GetDocument().myWriter.WriteLine("^ ft k ft k"); }
                else if (GetDocument().Unit == "SI")
                { GetDocument().myWriter.WriteLine("^ m kN m kN"); }
                else
                { GetDocument().myWriter.WriteLine("^ m T m T"); }

                //Spans
                string s1, s2;
                // With a right cantilever, the first of the two is the last numbered span;
                // otherwise, if nSpans is 2 because of one span plus a left cantilever, it is CL.
                if (GetDocument().RightCL == 1)
                {
                    s1 = "SPAN^" + (GetDocument().nSpan);
                }
                else if ((GetDocument().LeftCL == 1) && (GetDocument().nSpan == 1))
                {
                    s1 = "CL";
                }
                else
                {
                    // Otherwise it is the second-to-last span; e.g. nSpans 6, LeftCL 0, nSpan 6
                    // gives SPAN 5 and SPAN 6.
                    s1 = "SPAN^" + (GetDocument().nSpan - 1);
                }
                // The second column is always the last position: CR with a right cantilever, else
                // the last numbered span.
                if (GetDocument().RightCL == 1)
                {
                    s2 = "CR";
                }
                else
                {
                    s2 = "SPAN^" + (GetDocument().nSpan);
                }
                GetDocument().myWriter.WriteLine("^ " + s1 + " ^ " + s2 + " ^");

                //write to Excel
                if (GetDocument().xlsBook != null)
                {
                    // Excel header rows follow the same three-row pattern, with two span labels
                    // and two X/PT pairs.
                    GetDocument().xlsAlignH = AlignH.ALIGNH_CENTER;
                    GetDocument().xlsRow = GetDocument().xlsRow + 3; GetDocument().xlsCol = 0;
                    GetDocument().xlsPutStr(0, 2, s1.Replace("^", " "));
                    GetDocument().xlsPutStr(0, 2, s2.Replace("^", " "));

                    GetDocument().xlsAlignH = AlignH.ALIGNH_CENTER;
                    GetDocument().xlsRow = GetDocument().xlsRow + 1; GetDocument().xlsCol = 0;
                    GetDocument().xlsPutStr(0, 1, "X/L");
                    GetDocument().xlsPutStr(0, 1, "X"); GetDocument().xlsPutStr(0, 1, "PT");
                    GetDocument().xlsPutStr(0, 1, "X"); GetDocument().xlsPutStr(0, 1, "PT");

                    GetDocument().xlsRow = GetDocument().xlsRow + 1; GetDocument().xlsCol = 0;
                    if (GetDocument().Unit == "US")
                    {
                        GetDocument().xlsPutStr(0, 1, " ");
                        GetDocument().xlsPutStr(0, 1, "ft"); GetDocument().xlsPutStr(0, 1, "k");
                        GetDocument().xlsPutStr(0, 1, "ft"); GetDocument().xlsPutStr(0, 1, "k");
                    }
                    else if (GetDocument().Unit == "SI")
                    {
                        GetDocument().xlsPutStr(0, 1, " ");
                        GetDocument().xlsPutStr(0, 1, "m"); GetDocument().xlsPutStr(0, 1, "kN");
                        GetDocument().xlsPutStr(0, 1, "m"); GetDocument().xlsPutStr(0, 1, "kN");
                    }
                    else
                    {
                        GetDocument().xlsPutStr(0, 1, " ");
                        GetDocument().xlsPutStr(0, 1, "m"); GetDocument().xlsPutStr(0, 1, "T");
                        GetDocument().xlsPutStr(0, 1, "m"); GetDocument().xlsPutStr(0, 1, "T");
                    }
                }//write to Excel

                for (int i = 0; i < 21; i++)
                {
                    // The last two spans begin at (nSpans - 2)*21 and (nSpans - 1)*21 in
                    // DataLines.
                    z1 = DataLines[(nSpans - 2) * 21 + i].Split(z0, StringSplitOptions.RemoveEmptyEntries);
                    z2 = DataLines[(nSpans - 1) * 21 + i].Split(z0, StringSplitOptions.RemoveEmptyEntries);

                    GetDocument().myWriter.WriteLine(
                        z1[0].Trim().Replace(" ", "^") + " " + z1[1].Trim().Replace(" ", "^") + " " + z1[2].Trim().Replace(" ", "^") + " " +
                        z2[1].Trim().Replace(" ", "^") + " " + z2[2].Trim().Replace(" ", "^"));

                    //write to Excel
                    if (GetDocument().xlsBook != null)
                    {
                        GetDocument().xlsRow = GetDocument().xlsRow + 1; GetDocument().xlsCol = 0;
                        GetDocument().xlsPutStr(0, 1, z1[0]); GetDocument().xlsPutStr(0, 1, z1[1]); GetDocument().xlsPutStr(0, 1, z1[2]);
                        GetDocument().xlsPutStr(0, 1, z2[1]); GetDocument().xlsPutStr(0, 1, z2[2]);
                    }//write to Excel
                }
                //HTML
                GetDocument().myWriter.WriteLine("~END_DATA_TAB");
            }//2 spans

            // Three spans left over: the last three positions, shown as a 7-column table.
            if (n0 == 3) //3 spans
            {
                GetDocument().myWriter.WriteLine("~DATA_TAB");
                GetDocument().myWriter.WriteLine(" ");//title
                GetDocument().myWriter.WriteLine("000");//left indent
                GetDocument().myWriter.WriteLine("7");//7 columns

                GetDocument().myWriter.WriteLine("7 8 12 8 12 8 12");
                GetDocument().myWriter.WriteLine("X/L X PT X PT X PT");

                if (GetDocument().Unit == "US")
                { GetDocument().myWriter.WriteLine("^ ft k ft k ft k"); }
                else if (GetDocument().Unit == "SI")
                { GetDocument().myWriter.WriteLine("^ m kN m kN m kN"); }
                else
                { GetDocument().myWriter.WriteLine("^ m T m T m T"); }

                //Spans
                string s1, s2, s3;
                // With a right cantilever, the first column is span nSpan-1, or CL when nSpan is 1
                // (nSpans 3 then needs a left cantilever too). Example: LeftCL 0, nSpan 2, RightCL
                // 1 gives SPAN 1, SPAN 2, CR.
                if ((GetDocument().RightCL == 1) && (GetDocument().nSpan > 1))
                {
                    s1 = "SPAN^" + (GetDocument().nSpan - 1);
                }
                else if ((GetDocument().RightCL == 1) && (GetDocument().nSpan == 1))
                {
                    s1 = "CL";
                }
                else if ((GetDocument().nSpan == 2) && (GetDocument().nSpan == 2))
                {
                    // Reached only without a right cantilever; nSpan 2 with three left over needs
                    // nSpans 3, so LeftCL is 1 and the first column is the left cantilever.
                    s1 = "CL";
                }
                else
                {
                    // Plain case: the last three numbered spans; e.g. nSpans 7, nSpan 7 gives SPAN
                    // 5, 6, 7.
                    s1 = "SPAN^" + (GetDocument().nSpan - 2);
                }
                // The middle column is the last numbered span when a right cantilever follows it,
                // otherwise the second-to-last.
                if (GetDocument().RightCL == 1)
                {
                    s2 = "SPAN^" + (GetDocument().nSpan);
                }
                else
                {
                    s2 = "SPAN^" + (GetDocument().nSpan - 1);
                }
                // The last column is CR with a right cantilever, else the last numbered span.
                if (GetDocument().RightCL == 1)
                {
                    s3 = "CR";
                }
                else
                {
                    s3 = "SPAN^" + (GetDocument().nSpan);
                }
                GetDocument().myWriter.WriteLine("^ " + s1 + " ^ " + s2 + " ^ " + s3 + " ^");

                //write to Excel
                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsAlignH = AlignH.ALIGNH_CENTER;
                    GetDocument().xlsRow = GetDocument().xlsRow + 3; GetDocument().xlsCol = 0;
                    GetDocument().xlsPutStr(0, 2, s1.Replace("^", " "));
                    GetDocument().xlsPutStr(0, 2, s2.Replace("^", " "));
                    GetDocument().xlsPutStr(0, 2, s3.Replace("^", " "));

                    GetDocument().xlsAlignH = AlignH.ALIGNH_CENTER;
                    GetDocument().xlsRow = GetDocument().xlsRow + 1; GetDocument().xlsCol = 0;
                    GetDocument().xlsPutStr(0, 1, "X/L");
                    GetDocument().xlsPutStr(0, 1, "X"); GetDocument().xlsPutStr(0, 1, "PT");
                    GetDocument().xlsPutStr(0, 1, "X"); GetDocument().xlsPutStr(0, 1, "PT");
                    GetDocument().xlsPutStr(0, 1, "X"); GetDocument().xlsPutStr(0, 1, "PT");

                    GetDocument().xlsRow = GetDocument().xlsRow + 1; GetDocument().xlsCol = 0;
                    if (GetDocument().Unit == "US")
                    {
                        GetDocument().xlsPutStr(0, 1, " ");
                        GetDocument().xlsPutStr(0, 1, "ft"); GetDocument().xlsPutStr(0, 1, "k");
                        GetDocument().xlsPutStr(0, 1, "ft"); GetDocument().xlsPutStr(0, 1, "k");
                        GetDocument().xlsPutStr(0, 1, "ft"); GetDocument().xlsPutStr(0, 1, "k");
                    }
                    else if (GetDocument().Unit == "SI")
                    {
                        GetDocument().xlsPutStr(0, 1, " ");
                        GetDocument().xlsPutStr(0, 1, "m"); GetDocument().xlsPutStr(0, 1, "kN");
                        GetDocument().xlsPutStr(0, 1, "m"); GetDocument().xlsPutStr(0, 1, "kN");
                        GetDocument().xlsPutStr(0, 1, "m"); GetDocument().xlsPutStr(0, 1, "kN");
                    }
                    else
                    {
                        GetDocument().xlsPutStr(0, 1, " ");
                        GetDocument().xlsPutStr(0, 1, "m"); GetDocument().xlsPutStr(0, 1, "T");
                        GetDocument().xlsPutStr(0, 1, "m"); GetDocument().xlsPutStr(0, 1, "T");
                        GetDocument().xlsPutStr(0, 1, "m"); GetDocument().xlsPutStr(0, 1, "T");
                    }
                }//write to Excel

                for (int i = 0; i < 21; i++)
                {
                    // The last three spans start at (nSpans - 3)*21, (nSpans - 2)*21 and (nSpans -
                    // 1)*21.
                    z1 = DataLines[(nSpans - 3) * 21 + i].Split(z0, StringSplitOptions.RemoveEmptyEntries);
                    z2 = DataLines[(nSpans - 2) * 21 + i].Split(z0, StringSplitOptions.RemoveEmptyEntries);
                    z3 = DataLines[(nSpans - 1) * 21 + i].Split(z0, StringSplitOptions.RemoveEmptyEntries);

                    GetDocument().myWriter.WriteLine(
                        z1[0].Trim().Replace(" ", "^") + " " + z1[1].Trim().Replace(" ", "^") + " " + z1[2].Trim().Replace(" ", "^") + " " +
                        z2[1].Trim().Replace(" ", "^") + " " + z2[2].Trim().Replace(" ", "^") + " " +
                        z3[1].Trim().Replace(" ", "^") + " " + z3[2].Trim().Replace(" ", "^"));
 
                    //write to Excel
                    if (GetDocument().xlsBook != null)
                    {
                        // One Excel row per data row: X/L from the first of the three spans, then
                        // an X/PT pair for each.
                        GetDocument().xlsRow = GetDocument().xlsRow + 1; GetDocument().xlsCol = 0;
                        GetDocument().xlsPutStr(0, 1, z1[0]); GetDocument().xlsPutStr(0, 1, z1[1]); GetDocument().xlsPutStr(0, 1, z1[2]);
                        GetDocument().xlsPutStr(0, 1, z2[1]); GetDocument().xlsPutStr(0, 1, z2[2]);
                        GetDocument().xlsPutStr(0, 1, z3[1]); GetDocument().xlsPutStr(0, 1, z3[2]);
                    }//write to Excel
                }
                //HTML
                GetDocument().myWriter.WriteLine("~END_DATA_TAB");
            }//3 spans

            
        }//end WriteBlock11
    }
}
