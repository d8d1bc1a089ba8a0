/*
 * Pulls the moments, shears and reactions sections out of the text file blk4567.dat in the folder
 * named by the document's first argument and turns them into report tables. Each table is written
 * to the document's text writer and, when a workbook is open, to a new Excel sheet. ProcessBlock
 * is the entry point and acts on the document's PrintStatus: with it false it only sets the Sec_5
 * flags for the sub-blocks that hold data, and with it true it writes the heading and every
 * sub-block whose flag is already set. For each sub-block, ReadBlockData rescans the file and
 * returns the data lines under a matching header, and one of the four WriteBlock methods formats
 * them. All output goes through state on the document (myWriter, xlsRow, xlsCol, xlsAlignH), so
 * the order of the calls fixes the layout of both the report and the sheet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
//==============================
namespace ReportGenerator
{
    /// <summary>
    /// Keeps nothing of its own beyond the lines last read; every flag, writer and spreadsheet
    /// cursor it uses lives on the CDoc passed to the constructor.
    /// </summary>
    class BlockMomentsShears
    {
        /// <summary>
        /// Shared report document; it supplies the input folder, PrintStatus, the section flags,
        /// the unit system, the text writer and the Excel cursor.
        /// </summary>
        public CDoc myDoc;
        /// <summary>
        /// Reassigned by every ReadBlockData call, which opens the file anew and closes it once the
        /// scan ends.
        /// </summary>
        StreamReader myReader;
        /// <summary>
        /// Rows for the SW load case; the field is reused, so the 5.1.3 read in ProcessBlock
        /// replaces the 5.1.1 rows before they could be used again.
        /// </summary>
        List<string> DataLinesD = new List<string>();
        /// <summary>
        /// Rows for the SDL load case, replaced between the span and reaction sub-blocks in the
        /// same way.
        /// </summary>
        List<string> DataLinesSD = new List<string>();
        /// <summary>
        /// Rows for the XL load case, replaced between the span and reaction sub-blocks in the same
        /// way.
        /// </summary>
        List<string> DataLinesX = new List<string>();
        /// <summary>
        /// Live-load rows; filled first for the "6.1 -" header and then overwritten for the "6.2 -"
        /// header.
        /// </summary>
        List<string> DataLinesL = new List<string>();

        /// <summary>
        /// Heading lines passed to GeneralDataBlock.WriteTextBlock; each WriteBlock method clears
        /// it before adding its own title.
        /// </summary>
        List<string> TextLines = new List<string>();
        //----------------------------
        public BlockMomentsShears(CDoc doc)
        {
            myDoc = doc;
        }
        //----------------------------
        CDoc GetDocument()
        {
            // Every member reads the document through this accessor on each use instead of keeping
            // copies of its fields, so values such as xlsRow are read again after each change.
            CDoc doc;
            doc = myDoc;
            return doc;
        }
        //----------------------------
        public void ProcessBlock()
        {
            //---- read filename
            string FileName = GetDocument().ArgumentList[0].Trim() + "\\blk4567.dat";

            // The path is the trimmed first argument with a backslash and the file name appended;
            // if no such file exists the method returns before any flag or output is touched.
            if (!File.Exists(FileName))
            {
                return;
            }

            // In the non-print pass Sec_5 is set as soon as the file exists, even if none of the
            // sub-blocks below turn out to have data.
            if (GetDocument().PrintStatus == false)
            {
                GetDocument().Sec_5 = true;
            }

            if (GetDocument().PrintStatus == true)
            {
                // In the print pass the whole section, heading included, is skipped unless Sec_5
                // is already set, as the non-print branch above does.
                if (GetDocument().Sec_5 == false)
                {
                    return;
                }

                // Section heading goes out as a style block, a blank line, the title line and
                // another blank line, in that order.
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 10, 1, 0, 1, 0);
                GeneralDataBlock.WriteBlankLine(1);
                // TextLines is not cleared here, so the title is appended to whatever the list
                // already holds.
                TextLines.Add("5 - MOMENTS, SHEARS AND REACTIONS");
                GeneralDataBlock.WriteTextBlock(TextLines);
                GeneralDataBlock.WriteBlankLine(1);
                //---- Excel
                if (GetDocument().xlsBook != null)
                {
                    // A fresh sheet is added for section 5, and the cursor is set to row 1, column
                    // 1 with centred alignment before the title goes in; the WriteBlock methods
                    // continue from this cursor.
                    GetDocument().xlsSheet = GetDocument().xlsBook.addSheet("(5)");
                    GetDocument().xlsRow = 1;
                    GetDocument().xlsCol = 1;
                    GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_CENTER;
                    GetDocument().xlsPutStr(0, 0, "5 - MOMENTS, SHEARS AND REACTIONS");
                }
            }

            //---------- block 5.1 Span Moments and Shear
            DataLinesD = ReadBlockData("5.1.1", 2, "Note", FileName);
            // Each of these reads reopens and rescans the whole file; for the span sub-blocks the
            // first 2 non-blank lines after the matched line are dropped.
            DataLinesSD = ReadBlockData("5.2.1", 2, "Note", FileName);
            DataLinesX = ReadBlockData("5.3.1", 2, "Note", FileName);

            // The sub-block counts as present when any of the three load cases returned rows; in
            // the print pass WriteBlock51 still checks Sec_5_1 itself, so the table appears only
            // if that flag was set beforehand.
            if (DataLinesD.Count + DataLinesSD.Count + DataLinesX.Count > 0)
            {
                if (GetDocument().PrintStatus == true)
                {
                    WriteBlock51(DataLinesD, DataLinesSD, DataLinesX);
                }

                if (GetDocument().PrintStatus == false)
                {
                    // The sub-block flags are only ever set to true in this class; nothing here
                    // clears them.
                    GetDocument().Sec_5_1 = true;
                }
            }

            //---------- block 5.2 Reactions and Column Moments
            DataLinesD = ReadBlockData("5.1.3", 1, "Note", FileName);
            // The reaction sub-blocks drop only 1 non-blank line after the matched line, against 2
            // for the span sub-blocks.
            DataLinesSD = ReadBlockData("5.2.3", 1, "Note", FileName);
            DataLinesX = ReadBlockData("5.3.3", 1, "Note", FileName);

            if (DataLinesD.Count + DataLinesSD.Count + DataLinesX.Count > 0)
            {
                if (GetDocument().PrintStatus == true)
                {
                    WriteBlock52(DataLinesD, DataLinesSD, DataLinesX);
                }

                if (GetDocument().PrintStatus == false)
                {
                    GetDocument().Sec_5_2 = true;
                }
            }

            //-------- block 5.3 Span Moments and Shear (Live Load)
            DataLinesL = ReadBlockData("6.1 -", 3, "Note", FileName);
            // Live-load span rows come from the section whose header line contains "6.1 -", with 3
            // non-blank lines dropped after it; the scan ends at the next listed header, such as
            // "6.2 -".
            if (DataLinesL != null)
            {
                if (DataLinesL.Count > 0)
                {
                    if (GetDocument().PrintStatus == true)
                    {
                        WriteBlock53(DataLinesL);
                    }

                    if (GetDocument().PrintStatus == false)
                    {
                        GetDocument().Sec_5_3 = true;
                    }
                }
            }

            //---------- block 5.4 Reactions and Column Moments (Live Load)
            DataLinesL = ReadBlockData("6.2 -", 3, "Note", FileName);
            // Live-load reaction rows start at the line containing "6.2 -" and run until a listed
            // header, the first line starting with "Note", or the end of the file.
            if (DataLinesL != null)
            {
                if (DataLinesL.Count > 0)
                {
                    if (GetDocument().PrintStatus == true)
                    {
                        WriteBlock54(DataLinesL);
                    }

                    if (GetDocument().PrintStatus == false)
                    {
                        GetDocument().Sec_5_4 = true;
                    }
                }
            }
        }
        //----------------------------
        public List<string> ReadBlockData(string name, int nCommentLines, string EndOfBlockString, string FileName)
        {
            // Collects the non-blank lines that follow the first line containing name, up to the
            // next section header from the fixed list, then drops the first nCommentLines of them
            // and everything from the first line starting with EndOfBlockString. For name "5.1.3"
            // and nCommentLines 1, the lines "5.1.3 ...", "Joint ...", "1 10.0 2.0 3.0", "2 11.0
            // 2.5 3.5", "Note ..." leave the two numeric rows.
            List<string> DataLines = new List<string>();
            //---- Reading starts  strings containing specified name, skipping the first few lines
            //                     (comments), and end when a certain line beginning with specified
            //                     string is encountered
            string ln = "";
            // Start turns true at the matching line and never back; it decides both whether lines
            // are collected and whether a header ends the scan.
            Boolean Start = false;

            //---------
            myReader = new System.IO.StreamReader(FileName);

            // Without a stop header after collection has begun, the loop reads to the end of the
            // file; a name found nowhere yields an empty list after a full scan.
            while (myReader.EndOfStream == false)
            {
                ln = myReader.ReadLine();
                // Blank and whitespace-only lines are skipped entirely, so they never count
                // towards nCommentLines and never end the block.
                if (ln.Trim() != "")
                {
                    // A trimmed line starting with one of these headers ends the scan only once
                    // collection has begun; before that it falls through to the name test, which
                    // is how the "6.1 -" and "6.2 -" reads start on their own header lines.
                    if (ln.Trim().StartsWith("5.2 -") == true ||
                        ln.Trim().StartsWith("5.3 -") == true ||
                        ln.Trim().StartsWith("5.4 -") == true ||
                        ln.Trim().StartsWith("6 -") == true ||
                        ln.Trim().StartsWith("6.1 -") == true ||
                        ln.Trim().StartsWith("6.2 -") == true)
                    {
                        if (Start == true)
                        {
                            break;
                        }
                    }

                    // The match is a case-sensitive substring test on the untrimmed line against
                    // the upper-cased name, so the name may sit anywhere in the line. The matched
                    // line itself is not collected, and once Start is set, later lines containing
                    // the name are collected like any other.
                    if (ln.Contains(name.ToUpper()) == true && Start == false)
                    {
                        Start = true;
                    }
                    else if (Start == true)
                    {
                        DataLines.Add(ln);
                    }
                }
            }

            myReader.Close();

            // With fewer collected lines than nCommentLines nothing is removed and all the lines
            // stay in the result.
            if (DataLines.Count >= nCommentLines)
            {
                DataLines.RemoveRange(0, nCommentLines);
            }

            //---- Remove the last few lines containing the Note and the page number
            string Dum = "";
            // Because only the listed headers stop the scan, lines after the wanted block under
            // the same header can also be collected; this cut at the first EndOfBlockString line
            // keeps out everything from that line on.
            for (int L = 0; L < DataLines.Count; L++)
            {
                Dum = DataLines[L];
                if (Dum.Trim().StartsWith(EndOfBlockString))
                {
                    // The marker line and all lines after it go; with 6 lines and the marker at
                    // index 4, RemoveRange(4, 2) leaves indices 0 to 3.
                    DataLines.RemoveRange(L, DataLines.Count - L);
                    break;
                }
            }

            // Never null; a header that is absent gives an empty list, which ProcessBlock treats
            // as no data.
            return DataLines;
        }
        //----------------------------
        public void WriteBlock51(List<string> DataLinesD, List<string> DataLinesSD, List<string> DataLinesX)
        {
            //------ print 5.1 Span Moments and Shear (Excluding Live Load)

            string[] Delimitor = { " " };
            string[] Data;

            // Does nothing unless Sec_5_1 was set, as ProcessBlock does in the non-print pass when
            // any of the three lists had rows.
            if (GetDocument().Sec_5_1 == false)
            {
                return;
            }

            // The sub-heading and the table body below use two WriteFontStyleBlock settings that
            // differ only in the third argument.
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
            TextLines.Clear();
            TextLines.Add("5.1 Span Moments and Shears (Excluding Live Load)");
            GeneralDataBlock.WriteTextBlock(TextLines);

            //-------- print table
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);

            // The table block is a start marker, a line holding one space, "000", the column count
            // (7 here, matching the seven widths and the seven fields each row writes), then the
            // widths.
            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            GetDocument().myWriter.WriteLine("7");
            GetDocument().myWriter.WriteLine("7 10 11 11 11 11 11");
            // Spaces separate the seven column headers and ^ stays inside a header, so "Load^Case"
            // and "^^Shear^^^Left" are each one column.
            GetDocument().myWriter.WriteLine("Span Load^Case ^Moment^^Left Moment^Midspan Moment^Right ^^Shear^^^Left ^Shear^^Right");
            // The unit row follows the header, with "^" for the first two columns; "US" and "SI"
            // get their own labels, and any other value, null included, falls to the T and T-m
            // labels.
            if (GetDocument().Unit == "US")
            {
                GetDocument().myWriter.WriteLine("^ ^ k-ft k-ft k-ft k k");
            }
            else if (GetDocument().Unit == "SI")
            {
                GetDocument().myWriter.WriteLine("^ ^ kN-m kN-m kN-m kN kN");
            }
            else
            {
                GetDocument().myWriter.WriteLine("^ ^ T-m T-m T-m T T");
            }

            //---------- Excel
            if (GetDocument().xlsBook != null)
            {
                // The Excel title goes in at column 1, centred; alignment then switches to right
                // for the table, with the header row two rows below the title and the unit row one
                // below that.
                GetDocument().xlsCol = 1;
                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_CENTER;
                GetDocument().xlsPutStr(3, 0, "5.1 Span Moments and Shears (Excluding Live Load)");
                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_RIGHT;
                GetDocument().xlsRow = GetDocument().xlsRow + 2;
                GetDocument().xlsCol = 0;
                // xlsCol is reset to 0 before each row, and the cells of the row are then written
                // by successive xlsPutStr calls with no column set between them; the cell texts
                // carry "\n" where the text table uses ^.
                GetDocument().xlsPutStr(0, 1, "Span");
                GetDocument().xlsPutStr(0, 1, "Load\nCase");
                GetDocument().xlsPutStr(0, 1, "Moment\nLeft");
                GetDocument().xlsPutStr(0, 1, "Moment\nMidspan");
                GetDocument().xlsPutStr(0, 1, "Moment\nRight");
                GetDocument().xlsPutStr(0, 1, "Shear\nLeft");
                GetDocument().xlsPutStr(0, 1, "Shear\nRight");
                // The unit row repeats the three-way test on Unit so the sheet carries the same
                // labels as the text table.
                GetDocument().xlsRow = GetDocument().xlsRow + 1;
                GetDocument().xlsCol = 0;
                if (GetDocument().Unit == "US")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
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
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "T-m");
                    GetDocument().xlsPutStr(0, 1, "T-m");
                    GetDocument().xlsPutStr(0, 1, "T-m");
                    GetDocument().xlsPutStr(0, 1, "T");
                    GetDocument().xlsPutStr(0, 1, "T");
                }
            }

            //------- print Dead
            foreach (string ln in DataLinesD)
            {
                // Rows are split on single spaces with empty entries dropped, so runs of spaces
                // count as one separator. Each line needs at least 6 fields: a shorter one throws
                // IndexOutOfRangeException, and fields past the sixth are ignored.
                Data = ln.Split(Delimitor, StringSplitOptions.RemoveEmptyEntries);
                // The load case label is inserted after the first field, giving 7 columns; "3
                // -12.5  4.2  -8.0  6.1  -5.9" becomes "3 SW -12.5 4.2 -8.0 6.1 -5.9".
                GetDocument().myWriter.WriteLine(Data[0].Trim() + " SW " + Data[1].Trim().Replace(" ", "^") + " " +
                                                                          Data[2].Trim().Replace(" ", "^") + " " +
                                                                          Data[3].Trim().Replace(" ", "^") + " " +
                                                                          Data[4].Trim().Replace(" ", "^") + " " +
                                                                          Data[5].Trim().Replace(" ", "^"));
                //---- Excel
                if (GetDocument().xlsBook != null)
                {
                    // Each data row moves the Excel cursor down one row and back to column 0, then
                    // writes field 0, the label and fields 1 to 5, matching the text columns.
                    GetDocument().xlsRow = GetDocument().xlsRow + 1;
                    GetDocument().xlsCol = 0;
                    GetDocument().xlsPutStr(0, 1, Data[0]);
                    GetDocument().xlsPutStr(0, 1, "SW");
                    for (int i = 1; i <= 5; i++)
                    {
                        GetDocument().xlsPutStr(0, 1, Data[i]);
                    }
                }
            }

            //------ print Dead
            foreach (string ln in DataLinesSD)
            {
                Data = ln.Split(Delimitor, StringSplitOptions.RemoveEmptyEntries);
                // Same row layout and 6-field requirement as the SW rows above, labelled SDL.
                GetDocument().myWriter.WriteLine(Data[0].Trim() + " SDL " + Data[1].Trim().Replace(" ", "^") + " " +
                                                                            Data[2].Trim().Replace(" ", "^") + " " +
                                                                            Data[3].Trim().Replace(" ", "^") + " " +
                                                                            Data[4].Trim().Replace(" ", "^") + " " +
                                                                            Data[5].Trim().Replace(" ", "^"));
                //---- Excel
                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsRow = GetDocument().xlsRow + 1;
                    GetDocument().xlsCol = 0;
                    GetDocument().xlsPutStr(0, 1, Data[0]);
                    GetDocument().xlsPutStr(0, 1, "SDL");
                    for (int i = 1; i <= 5; i++)
                    {
                        GetDocument().xlsPutStr(0, 1, Data[i]);
                    }
                }
            }

            //----- print X
            foreach (string ln in DataLinesX)
            {
                Data = ln.Split(Delimitor, StringSplitOptions.RemoveEmptyEntries);
                // Same row layout and 6-field requirement again, labelled XL.
                GetDocument().myWriter.WriteLine(Data[0].Trim() + " XL " + Data[1].Trim().Replace(" ", "^") + " " +
                                                                            Data[2].Trim().Replace(" ", "^") + " " +
                                                                            Data[3].Trim().Replace(" ", "^") + " " +
                                                                            Data[4].Trim().Replace(" ", "^") + " " +
                                                                            Data[5].Trim().Replace(" ", "^"));
                //---- Excel
                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsRow = GetDocument().xlsRow + 1;
                    GetDocument().xlsCol = 0;
                    GetDocument().xlsPutStr(0, 1, Data[0]);
                    GetDocument().xlsPutStr(0, 1, "XL");
                    for (int i = 1; i <= 5; i++)
                    {
                        GetDocument().xlsPutStr(0, 1, Data[i]);
                    }
                }
            }

            // Closes the table opened by ~DATA_TAB; rows appear grouped SW, then SDL, then XL,
            // each group keeping the order of the file.
            GetDocument().myWriter.WriteLine("~END_DATA_TAB");
        }
        //----------------------------
        public void WriteBlock52(List<string> DataLinesD, List<string> DataLinesSD, List<string> DataLinesX)
        {
            //------ print 5.2 Reactions and Column Moments (Excluding Live Load)

            string[] Delimitor = { " " };
            string[] Data;

            // Gated by Sec_5_2 as WriteBlock51 is by Sec_5_1.
            if (GetDocument().Sec_5_2 == false)
            {
                return;
            }

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
            TextLines.Clear();
            TextLines.Add("5.2 Reactions and Column Moments (Excluding Live Load)");
            GeneralDataBlock.WriteTextBlock(TextLines);

            //-------- print table

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            // Five columns, widths 7, 10, 15, 15 and 15; the header splits into Joint, Load^Case,
            // Reaction and the two column-moment headers, each held together by ^.
            GetDocument().myWriter.WriteLine("5");
            GetDocument().myWriter.WriteLine("7 10 15 15 15");
            GetDocument().myWriter.WriteLine("Joint Load^Case Reaction Moment^^^^^^Lower^Column Moment^^^^^^Upper^Column");
            // The unit row leaves the first two columns as "^" and gives a force unit for the
            // reaction and moment units for the two column moments; values other than "US" and
            // "SI" get the T labels.
            if (GetDocument().Unit == "US")
            {
                GetDocument().myWriter.WriteLine("^ ^ k k-ft k-ft");
            }
            else if (GetDocument().Unit == "SI")
            {
                GetDocument().myWriter.WriteLine("^ ^ kN kN-m kN-m");
            }
            else
            {
                GetDocument().myWriter.WriteLine("^ ^ T T-m T-m");
            }


            //---------- Excel
            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsCol = 1;
                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_CENTER;
                GetDocument().xlsPutStr(3, 0, "5.2 Reactions and Column Moments (Excluding Live Load)");
                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_RIGHT;
                // Header row two rows below the title and unit row one below that, as in
                // WriteBlock51.
                GetDocument().xlsRow = GetDocument().xlsRow + 2;
                GetDocument().xlsCol = 0;
                GetDocument().xlsPutStr(0, 1, "Joint");
                GetDocument().xlsPutStr(0, 1, "Load\nCase");
                GetDocument().xlsPutStr(0, 1, "Reaction");
                GetDocument().xlsPutStr(0, 1, "Moment\nLower\nColumn");
                GetDocument().xlsPutStr(0, 1, "Moment\nUpper\nColumn");
                GetDocument().xlsRow = GetDocument().xlsRow + 1;
                GetDocument().xlsCol = 0;
                if (GetDocument().Unit == "US")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "k");
                    GetDocument().xlsPutStr(0, 1, "k-ft");
                    GetDocument().xlsPutStr(0, 1, "k-ft");
                }
                else if (GetDocument().Unit == "SI")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "kN");
                    GetDocument().xlsPutStr(0, 1, "kN-m");
                    GetDocument().xlsPutStr(0, 1, "kN-m");
                }
                else
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "T");
                    GetDocument().xlsPutStr(0, 1, "T-m");
                    GetDocument().xlsPutStr(0, 1, "T-m");
                }
            }

            //------- print Dead
            foreach (string ln in DataLinesD)
            {
                // Each row needs at least 4 fields and only the first four are written; "4  120.5
                // -30.2  15.7" becomes "4 SW 120.5 -30.2 15.7".
                Data = ln.Split(Delimitor, StringSplitOptions.RemoveEmptyEntries);
                GetDocument().myWriter.WriteLine(Data[0].Trim() + " SW " + Data[1].Trim().Replace(" ", "^") + " " +
                                                                          Data[2].Trim().Replace(" ", "^") + " " +
                                                                          Data[3].Trim().Replace(" ", "^"));
                //---- Excel
                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsRow = GetDocument().xlsRow + 1;
                    GetDocument().xlsCol = 0;
                    GetDocument().xlsPutStr(0, 1, Data[0]);
                    GetDocument().xlsPutStr(0, 1, "SW");
                    // The Excel cells are field 0, the label, then fields 1 to 3, matching the
                    // five text columns.
                    for (int i = 1; i <= 3; i++)
                    {
                        GetDocument().xlsPutStr(0, 1, Data[i]);
                    }
                }
            }

            //------ print Dead
            foreach (string ln in DataLinesSD)
            {
                Data = ln.Split(Delimitor, StringSplitOptions.RemoveEmptyEntries);
                // Same 4-field layout as the SW rows, labelled SDL.
                GetDocument().myWriter.WriteLine(Data[0].Trim() + " SDL " + Data[1].Trim().Replace(" ", "^") + " " +
                                                                            Data[2].Trim().Replace(" ", "^") + " " +
                                                                            Data[3].Trim().Replace(" ", "^"));
                //---- Excel
                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsRow = GetDocument().xlsRow + 1;
                    GetDocument().xlsCol = 0;
                    GetDocument().xlsPutStr(0, 1, Data[0]);
                    GetDocument().xlsPutStr(0, 1, "SDL");
                    for (int i = 1; i <= 3; i++)
                    {
                        GetDocument().xlsPutStr(0, 1, Data[i]);
                    }
                }
            }

            //----- print X
            foreach (string ln in DataLinesX)
            {
                Data = ln.Split(Delimitor, StringSplitOptions.RemoveEmptyEntries);
                // Same 4-field layout again, labelled XL.
                GetDocument().myWriter.WriteLine(Data[0].Trim() + " XL " + Data[1].Trim().Replace(" ", "^") + " " +
                                                                            Data[2].Trim().Replace(" ", "^") + " " +
                                                                            Data[3].Trim().Replace(" ", "^"));
                //---- Excel
                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsRow = GetDocument().xlsRow + 1;
                    GetDocument().xlsCol = 0;
                    GetDocument().xlsPutStr(0, 1, Data[0]);
                    GetDocument().xlsPutStr(0, 1, "XL");
                    for (int i = 1; i <= 3; i++)
                    {
                        GetDocument().xlsPutStr(0, 1, Data[i]);
                    }
                }
            }

            // End marker for the five-column table; the row groups follow the SW, SDL, XL order.
            GetDocument().myWriter.WriteLine("~END_DATA_TAB");
        }
        //----------------------------
        public void WriteBlock53(List<string> DataLines)
        {
            //------ print 5.3 Span Moments and Shear (Live Load)

            string[] Delimitor = { " " };
            string[] Data;

            // Gated by Sec_5_3, which only the non-print pass of ProcessBlock sets here.
            if (GetDocument().Sec_5_3 == false)
            {
                return;
            }

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
            TextLines.Clear();
            TextLines.Add("5.3 Span Moments and Shears (Live Load)");
            GeneralDataBlock.WriteTextBlock(TextLines);

            //-------- print table

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);

            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            // Nine columns with no load case column: a width of 7 for the span, then eight widths
            // of 11.
            GetDocument().myWriter.WriteLine("9");
            GetDocument().myWriter.WriteLine("7 11 11 11 11 11 11 11 11");
            // Nine headers separated by spaces: span, six moments (left, midspan and right, each
            // as Max and Min) and two shears.
            GetDocument().myWriter.WriteLine("Span ^Moment^^Left^Max ^Moment^^Left^Min Moment^Midspan^Max Moment^Midspan^Min Moment^Right^Max Moment^Right^Min ^^Shear^^^Left ^Shear^^Right");
            // The unit row has one "^" for the span column, six moment units and two force units.
            if (GetDocument().Unit == "US")
            {
                GetDocument().myWriter.WriteLine("^ k-ft k-ft k-ft k-ft k-ft k-ft k k");
            }
            else if (GetDocument().Unit == "SI")
            {
                GetDocument().myWriter.WriteLine("^ kN-m kN-m kN-m kN-m kN-m kN-m kN kN");
            }
            else
            {
                GetDocument().myWriter.WriteLine("^ T-m T-m T-m T-m T-m T-m T T");
            }

            //---------- Excel
            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsCol = 1;
                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_CENTER;
                GetDocument().xlsPutStr(3, 0, "5.3 Span Moments and Shears (Live Load)");
                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_RIGHT;
                GetDocument().xlsRow = GetDocument().xlsRow + 2;
                GetDocument().xlsCol = 0;
                GetDocument().xlsPutStr(0, 1, "Span");
                GetDocument().xlsPutStr(0, 1, "Moment\nLeft\nMax");
                GetDocument().xlsPutStr(0, 1, "Moment\nLeft\nMin");
                GetDocument().xlsPutStr(0, 1, "Moment\nMidspan\nMax");
                GetDocument().xlsPutStr(0, 1, "Moment\nMidspan\nMin");
                GetDocument().xlsPutStr(0, 1, "Moment\nRight\nMax");
                GetDocument().xlsPutStr(0, 1, "Moment\nRight\nMin");
                GetDocument().xlsPutStr(0, 1, "Shear\nLeft");
                GetDocument().xlsPutStr(0, 1, "Shear\nRight");
                GetDocument().xlsRow = GetDocument().xlsRow + 1;
                GetDocument().xlsCol = 0;
                if (GetDocument().Unit == "US")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "k-ft");
                    GetDocument().xlsPutStr(0, 1, "k-ft");
                    GetDocument().xlsPutStr(0, 1, "k-ft");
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
                    GetDocument().xlsPutStr(0, 1, "T-m");
                    GetDocument().xlsPutStr(0, 1, "T-m");
                    GetDocument().xlsPutStr(0, 1, "T-m");
                    GetDocument().xlsPutStr(0, 1, "T");
                    GetDocument().xlsPutStr(0, 1, "T");
                }
            }

            //------- print Live
            foreach (string ln in DataLines)
            {
                // Each live-load row needs at least 9 fields and is copied field for field without
                // a label; a tenth field or more is dropped.
                Data = ln.Split(Delimitor, StringSplitOptions.RemoveEmptyEntries);
                GetDocument().myWriter.WriteLine(Data[0].Trim() + " " + Data[1].Trim().Replace(" ", "^") + " " +
                                                                          Data[2].Trim().Replace(" ", "^") + " " +
                                                                          Data[3].Trim().Replace(" ", "^") + " " +
                                                                          Data[4].Trim().Replace(" ", "^") + " " +
                                                                          Data[5].Trim().Replace(" ", "^") + " " +
                                                                          Data[6].Trim().Replace(" ", "^") + " " +
                                                                          Data[7].Trim().Replace(" ", "^") + " " +
                                                                          Data[8].Trim().Replace(" ", "^"));
                //---- Excel
                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsRow = GetDocument().xlsRow + 1;
                    GetDocument().xlsCol = 0;
                    // Excel writes fields 0 to 8 in order after moving to a new row at column 0.
                    for (int i = 0; i <= 8; i++)
                    {
                        GetDocument().xlsPutStr(0, 1, Data[i]);
                    }
                }
            }

            // Closes the nine-column live-load table.
            GetDocument().myWriter.WriteLine("~END_DATA_TAB");
        }
        //----------------------------
        public void WriteBlock54(List<string> DataLines)
        {
            //------ print 5.4 Reactions and Column Moments (Live Load)

            string[] Delimitor = { " " };
            string[] Data;

            // Gated by Sec_5_4, set by ProcessBlock's non-print pass when the "6.2 -" read
            // returned rows.
            if (GetDocument().Sec_5_4 == false)
            {
                return;
            }

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
            TextLines.Clear();
            TextLines.Add("5.4 Reactions and Column Moments (Live Load)");
            GeneralDataBlock.WriteTextBlock(TextLines);

            //--------- print table
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);

            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            // Seven columns: joint, then six values of width 11.
            GetDocument().myWriter.WriteLine("7");
            GetDocument().myWriter.WriteLine("7 11 11 11 11 11 11");
            // Seven headers separated by spaces: Joint, Reaction Max and Min, and Max and Min for
            // the lower and upper column moments.
            GetDocument().myWriter.WriteLine("Joint Reaction^Max Reaction^Min Moment^Lower^Column^Max Moment^Lower^Column^Min Moment^Upper^Column^Max Moment^Upper^Column^Min");
            if (GetDocument().Unit == "US")
            {
                // The unit row has one "^" for the joint column, two force units and four moment
                // units.
                GetDocument().myWriter.WriteLine("^ k k k-ft k-ft k-ft k-ft");
            }
            else if (GetDocument().Unit == "SI")
            {
                GetDocument().myWriter.WriteLine("^ kN kN kN-m kN-m kN-m kN-m");
            }
            else
            {
                GetDocument().myWriter.WriteLine("^ T T T-m T-m T-m T-m");
            }

            //---------- Excel
            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsCol = 1;
                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_CENTER;
                GetDocument().xlsPutStr(3, 0, "5.4 Reactions and Column Moments (Live Load)");
                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_RIGHT;
                GetDocument().xlsRow = GetDocument().xlsRow + 2;
                GetDocument().xlsCol = 0;
                GetDocument().xlsPutStr(0, 1, "Joint");
                GetDocument().xlsPutStr(0, 1, "Reaction\nMax");
                GetDocument().xlsPutStr(0, 1, "Reaction\nMin");
                GetDocument().xlsPutStr(0, 1, "Moment\nLower\nColumn\nMax");
                GetDocument().xlsPutStr(0, 1, "Moment\nLower\nColumn\nMin");
                GetDocument().xlsPutStr(0, 1, "Moment\nUpper\nColumn\nMax");
                GetDocument().xlsPutStr(0, 1, "Moment\nUpper\nColumn\nMin");
                GetDocument().xlsRow = GetDocument().xlsRow + 1;
                GetDocument().xlsCol = 0;
                if (GetDocument().Unit == "US")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "k");
                    GetDocument().xlsPutStr(0, 1, "k");
                    GetDocument().xlsPutStr(0, 1, "k-ft");
                    GetDocument().xlsPutStr(0, 1, "k-ft");
                    GetDocument().xlsPutStr(0, 1, "k-ft");
                    GetDocument().xlsPutStr(0, 1, "k-ft");
                }
                else if (GetDocument().Unit == "SI")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "kN");
                    GetDocument().xlsPutStr(0, 1, "kN");
                    GetDocument().xlsPutStr(0, 1, "kN-m");
                    GetDocument().xlsPutStr(0, 1, "kN-m");
                    GetDocument().xlsPutStr(0, 1, "kN-m");
                    GetDocument().xlsPutStr(0, 1, "kN-m");
                }
                else
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "T");
                    GetDocument().xlsPutStr(0, 1, "T");
                    GetDocument().xlsPutStr(0, 1, "T-m");
                    GetDocument().xlsPutStr(0, 1, "T-m");
                    GetDocument().xlsPutStr(0, 1, "T-m");
                    GetDocument().xlsPutStr(0, 1, "T-m");
                }
            }

            //------- print Live
            foreach (string ln in DataLines)
            {
                // Each row needs at least 7 fields and is written field for field without a label;
                // extra fields are dropped.
                Data = ln.Split(Delimitor, StringSplitOptions.RemoveEmptyEntries);
                GetDocument().myWriter.WriteLine(Data[0].Trim() + " " + Data[1].Trim().Replace(" ", "^") + " " +
                                                                          Data[2].Trim().Replace(" ", "^") + " " +
                                                                          Data[3].Trim().Replace(" ", "^") + " " +
                                                                          Data[4].Trim().Replace(" ", "^") + " " +
                                                                          Data[5].Trim().Replace(" ", "^") + " " +
                                                                          Data[6].Trim().Replace(" ", "^"));
                //---- Excel
                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsRow = GetDocument().xlsRow + 1;
                    GetDocument().xlsCol = 0;
                    // Excel writes fields 0 to 6 in order on a new row starting at column 0.
                    for (int i = 0; i <= 6; i++)
                    {
                        GetDocument().xlsPutStr(0, 1, Data[i]);
                    }
                }
            }

            // Closes the seven-column table; no blank line or further Excel row is added after it.
            GetDocument().myWriter.WriteLine("~END_DATA_TAB");
        }
        //----------------------------        
    }
}
