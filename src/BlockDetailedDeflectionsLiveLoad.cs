/*
 * Produces report section 36, the live-load deflection tables for up to four service combinations,
 * in two passes chosen by the shared document's PrintStatus. The probe pass only checks the run
 * directory (ArgumentList[0]) for DLLDEF_CMB1.DAT to DLLDEF_CMB4.DAT and records which exist in
 * Sec_36 and Sec_36_n. The printing pass relies on those flags, so the probe pass must run first.
 * For each flagged combination it reads the left cantilever, span and right cantilever blocks with
 * ReadBlockData and writes each as a table with WriteBlock11. Output goes to the document's text
 * writer and, when a workbook is open, to a "(36)" worksheet whose cursor is the document's xlsRow
 * and xlsCol.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ReportGenerator
{
    class BlockDetailedDeflectionsLiveLoad
    {
        /// <summary>
        /// Shared report state: run arguments, section flags, span layout, unit system, text writer
        /// and Excel cursor are all read or changed through it.
        /// </summary>
        public CDoc myDoc;
        /// <summary>
        /// Reassigned on every ReadBlockData call; each call opens the file anew and closes it
        /// before returning.
        /// </summary>
        private StreamReader myReader;
        /// <summary>
        /// Holds the block last returned by ReadBlockData; overwritten for each cantilever or span.
        /// </summary>
        private List<string> DataLines = new List<string>();
        /// <summary>
        /// Reused heading buffer, cleared before each use; TextLines[0] is also copied to the Excel
        /// sheet.
        /// </summary>
        private List<string> TextLines = new List<string>();

        public BlockDetailedDeflectionsLiveLoad(CDoc doc)
        {
            myDoc = doc;
        }

        private CDoc GetDocument()
        {
            return myDoc;
        }

        public void ProcessBlock()
        {
            //-----------------------------------
            //Load Service Serv. Combs. 1-4
            //Section 36 - Detailed Deflections Live Load
            //-----------------------------------
            string FileName = "";
            string SpanName;
            int nServComb = 0;  // number of service combinations
            // Fixed at four: combination files are numbered 1 to 4 and Sec_36_n is indexed 0 to 3.
            nServComb = 4;
            int i = 0;
            int j = 0;

            // Probe pass: flags each combination whose file exists, turns Sec_36 on if any one
            // does, and writes nothing.
            if (!(GetDocument().PrintStatus))
            {
                for (i = 0; i < nServComb; i++)
                {
                    // For i = 0 and a first argument of "out " this gives "out\DLLDEF_CMB1.DAT";
                    // the argument is trimmed before the backslash is added.
                    FileName = GetDocument().ArgumentList[0].Trim() + "\\DLLDEF_CMB" + (i + 1).ToString() + ".DAT";
                    if (File.Exists(FileName))
                    {
                        GetDocument().Sec_36 = true;
                        GetDocument().Sec_36_n[i] = true;
                    }
                }
            }

            if (GetDocument().PrintStatus)
            {
                // No combination file was found in the probe pass, so the whole section, heading
                // included, is skipped.
                if (!GetDocument().Sec_36)
                {
                    return;
                }  

                //================================================
                // Print heading
                //================================================	
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 10, 1, 0, 1, 0);
                GeneralDataBlock.WriteBlankLine(1);
                TextLines.Clear();
                TextLines.Add(" 36 - DETAILED DEFLECTIONS LIVE LOAD");
                GeneralDataBlock.WriteTextBlock(TextLines);
                GeneralDataBlock.WriteBlankLine(1);

                // The section gets its own worksheet; the rows WriteBlock11 writes advance from
                // the xlsRow and xlsCol set here.
                if (GetDocument().xlsBook != null)
                {
                    // Add new worksheet
                    GetDocument().xlsSheet = GetDocument().xlsBook.addSheet("(36)");
                    // Insert content
                    GetDocument().xlsRow = 1;
                    GetDocument().xlsCol = 1;
                    // left align
                    GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
                    GetDocument().xlsPutStr(0, 0, "36 - DETAILED DEFLECTIONS LIVE LOAD");
                }

                for (i = 0; i < nServComb; i++)
                {
                    if (GetDocument().Sec_36_n[i])
                    {
                        FileName = GetDocument().ArgumentList[0].Trim() + "\\DLLDEF_CMB" + (i + 1).ToString() + ".DAT";
                        // Checked again here; a file missing at this point drops that
                        // combination's subheading and tables without error.
                        if (File.Exists(FileName))
                        {
                            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
                            TextLines.Clear();
                            TextLines.Add("36." + (i + 1).ToString() + " - Detailed Deflections Live Load - Service Combination " + (i + 1).ToString());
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

                            // left cantilever
                            if (GetDocument().LeftCL == 1)
                            {
                                // The left cantilever block ends at the first later line starting
                                // with SPAN, so its table stops where span 1 begins; its first
                                // three lines after the header are dropped.
                                DataLines = ReadBlockData("LEFT CANTILEVER", 3, "NOTE", FileName);
                                if (DataLines != null)
                                {
                                    // ReadBlockData returns an empty list rather than null when
                                    // the header is missing, so an absent block writes nothing.
                                    if (DataLines.Count > 0 && GetDocument().PrintStatus)
                                    {
                                        SpanName = "CL";
                                        WriteBlock11(DataLines, SpanName);
                                    }
                                }
                            }

                            // spans
                            for (j = 1; j <= GetDocument().nSpan; j++)
                            {
                                // For j = 2 the name is "SPAN =2", which ReadBlockData compares
                                // without spaces as "SPAN=2", so a header written "SPAN = 2" or
                                // "SPAN=2" matches.
                                DataLines = ReadBlockData("SPAN =" + j.ToString().Trim(), 3, "NOTE", FileName);
                                if (DataLines != null)
                                {
                                    if (DataLines.Count > 0 && GetDocument().PrintStatus)
                                    {
                                        SpanName = "SPAN " + j.ToString().Trim();
                                        WriteBlock11(DataLines, SpanName);
                                    }
                                }
                            }

                            // right cantilever
                            if (GetDocument().RightCL == 1)
                            {
                                // The right cantilever block ends at its NOTE line or at end of
                                // file.
                                DataLines = ReadBlockData("RIGHT CANTILEVER", 3, "NOTE", FileName);
                                if (DataLines != null)
                                {
                                    if (DataLines.Count > 0 && GetDocument().PrintStatus)
                                    {
                                        SpanName = "CR";
                                        WriteBlock11(DataLines, SpanName);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the lines of one named block in FileName. It scans from the start of the file,
        /// skips blank lines, begins collecting after the first line whose space-free text starts
        /// with the space-free, upper-cased name, and stops at the next line starting with SPAN or
        /// RIGHTCANTILEVER or at end of file. The first nCommentLines collected lines are then
        /// removed, and everything from the first line containing EndOfBlockString onward is cut.
        /// The result is never null; it is empty when the header is missing or the block has no
        /// more than nCommentLines lines.
        /// </summary>
        public List<string> ReadBlockData(string name, int nCommentLines, string EndOfBlockString, string FileName)
        {
            /* ---------- Read data from file to list ---------- */
            List<string> DataLines = new List<string>();
            DataLines.Clear();
            string temp = "";
            bool isStart = false;

            myReader = new StreamReader(FileName);

            while(!(myReader.EndOfStream))
            {
                temp = myReader.ReadLine();
                // ignore empty line
                if (temp.Trim() == "") continue;
                // special string to stop reading
                if (temp.Trim().Replace(" ", "").StartsWith("SPAN")) { if (isStart) { break; } }
                if (temp.Trim().Replace(" ", "").StartsWith("RIGHTCANTILEVER")) { if (isStart) { break; } }
                // The stop checks above run first but only once collecting, so the wanted header
                // itself never ends the scan; a second matching header after the start is
                // collected as data.
                if (temp.Trim().Replace(" ", "").StartsWith(name.Replace(" ", "").ToUpper()) && !isStart)
                {
                    isStart = true;
                }
                else if (isStart)
                {
                    DataLines.Add(temp);
                }
            }

            myReader.Close();

            /* ---------- Remove commented line ---------- */
            if (DataLines.Count >= nCommentLines)
            {
                // With nCommentLines 3 and five collected lines, the first three are dropped and
                // two rows remain; with three or fewer the list becomes empty.
                DataLines.RemoveRange(0, nCommentLines);
            }
            else
            {
                DataLines.Clear();
            }

            /* ---------- Find end of block string ---------- */
            string s = "";
            for (int i = 0; i < DataLines.Count; i++)
            {
                s = DataLines[i];
                if (s.Trim().Contains(EndOfBlockString))
                {
                    // Drops the matching line and all after it, so a NOTE line ends the table
                    // there.
                    DataLines.RemoveRange(i, DataLines.Count - i);
                    break;
                }
            }
            return DataLines;
        }

        /// <summary>
        /// Writes one cantilever or span as a twelve-column ~DATA_TAB table: the SpanName label,
        /// the header lines, units for the current Unit, one row per data line and the closing tag,
        /// mirrored into the Excel sheet when a workbook is open. It relies on ProcessBlock having
        /// created the worksheet and set the Excel cursor.
        /// </summary>
        public void WriteBlock11(List<string> DataLines, string SpanName)
        {
            // Assuming the delimiter is a whitespace
            string[] Delimiter = new[] { " " };     
            string[] datatemp;

            // An empty block writes neither the span label nor an empty table.
            if (DataLines.Count == 0) { return; }

            // print span name
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
            TextLines.Clear();
            TextLines.Add(SpanName);
            GeneralDataBlock.WriteTextBlock(TextLines);
            if (GetDocument().xlsBook != null)
            {
                // Insert content
                GetDocument().xlsCol = 1;
                // left align
                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
                GetDocument().xlsPutStr(3, 0, TextLines[0]);
            }

            // print data
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
            // Table layout as written: opening tag, a blank line, "000", the column count, one
            // width per column, then space-separated headings in which ^ joins the words of one
            // heading, matching the line breaks in the Excel headings.
            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            // number of columns
            GetDocument().myWriter.WriteLine("12");
            // Twelve widths, one per heading on the next line; count, widths, headings and units
            // must stay in step.
            GetDocument().myWriter.WriteLine("7 7 8 8 8 8 8 8 8 8 8 8");
            GetDocument().myWriter.WriteLine("X/L X LL1 LL2 LL3 LL4 LL5 LL6 LL^Max LL^Min Creep^Max Creep^Min");
            // US gives feet and inches, SI metres and millimetres, and any other Unit value falls
            // back to metres and centimetres; the lone ^ fills the unitless X/L column.
            if (GetDocument().Unit == "US")
            {
                GetDocument().myWriter.WriteLine("^ ft in in in in in in in in in in");
            }
            else if (GetDocument().Unit == "SI")
            {
                GetDocument().myWriter.WriteLine("^ m mm mm mm mm mm mm mm mm mm mm");
            }
            else
            {
                GetDocument().myWriter.WriteLine("^ m cm cm cm cm cm cm cm cm cm cm");
            }

            // for Excel report
            if (GetDocument().xlsBook != null)
            {
                // Two header rows in the sheet, headings then units, each started by moving down
                // one row and resetting the column to 0.
                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_CENTER;
                GetDocument().xlsRow += 1;
                GetDocument().xlsCol = 0;
                GetDocument().xlsPutStr(0, 1, "X/L");
                GetDocument().xlsPutStr(0, 1, "X");
                GetDocument().xlsPutStr(0, 1, "LL1");
                GetDocument().xlsPutStr(0, 1, "LL2");
                GetDocument().xlsPutStr(0, 1, "LL3");
                GetDocument().xlsPutStr(0, 1, "LL4");
                GetDocument().xlsPutStr(0, 1, "LL5");
                GetDocument().xlsPutStr(0, 1, "LL6");
                GetDocument().xlsPutStr(0, 1, "LL\nMax");
                GetDocument().xlsPutStr(0, 1, "LL\nMin");
                GetDocument().xlsPutStr(0, 1, "Creep\nMax");
                GetDocument().xlsPutStr(0, 1, "Creep\nMin");
                GetDocument().xlsRow += 1;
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
                    GetDocument().xlsPutStr(0, 1, "cm");
                    GetDocument().xlsPutStr(0, 1, "cm");
                }
            }

            foreach (string DataLine in DataLines)
            {
                // Splitting on spaces with empty entries removed turns any run of spaces into one
                // separator, so no token contains a space. A row with fewer than twelve tokens
                // throws IndexOutOfRangeException, and tokens past the twelfth are dropped.
                datatemp = DataLine.Split(Delimiter, StringSplitOptions.RemoveEmptyEntries);
                GetDocument().myWriter.WriteLine(
                    datatemp[0].Trim().Replace(" ", "^") + " " +
                    datatemp[1].Trim().Replace(" ", "^") + " " +
                    datatemp[2].Trim().Replace(" ", "^") + " " +
                    datatemp[3].Trim().Replace(" ", "^") + " " +
                    datatemp[4].Trim().Replace(" ", "^") + " " +
                    datatemp[5].Trim().Replace(" ", "^") + " " +
                    datatemp[6].Trim().Replace(" ", "^") + " " +
                    datatemp[7].Trim().Replace(" ", "^") + " " +
                    datatemp[8].Trim().Replace(" ", "^") + " " +
                    datatemp[9].Trim().Replace(" ", "^") + " " +
                    datatemp[10].Trim().Replace(" ", "^") + " " +
                    datatemp[11].Trim().Replace(" ", "^")
                );
                // for Excel report
                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsRow += 1;
                    GetDocument().xlsCol = 0;
                    // Copies the same twelve tokens into one new sheet row.
                    for (int i = 0; i <= 11; i++)
                    {
                        GetDocument().xlsPutStr(0, 1, datatemp[i]);
                    }
                }
            }
            // Closes the table opened by ~DATA_TAB; every call that writes the opening tag reaches
            // this line.
            GetDocument().myWriter.WriteLine("~END_DATA_TAB");
        }

    }
}
