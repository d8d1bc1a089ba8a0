/*
 * Produces report section 32, the unbalanced moment reinforcement tables, and applies only when
 * the document's StructuralSystem is 2. The non-printing pass just sets Sec_32 and Sec_32_1, plus
 * Sec_32_2 when Redistributed is 1, without looking at any file. The printing pass writes the
 * heading, then reads the project's _unb.und file and, if flagged, its _unb_rds.und file. Each
 * file is read block by block, "32.1 - ", "32.2 - " and so on, through ReadBlockData, which also
 * stores the block's load combination name in a field that WriteBlock321 prints above that block's
 * table. Output goes to the document's text writer and, with an open workbook, to a "(32)"
 * worksheet.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ReportGenerator
{
    public class BlockDetailedUnbalancedMoment
    {
        /// <summary>
        /// Shared report state holding run arguments, section flags, unit system, text writer and
        /// Excel cursor.
        /// </summary>
        public CDoc myDoc;
        /// <summary>
        /// Reopened by each ReadBlockData call and closed before it returns.
        /// </summary>
        private StreamReader myReader;
        private List<string> DataLines = new List<string>();
        private List<string> TextLines = new List<string>();
        /// <summary>
        /// Set by ReadBlockData from the header it matched and read by WriteBlock321, so each
        /// WriteBlock321 call must follow the ReadBlockData call for the same block; it keeps its
        /// last value when no header matches.
        /// </summary>
        string LoadCombinationName = "";

        public BlockDetailedUnbalancedMoment(CDoc doc)
        {
            myDoc = doc;
        }

        private CDoc GetDocument()
        {
            return myDoc;
        }

        /// <summary>
        /// The steps after the flagging pass returns only run while printing, so the 32.1 and 32.2
        /// parts below never execute during the flagging pass.
        /// </summary>
        public void ProcessBlock()
        {
            string FileName = "";

            // Any other structural system leaves all section 32 flags untouched and prints
            // nothing.
            if (GetDocument().StructuralSystem != 2)
            {
                return;
            }

            // Flags are set without checking the .und files, so when printing, the headings appear
            // even if a file is missing and only its tables are skipped.
            if (!(GetDocument().PrintStatus))
            {
                GetDocument().Sec_32 = true;
                GetDocument().Sec_32_1 = true;
                if (GetDocument().Redistributed == 1)
                {
                    GetDocument().Sec_32_2 = true;
                }
                return;
            }


            if (GetDocument().PrintStatus)
            {
                // Without the flag from the flagging pass the section is skipped entirely.
                if (!GetDocument().Sec_32) 
                { 
                    return; 
                }

                //================================================
                // Print heading
                //================================================
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 10, 1, 0, 1, 0);
                GeneralDataBlock.WriteBlankLine(1);

                TextLines.Clear();
                TextLines.Add(" 32 - Unbalanced Moment Reinforcement");
                GeneralDataBlock.WriteTextBlock(TextLines);
                GeneralDataBlock.WriteBlankLine(1);

                // New sheet for this section; the heading, unit and data rows that WriteBlock321
                // writes advance from the xlsRow and xlsCol set here.
                if (GetDocument().xlsBook != null)
                {
                    // Add new worksheet
                    GetDocument().xlsSheet = GetDocument().xlsBook.addSheet("(32)");
                    // Insert content
                    GetDocument().xlsRow = 1;
                    GetDocument().xlsCol = 1;
                    // left align
                    GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
                    GetDocument().xlsPutStr(0, 0, "32 - Unbalanced Moment Reinforcement");
                }
            }

            //-----------------------------------------------------------------------
            // Print Section 32.1 Unbalanced Moment Reinforcement - No Redistribution
            //-----------------------------------------------------------------------
            if (GetDocument().Sec_32_1)
            {
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
                TextLines.Clear();
                TextLines.Add("32.1 Unbalanced Moment Reinforcement - No Redistribution");
                GeneralDataBlock.WriteTextBlock(TextLines);
                GeneralDataBlock.WriteBlankLine(1);

                if (GetDocument().xlsBook != null)
                {
                    // Insert content
                    GetDocument().xlsCol = 1;
                    // left align
                    GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
                    GetDocument().xlsPutStr(3, 0, TextLines[0]);
                }

                // use the first argument (directory name)
                // use the second argument as the project name
                // combine the first and second arguments with _unb.und
                FileName = GetDocument().ArgumentList[0].Trim() + "\\" + GetDocument().ArgumentList[1].Trim() + "_unb.und";
                if (File.Exists(FileName))
                {
                    int n = 0;

                    // Reads blocks 32.1, 32.2 and so on until one is missing or has no rows left
                    // after its two leading lines are removed. Numbering must be contiguous: a gap
                    // ends the loop and later blocks are not printed. Each iteration rescans the
                    // file from the top.
                    do
                    {
                        n += 1;
                        DataLines = ReadBlockData("32." + n.ToString() + " - ", 2, "NOTE", FileName);
                        if (DataLines == null || DataLines.Count <= 0)
                        {
                            // exit while
                            break;
                        }
                        // Print to report
                        if (GetDocument().PrintStatus)
                        {
                            // 0 ties this block to the Sec_32_1 check in WriteBlock321.
                            WriteBlock321(DataLines, 0);
                        }
                    } while (true);
                }
            }


            //-----------------------------------------------------------------------
            // Print Section 32.2 Unbalanced Moment Reinforcement - Redistributed
            //-----------------------------------------------------------------------
            if (GetDocument().Sec_32_2)
            {
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
                TextLines.Clear();
                TextLines.Add("32.2 Unbalanced Moment Reinforcement - Redistributed");
                GeneralDataBlock.WriteTextBlock(TextLines);
                GeneralDataBlock.WriteBlankLine(1);

                if (GetDocument().xlsBook != null)
                {
                    // Insert content
                    GetDocument().xlsCol = 1;
                    // left align
                    GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
                    GetDocument().xlsPutStr(3, 0, TextLines[0]);
                }

                // use the first argument (directory name)
                // use the second argument as the project name
                // combine the first and second arguments with _unb_rds.und
                FileName = GetDocument().ArgumentList[0].Trim() + "\\" + GetDocument().ArgumentList[1].Trim() + "_unb_rds.und";

                if (File.Exists(FileName))
                {
                    int n = 0;

                    // Same loop as for 32.1, on the redistributed results file, with 1 passed so
                    // WriteBlock321 checks Sec_32_2.
                    do
                    {
                        n += 1;
                        DataLines = ReadBlockData("32." + n.ToString() + " - ", 2, "NOTE", FileName);
                        if (DataLines == null || DataLines.Count <= 0)
                        {
                            // exit while
                            break;
                        }
                        // Print to report
                        if (GetDocument().PrintStatus)
                        {
                            WriteBlock321(DataLines, 1);
                        }
                    } while (true);
                }
            }
        }

        /// <summary>
        /// Returns the lines of the first block whose header line contains name (upper-cased),
        /// scanning FileName from the start and skipping blank lines. Collecting stops at the next
        /// line whose trimmed text starts with "32." or at end of file. The first nCommentLines
        /// collected lines are dropped, and the list is cut at the first line containing
        /// EndOfBlockString. The result is never null; it is empty when the header is missing or
        /// the block has no more than nCommentLines lines.
        /// </summary>
        public List<string> ReadBlockData(string name, int nCommentLines, string EndOfBlockString, string FileName)
        {
            /* ---------- Read data from file to list ---------- */
            List<string> DataLines = new List<string>();
            DataLines.Clear();
            string temp = "";
            bool isStart = false;
            // Splits the header at hyphens to pull out the load combination name.
            string[] Delimiter = new[] { "-" };     // currently only one delimiter

            myReader = new StreamReader(FileName);

            while(!(myReader.EndOfStream))
            {
                temp = myReader.ReadLine();
                // ignore empty line
                if (temp.Trim() == "") continue;
                // The next "32.n" header stops reading; a data row for joint 32 or 325 does not.
                if (temp.Trim().StartsWith("32.")) { if (isStart) { break; } }
                // Matching uses Contains, so "32.1 - " finds a header such as "32.1 - COMB1" but
                // not "32.10 - COMB1", where the 1 is followed by 0 rather than a space.
                if (temp.Contains(name.ToUpper()) && !isStart)
                {
                    // load combination name
                    LoadCombinationName = temp.Split(Delimiter, StringSplitOptions.RemoveEmptyEntries)[1];
                    isStart = true;
                }
                else if (isStart)
                {
                    DataLines.Add(temp);
                }
            }

            myReader.Close();

            // remove commented lines
            if (DataLines.Count >= nCommentLines)
            {
                // With nCommentLines 2, a block of six collected lines keeps the last four; two or
                // fewer leave it empty, which ends the caller's loop.
                DataLines.RemoveRange(0, nCommentLines);
            }
            else
            {
                DataLines.Clear();
            }


            // find end of block string
            string s = "";
            for (int i = 0; i < DataLines.Count; i++)
            {
                s = DataLines[i];
                if (s.Trim().Contains(EndOfBlockString))
                {
                    // Removes the NOTE line and everything after it.
                    DataLines.RemoveRange(i, DataLines.Count - i);
                    break;
                }
            }
            return DataLines;
        }

        /// <summary>
        /// Writes one load combination's block as an eleven-column ~DATA_TAB table, preceded by a
        /// "Load Combination:" line built from the name stored by the latest ReadBlockData call.
        /// redist 0 is tied to Sec_32_1 and 1 to Sec_32_2. Text rows and Excel rows carry the same
        /// tokens in the same order.
        /// </summary>
        public void WriteBlock321(List<string> DataLines, int redist)
        {
            // Assuming the delimiter is a whitespace
            string[] Delimiter = new[] { " " };     // currently only one delimiter
            string[] datatemp;

            // A block is dropped when its section flag is off; a redist value other than 0 or 1
            // passes both checks.
            if (!(GetDocument().Sec_32_1) && redist == 0) { return; }
            if (!(GetDocument().Sec_32_2) && redist == 1) { return; }
            if (DataLines.Count == 0) { return; }

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);

            // print load combination name
            TextLines.Clear();
            // The stored name keeps the leading space from the header split, so " COMB1" prints as
            // "Load Combination:  COMB1".
            TextLines.Add("Load Combination: " + LoadCombinationName);
            GeneralDataBlock.WriteTextBlock(TextLines);
            if (GetDocument().xlsBook != null)
            {
                // Insert content
                GetDocument().xlsCol = 1;
                // left align
                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
                GetDocument().xlsPutStr(3, 0, TextLines[0]);
            }
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);

            // Same layout as the other section tables: tag, blank line, "000", column count,
            // widths, headings with ^ joining the words of one heading, and units with ^ for
            // unitless columns.
            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            // number of columns
            GetDocument().myWriter.WriteLine("11");
            // Eleven widths for the eleven headings; count, widths, headings, units and the row
            // writer below must stay in step.
            GetDocument().myWriter.WriteLine("5 7 7 7 7 10 10 8 8 5 5");
            GetDocument().myWriter.WriteLine("Joint Gamma^Left Gamma^Right Width^Left Width^Right Moment^Left Moment^Right As^Top As^Bot n^Bar^Top n^Bar^Bot");
            // US gives feet, kip-feet and square inches, SI metres, kilonewton-metres and square
            // millimetres, and any other Unit value metres, T-m and square centimetres.
            if (GetDocument().Unit == "US")
            {
                GetDocument().myWriter.WriteLine("^ ^ ^ ft ft k-ft k-ft in2 in2 ^ ^");
            }
            else if (GetDocument().Unit == "SI")
            {
                GetDocument().myWriter.WriteLine("^ ^ ^ m m kN-m kN-m mm2 mm2 ^ ^");
            }
            else
            {
                GetDocument().myWriter.WriteLine("^ ^ ^ m m T-m T-m cm2 cm2 ^ ^");
            }

            // for Excel report
            if (GetDocument().xlsBook != null)
            {
                // Sheet headings use a line break where the text table uses ^.
                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_CENTER;
                GetDocument().xlsRow += 1;
                GetDocument().xlsCol = 0;
                GetDocument().xlsPutStr(0, 1, "Joint");
                GetDocument().xlsPutStr(0, 1, "Gamma\nLeft");
                GetDocument().xlsPutStr(0, 1, "Gamma\nRight");
                GetDocument().xlsPutStr(0, 1, "Width\nLeft");
                GetDocument().xlsPutStr(0, 1, "Width\nRight");
                GetDocument().xlsPutStr(0, 1, "Moment\nLeft");
                GetDocument().xlsPutStr(0, 1, "Moment\nRight");
                GetDocument().xlsPutStr(0, 1, "As\nTop");
                GetDocument().xlsPutStr(0, 1, "As\nBot");
                GetDocument().xlsPutStr(0, 1, "n Bar\nTop");
                GetDocument().xlsPutStr(0, 1, "n Bar\nBot");
                GetDocument().xlsRow += 1;
                GetDocument().xlsCol = 0;
                if (GetDocument().Unit == "US")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "ft");
                    GetDocument().xlsPutStr(0, 1, "ft");
                    GetDocument().xlsPutStr(0, 1, "k-ft");
                    GetDocument().xlsPutStr(0, 1, "k-ft");
                    GetDocument().xlsPutStr(0, 1, "in2");
                    GetDocument().xlsPutStr(0, 1, "in2");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                }
                else if (GetDocument().Unit == "SI")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "m");
                    GetDocument().xlsPutStr(0, 1, "m");
                    GetDocument().xlsPutStr(0, 1, "kN-m");
                    GetDocument().xlsPutStr(0, 1, "kN-m");
                    GetDocument().xlsPutStr(0, 1, "mm2");
                    GetDocument().xlsPutStr(0, 1, "mm2");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                }
                else
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "m");
                    GetDocument().xlsPutStr(0, 1, "m");
                    GetDocument().xlsPutStr(0, 1, "T-m");
                    GetDocument().xlsPutStr(0, 1, "T-m");
                    GetDocument().xlsPutStr(0, 1, "cm2");
                    GetDocument().xlsPutStr(0, 1, "cm2");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                }
            }

            foreach (string DataLine in DataLines)
            {
                // Each row needs at least eleven space-separated tokens or indexing throws
                // IndexOutOfRangeException; extra tokens are ignored.
                datatemp = DataLine.Split(Delimiter, StringSplitOptions.RemoveEmptyEntries);
                // The joint token is written as is, and the line ends with a space after the
                // eleventh token.
                GetDocument().myWriter.WriteLine(
                    datatemp[0].Trim() + " " +
                    datatemp[1].Trim().Replace(" ", "^") + " " +
                    datatemp[2].Trim().Replace(" ", "^") + " " +
                    datatemp[3].Trim().Replace(" ", "^") + " " +
                    datatemp[4].Trim().Replace(" ", "^") + " " +
                    datatemp[5].Trim().Replace(" ", "^") + " " +
                    datatemp[6].Trim().Replace(" ", "^") + " " +
                    datatemp[7].Trim().Replace(" ", "^") + " " +
                    datatemp[8].Trim().Replace(" ", "^") + " " +
                    datatemp[9].Trim().Replace(" ", "^") + " " +
                    datatemp[10].Trim().Replace(" ", "^") + " "
                );
                // for Excel report
                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsRow += 1;
                    GetDocument().xlsCol = 0;
                    // Copies tokens 0 to 10 into one new sheet row, matching the text row.
                    for (int i = 0; i <= 10; i++)
                    {
                        GetDocument().xlsPutStr(0, 1, datatemp[i]);
                    }
                }
            }
            // Closes the table opened at ~DATA_TAB.
            GetDocument().myWriter.WriteLine("~END_DATA_TAB");
        }
    }
}
