/*
 * Builds section 7 of the report from the post-tensioning data files ptfrc3.dat and ptfrc4.dat,
 * found in the folder named by the document's first argument. ProcessBlock walks subsections 7.1
 * to 7.6 in a fixed order. With PrintStatus false it only sets the document's Sec_7 flags for
 * subsections that have rows. With PrintStatus true it calls a WriteBlock method for each one, and
 * these return unless their flag was already set; in this code only the non-printing pass sets
 * those flags. ReadBlockData cuts one numbered block out of a file. Each writer emits ~DATA_TAB
 * tables to the document's text writer and, when a workbook is open, copies the same cells into
 * the sheet through the shared xlsRow and xlsCol cursor.
 */
using System;
using System.IO;
using System.Collections.Generic;
using libxl;

namespace ReportGenerator
{
    /// <summary>
    /// Holds the document plus scratch lists and a service-block code shared between ProcessBlock
    /// and the writers, so its methods depend on the order in which ProcessBlock calls them.
    /// </summary>
    class BlockPT
    {
        /// <summary>
        /// Document whose flags, units, text writer and workbook cursor every method reads and
        /// updates; all access in this class goes through GetDocument.
        /// </summary>
        public CDoc myDoc;
        /// <summary>
        /// Reader reopened by every ReadBlockData call and closed once its scan finishes, so no
        /// data file is held open between block reads.
        /// </summary>
        StreamReader myReader;
        /// <summary>
        /// Shared scratch list that ProcessBlock reassigns to each block's rows. WriteBlock71 and
        /// WriteBlock72 also point it at each tendon list in turn, so its contents after a call are
        /// not the block ProcessBlock last read.
        /// </summary>
        List<string> DataLines = new List<string>();
        /// <summary>
        /// Rows for tendons A, B and C of the current subsection, filled from the 9.2.x blocks for
        /// 7.1 and refilled from the 9.3.x blocks for 7.2.
        /// </summary>
        List<string> DataTendonA = new List<string>();
        List<string> DataTendonB = new List<string>();
        List<string> DataTendonC = new List<string>();
        /// <summary>
        /// Text buffer handed to GeneralDataBlock.WriteTextBlock; every use below clears it first
        /// except the section 7 title, which is appended to whatever the list holds when
        /// ProcessBlock reaches that line.
        /// </summary>
        List<string> TextLines = new List<string>();
        /// <summary>
        /// Set by ProcessBlock to 0, 1, 2 or 4 for the most recent non-empty service block;
        /// WriteBlock75 tests bits 0x1, 0x2 and 0x4 to pick which envelope subtitle to print.
        /// </summary>
        public int ThreeService;

        // constructor
        public BlockPT(CDoc doc)
        {
            myDoc = doc;
        }

        private CDoc GetDocument()
        {
            return this.myDoc;
        }

        /// <summary>
        /// Handles subsections 7.1 to 7.6 and then the closing moment note. For each subsection it
        /// reads the block, and only when rows come back it either calls the writer (PrintStatus
        /// true) or sets the matching Sec_7_x flag (PrintStatus false). Blocks 9.2 to 9.4 come from
        /// ptfrc3.dat and blocks 9.5 to 9.7 from ptfrc4.dat, so fileName is switched partway
        /// through and switched back at the end.
        /// </summary>
        public void ProcessBlock()
        {
            string fileName = "";


            // The folder path is trimmed and joined with a backslash. When ptfrc3.dat is absent
            // the method returns at once in both passes, so no section 7 flag is ever set and
            // nothing is printed.
            fileName = GetDocument().ArgumentList[0].Trim() + "\\ptfrc3.dat";
            if (!File.Exists(fileName))
            {
                return;
            }

            // In the non-printing pass the presence of ptfrc3.dat alone marks section 7 as
            // present; whether each subsection is present is decided below from the data.
            if (GetDocument().PrintStatus == false)
            {
                GetDocument().Sec_7 = true;
            }

            if (GetDocument().PrintStatus == true)
            {
                // In the printing pass nothing at all is written, not even the title, unless an
                // earlier non-printing pass set Sec_7.
                if (GetDocument().Sec_7 == false) return; // no section 7
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 10, 1, 0, 1, 0);
                GeneralDataBlock.WriteBlankLine(1);
                TextLines.Add("7 - SELECTED POST-TENSIONING FORCES AND TENDON PROFILES");
                GeneralDataBlock.WriteTextBlock(TextLines);
                GeneralDataBlock.WriteBlankLine(1);

                // The workbook is optional; every sheet write in this class is guarded by the same
                // null test, so the text output is produced either way.
                if (GetDocument().xlsBook != null)
                {
                    // Section 7 gets its own sheet. The cursor is reset to row 1, column 1 before
                    // the title, and every writer below moves it onward from there, so the order
                    // of the writer calls fixes the sheet layout.
                    GetDocument().xlsSheet = GetDocument().xlsBook.addSheet("(7)");
                    GetDocument().xlsRow = 1;
                    GetDocument().xlsCol = 1;
                    GetDocument().xlsAlignH = AlignH.ALIGNH_LEFT;

                    GetDocument().xlsPutStr(0, 0, "7 - SELECTED POST-TENSIONING FORCES AND TENDON PROFILES");
                }
            }

            // 7.1 Tendon Profile Detail
            DataTendonA = ReadBlockData("9.2.1 -", 2, "NOTE", fileName);
            // As with tendon A, blocks 9.2.2 and 9.2.3 drop 2 header lines and stop at the first
            // line starting with NOTE; a block that is not in the file gives an empty list, never
            // null.
            DataTendonB = ReadBlockData("9.2.2 -", 2, "NOTE", fileName);
            DataTendonC = ReadBlockData("9.2.3 -", 2, "NOTE", fileName);

            // 7.1 counts as present when any one of the three tendons has rows; WriteBlock71 then
            // leaves out the empty tendons one by one.
            if ((DataTendonA.Count + DataTendonB.Count + DataTendonC.Count) > 0)
            {
                if (GetDocument().PrintStatus == true)
                {
                    WriteBlock71(DataTendonA, DataTendonB, DataTendonC);
                }
                else
                {
                    GetDocument().Sec_7_1 = true;
                }
            }

            // 7.2 Jacking Force, CGS and Drape
            DataTendonA = ReadBlockData("9.3.1 -", 4, "NOTE", fileName);
            // 7.2 reads the same three tendons again from blocks 9.3.1 to 9.3.3, this time
            // dropping 4 header lines per block.
            DataTendonB = ReadBlockData("9.3.2 -", 4, "NOTE", fileName);
            DataTendonC = ReadBlockData("9.3.3 -", 4, "NOTE", fileName);

            if ((DataTendonA.Count + DataTendonB.Count + DataTendonC.Count) > 0)
            {
                if (GetDocument().PrintStatus == true)
                {
                    WriteBlock72(DataTendonA, DataTendonB, DataTendonC);
                    // After the 7.2 tables, the line that follows the first line containing NOTE
                    // anywhere in ptfrc3.dat is printed, indented by a tab. The read stops at the
                    // next section header, and the line is lost if it itself starts with NOTES.
                    // This note goes only to the text output, not to the sheet.
                    DataLines = ReadBlockData("NOTE", 0, "Notes", fileName);
                    if ((DataLines != null) && DataLines.Count != 0)
                    {
                        TextLines.Clear();
                        TextLines.Add("\t" + DataLines[0]);
                        GeneralDataBlock.WriteTextBlock(TextLines);
                        GeneralDataBlock.WriteBlankLine(1);
                    }
                }
                else
                {
                    GetDocument().Sec_7_2 = true;
                }
            }

            // 7.3 Tendon Extents and Stress Conditions
            DataLines = ReadBlockData("9.4 -", 3, "NOTE", fileName);
            // Block 9.4 drops 3 header lines; its rows are passed to WriteBlock73 unchanged.
            if ((DataLines != null) && DataLines.Count > 0)
            {
                if (GetDocument().PrintStatus == true)
                {
                    WriteBlock73(DataLines);
                }
                else
                {
                    GetDocument().Sec_7_3 = true;
                }
            }

            // 7.4 Required Minimum Post-Tensioning Forces
            fileName = GetDocument().ArgumentList[0].Trim() + "\\ptfrc4.dat";
            // From here on the blocks come from ptfrc4.dat. 7.4 uses block 9.5 with 3 header lines
            // dropped.
            DataLines = ReadBlockData("9.5 -", 3, "NOTE", fileName);
            if ((DataLines != null) && DataLines.Count > 0)
            {
                if (GetDocument().PrintStatus == true)
                {
                    WriteBlock74(DataLines);

                }
                else
                {
                    GetDocument().Sec_7_4 = true;
                }
            }

            // 7.5 Service Stresses
            if (GetDocument().SkipLiveLoad == 0) // Live Load defined
            {
                // With SkipLiveLoad 0 each service block has 3 header lines to drop, otherwise 4.
                // WriteBlock75 picks its table layout from the same flag, so these counts and that
                // layout must change together.
                DataLines = ReadBlockData("9.6.1 -", 3, "NOTE", fileName);
            }
            else // Live Load not defined, there can be super imposed DL
            {
                DataLines = ReadBlockData("9.6.1 -", 4, "NOTE", fileName);
            }
            // ThreeService ends as the code of the last of 9.6.1, 9.6.2 and 9.6.3 that had rows,
            // or 0 if none did. Each WriteBlock75 call sees the value set just before it: 1 while
            // 9.6.1 prints, 2 while 9.6.2 prints, 4 while 9.6.3 prints.
            ThreeService = 0;
            if ((DataLines != null) && DataLines.Count > 0)
            {
                ThreeService = 1;
                if (GetDocument().PrintStatus == true)
                {
                    // PrintTitle 1 makes the first service block also print the 7.5 title and the
                    // Service 1 subtitle; the two later blocks pass 0.
                    WriteBlock75(DataLines, 1);
                }
                else
                {
                    // Any one of the three service blocks having rows is enough to mark 7.5
                    // present, since all three set the same flag.
                    GetDocument().Sec_7_5 = true;
                }
            }

            if (GetDocument().SkipLiveLoad == 0) // Live Load defined
            {
                DataLines = ReadBlockData("9.6.2 -", 3, "NOTE", fileName);
            }
            else // Live Load not defined, there can be super imposed DL
            {
                DataLines = ReadBlockData("9.6.2 -", 4, "NOTE", fileName);
            }

            if ((DataLines != null) && DataLines.Count > 0)
            {
                // Value 2 selects the Service 2 subtitle in WriteBlock75; it replaces the 1 set
                // above rather than adding to it.
                ThreeService = 2;
                if (GetDocument().PrintStatus == true)
                {
                    WriteBlock75(DataLines, 0);
                }
                else
                {
                    GetDocument().Sec_7_5 = true;
                }
            }

            if (GetDocument().SkipLiveLoad == 0) // Live Load defined
            {
                DataLines = ReadBlockData("9.6.3 -", 3, "NOTE", fileName);
            }
            else // Live Load not defined, there can be super imposed DL
            {
                DataLines = ReadBlockData("9.6.3 -", 4, "NOTE", fileName);
            }
            if ((DataLines != null) && DataLines.Count > 0)
            {
                // Value 4 selects the Service 3 subtitle in WriteBlock75.
                ThreeService = 4;
                if (GetDocument().PrintStatus == true)
                {
                    WriteBlock75(DataLines, 0);
                }
                else
                {
                    GetDocument().Sec_7_5 = true;
                }
            }

            // 7.6 Balance Moments, Shears and Reactions
            DataLines = ReadBlockData("9.7.1 -", 3, "NOTE", fileName);
            // Block 9.7.1 drops 3 header lines and is the only block that sets Sec_7_6, which
            // WriteBlock762 checks as well.
            if ((DataLines != null) && DataLines.Count > 0)
            {
                if (GetDocument().PrintStatus == true)
                {
                    WriteBlock761(DataLines);
                }
                else
                {
                    GetDocument().Sec_7_6 = true;
                }
            }

            // Block 9.7.2 drops 2 header lines and is passed to WriteBlock762 with no count check.
            // That method returns on an empty list, or when Sec_7_6 was not set from 9.7.1.
            DataLines = ReadBlockData("9.7.2 -", 2, "NOTE", fileName);
            if (GetDocument().PrintStatus == true)
            {
                WriteBlock762(DataLines);
            }

            // Do not print Note when no Post-tensioning is included in a project
            fileName = GetDocument().ArgumentList[0].Trim() + "\\ptfrc3.dat";
            // fileName is pointed back at ptfrc3.dat, so the closing note depends on that file and
            // not on ptfrc4.dat.
            if (!File.Exists(fileName))
            {
                return;
            }
            if (GetDocument().PrintStatus == true)
            {
                TextLines.Clear();
                // FOS equal to 2 selects the centerline wording; any other value gives the
                // face-of-support wording.
                if (GetDocument().FOS == 2) // centerline
                {
                    TextLines.Add("Note:\tMoments are reported at centerline");
                }
                else
                {
                    TextLines.Add("Note:\tMoments are reported at face of support");
                }
                GeneralDataBlock.WriteTextBlock(TextLines);
            }

        }

        // Read a block of post-tensioning data from a file
        public List<string> ReadBlockData(string name, int nCommentLines, string EndOfBlockString, string FileName)
        {
            // Scans FileName from the top for the first line that contains name, ignoring case. It
            // collects each non-blank line after that one up to the next line starting with one of
            // the listed section headers. The line that matched name is not kept. It then drops
            // nCommentLines header lines and cuts off everything from the end marker on.
            List<string> DataList = new List<string>();

            string tmp = "";
            bool StartReading = false;

            // A new reader is opened on every call, so each search restarts at the top of the file
            // and blocks can be requested in any order. A missing file makes this constructor
            // throw FileNotFoundException.
            myReader = new StreamReader(FileName);

            while (!myReader.EndOfStream)
            {
                tmp = myReader.ReadLine();
                // Blank and whitespace-only lines are skipped before any test, so they neither end
                // a block nor count toward nCommentLines.
                if (tmp.Trim() == "") continue;

                // A line starting with any 9.x header ends a block already being read. Before
                // reading starts, such a line matters only if it also contains name, which is how
                // a block's own header line starts it.
                if (tmp.Trim().StartsWith("9.2 -") || tmp.Trim().StartsWith("9.3 -")
                    || tmp.Trim().StartsWith("9.4 -") || tmp.Trim().StartsWith("9.5 -")
                    || tmp.Trim().StartsWith("9.6 -") || tmp.Trim().StartsWith("9.7 -")
                   || tmp.Trim().StartsWith("9.2.1 -") || tmp.Trim().StartsWith("9.2.2 -") || tmp.Trim().StartsWith("9.2.3 -")
                   || tmp.Trim().StartsWith("9.3.1 -") || tmp.Trim().StartsWith("9.3.2 -") || tmp.Trim().StartsWith("9.3.3 -")
                   || tmp.Trim().StartsWith("9.6.1 -") || tmp.Trim().StartsWith("9.6.2 -") || tmp.Trim().StartsWith("9.6.3 -")
                   || tmp.Trim().StartsWith("9.7.1 -") || tmp.Trim().StartsWith("9.7.2 -")
                    )
                {

                    if (StartReading == true)
                    {
                        break;
                    }
                }

                // The match is a substring test anywhere in the line, not a prefix test, and only
                // the first match counts. Later lines that contain name again are kept as data. If
                // name never appears, the list stays empty.
                if (tmp.ToUpper().Contains(name.ToUpper()) && StartReading == false)
                {
                    StartReading = true;
                }
                else if (StartReading == true)
                {
                    DataList.Add(tmp);
                }
            }
            // The reader is closed only after the loop ends, whether by a header or by end of
            // file.
            myReader.Close();

            // Drops the first nCommentLines kept lines. A block with fewer lines than that keeps
            // them all and goes on to the end trim. Example: a block holding 2 header lines, 3
            // data rows and a NOTE line, read with nCommentLines 2 and end marker NOTE, returns
            // the 3 data rows.
            if (DataList.Count >= nCommentLines)
            {
                DataList.RemoveRange(0, nCommentLines);
            }

            string tmp2 = "";
            // Everything from the first line that starts with the end marker after trimming is
            // removed, including the marker line itself. Without a marker line the whole list is
            // returned.
            for (int i = 0; i < DataList.Count; i++)
            {
                tmp2 = DataList[i];
                // Both the line and EndOfBlockString are upper-cased, so an end marker in mixed
                // case, such as "Notes", matches a line in any case.
                if (tmp2.Trim().ToUpper().StartsWith(EndOfBlockString.ToUpper()))
                {
                    DataList.RemoveRange(i, DataList.Count - i);
                    break;
                }
            }
            return DataList;
        }

        /// <summary>
        /// Writes 7.1 as one six-column table per tendon that has rows, each headed by a tendon
        /// label. Tendons with no rows get neither label nor table. Every data line must split into
        /// at least six tokens: span, type and the four ratios named in the header.
        /// </summary>
        public void WriteBlock71(List<string> DataTendonA, List<string> DataTendonB, List<string> DataTendonC)
        {
            string[] sep;
            string[] values;
            int i, j;
            sep = new string[] { " " };

            // The count test repeats ProcessBlock's check, so a call with three empty lists writes
            // nothing, not even the heading.
            if (GetDocument().Sec_7_1 == false) return; // no section 7.1

            if (DataTendonA.Count + DataTendonB.Count + DataTendonC.Count == 0) return;

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
            TextLines.Clear();
            TextLines.Add("7.1 Tendon Profile");
            GeneralDataBlock.WriteTextBlock(TextLines);

            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsCol = 1;
                GetDocument().xlsAlignH = AlignH.ALIGNH_LEFT;

                GetDocument().xlsPutStr(3, 0, "7.1 Tendon Profile");
            }

            // i picks tendon A, B and C in turn and points the shared DataLines field at that
            // tendon's list, with its label in TextLines.
            for (i = 1; i <= 3; i++)
            {
                TextLines.Clear();
                if (i == 1)
                {
                    DataLines = DataTendonA;
                    TextLines.Add("Tendon A");
                }
                else if (i == 2)
                {
                    DataLines = DataTendonB;
                    TextLines.Add("Tendon B");
                }
                else
                {
                    DataLines = DataTendonC;
                    TextLines.Add("Tendon C");
                }

                if (DataLines.Count != 0)
                {
                    GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
                    GeneralDataBlock.WriteTextBlock(TextLines);

                    // The label and the table use different style settings, so the style is set
                    // again before the table body.
                    GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);

                    // A ~DATA_TAB table is written as a line holding one space, the 000 line, the
                    // column count, one width per column and a header line, then one row per data
                    // line and ~END_DATA_TAB. Spaces inside a header cell are written as ^, so
                    // spaces only separate columns. Here 6 columns match the 6 widths and the 6
                    // header tokens.
                    GetDocument().myWriter.WriteLine("~DATA_TAB");
                    GetDocument().myWriter.WriteLine(" ");
                    GetDocument().myWriter.WriteLine("000");
                    GetDocument().myWriter.WriteLine("6");
                    GetDocument().myWriter.WriteLine("7 7 9 9 9 9");
                    GetDocument().myWriter.WriteLine("Span Type X1/L X2/L X3/L A/L");

                    // In the sheet, the tendon label is written first, then one header row whose
                    // cells go left to right after xlsCol is reset to 0.
                    if (GetDocument().xlsBook != null)
                    {
                        GetDocument().xlsCol = 1;
                        GetDocument().xlsAlignH = AlignH.ALIGNH_LEFT;
                        GetDocument().xlsPutStr(2, 0, TextLines[0]);

                        GetDocument().xlsAlignH = AlignH.ALIGNH_CENTER;
                        GetDocument().xlsRow++;

                        GetDocument().xlsCol = 0;
                        GetDocument().xlsPutStr(0, 1, "Span");
                        GetDocument().xlsPutStr(0, 1, "Type");
                        GetDocument().xlsPutStr(0, 1, "X1/L");
                        GetDocument().xlsPutStr(0, 1, "X2/L");
                        GetDocument().xlsPutStr(0, 1, "X3/L");
                        GetDocument().xlsPutStr(0, 1, "A/L");
                    }
                    foreach (string linestr in DataLines)
                    {
                        // RemoveEmptyEntries collapses runs of spaces, so fields are picked by
                        // token position, not by character column.
                        values = linestr.Split(sep, StringSplitOptions.RemoveEmptyEntries);
                        GetDocument().myWriter.WriteLine(values[0].Trim() + " "
                                                                   + values[1].Trim().Replace(" ", "^") + " "
                                                                  + values[2].Trim().Replace(" ", "^") + " "
                                                                  + values[3].Trim().Replace(" ", "^") + " "
                                                                  + values[4].Trim().Replace(" ", "^") + " "
                                                                  + values[5].Trim().Replace(" ", "^"));

                        // Each data row moves the sheet cursor down one row and back to column 0
                        // before writing tokens 0 to 5.
                        if (GetDocument().xlsBook != null)
                        {
                            GetDocument().xlsRow++;
                            GetDocument().xlsCol = 0;
                            for (j = 0; j <= 5; j++)
                                GetDocument().xlsPutStr(0, 1, values[j]);
                        }
                    }
                    GetDocument().myWriter.WriteLine("~END_DATA_TAB");
                }
            }
        }
        /// <summary>
        /// Writes 7.2. First comes a nine-column table per tendon: span, force, four CGS values,
        /// P/A, Wbal and WBal as %DL. Then comes an All Tendons table that sums force, P/A and the
        /// %DL column across the tendons, row position by row position.
        /// </summary>
        public void WriteBlock72(List<string> DataTendonA, List<string> DataTendonB, List<string> DataTendonC)
        {
            string[] sep;
            string[] values;
            int i, j, k, p, q;
            double[,] TotalPonA;
            string[] SpanKey;

            sep = new string[] { " " };

            // Sec_7_2 is set only by the non-printing pass when any 9.3.x block had rows.
            if (GetDocument().Sec_7_2 == false) return; // no section 7.2

            if (DataTendonA.Count + DataTendonB.Count + DataTendonC.Count == 0) return;

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
            TextLines.Clear();
            TextLines.Add("7.2 Selected Post-Tensioning Forces and Tendon Drape");
            GeneralDataBlock.WriteTextBlock(TextLines);

            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsCol = 1;
                GetDocument().xlsAlignH = AlignH.ALIGNH_LEFT;

                GetDocument().xlsPutStr(3, 0, "7.2 Selected Post-Tensioning Forces and Tendon Drape");
            }

            // p is the length of the longest tendon list. The totals table gets one row per row
            // position of that list, and shorter lists simply add nothing to the later rows.
            p = Math.Max(DataTendonA.Count, DataTendonB.Count);
            p = Math.Max(p, DataTendonC.Count);

            // TotalPonA[j,0], [j,1] and [j,2] accumulate tokens 1, 6 and 8 of row j of every
            // tendon. SpanKey[j] is overwritten by each tendon in turn, so it keeps the span label
            // of the last tendon that has a row j.
            TotalPonA = new double[p, 3];
            TotalPonA.Initialize();
            SpanKey = new string[p];

            for (i = 1; i <= 3; i++)
            {
                TextLines.Clear();
                if (i == 1)
                {
                    DataLines = DataTendonA;
                    TextLines.Add("Tendon A");
                }
                else if (i == 2)
                {
                    DataLines = DataTendonB;
                    TextLines.Add("Tendon B");
                }
                else
                {
                    DataLines = DataTendonC;
                    TextLines.Add("Tendon C");
                }

                if (DataLines.Count != 0)
                {
                    GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
                    GeneralDataBlock.WriteTextBlock(TextLines);

                    GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);

                    GetDocument().myWriter.WriteLine("~DATA_TAB");
                    GetDocument().myWriter.WriteLine(" ");
                    GetDocument().myWriter.WriteLine("000");
                    GetDocument().myWriter.WriteLine("9");
                    GetDocument().myWriter.WriteLine("7 10 10 10 10 10 10 10 12");
                    GetDocument().myWriter.WriteLine("Span Force CGS^Left CGS^C1 CGS^C2 CGS^Right P/A Wbal WBal^(%DL)");
                    // US and SI get their own unit rows, and any other Unit value falls through to
                    // the T, cm and kg/cm2 row. The lone ^ tokens sit in the span and %DL columns,
                    // which have no unit, and keep the row at nine tokens.
                    if (GetDocument().Unit == "US")
                    {
                        GetDocument().myWriter.WriteLine("^ k in in in in psi k/- ^");
                    }
                    else if (GetDocument().Unit == "SI")
                    {
                        GetDocument().myWriter.WriteLine("^ kN mm mm mm mm MPa kN/- ^");
                    }
                    else
                    {
                        GetDocument().myWriter.WriteLine("^ T cm cm cm cm kg/cm2 T/- ^");
                    }

                    // The sheet gets the same label, header and unit rows, with a single space in
                    // the cells that have no unit.
                    if (GetDocument().xlsBook != null)
                    {
                        GetDocument().xlsCol = 1;
                        GetDocument().xlsAlignH = AlignH.ALIGNH_LEFT;
                        GetDocument().xlsPutStr(2, 0, TextLines[0]);

                        GetDocument().xlsAlignH = AlignH.ALIGNH_CENTER;
                        GetDocument().xlsRow++;

                        GetDocument().xlsCol = 0;
                        GetDocument().xlsPutStr(0, 1, "Span");
                        GetDocument().xlsPutStr(0, 1, "Force");
                        GetDocument().xlsPutStr(0, 1, "CGS\nLeft");
                        GetDocument().xlsPutStr(0, 1, "CGS\nC1");
                        GetDocument().xlsPutStr(0, 1, "CGS\nC2");
                        GetDocument().xlsPutStr(0, 1, "CGS\nRight");
                        GetDocument().xlsPutStr(0, 1, "P/A");
                        GetDocument().xlsPutStr(0, 1, "Wbal");
                        GetDocument().xlsPutStr(0, 1, "WBal\n(%DL)");

                        GetDocument().xlsRow++;
                        GetDocument().xlsCol = 0;
                        if (GetDocument().Unit == "US")
                        {
                            GetDocument().xlsPutStr(0, 1, " ");
                            GetDocument().xlsPutStr(0, 1, "k");
                            GetDocument().xlsPutStr(0, 1, "in");
                            GetDocument().xlsPutStr(0, 1, "in");
                            GetDocument().xlsPutStr(0, 1, "in");
                            GetDocument().xlsPutStr(0, 1, "in");
                            GetDocument().xlsPutStr(0, 1, "psi");
                            GetDocument().xlsPutStr(0, 1, "k/-");
                            GetDocument().xlsPutStr(0, 1, " ");
                        }
                        else if (GetDocument().Unit == "SI")
                        {
                            GetDocument().xlsPutStr(0, 1, " ");
                            GetDocument().xlsPutStr(0, 1, "kN");
                            GetDocument().xlsPutStr(0, 1, "mm");
                            GetDocument().xlsPutStr(0, 1, "mm");
                            GetDocument().xlsPutStr(0, 1, "mm");
                            GetDocument().xlsPutStr(0, 1, "mm");
                            GetDocument().xlsPutStr(0, 1, "MPa");
                            GetDocument().xlsPutStr(0, 1, "kN/-");
                            GetDocument().xlsPutStr(0, 1, " ");
                        }
                        else
                        {
                            GetDocument().xlsPutStr(0, 1, " ");
                            GetDocument().xlsPutStr(0, 1, "T");
                            GetDocument().xlsPutStr(0, 1, "cm");
                            GetDocument().xlsPutStr(0, 1, "cm");
                            GetDocument().xlsPutStr(0, 1, "cm");
                            GetDocument().xlsPutStr(0, 1, "cm");
                            GetDocument().xlsPutStr(0, 1, "kg/cm2");
                            GetDocument().xlsPutStr(0, 1, "T/-");
                            GetDocument().xlsPutStr(0, 1, " ");
                        }
                    }

                    // j counts rows within the current tendon and restarts at 0 for each one,
                    // which lines row positions up across tendons for the totals.
                    j = 0;
                    foreach (string linestr in DataLines)
                    {
                        values = linestr.Split(sep, StringSplitOptions.RemoveEmptyEntries);
                        try
                        {
                            TotalPonA[j, 0] += Convert.ToDouble(values[1]);
                            TotalPonA[j, 1] += Convert.ToDouble(values[6]);
                            TotalPonA[j, 2] += Convert.ToDouble(values[8]);
                        }
                        catch (Exception ex)
                        {
                        }
                        // The span label is stored whether or not the conversions above succeeded.
                        SpanKey[j] = values[0].Trim();
                        j++;

                        GetDocument().myWriter.WriteLine(values[0].Trim() + " "
                              + values[1].Trim().Replace(" ", "^") + " " + values[2].Trim().Replace(" ", "^") + " "
                              + values[3].Trim().Replace(" ", "^") + " " + values[4].Trim().Replace(" ", "^") + " "
                              + values[5].Trim().Replace(" ", "^") + " " + values[6].Trim().Replace(" ", "^") + " "
                              + values[7].Trim().Replace(" ", "^") + " " + values[8].Trim().Replace(" ", "^"));

                        // The sheet row copies tokens 0 to 8 as text, not the parsed numbers.
                        if (GetDocument().xlsBook != null)
                        {
                            GetDocument().xlsRow++;
                            GetDocument().xlsCol = 0;
                            for (k = 0; k < 9; k++)
                                GetDocument().xlsPutStr(0, 1, values[k]);
                        }
                    }
                    GetDocument().myWriter.WriteLine("~END_DATA_TAB");
                }
            }

            // The All Tendons table is written whenever this method gets past its guards, even
            // when only one tendon had rows.
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
            TextLines.Clear();
            TextLines.Add("All Tendons");
            GeneralDataBlock.WriteTextBlock(TextLines);
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);

            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            GetDocument().myWriter.WriteLine("4");
            GetDocument().myWriter.WriteLine("7 10 10 12");
            // Four columns: span, summed force, summed P/A and summed %DL, matching the widths 7
            // 10 10 12.
            GetDocument().myWriter.WriteLine("Span Force Total^P/A Total^WBal^(%DL)");
            if (GetDocument().Unit == "US")
            {
                GetDocument().myWriter.WriteLine("^ k psi ^");
            }
            else if (GetDocument().Unit == "SI")
            {
                GetDocument().myWriter.WriteLine("^ kN MPa ^");
            }
            else
            {
                GetDocument().myWriter.WriteLine("^ T kg/cm2 ^");
            }

            // The sheet mirrors the All Tendons label, header and unit rows, using the same cursor
            // steps as the per-tendon tables.
            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsCol = 1;
                GetDocument().xlsAlignH = AlignH.ALIGNH_LEFT;
                GetDocument().xlsPutStr(2, 0, "All Tendons");

                GetDocument().xlsAlignH = AlignH.ALIGNH_CENTER;
                GetDocument().xlsRow++;

                GetDocument().xlsCol = 0;
                GetDocument().xlsPutStr(0, 1, "Span");
                GetDocument().xlsPutStr(0, 1, "Force");
                GetDocument().xlsPutStr(0, 1, "Total\nP/A");
                GetDocument().xlsPutStr(0, 1, "Total\nWBal\n(%DL)");

                GetDocument().xlsRow++;
                GetDocument().xlsCol = 0;
                if (GetDocument().Unit == "US")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "k");
                    GetDocument().xlsPutStr(0, 1, "psi");
                    GetDocument().xlsPutStr(0, 1, " ");
                }
                else if (GetDocument().Unit == "SI")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "kN");
                    GetDocument().xlsPutStr(0, 1, "MPa");
                    GetDocument().xlsPutStr(0, 1, " ");
                }
                else
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "T");
                    GetDocument().xlsPutStr(0, 1, "kg/cm2");
                    GetDocument().xlsPutStr(0, 1, " ");
                }
            }

            // One row per position up to p. Numbers are written with double.ToString, so the
            // totals use default formatting in the current culture rather than the source text.
            for (i = 0; i < TotalPonA.GetLength(0); i++)
            {
                GetDocument().myWriter.WriteLine(SpanKey[i] + " " + TotalPonA[i, 0].ToString() + " " + TotalPonA[i, 1].ToString()
                                                + " " + TotalPonA[i, 2].ToString());

                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsRow++;
                    GetDocument().xlsCol = 0;
                    GetDocument().xlsPutStr(0, 1, SpanKey[i]);
                    for (k = 0; k < 3; k++)
                        GetDocument().xlsPutStr(0, 1, TotalPonA[i, k].ToString());
                }
            }
            // Closes the totals table; each per-tendon table has already been closed inside the
            // loop.
            GetDocument().myWriter.WriteLine("~END_DATA_TAB");
        }
        /// <summary>
        /// Writes 7.3 as one eight-column table of type, number, force, left and right end, from,
        /// to and extension. The text table has no unit row, while the sheet adds one in which only
        /// the force column has a unit.
        /// </summary>
        public void WriteBlock73(List<string> DataLines)
        {
            string[] sep;
            string[] values;
            sep = new string[] { " " };

            // Sec_7_3 is set only when block 9.4 had rows in the non-printing pass.
            if (GetDocument().Sec_7_3 == false) return; // no section 7.3

            if (DataLines.Count == 0) return;

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
            TextLines.Clear();
            TextLines.Add("7.3 Tendon Extents and Stressing Conditions");
            GeneralDataBlock.WriteTextBlock(TextLines);

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);

            // Eight columns matching the eight widths and the eight header tokens below; Left^End
            // and Right^End each count as one token.
            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            GetDocument().myWriter.WriteLine("8");
            GetDocument().myWriter.WriteLine("7 7 12 12 12 7 7 12");
            GetDocument().myWriter.WriteLine("Type Num Force Left^End Right^End From To Extension");

            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsCol = 1;
                GetDocument().xlsAlignH = AlignH.ALIGNH_LEFT;
                GetDocument().xlsPutStr(3, 0, "7.3 Tendon Extents and Stressing Conditions");

                GetDocument().xlsAlignH = AlignH.ALIGNH_CENTER;
                GetDocument().xlsRow++;

                GetDocument().xlsCol = 0;
                GetDocument().xlsPutStr(0, 1, "Type");
                GetDocument().xlsPutStr(0, 1, "Num");
                GetDocument().xlsPutStr(0, 1, "Force");
                GetDocument().xlsPutStr(0, 1, "Left\nEnd");
                GetDocument().xlsPutStr(0, 1, "Right\nEnd");
                GetDocument().xlsPutStr(0, 1, "From");
                GetDocument().xlsPutStr(0, 1, "To");
                GetDocument().xlsPutStr(0, 1, "Extension");

                GetDocument().xlsRow++;
                GetDocument().xlsCol = 0;
                if (GetDocument().Unit == "US")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "k");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                }
                else if (GetDocument().Unit == "SI")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "kN");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                }
                else
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "T");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                }
            }

            // Each line must split into at least eight tokens, and tokens 0 to 7 go to both
            // outputs.
            foreach (string linestr in DataLines)
            {
                values = linestr.Split(sep, StringSplitOptions.RemoveEmptyEntries);

                GetDocument().myWriter.WriteLine(values[0].Trim() + " "
                                    + values[1].Trim().Replace(" ", "^") + " " + values[2].Trim().Replace(" ", "^") + " "
                                    + values[3].Trim().Replace(" ", "^") + " " + values[4].Trim().Replace(" ", "^") + " "
                                    + values[5].Trim().Replace(" ", "^") + " " + values[6].Trim().Replace(" ", "^") + " "
                                    + values[7].Trim().Replace(" ", "^"));

                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsRow++;
                    GetDocument().xlsCol = 0;
                    for (int cellnum = 0; cellnum <= 7; cellnum++)
                        GetDocument().xlsPutStr(0, 1, values[cellnum]);
                }
            }
            GetDocument().myWriter.WriteLine("~END_DATA_TAB");
        }
        /// <summary>
        /// Writes 7.4 as one seven-column table: a type column, then left, center and right forces
        /// based on stress conditions, then the same three based on minimum P/A. A text line above
        /// the table labels the two groups.
        /// </summary>
        public void WriteBlock74(List<string> DataLines)
        {
            string[] sep;
            string[] values;
            sep = new string[] { " " };

            if (GetDocument().Sec_7_4 == false) return; // no section 7.4

            if (DataLines.Count == 0) return;

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
            TextLines.Clear();
            TextLines.Add("7.4 Required Minimum Post-Tensioning Forces");
            GeneralDataBlock.WriteTextBlock(TextLines);

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
            TextLines.Clear();
            // The spacing in this line places the two group labels over their column sets in the
            // text output. The sheet instead sets xlsCol to 2 and then 5 before writing each
            // label.
            TextLines.Add("                   Based on Stress Conditions                 Based on Minimum P/A");
            GeneralDataBlock.WriteTextBlock(TextLines);


            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            GetDocument().myWriter.WriteLine("7");
            GetDocument().myWriter.WriteLine("7 10 10 10 10 10 10");
            GetDocument().myWriter.WriteLine("Type Left Center Right Left Center Right");
            // Every force column shares one unit, so each unit row repeats it six times after the
            // ^ in the type column.
            if (GetDocument().Unit == "US")
            {
                GetDocument().myWriter.WriteLine("^ k k k k k k");
            }
            else if (GetDocument().Unit == "SI")
            {
                GetDocument().myWriter.WriteLine("^ kN kN kN kN kN kN");
            }
            else
            {
                GetDocument().myWriter.WriteLine("^ T T T T T T");
            }

            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsCol = 1;
                GetDocument().xlsAlignH = AlignH.ALIGNH_LEFT;
                GetDocument().xlsPutStr(3, 0, "7.4 Required Minimum Post-Tensioning Forces");

                // xlsRow is advanced by 2 here, rather than 1 as in the other tables, before the
                // group label row.
                GetDocument().xlsRow += 2;
                GetDocument().xlsAlignH = AlignH.ALIGNH_CENTER;

                GetDocument().xlsCol = 2;
                GetDocument().xlsPutStr(0, 1, "Based on Stress Conditions");
                GetDocument().xlsCol = 5;
                GetDocument().xlsPutStr(0, 1, "Based on Minimum P/A");

                GetDocument().xlsRow++;
                GetDocument().xlsCol = 0;
                GetDocument().xlsPutStr(0, 1, "Type");
                GetDocument().xlsPutStr(0, 1, "Left");
                GetDocument().xlsPutStr(0, 1, "Center");
                GetDocument().xlsPutStr(0, 1, "Right");
                GetDocument().xlsPutStr(0, 1, "Left");
                GetDocument().xlsPutStr(0, 1, "Center");
                GetDocument().xlsPutStr(0, 1, "Right");

                GetDocument().xlsRow++;
                GetDocument().xlsCol = 0;
                if (GetDocument().Unit == "US")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "k");
                    GetDocument().xlsPutStr(0, 1, "k");
                    GetDocument().xlsPutStr(0, 1, "k");
                    GetDocument().xlsPutStr(0, 1, "k");
                    GetDocument().xlsPutStr(0, 1, "k");
                    GetDocument().xlsPutStr(0, 1, "k");
                }
                else if (GetDocument().Unit == "SI")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "kN");
                    GetDocument().xlsPutStr(0, 1, "kN");
                    GetDocument().xlsPutStr(0, 1, "kN");
                    GetDocument().xlsPutStr(0, 1, "kN");
                    GetDocument().xlsPutStr(0, 1, "kN");
                    GetDocument().xlsPutStr(0, 1, "kN");
                }
                else
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "T");
                    GetDocument().xlsPutStr(0, 1, "T");
                    GetDocument().xlsPutStr(0, 1, "T");
                    GetDocument().xlsPutStr(0, 1, "T");
                    GetDocument().xlsPutStr(0, 1, "T");
                    GetDocument().xlsPutStr(0, 1, "T");
                }
            }

            // Each line must split into at least seven tokens; tokens 0 to 6 go to both outputs.
            foreach (string linestr in DataLines)
            {
                values = linestr.Split(sep, StringSplitOptions.RemoveEmptyEntries);

                GetDocument().myWriter.WriteLine(values[0].Trim() + " "
                      + values[1].Trim().Replace(" ", "^") + " " + values[2].Trim().Replace(" ", "^") + " "
                      + values[3].Trim().Replace(" ", "^") + " " + values[4].Trim().Replace(" ", "^") + " "
                      + values[5].Trim().Replace(" ", "^") + " " + values[6].Trim().Replace(" ", "^"));

                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsRow++;
                    GetDocument().xlsCol = 0;
                    for (int cellnum = 0; cellnum <= 6; cellnum++)
                        GetDocument().xlsPutStr(0, 1, values[cellnum]);
                }
            }
            GetDocument().myWriter.WriteLine("~END_DATA_TAB");
        }
        /// <summary>
        /// Writes one service-stress table for one 9.6.x block. PrintTitle 1 adds the 7.5 title
        /// and, when ThreeService bit 0x1 is set, the Service 1 subtitle; PrintTitle 0 allows only
        /// the Service 2 or Service 3 subtitle. SkipLiveLoad chooses between a seven-column table
        /// copied line by line and a thirteen-column table built by pairing lines from two parts of
        /// the block.
        /// </summary>
        public void WriteBlock75(List<string> DataLines, int PrintTitle)
        {
            string[] sep;
            string[] values;
            string[] values1;
            int i, j, k, l;
            sep = new string[] { " " };

            // All three service blocks share Sec_7_5, so once any one of them had rows, each
            // non-empty block is written.
            if (GetDocument().Sec_7_5 == false) return; // no section 7.5

            if (DataLines.Count == 0) return;
            if (PrintTitle == 1)
            {
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
                TextLines.Clear();
                TextLines.Add("7.5 Service Stresses (tension shown positive)");
                GeneralDataBlock.WriteTextBlock(TextLines);

                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsCol = 1;
                    GetDocument().xlsAlignH = AlignH.ALIGNH_LEFT;

                    GetDocument().xlsPutStr(3, 0, "7.5 Service Stresses (tension shown positive)");
                }
            }

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);

            // Each subtitle test combines one ThreeService bit with PrintTitle. With ThreeService
            // 2 only the Service 2 line can appear, with 4 only Service 3, and with 1 and
            // PrintTitle 0 none at all.
            if (((ThreeService & 0x1) != 0) && (PrintTitle == 1))
            {
                TextLines.Clear();
                TextLines.Add("Envelope of Service 1");
                GeneralDataBlock.WriteTextBlock(TextLines);

                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsCol = 1;
                    GetDocument().xlsAlignH = AlignH.ALIGNH_LEFT;
                    GetDocument().xlsPutStr(2, 0, "Envelope of Service 1");
                }
            }

            if (((ThreeService & 0x2) != 0) && (PrintTitle == 0))
            {
                TextLines.Clear();
                TextLines.Add("Envelope of Service 2");
                GeneralDataBlock.WriteTextBlock(TextLines);

                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsCol = 1;
                    GetDocument().xlsAlignH = AlignH.ALIGNH_LEFT;
                    GetDocument().xlsPutStr(2, 0, "Envelope of Service 2");
                }
            }


            if (((ThreeService & 0x4) != 0) && (PrintTitle == 0))
            {
                TextLines.Clear();
                TextLines.Add("Envelope of Service 3");
                GeneralDataBlock.WriteTextBlock(TextLines);

                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsCol = 1;
                    GetDocument().xlsAlignH = AlignH.ALIGNH_LEFT;
                    GetDocument().xlsPutStr(2, 0, "Envelope of Service 3");
                }
            }

            // With SkipLiveLoad 0 the block is one table of at least seven tokens per line: span,
            // then top and bottom stress at left, center and right.
            if (GetDocument().SkipLiveLoad == 0) // Live Load defined
            {
                GetDocument().myWriter.WriteLine("~DATA_TAB");
                GetDocument().myWriter.WriteLine(" ");
                GetDocument().myWriter.WriteLine("000");
                GetDocument().myWriter.WriteLine("7");
                GetDocument().myWriter.WriteLine("7 12 12 12 12 12 12");
                GetDocument().myWriter.WriteLine("Span Left^Top Left^Bottom Center^Top Center^Bottom Right^Top Right^Bottom");
                if (GetDocument().Unit == "US")
                {
                    GetDocument().myWriter.WriteLine("^ psi psi psi psi psi psi");
                }
                else if (GetDocument().Unit == "SI")
                {
                    GetDocument().myWriter.WriteLine("^ MPa MPa MPa MPa MPa MPa");
                }
                else
                {
                    GetDocument().myWriter.WriteLine("^ kg/cm2 kg/cm2 kg/cm2 kg/cm2 kg/cm2 kg/cm2");
                }

                // The sheet has no title here beyond the subtitle above; it gets a header row and
                // a unit row, each starting at column 0.
                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsAlignH = AlignH.ALIGNH_CENTER;
                    GetDocument().xlsRow++; GetDocument().xlsCol = 0;
                    GetDocument().xlsPutStr(0, 1, "Span");
                    GetDocument().xlsPutStr(0, 1, "Left\nTop");
                    GetDocument().xlsPutStr(0, 1, "Left\nBottom");
                    GetDocument().xlsPutStr(0, 1, "Center\nTop");
                    GetDocument().xlsPutStr(0, 1, "Center\nBottom");
                    GetDocument().xlsPutStr(0, 1, "Right\nTop");
                    GetDocument().xlsPutStr(0, 1, "Right\nBottom");

                    GetDocument().xlsRow++; GetDocument().xlsCol = 0;
                    if (GetDocument().Unit == "US")
                    {
                        GetDocument().xlsPutStr(0, 1, " ");
                        GetDocument().xlsPutStr(0, 1, "psi");
                        GetDocument().xlsPutStr(0, 1, "psi");
                        GetDocument().xlsPutStr(0, 1, "psi");
                        GetDocument().xlsPutStr(0, 1, "psi");
                        GetDocument().xlsPutStr(0, 1, "psi");
                        GetDocument().xlsPutStr(0, 1, "psi");
                    }
                    else if (GetDocument().Unit == "SI")
                    {
                        GetDocument().xlsPutStr(0, 1, " ");
                        GetDocument().xlsPutStr(0, 1, "MPa");
                        GetDocument().xlsPutStr(0, 1, "MPa");
                        GetDocument().xlsPutStr(0, 1, "MPa");
                        GetDocument().xlsPutStr(0, 1, "MPa");
                        GetDocument().xlsPutStr(0, 1, "MPa");
                        GetDocument().xlsPutStr(0, 1, "MPa");
                    }
                    else
                    {
                        GetDocument().xlsPutStr(0, 1, " ");
                        GetDocument().xlsPutStr(0, 1, "kg/cm2");
                        GetDocument().xlsPutStr(0, 1, "kg/cm2");
                        GetDocument().xlsPutStr(0, 1, "kg/cm2");
                        GetDocument().xlsPutStr(0, 1, "kg/cm2");
                        GetDocument().xlsPutStr(0, 1, "kg/cm2");
                        GetDocument().xlsPutStr(0, 1, "kg/cm2");
                    }
                }

                // Lines are copied in order, so the table has exactly as many rows as the block
                // returned.
                foreach (string linestr in DataLines)
                {
                    values = linestr.Split(sep, StringSplitOptions.RemoveEmptyEntries);

                    GetDocument().myWriter.WriteLine(values[0].Trim() + " "
                                      + values[1].Trim().Replace(" ", "^") + " " + values[2].Trim().Replace(" ", "^") + " "
                                      + values[3].Trim().Replace(" ", "^") + " " + values[4].Trim().Replace(" ", "^") + " "
                                      + values[5].Trim().Replace(" ", "^") + " " + values[6].Trim().Replace(" ", "^"));

                    if (GetDocument().xlsBook != null)
                    {
                        GetDocument().xlsRow++; GetDocument().xlsCol = 0;
                        for (j = 0; j < 7; j++)
                            GetDocument().xlsPutStr(0, 1, values[j]);
                    }
                }
            }
            else // Live Load not defined, there can be super imposed DL
            {
                // Otherwise each row holds maximum tension and maximum compression for top and
                // bottom at each of left, center and right: twelve values plus the span.
                GetDocument().myWriter.WriteLine("~DATA_TAB");
                GetDocument().myWriter.WriteLine(" ");
                GetDocument().myWriter.WriteLine("000");
                GetDocument().myWriter.WriteLine("13");
                GetDocument().myWriter.WriteLine("7 8 8 8 8 8 8 8 8 8 8 8 8");
                // The repeated ^ runs pad the header pieces, but each header cell is still one
                // token without spaces, giving the 13 that match the column count and the 13
                // widths.
                GetDocument().myWriter.WriteLine("Span Left^^^Top^^^Max-T Left^^^^Top^^Max-C Left^^^^Bot^^Max-T Left^^^^Bot^^Max-C Center^Top^Max-T Center^Top^Max-C Center^Bot^^Max-T Center^Bot^^Max-C Right^Top^Max-T Right^Top^Max-C Right^^Bot^^Max-T Right^^Bot^^Max-C");
                if (GetDocument().Unit == "US")
                {
                    GetDocument().myWriter.WriteLine("^ psi psi psi psi psi psi psi psi psi psi psi psi");
                }
                else if (GetDocument().Unit == "SI")
                {
                    GetDocument().myWriter.WriteLine("^ MPa MPa MPa MPa MPa MPa MPa MPa MPa MPa MPa MPa");
                }
                else
                {
                    GetDocument().myWriter.WriteLine("^ kg/cm2 kg/cm2 kg/cm2 kg/cm2 kg/cm2 kg/cm2 kg/cm2 kg/cm2 kg/cm2 kg/cm2 kg/cm2 kg/cm2");
                }

                // The sheet header uses line breaks inside each cell in place of the ^ separators
                // of the text header.
                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsAlignH = AlignH.ALIGNH_CENTER;
                    GetDocument().xlsRow++; GetDocument().xlsCol = 0;
                    GetDocument().xlsPutStr(0, 1, "Span");
                    GetDocument().xlsPutStr(0, 1, "Left\nTop\nMax-T");
                    GetDocument().xlsPutStr(0, 1, "Left\nTop\nMax-C");
                    GetDocument().xlsPutStr(0, 1, "Left\nBottom\nMax-T");
                    GetDocument().xlsPutStr(0, 1, "Left\nBottom\nMax-C");
                    GetDocument().xlsPutStr(0, 1, "Center\nTop\nMax-T");
                    GetDocument().xlsPutStr(0, 1, "Center\nTop\nMax-C");
                    GetDocument().xlsPutStr(0, 1, "Center\nBottom\nMax-T");
                    GetDocument().xlsPutStr(0, 1, "Center\nBottom\nMax-C");
                    GetDocument().xlsPutStr(0, 1, "Right\nTop\nMax-T");
                    GetDocument().xlsPutStr(0, 1, "Right\nTop\nMax-C");
                    GetDocument().xlsPutStr(0, 1, "Right\nBottom\nMax-T");
                    GetDocument().xlsPutStr(0, 1, "Right\nBottom\nMax-C");

                    GetDocument().xlsRow++; GetDocument().xlsCol = 0;
                    if (GetDocument().Unit == "US")
                    {
                        GetDocument().xlsPutStr(0, 1, " ");
                        GetDocument().xlsPutStr(0, 1, "psi");
                        GetDocument().xlsPutStr(0, 1, "psi");
                        GetDocument().xlsPutStr(0, 1, "psi");
                        GetDocument().xlsPutStr(0, 1, "psi");
                        GetDocument().xlsPutStr(0, 1, "psi");
                        GetDocument().xlsPutStr(0, 1, "psi");
                        GetDocument().xlsPutStr(0, 1, "psi");
                        GetDocument().xlsPutStr(0, 1, "psi");
                        GetDocument().xlsPutStr(0, 1, "psi");
                        GetDocument().xlsPutStr(0, 1, "psi");
                        GetDocument().xlsPutStr(0, 1, "psi");
                        GetDocument().xlsPutStr(0, 1, "psi");
                    }
                    else if (GetDocument().Unit == "SI")
                    {
                        GetDocument().xlsPutStr(0, 1, " ");
                        GetDocument().xlsPutStr(0, 1, "MPa");
                        GetDocument().xlsPutStr(0, 1, "MPa");
                        GetDocument().xlsPutStr(0, 1, "MPa");
                        GetDocument().xlsPutStr(0, 1, "MPa");
                        GetDocument().xlsPutStr(0, 1, "MPa");
                        GetDocument().xlsPutStr(0, 1, "MPa");
                        GetDocument().xlsPutStr(0, 1, "MPa");
                        GetDocument().xlsPutStr(0, 1, "MPa");
                        GetDocument().xlsPutStr(0, 1, "MPa");
                        GetDocument().xlsPutStr(0, 1, "MPa");
                        GetDocument().xlsPutStr(0, 1, "MPa");
                        GetDocument().xlsPutStr(0, 1, "MPa");
                    }
                    else
                    {
                        GetDocument().xlsPutStr(0, 1, " ");
                        GetDocument().xlsPutStr(0, 1, "kg/cm2");
                        GetDocument().xlsPutStr(0, 1, "kg/cm2");
                        GetDocument().xlsPutStr(0, 1, "kg/cm2");
                        GetDocument().xlsPutStr(0, 1, "kg/cm2");
                        GetDocument().xlsPutStr(0, 1, "kg/cm2");
                        GetDocument().xlsPutStr(0, 1, "kg/cm2");
                        GetDocument().xlsPutStr(0, 1, "kg/cm2");
                        GetDocument().xlsPutStr(0, 1, "kg/cm2");
                        GetDocument().xlsPutStr(0, 1, "kg/cm2");
                        GetDocument().xlsPutStr(0, 1, "kg/cm2");
                        GetDocument().xlsPutStr(0, 1, "kg/cm2");
                        GetDocument().xlsPutStr(0, 1, "kg/cm2");
                    }
                }

                for (i = 0; i < (GetDocument().nSpan + GetDocument().LeftCL + GetDocument().RightCL); i++)
                {
                    values = DataLines[i].Split(sep, StringSplitOptions.RemoveEmptyEntries);
                    values1 = DataLines[i + GetDocument().nSpan + GetDocument().LeftCL + GetDocument().RightCL + 4].Split(sep, StringSplitOptions.RemoveEmptyEntries);

                    GetDocument().myWriter.WriteLine(values[0].Trim() + " "
                                      + values[1].Trim().Replace(" ", "^") + " " + values[2].Trim().Replace(" ", "^") + " "
                                      + values[3].Trim().Replace(" ", "^") + " " + values[4].Trim().Replace(" ", "^") + " "
                                      + values1[1].Trim().Replace(" ", "^") + " " + values1[2].Trim().Replace(" ", "^") + " "
                                      + values1[3].Trim().Replace(" ", "^") + " " + values1[4].Trim().Replace(" ", "^") + " "
                                      + values[5].Trim().Replace(" ", "^") + " " + values[6].Trim().Replace(" ", "^") + " "
                                      + values[7].Trim().Replace(" ", "^") + " " + values[8].Trim().Replace(" ", "^"));

                    // The sheet row takes the tokens in the same left, center, right order as the
                    // text row.
                    if (GetDocument().xlsBook != null)
                    {
                        GetDocument().xlsRow++; GetDocument().xlsCol = 0;
                        for (k = 0; k <= 4; k++)
                            GetDocument().xlsPutStr(0, 1, values[k]);
                        for (k = 1; k <= 4; k++)
                            GetDocument().xlsPutStr(0, 1, values1[k]);
                        for (k = 5; k <= 8; k++)
                            GetDocument().xlsPutStr(0, 1, values[k]);
                    }
                }
            }
            // Both layouts share this closing line, so each call writes exactly one table.
            GetDocument().myWriter.WriteLine("~END_DATA_TAB");
        }
        /// <summary>
        /// Writes the first part of 7.6: the section title, a Span Moments and Shears subtitle, and
        /// a six-column table of left, center and right moments and left and right shears per span.
        /// </summary>
        public void WriteBlock761(List<string> DataLines)
        {
            string[] sep;
            string[] values;
            sep = new string[] { " " };

            // Sec_7_6 also gates WriteBlock762, so the reactions table never prints without this
            // part being enabled.
            if (GetDocument().Sec_7_6 == false) return; // no section 7.6

            if (DataLines.Count == 0) return;

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
            TextLines.Clear();
            TextLines.Add("7.6 Post-Tensioning Balance Moments, Shears and Reactions");
            GeneralDataBlock.WriteTextBlock(TextLines);
            TextLines.Clear();
            TextLines.Add("Span Moments and Shears");
            GeneralDataBlock.WriteTextBlock(TextLines);

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);

            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            GetDocument().myWriter.WriteLine("6");
            GetDocument().myWriter.WriteLine("7 14 14 14 14 14");
            GetDocument().myWriter.WriteLine("Span Moment^Left Moment^Center Moment^Right Shear^Left Shear^Right");

            // Moments use force-times-length units and shears force units, so the unit row differs
            // by column.
            if (GetDocument().Unit == "US")
            {
                GetDocument().myWriter.WriteLine("^ k-ft k-ft k-ft k k");
            }
            else if (GetDocument().Unit == "SI")
            {
                GetDocument().myWriter.WriteLine("^ kN-m kN-m kN-m kN kN");
            }
            else
            {
                GetDocument().myWriter.WriteLine("^ T-m T-m T-m T T");
            }

            // The sheet receives the section title and subtitle before the header and unit rows.
            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsCol = 1;
                GetDocument().xlsAlignH = AlignH.ALIGNH_LEFT;
                GetDocument().xlsPutStr(3, 0, "7.6 Post-Tensioning Balance Moments, Shears and Reactions");

                GetDocument().xlsPutStr(2, 0, "Span Moments and Shears");

                GetDocument().xlsAlignH = AlignH.ALIGNH_CENTER;
                GetDocument().xlsRow++;

                GetDocument().xlsCol = 0;
                GetDocument().xlsPutStr(0, 1, "Span");
                GetDocument().xlsPutStr(0, 1, "Moment\nLeft");
                GetDocument().xlsPutStr(0, 1, "Moment\nCenter");
                GetDocument().xlsPutStr(0, 1, "Moment\nRight");
                GetDocument().xlsPutStr(0, 1, "Shear\nLeft");
                GetDocument().xlsPutStr(0, 1, "Shear\nRight");

                GetDocument().xlsRow++;
                GetDocument().xlsCol = 0;
                if (GetDocument().Unit == "US")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "k-ft");
                    GetDocument().xlsPutStr(0, 1, "k-ft");
                    GetDocument().xlsPutStr(0, 1, "k-ft");
                    GetDocument().xlsPutStr(0, 1, "k");
                    GetDocument().xlsPutStr(0, 1, "k");
                }
                else if (GetDocument().Unit == "SI")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "kN-m");
                    GetDocument().xlsPutStr(0, 1, "kN-m");
                    GetDocument().xlsPutStr(0, 1, "kN-m");
                    GetDocument().xlsPutStr(0, 1, "kN");
                    GetDocument().xlsPutStr(0, 1, "kN");
                }
                else
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "T-m");
                    GetDocument().xlsPutStr(0, 1, "T-m");
                    GetDocument().xlsPutStr(0, 1, "T-m");
                    GetDocument().xlsPutStr(0, 1, "T");
                    GetDocument().xlsPutStr(0, 1, "T");
                }
            }

            foreach (string linestr in DataLines)
            {
                // Each line must split into at least six tokens; tokens 0 to 5 go to both outputs.
                values = linestr.Split(sep, StringSplitOptions.RemoveEmptyEntries);
                GetDocument().myWriter.WriteLine(values[0].Trim() + " "
                                  + values[1].Trim().Replace(" ", "^") + " " + values[2].Trim().Replace(" ", "^") + " "
                                  + values[3].Trim().Replace(" ", "^") + " " + values[4].Trim().Replace(" ", "^") + " "
                                  + values[5].Trim().Replace(" ", "^"));

                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsRow++;
                    GetDocument().xlsCol = 0;
                    for (int cellnum = 0; cellnum <= 5; cellnum++)
                        GetDocument().xlsPutStr(0, 1, values[cellnum]);
                }
            }
            GetDocument().myWriter.WriteLine("~END_DATA_TAB");
        }
        /// <summary>
        /// Writes the second part of 7.6: a four-column table per joint of reaction and lower and
        /// upper column moments. It adds only a subtitle, relying on WriteBlock761 for the section
        /// title.
        /// </summary>
        public void WriteBlock762(List<string> DataLines)
        {
            string[] sep;
            string[] values;
            sep = new string[] { " " };

            // This flag is set only from block 9.7.1, so data in 9.7.2 alone is not printed.
            if (GetDocument().Sec_7_6 == false) return; // no section 7.6

            if (DataLines.Count == 0) return;

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
            TextLines.Clear();
            TextLines.Add("Reactions and Column Moments");
            GeneralDataBlock.WriteTextBlock(TextLines);

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);

            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            GetDocument().myWriter.WriteLine("4");
            GetDocument().myWriter.WriteLine("7 12 12 12");
            GetDocument().myWriter.WriteLine("Joint Reaction Moment^Lower^Column Moment^Upper^Column");

            // The reaction column takes a force unit and the two column-moment columns a
            // force-times-length unit.
            if (GetDocument().Unit == "US")
            {
                GetDocument().myWriter.WriteLine("^ k k-ft k-ft");
            }
            else if (GetDocument().Unit == "SI")
            {
                GetDocument().myWriter.WriteLine("^ kN kN-m kN-m");
            }
            else
            {
                GetDocument().myWriter.WriteLine("^ T T-m T-m");
            }

            // The sheet continues below the 7.6 span table on the same sheet, with its own
            // subtitle, header and unit rows.
            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsCol = 1;
                GetDocument().xlsAlignH = AlignH.ALIGNH_LEFT;
                GetDocument().xlsPutStr(2, 0, "Reactions and Column Moments");

                GetDocument().xlsAlignH = AlignH.ALIGNH_CENTER;
                GetDocument().xlsRow++;

                GetDocument().xlsCol = 0;
                GetDocument().xlsPutStr(0, 1, "Joint");
                GetDocument().xlsPutStr(0, 1, "Reaction");
                GetDocument().xlsPutStr(0, 1, "Moment\nLower\nColumn");
                GetDocument().xlsPutStr(0, 1, "Moment\nUpper\nColumn");

                GetDocument().xlsRow++;
                GetDocument().xlsCol = 0;
                if (GetDocument().Unit == "US")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "k");
                    GetDocument().xlsPutStr(0, 1, "k-ft");
                    GetDocument().xlsPutStr(0, 1, "k-ft");
                }
                else if (GetDocument().Unit == "SI")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "kN");
                    GetDocument().xlsPutStr(0, 1, "kN-m");
                    GetDocument().xlsPutStr(0, 1, "kN-m");
                }
                else
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "T");
                    GetDocument().xlsPutStr(0, 1, "T-m");
                    GetDocument().xlsPutStr(0, 1, "T-m");
                }
            }

            foreach (string linestr in DataLines)
            {
                // Each line must split into at least four tokens; tokens 0 to 3 go to both
                // outputs.
                values = linestr.Split(sep, StringSplitOptions.RemoveEmptyEntries);

                GetDocument().myWriter.WriteLine(values[0].Trim() + " "
                      + values[1].Trim().Replace(" ", "^") + " " + values[2].Trim().Replace(" ", "^") + " "
                      + values[3].Trim().Replace(" ", "^"));

                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsRow++;
                    GetDocument().xlsCol = 0;
                    for (int cellnum = 0; cellnum <= 3; cellnum++)
                        GetDocument().xlsPutStr(0, 1, values[cellnum]);

                }
            }
            // Closes the reactions table, the last table that section 7 writes.
            GetDocument().myWriter.WriteLine("~END_DATA_TAB");
        }
    }
}
