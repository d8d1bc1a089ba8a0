/*
 * Builds report section 15 from friction.dat in the folder named by the first program argument,
 * writing text tables to the document's writer and, when a workbook is open, the same cells to a
 * new sheet. ProcessBlock runs in two passes chosen by the shared CDoc.PrintStatus flag: the false
 * pass writes nothing and only sets Sec_15 and Sec_15_1 to Sec_15_6 for the subsections that have
 * data, and the true pass prints. For each of six subsections ProcessBlock calls ReadBlockData,
 * which rescans the file for one '16.x - ' header and returns the trimmed data lines, then hands
 * them to the matching WriteBlock15x method. Each writer emits a ~DATA_TAB to ~END_DATA_TAB table
 * whose column count, width list, header tokens and unit tokens must agree in number. The writers
 * return at once when their Sec_15_x flag is false, and within this class only the scan pass sets
 * those flags.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System;
using libxl;

namespace ReportGenerator
{
    /// <summary>
    /// Has a single member, c0, whose value 0 is cast to int throughout: it is the first argument
    /// of most xlsPutStr calls and the value xlsCol is reset to before each sheet row.
    /// </summary>
    enum xlsColumn { c0 }

    /// <summary>
    /// Holds no report state of its own beyond two scratch lists and a reader; the flags, text
    /// writer, workbook and sheet cursor all live on the CDoc passed to the constructor, so they
    /// survive from the scan pass to the print pass.
    /// </summary>
    class BlockFriction
    {
        /// <summary>
        /// The shared document supplies the input folder, ModeRC, Unit and FontName, receives the
        /// section flags, and owns myWriter and the xlsBook, xlsSheet, xlsRow and xlsCol cursor
        /// used by every writer.
        /// </summary>
        public CDoc myDoc;
        /// <summary>
        /// Created afresh by each ReadBlockData call and closed before that call returns; no other
        /// method touches it.
        /// </summary>
        StreamReader myReader;
        /// <summary>
        /// Overwritten by ProcessBlock with each subsection's lines in turn; the WriteBlock methods
        /// take a parameter of the same name, so inside them this field is hidden and the argument
        /// is used.
        /// </summary>
        List<string> DataLines = new List<string>();
        /// <summary>
        /// Scratch list for one title line: cleared and refilled before every WriteTextBlock call,
        /// and its first entry is then reused as the title written to the sheet.
        /// </summary>
        List<string> TextLines = new List<string>();

        /// <summary>
        /// Only stores the document; no file is read and nothing is written until ProcessBlock
        /// runs.
        /// </summary>
        public BlockFriction(CDoc doc)
        {
            myDoc = doc;
        }

        /// <summary>
        /// Every document access in the class goes through this accessor, which returns the stored
        /// reference as is.
        /// </summary>
        private CDoc GetDocument()
        {
            return myDoc;
        }

        /// <summary>
        /// ----------- PROCESS BLOCK 15 OF FILE -------
        /// </summary>
        public void ProcessBlock()
        {
            string InputFilePath = "";

            // The input name is fixed and joined with a backslash to the trimmed first argument;
            // for example an argument 'out ' gives 'out\friction.dat'.
            InputFilePath = GetDocument().ArgumentList[0].Trim() + "\\friction.dat";

            // Without the file the whole section is absent: no flag is set in the scan pass and
            // nothing is written in the print pass.
            if (File.Exists(InputFilePath) == false)
                return;

            // In the scan pass, finding the file alone marks section 15 as present, even if every
            // subsection later reads back empty; the heading would then print with no tables under
            // it.
            if (GetDocument().PrintStatus == false)
                GetDocument().Sec_15 = true;

            // In the print pass, the heading and the sheet are produced only when a scan pass has
            // set Sec_15; otherwise the method returns before reading any subsection.
            if (GetDocument().PrintStatus == true)
            {

                if (GetDocument().Sec_15 == false)
                    return;
                // The heading is surrounded by blank lines; the subsection writers each send their
                // own font blocks before their titles, so the style chosen here applies only to
                // this heading.
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 10, 1, 00, 1, 0);
                GeneralDataBlock.WriteBlankLine(1);
                // Cleared first because the list may still hold a title from an earlier call on
                // this instance.
                TextLines.Clear();
                TextLines.Add(" 15 - FRICTION, ELONGATION AND LONG TERM LOSSES");
                GeneralDataBlock.WriteTextBlock(TextLines);
                GeneralDataBlock.WriteBlankLine(1);
                if (GetDocument().xlsBook != null)
                {
                    // Each print pass adds a sheet named '(15)' and stores it as the document's
                    // current sheet, then resets the cursor to row 1 and column 1 so the
                    // subsection writers start from a known position on it.
                    GetDocument().xlsSheet = GetDocument().xlsBook.addSheet("(15)");
                    GetDocument().xlsRow = 1;
                    GetDocument().xlsCol = 1;
                    GetDocument().xlsAlignH = (libxl.AlignH)AlignH.xlAlignLeft;
                    GetDocument().xlsPutStr(0, 0, "15 - FRICTION, ELONGATION AND LONG TERM LOSSES");

                }
            }

            // The file labels its blocks 16.1 to 16.6 while the report titles them 15.1 to 15.6.
            // Subsection 1 skips no heading lines and is cut at the first line containing 'NOTE'.
            // A non-empty result only sets Sec_15_1 in the scan pass and is printed in the print
            // pass, where WriteBlock151 checks that flag again.
            DataLines = ReadBlockData("16.1 - ", 0, "NOTE", InputFilePath);
            if (DataLines != null)
                if (DataLines.Count > 0)
                {
                    if (GetDocument().PrintStatus == true)
                        WriteBlock151(DataLines);
                    if (GetDocument().PrintStatus == false)
                        GetDocument().Sec_15_1 = true;
                }

            // ModeRC 1 skips two heading lines under '16.2 - ' and any other value skips three;
            // WriteBlock152 branches on the same ModeRC value to choose its six- or five-column
            // layout.
            if (GetDocument().ModeRC == 1)
                DataLines = ReadBlockData("16.2 - ", 2, "NOTE", InputFilePath);
            else
                DataLines = ReadBlockData("16.2 - ", 3, "NOTE", InputFilePath);
            if (DataLines != null)
                if (DataLines.Count > 0)
                {
                    if (GetDocument().PrintStatus == true)
                        WriteBlock152(DataLines);
                    if (GetDocument().PrintStatus == false)
                        GetDocument().Sec_15_2 = true;
                }

            // Subsections 3 and 5 skip three heading lines and subsections 4 and 6 skip two.
            // ReadBlockData removes these by count, not by content, so each number must equal the
            // non-blank heading lines under that header in the file, or a heading becomes a data
            // row or a data row is lost.
            DataLines = ReadBlockData("16.3 - ", 3, "NOTE", InputFilePath);
            if (DataLines != null)
                if (DataLines.Count > 0)
                {
                    if (GetDocument().PrintStatus == true)
                        WriteBlock153(DataLines);
                    if (GetDocument().PrintStatus == false)
                        GetDocument().Sec_15_3 = true;
                }

            // Same pattern for subsection 4: the lines are printed by WriteBlock154 in the print
            // pass, or only recorded in Sec_15_4 in the scan pass.
            DataLines = ReadBlockData("16.4 - ", 2, "NOTE", InputFilePath);
            if (DataLines != null)
                if (DataLines.Count > 0)
                {
                    if (GetDocument().PrintStatus == true)
                        WriteBlock154(DataLines);
                    if (GetDocument().PrintStatus == false)
                        GetDocument().Sec_15_4 = true;
                }

            // Subsection 5 is printed by WriteBlock155, which writes no units row.
            DataLines = ReadBlockData("16.5 - ", 3, "NOTE", InputFilePath);
            if (DataLines != null)
                if (DataLines.Count > 0)
                {
                    if (GetDocument().PrintStatus == true)
                        WriteBlock155(DataLines);
                    if (GetDocument().PrintStatus == false)
                        GetDocument().Sec_15_5 = true;
                }

            // Subsection 6, the last one, ends at the next section marker, at a 'NOTE' line, or at
            // the end of the file.
            DataLines = ReadBlockData("16.6 - ", 2, "NOTE", InputFilePath);
            if (DataLines != null)
                if (DataLines.Count > 0)
                {
                    if (GetDocument().PrintStatus == true)
                        WriteBlock156(DataLines);
                    if (GetDocument().PrintStatus == false)
                        GetDocument().Sec_15_6 = true;
                }
        }





        /// <summary>
        /// ---------------- READ A BLOCK -------------------
        /// </summary>
        /// <returns></returns>
        public List<string> ReadBlockData(string name, int nCommentLines, string EndOfBlockString, string FileName)
        {
            // Collects every non-blank line between the wanted header and the next section marker,
            // then trims heading lines from the front and a note tail from the back.
            List<string> ReturnLines = new List<string>();
            string token = "";
            bool bFind = false;
            // The file is reopened on each call, so every subsection is found by a fresh scan from
            // the top; one ProcessBlock pass reads the file six times.
            myReader = new StreamReader(FileName);
            int i;

            while (!myReader.EndOfStream)
            {
                token = myReader.ReadLine();
                // Whitespace-only lines are dropped before any test, so they never end a block and
                // never count toward nCommentLines.
                if (token.Trim() == "")
                    continue;
                // Once the header has been found, any of the six section markers ends collection;
                // the break comes before the name test, so a marker line is never added. A
                // repeated copy of the same header also counts as a marker, so only the first
                // occurrence's block is returned.
                if (token.Trim().Contains("16.1 -") || token.Trim().Contains("16.2 -") || token.Trim().Contains("16.3 -") ||
                    token.Trim().Contains("16.4 -") || token.Trim().Contains("16.6 -") || token.Trim().Contains("16.5 -"))
                    if (bFind == true)
                        break;

                // The header line itself is consumed, not kept. Contains is case-sensitive and
                // only name is upper-cased, so the header must appear in the file in upper case;
                // for '16.2 - ' upper-casing changes nothing. If the header never appears, bFind
                // stays false and the result is empty.
                if ((token.Contains(name.ToUpper())) && (bFind == false))
                {
                    bFind = true;
                }
                else if (bFind == true)
                {
                    // Every non-blank line after the header is kept here, including the heading
                    // lines and any note lines, which are removed below.
                    ReturnLines.Add(token);
                }
            }
            // Closed before any trimming so that each later call can open the same file again.
            myReader.Close();
            // Drops exactly nCommentLines lines from the front; a block shorter than that returns
            // nothing. Example: kept lines H1, H2, R1, R2, 'NOTE x' with nCommentLines 2 leave R1,
            // R2, 'NOTE x'.
            if (ReturnLines.Count >= nCommentLines)
                ReturnLines.RemoveRange(0, nCommentLines);
            else
                ReturnLines.Clear();

            string ss = "";
            for (i = 0; i < ReturnLines.Count; i++)
            {
                ss = ReturnLines[i];
                // Truncates at the first line whose text contains EndOfBlockString, discarding it
                // and everything after it. Continuing the example, 'NOTE x' sits at index 2, one
                // line is removed, and R1, R2 remain. The match is case-sensitive and may fall
                // anywhere in the line, so a data line containing the word would also end the
                // block there.
                if (ss.Trim().Contains(EndOfBlockString))
                {
                    ReturnLines.RemoveRange(i, ReturnLines.Count - i);
                    break;
                }
            }
            // A new list is returned on each call; it may be empty but is never null.
            return ReturnLines;
        }


        /// <summary>
        /// ----------------------------- WRITE BLOCK 151 ---------------------
        /// </summary>
        public void WriteBlock151(List<string> DataLines)
        {
            string[] Chunk;
            // Lines in this block are split at colons, so each line is read as a name, a colon and
            // a value.
            char[] delimiters = { ':' };
            int i, lc;
            string Parameter11, Value11, Parameter12, Value12;

            // The method returns at once unless the scan pass flagged subsection 1 and there is at
            // least one line; the count test repeats the one made in ProcessBlock.
            if (GetDocument().Sec_15_1 == false)
                return;
            if (DataLines.Count == 0)
                return;
            // The title is written after a font block with 1 as the third argument and the table
            // after one with 0, the pattern every WriteBlock method follows.
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 00, 0, 0);
            TextLines.Clear();
            TextLines.Add("15.1 Input Parameters");
            GeneralDataBlock.WriteTextBlock(TextLines);
            // The same title goes to the sheet when a workbook is open; every sheet write in the
            // class sits behind this null test.
            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsCol = 1;
                GetDocument().xlsAlignH = (libxl.AlignH)AlignH.xlAlignLeft;
                GetDocument().xlsPutStr(3, 0, TextLines[0]);
            }

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 00, 0, 0);

            // Opens a text table: the marker, a blank line, the line '000', the column count, one
            // width per column and one header token per column. The three counts must agree, here
            // four.
            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            GetDocument().myWriter.WriteLine("4");
            GetDocument().myWriter.WriteLine("33 15 33 15");
            GetDocument().myWriter.WriteLine("Parameter Value Parameter Value");

            // ------------ GET NUMBER OF LINES
            i = 0;
            // Rows needed to show the lines as two side-by-side pairs, which is the count halved
            // and rounded up. IEEERemainder(n, 2) is 0 for even n and plus or minus 1 for odd n,
            // so odd counts take the else branch: 5 lines give 3 rows, and 6 lines also give 3.
            if (Math.IEEERemainder((double)DataLines.Count, 2) == 0)
                i = DataLines.Count / 2;
            else
                i = DataLines.Count / 2 + 1;
            // The sheet header row is placed two rows below the cursor, with xlsCol reset to c0
            // before writing.
            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsAlignH = (libxl.AlignH)AlignH.xlAlignLeft;
                GetDocument().xlsRow = GetDocument().xlsRow + 2;
                GetDocument().xlsCol = (int)xlsColumn.c0;
                GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "Parameter:");
                GetDocument().xlsPutStr((int)xlsColumn.c0, 4, "Value:");
                GetDocument().xlsPutStr((int)xlsColumn.c0, 2, "Parameter:");
                GetDocument().xlsPutStr((int)xlsColumn.c0, 4, "Value:");
            }
                
            // Row lc pairs line lc on the left with line lc + i on the right, so the first half of
            // the list fills the left pair from the top and the rest fills the right pair. With 5
            // lines, i is 3 and the rows hold lines (0, 3), (1, 4) and (2, none).
            for (lc = 0; lc < i; lc++)
            {
                // Single-space defaults keep four tokens on a text row when the right pair is
                // missing, because Replace turns each ' ' into '^'.
                Parameter11 = " ";
                Value11 = " ";
                Parameter12 = " ";
                Value12 = " ";
                // With RemoveEmptyEntries, a line needs text both before and after its first
                // colon, or reading Chunk[1] raises IndexOutOfRangeException; any text after a
                // second colon is dropped.
                Chunk = DataLines[lc].Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
                Parameter11 = Chunk[0].Trim();
                Value11 = Chunk[1].Trim();
                if (DataLines.Count > lc + i)
                {
                    Chunk = DataLines[lc + i].Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
                    Parameter12 = Chunk[0].Trim();
                    Value12 = Chunk[1].Trim();
                }

                // Spaces inside names and values become '^', so each cell stays a single
                // space-separated token and the row keeps its four columns; 'a b: 1 2' gives 'a^b
                // 1^2' as the left pair.
                GetDocument().myWriter.WriteLine(Parameter11.Replace(' ', '^') + " " + Value11.Replace(' ', '^') + " " + Parameter12.Replace(' ', '^') + " " + Value12.Replace(' ', '^'));
                // Each table row also becomes a sheet row: xlsRow is advanced by one, xlsCol is
                // reset, and the right pair is written only when that line exists.
                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsAlignH = (libxl.AlignH)AlignH.xlAlignLeft;
                    GetDocument().xlsRow = GetDocument().xlsRow + 1;
                    GetDocument().xlsCol = (int)xlsColumn.c0;
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, Parameter11);
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 4, Value11);
                    if (DataLines.Count > lc + i)
                    {
                        GetDocument().xlsPutStr((int)xlsColumn.c0, 2, Parameter12);
                        GetDocument().xlsPutStr((int)xlsColumn.c0, 4, Value12);
                    }
                }

            }
            // Closes the table opened above; every WriteBlock method that gets past its guards
            // writes both markers.
            GetDocument().myWriter.WriteLine("~END_DATA_TAB");
        }

        /// <summary>
        /// ----------------- WRITE BLOCK 152 ----------------
        /// </summary>
        public void WriteBlock152(List<string> DataLines)
        {

            string[] Chunk;
            // Data rows are split on single spaces with empty entries removed, so runs of spaces
            // collapse and each row becomes a list of tokens with no spaces in them.
            char[] delimiters = { ' ' };
            int k;

            // Returns unless the scan pass set Sec_15_2 and there is data, so no title or empty
            // table is written for a missing block.
            if (GetDocument().Sec_15_2 == false)
                return;
            if (DataLines.Count == 0)
                return;

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 00, 0, 0);
            TextLines.Clear();
            TextLines.Add("15.2 Long-term Losses");
            GeneralDataBlock.WriteTextBlock(TextLines);
            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsCol = 1;
                GetDocument().xlsAlignH = (libxl.AlignH)AlignH.xlAlignLeft;
                GetDocument().xlsPutStr(3, 0, TextLines[0]);
            }
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 00, 0, 0);

            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            // ModeRC 1 gives six columns (tendon, four loss components and a total); any other
            // value gives five (tendon, span and left, center and right values). The data loop
            // below branches on the same test, so the header and the rows always agree.
            if (GetDocument().ModeRC == 1)
            {

                GetDocument().myWriter.WriteLine("6");
                GetDocument().myWriter.WriteLine("12 15 15 15 15 15"); // for RC
                GetDocument().myWriter.WriteLine("Tendon Elastic^Shortening Shrinkage Creep Relaxation Total");
                // Unit 'US' selects ksi and 'SI' selects MPa; any other value, null included,
                // falls through to T/cm2. The leading '^' fills the tendon column so the units row
                // has the same six tokens as the header.
                if (GetDocument().Unit == "US")
                    GetDocument().myWriter.WriteLine("^ ksi ksi ksi ksi ksi");
                else if (GetDocument().Unit == "SI")
                    GetDocument().myWriter.WriteLine("^ MPa MPa MPa MPa MPa");
                else
                    GetDocument().myWriter.WriteLine("^ T/cm2 T/cm2 T/cm2 T/cm2 T/cm2");
                // The sheet receives the header and the units as two rows, with labels split by
                // '\n' where the text header joins words with '^'.
                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsAlignH = (libxl.AlignH)AlignH.xlAlignCenter;
                    GetDocument().xlsRow = GetDocument().xlsRow + 1;
                    GetDocument().xlsCol = (int)xlsColumn.c0;
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "Tendon");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "Elastic\nShort.");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "Shrinkage");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "Creep");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "Relaxation");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "Total");
                    GetDocument().xlsRow = GetDocument().xlsRow + 1;
                    GetDocument().xlsCol = (int)xlsColumn.c0;
                    if (GetDocument().Unit == "US")
                    {
                        GetDocument().xlsPutStr((int)xlsColumn.c0, 1, " ");
                        GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "ksi");
                        GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "ksi");
                        GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "ksi");
                        GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "ksi");
                        GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "ksi");
                    }
                    else if (GetDocument().Unit == "SI")
                    {
                        GetDocument().xlsPutStr((int)xlsColumn.c0, 1, " ");
                        GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "MPa");
                        GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "MPa");
                        GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "MPa");
                        GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "MPa");
                        GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "MPa");
                    }
                    else
                    {
                        GetDocument().xlsPutStr((int)xlsColumn.c0, 1, " ");
                        GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "T/cm2");
                        GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "T/cm2");
                        GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "T/cm2");
                        GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "T/cm2");
                        GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "T/cm2");
                    }
                }
            }
            else
            {
                GetDocument().myWriter.WriteLine("5");
                GetDocument().myWriter.WriteLine("12 8 15 15 15"); // for RL
                GetDocument().myWriter.WriteLine("Tendon Span Left Center Right");
                // Two leading '^' tokens fill the tendon and span columns so the five-column units
                // row lines up with its header.
                if (GetDocument().Unit == "US")
                    GetDocument().myWriter.WriteLine("^ ^ ksi ksi ksi");
                else if (GetDocument().Unit == "SI")
                    GetDocument().myWriter.WriteLine("^ ^ MPa MPa MPa");
                else
                    GetDocument().myWriter.WriteLine("^ ^ T/cm2 T/cm2 T/cm2");
                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsAlignH = (libxl.AlignH)AlignH.xlAlignCenter;
                    GetDocument().xlsRow = GetDocument().xlsRow + 1;
                    GetDocument().xlsCol = (int)xlsColumn.c0;
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "Tendon");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "Span");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "Left");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "Center");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "Right");
                    GetDocument().xlsRow = GetDocument().xlsRow + 1;
                    GetDocument().xlsCol = (int)xlsColumn.c0;
                    if (GetDocument().Unit == "US")
                    {
                        GetDocument().xlsPutStr((int)xlsColumn.c0, 1, " ");
                        GetDocument().xlsPutStr((int)xlsColumn.c0, 1, " ");
                        GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "ksi");
                        GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "ksi");
                        GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "ksi");
                    }
                    else if (GetDocument().Unit == "SI")
                    {
                        GetDocument().xlsPutStr((int)xlsColumn.c0, 1, " ");
                        GetDocument().xlsPutStr((int)xlsColumn.c0, 1, " ");
                        GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "MPa");
                        GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "MPa");
                        GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "MPa");
                    }
                    else
                    {
                        GetDocument().xlsPutStr((int)xlsColumn.c0, 1, " ");
                        GetDocument().xlsPutStr((int)xlsColumn.c0, 1, " ");
                        GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "T/cm2");
                        GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "T/cm2");
                        GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "T/cm2");
                    }
                }
            }
            // Each row needs at least six tokens in ModeRC 1 and five otherwise; a shorter row
            // raises IndexOutOfRangeException, and extra tokens are ignored in both the text and
            // the sheet output.
            foreach (string a in DataLines)
            {
                Chunk = a.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
                if (GetDocument().ModeRC == 1)
                {
                    GetDocument().myWriter.WriteLine(Chunk[0].Trim() + " " + Chunk[1].Trim().Replace(" ", "^") + " " + Chunk[2].Trim().Replace(" ", "^")
                    + " " + Chunk[3].Trim().Replace(" ", "^") + " " + Chunk[4].Trim().Replace(" ", "^") + " " + Chunk[5].Trim().Replace(" ", "^"));
                    if (GetDocument().xlsBook != null)
                    {
                        GetDocument().xlsRow = GetDocument().xlsRow + 1;
                        GetDocument().xlsCol = (int)xlsColumn.c0;
                        // The sheet row gets the raw tokens for k from 0 to 5, matching the six
                        // text columns; the five-column branch below stops at k = 4.
                        for (k = 0; k <= 5; k++)
                            GetDocument().xlsPutStr((int)xlsColumn.c0, 1, Chunk[k]);
                    }
                }
                else
                {
                    GetDocument().myWriter.WriteLine(Chunk[0].Trim() + " " + Chunk[1].Trim().Replace(" ", "^") + " " + Chunk[2].Trim().Replace(" ", "^")
                    + " " + Chunk[3].Trim().Replace(" ", "^") + " " + Chunk[4].Trim().Replace(" ", "^"));
                    if (GetDocument().xlsBook != null)
                    {
                        GetDocument().xlsRow = GetDocument().xlsRow + 1;
                        GetDocument().xlsCol = (int)xlsColumn.c0;
                        for (k = 0; k <= 4; k++)
                            GetDocument().xlsPutStr((int)xlsColumn.c0, 1, Chunk[k]);
                    }
                }
            }

            // Ends the long-term loss table.
            GetDocument().myWriter.WriteLine("~END_DATA_TAB");
        }

        /// <summary>
        /// ----------------- WRITE BLOCK 153 ----------------
        /// </summary>
        public void WriteBlock153(List<string> DataLines)
        {

            string[] Chunk;
            // Rows are split on spaces with empty entries removed, as in WriteBlock152.
            char[] delimiters = { ' ' };
            int k;

            // Returns unless Sec_15_3 was set and there is data.
            if (GetDocument().Sec_15_3 == false)
                return;
            if (DataLines.Count == 0)
                return;

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 00, 0, 0);
            TextLines.Clear();
            TextLines.Add("15.3 Calculated Stresses After Friction and Long-term Losses");
            GeneralDataBlock.WriteTextBlock(TextLines);
            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsCol = 1;
                GetDocument().xlsAlignH = (libxl.AlignH)AlignH.xlAlignLeft;
                GetDocument().xlsPutStr(3, 0, TextLines[0]);
            }
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 00, 0, 0);

            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            // Eight columns in either mode: tendon, span, then stresses at left, center and right,
            // first for FL only and then for FL+LTL. The header has eight tokens because the '^'
            // characters hold each multi-word label together.
            GetDocument().myWriter.WriteLine("8");
            GetDocument().myWriter.WriteLine("12 8 12 12 12 12 12 12"); // for RC and RL
            GetDocument().myWriter.WriteLine("Tendon Span Stress^Left^^^FL^Only Stress^Center^^^FL^Only Stress^Right^^^FL^Only Stress^Left^FL+LTL Stress^Center^FL+LTL Stress^Right^FL+LTL");
            // Units follow the same three-way choice on Unit; the first two tokens are '^' for the
            // tendon and span columns, then six stress units.
            if (GetDocument().Unit == "US")
                GetDocument().myWriter.WriteLine("^ ^ ksi ksi ksi ksi ksi ksi");
            else if (GetDocument().Unit == "SI")
                GetDocument().myWriter.WriteLine("^ ^ MPa MPa MPa MPa MPa MPa");
            else
                GetDocument().myWriter.WriteLine("^ ^ T/cm2 T/cm2 T/cm2 T/cm2 T/cm2 T/cm2");
            // The sheet header repeats the eight labels with '\n' line breaks, then writes a units
            // row of the same length.
            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsAlignH = (libxl.AlignH)AlignH.xlAlignCenter;
                GetDocument().xlsRow = GetDocument().xlsRow + 1;
                GetDocument().xlsCol = (int)xlsColumn.c0;
                GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "Tendon");
                GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "Span");
                GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "Stress\nLeft\nFL Only");
                GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "Stress\nCenter\nFL Only");
                GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "Stress\nRight\nFL Only");
                GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "Stress\nLeft\nFL+LTL");
                GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "Stress\nCenter\nFL+LTL");
                GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "Stress\nRight\nFL+LTL");
                GetDocument().xlsRow = GetDocument().xlsRow + 1;
                GetDocument().xlsCol = (int)xlsColumn.c0;
                if (GetDocument().Unit == "US")
                {
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, " ");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, " ");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "ksi");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "ksi");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "ksi");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "ksi");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "ksi");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "ksi");
                }
                else if (GetDocument().Unit == "SI")
                {
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, " ");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, " ");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "MPa");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "MPa");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "MPa");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "MPa");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "MPa");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "MPa");
                }
                else
                {
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, " ");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, " ");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "T/cm2");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "T/cm2");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "T/cm2");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "T/cm2");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "T/cm2");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "T/cm2");
                }
            }
            // Every row must yield at least eight tokens, Chunk[0] to Chunk[7]; extra tokens are
            // dropped.
            foreach (string a in DataLines)
            {
                Chunk = a.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);

                GetDocument().myWriter.WriteLine(Chunk[0].Trim() + " " + Chunk[1].Trim().Replace(" ", "^") + " " + Chunk[2].Trim().Replace(" ", "^")
                    + " " + Chunk[3].Trim().Replace(" ", "^") + " " + Chunk[4].Trim().Replace(" ", "^") + " " + Chunk[5].Trim().Replace(" ", "^")
                    + " " + Chunk[6].Trim().Replace(" ", "^") + " " + Chunk[7].Trim().Replace(" ", "^"));
                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsRow = GetDocument().xlsRow + 1;
                    GetDocument().xlsCol = (int)xlsColumn.c0;
                    // The sheet row receives the same eight raw tokens, one call per column.
                    for (k = 0; k <= 7; k++)
                        GetDocument().xlsPutStr((int)xlsColumn.c0, 1, Chunk[k]);
                }
            }

            // Ends the stress table.
            GetDocument().myWriter.WriteLine("~END_DATA_TAB");
        }

        /// <summary>
        /// ----------------- WRITE BLOCK 154 ----------------
        /// </summary>
        public void WriteBlock154(List<string> DataLines)
        {

            string[] Chunk;
            char[] delimiters = { ' ' };
            int k;

            // Returns unless Sec_15_4 was set and there is data.
            if (GetDocument().Sec_15_4 == false)
                return;
            if (DataLines.Count == 0)
                return;

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 00, 0, 0);
            TextLines.Clear();
            TextLines.Add("15.4 Summary");
            GeneralDataBlock.WriteTextBlock(TextLines);
            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsCol = 1;
                GetDocument().xlsAlignH = (libxl.AlignH)AlignH.xlAlignLeft;
                GetDocument().xlsPutStr(3, 0, TextLines[0]);
            }
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 00, 0, 0);

            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            // Ten columns: tendon, average initial stress, long-term loss, average final stress
            // and force, three elongations, and left and right anchor set.
            GetDocument().myWriter.WriteLine("10");
            GetDocument().myWriter.WriteLine("12 10 10 10 10 10 10 10 10 10"); // for RC and RL
            GetDocument().myWriter.WriteLine("Tendon Avg.^Initial^Stress LTL Avg.^Final^Stress Avg.^Final^Force Elongation^Left Elongation^Right Elongation^Total Left^Anchor^Set Right^Anchor^Set");
            // The units row mixes kinds: for 'US' three ksi stresses, a force in k, three
            // elongations in in and two anchor sets in ft, ten tokens in all; 'SI' and the
            // fallback keep the same order.
            if (GetDocument().Unit == "US")
                GetDocument().myWriter.WriteLine("^ ksi ksi ksi k in in in ft ft");
            else if (GetDocument().Unit == "SI")
                GetDocument().myWriter.WriteLine("^ MPa MPa MPa kN mm mm mm m m");
            else
                GetDocument().myWriter.WriteLine("^ T/cm2 T/cm2 T/cm2 T cm cm cm m m");
            // The sheet mirrors the ten header labels and the unit row for the chosen system in
            // that same order.
            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsAlignH = (libxl.AlignH)AlignH.xlAlignCenter;
                GetDocument().xlsRow = GetDocument().xlsRow + 1;
                GetDocument().xlsCol = (int)xlsColumn.c0;
                GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "Tendon");
                GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "Avg.\nInitial\nStress");
                GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "LTL");
                GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "Avg.\nFinal\nStress");
                GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "Avg.\nFinal\nForce");
                GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "Elong.\nLeft");
                GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "Elong.\nRight");
                GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "Elong.\nTotal");
                GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "Left\nAnchor\nSet");
                GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "Right\nAnchor\nSet");
                GetDocument().xlsRow = GetDocument().xlsRow + 1;
                GetDocument().xlsCol = (int)xlsColumn.c0;
                if (GetDocument().Unit == "US")
                {
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, " ");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "ksi");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "ksi");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "ksi");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "k");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "in");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "in");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "in");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "ft");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "ft");
                }
                else if (GetDocument().Unit == "SI")
                {
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, " ");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "MPa");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "MPa");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "MPa");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "kN");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "mm");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "mm");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "mm");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "m");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "m");
                }
                else
                {
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, " ");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "T/cm2");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "T/cm2");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "T/cm2");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "T");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "cm");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "cm");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "cm");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "m");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "m");
                }
            }
            // Every row must yield at least ten tokens; the text row and the sheet row (k from 0
            // to 9) both use Chunk[0] to Chunk[9].
            foreach (string a in DataLines)
            {
                Chunk = a.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);

                GetDocument().myWriter.WriteLine(Chunk[0].Trim() + " " + Chunk[1].Trim().Replace(" ", "^") + " " + Chunk[2].Trim().Replace(" ", "^")
                   + " " + Chunk[3].Trim().Replace(" ", "^") + " " + Chunk[4].Trim().Replace(" ", "^") + " " + Chunk[5].Trim().Replace(" ", "^")
                   + " " + Chunk[6].Trim().Replace(" ", "^") + " " + Chunk[7].Trim().Replace(" ", "^") + " " + Chunk[8].Trim().Replace(" ", "^") + " " + Chunk[9].Trim().Replace(" ", "^"));
                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsRow = GetDocument().xlsRow + 1;
                    GetDocument().xlsCol = (int)xlsColumn.c0;
                    for (k = 0; k <= 9; k++)
                        GetDocument().xlsPutStr((int)xlsColumn.c0, 1, Chunk[k]);
                }
            }

            // Ends the summary table.
            GetDocument().myWriter.WriteLine("~END_DATA_TAB");
        }

        /// <summary>
        /// ----------------- WRITE BLOCK 155 ----------------
        /// </summary>
        public void WriteBlock155(List<string> DataLines)
        {

            string[] Chunk;
            char[] delimiters = { ' ' };
            int k;

            // Returns unless Sec_15_5 was set and there is data.
            if (GetDocument().Sec_15_5 == false)
                return;
            if (DataLines.Count == 0)
                return;

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 00, 0, 0);
            TextLines.Clear();
            TextLines.Add("15.5 Critical Stress Ratios");
            GeneralDataBlock.WriteTextBlock(TextLines);
            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsCol = 1;
                GetDocument().xlsAlignH = (libxl.AlignH)AlignH.xlAlignLeft;
                GetDocument().xlsPutStr(3, 0, TextLines[0]);
            }

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 00, 0, 0);

            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            // Six columns and no units row, in the text and in the sheet, so the first data row
            // follows the header row directly.
            GetDocument().myWriter.WriteLine("6");
            GetDocument().myWriter.WriteLine("12 12 12 12 12 12"); // for RC and RL
            // The header has six tokens: tendon, stressing left and right, anchorage left and
            // right, and max.
            GetDocument().myWriter.WriteLine("Tendon Stressing^^Left Stressing^Right Anchorage^Left Anchorage^Right Max");
            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsAlignH = (libxl.AlignH)AlignH.xlAlignCenter;
                GetDocument().xlsRow = GetDocument().xlsRow + 1;
                GetDocument().xlsCol = (int)xlsColumn.c0;
                GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "Tendon");
                GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "Stressing\nLeft");
                GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "Stressing\nRight");
                GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "Anchorage\nLeft");
                GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "Anchorage\nRight");
                GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "Max");
            }
            // Every row must yield at least six tokens; the text row and the sheet row use the
            // first six.
            foreach (string a in DataLines)
            {
                Chunk = a.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);

                GetDocument().myWriter.WriteLine(Chunk[0].Trim() + " " + Chunk[1].Trim().Replace(" ", "^") + " " + Chunk[2].Trim().Replace(" ", "^")
                    + " " + Chunk[3].Trim().Replace(" ", "^") + " " + Chunk[4].Trim().Replace(" ", "^") + " " + Chunk[5].Trim().Replace(" ", "^"));
                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsRow = GetDocument().xlsRow + 1;
                    GetDocument().xlsCol = (int)xlsColumn.c0;
                    for (k = 0; k <= 5; k++)
                        GetDocument().xlsPutStr((int)xlsColumn.c0, 1, Chunk[k]);
                }
            }

            // Ends the stress ratio table.
            GetDocument().myWriter.WriteLine("~END_DATA_TAB");
        }

        /// <summary>
        /// ----------------- WRITE BLOCK 156 ----------------
        /// </summary>
        public void WriteBlock156(List<string> DataLines)
        {

            string[] Chunk;
            char[] delimiters = { ' ' };
            int k;

            // Returns unless Sec_15_6 was set and there is data.
            if (GetDocument().Sec_15_6 == false)
                return;
            if (DataLines.Count == 0)
                return;

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 00, 0, 0);
            TextLines.Clear();
            TextLines.Add("15.6 Summary");
            GeneralDataBlock.WriteTextBlock(TextLines);
            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsCol = 1;
                GetDocument().xlsAlignH = (libxl.AlignH)AlignH.xlAlignLeft;
                GetDocument().xlsPutStr(3, 0, TextLines[0]);
            }
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 00, 0, 0);

            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            // Eleven columns, with eleven widths and eleven header tokens: tendon, force, four
            // extent columns, two elongations, two anchor columns and the max stress ratio.
            GetDocument().myWriter.WriteLine("11");
            GetDocument().myWriter.WriteLine("12 10 7 7 7 7 12 12 8 8 8"); // for RC and RL
            GetDocument().myWriter.WriteLine("Tendon Force Ext.^Left Start^Span End^Span Ext.^Right Elong.^Left Elong^Right Anchor^Left Anchor^Right Max^Stress^ratio");
            // Only force and the two elongations carry units; the other eight tokens are '^', so
            // the units row still has eleven tokens. Any Unit other than 'US' or 'SI' gets T and
            // cm.
            if (GetDocument().Unit == "US")
                GetDocument().myWriter.WriteLine("^ k ^ ^ ^ ^ in in ^ ^ ^");
            else if (GetDocument().Unit == "SI")
                GetDocument().myWriter.WriteLine("^ kN ^ ^ ^ ^ mm mm ^ ^ ^");
            else
                GetDocument().myWriter.WriteLine("^ T ^ ^ ^ ^ cm cm ^ ^ ^");
            // The sheet gets the eleven labels and a units row with ' ' in the unitless columns,
            // in the same order as the text table.
            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsAlignH = (libxl.AlignH)AlignH.xlAlignCenter;
                GetDocument().xlsRow = GetDocument().xlsRow + 1;
                GetDocument().xlsCol = (int)xlsColumn.c0;
                GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "Tendon");
                GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "Force");
                GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "Ext.\nLeft");
                GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "Start\nSpan");
                GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "End\nSpan");
                GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "Ext.\nRight");
                GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "Elong.\nLeft");
                GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "Elong\nRight");
                GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "Anchor\nLeft");
                GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "Anchor\nRight");
                GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "Max\nStress\nratio");
                GetDocument().xlsRow = GetDocument().xlsRow + 1;
                GetDocument().xlsCol = (int)xlsColumn.c0;
                if (GetDocument().Unit == "US")
                {
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, " ");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "k");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, " ");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, " ");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, " ");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, " ");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "in");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "in");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, " ");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, " ");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, " ");
                }
                else if (GetDocument().Unit == "SI")
                {
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, " ");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "kN");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, " ");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, " ");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, " ");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, " ");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "mm");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "mm");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, " ");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, " ");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, " ");
                }
                else
                {
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, " ");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "T");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, " ");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, " ");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, " ");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, " ");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "cm");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, "cm");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, " ");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, " ");
                    GetDocument().xlsPutStr((int)xlsColumn.c0, 1, " ");
                }
            }
            // Every row must yield at least eleven tokens, Chunk[0] to Chunk[10]; a shorter row
            // raises IndexOutOfRangeException before anything of that row is written.
            foreach (string a in DataLines)
            {
                Chunk = a.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);

                GetDocument().myWriter.WriteLine(Chunk[0].Trim() + " " + Chunk[1].Trim().Replace(" ", "^") + " " + Chunk[2].Trim().Replace(" ", "^")
                    + " " + Chunk[3].Trim().Replace(" ", "^") + " " + Chunk[4].Trim().Replace(" ", "^") + " " + Chunk[5].Trim().Replace(" ", "^")
                    + " " + Chunk[6].Trim().Replace(" ", "^") + " " + Chunk[7].Trim().Replace(" ", "^") + " " + Chunk[8].Trim().Replace(" ", "^")
                    + " " + Chunk[9].Trim().Replace(" ", "^") + " " + Chunk[10].Trim().Replace(" ", "^"));
                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsRow = GetDocument().xlsRow + 1;
                    GetDocument().xlsCol = (int)xlsColumn.c0;
                    // The sheet row receives the same eleven raw tokens, k from 0 to 10.
                    for (k = 0; k <= 10; k++)
                        GetDocument().xlsPutStr((int)xlsColumn.c0, 1, Chunk[k]);
                }
            }

            // Ends the last table of section 15.
            GetDocument().myWriter.WriteLine("~END_DATA_TAB");
        }

    }


}
