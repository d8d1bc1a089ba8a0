/*
 * Writes report section 26, the factored lateral moments, for up to four load combinations read
 * from lat_1.dat to lat_4.dat in the folder named by the first program argument. ProcessBlock runs
 * once per pass, and the shared CDoc's PrintStatus picks the pass. When it is false the pass only
 * sets Sec_26 if any of those files exists. When it is true the pass writes the heading, and then
 * for each combination its name, the table that is not redistributed and, when Redistributed is 1,
 * the redistributed table. ReadBlockData cuts labelled blocks out of the files, and the Write
 * methods emit ~DATA_TAB tables plus Excel rows through cursor state kept on the CDoc.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace ReportGenerator
{
    class BlockDetailedFactoredLateralMoment
    {
        /// <summary>
        /// Shared report document. It holds the output writer, the Excel cursor (xlsRow, xlsCol,
        /// xlsAlignH), the section flags and the input settings read by every method here.
        /// </summary>
        public CDoc myDoc;
        /// <summary>
        /// Reopened by every ReadBlockData call and closed before that call returns, so no reader
        /// stays open between calls.
        /// </summary>
        private StreamReader myReader;
        /// <summary>
        /// Replaced by each ReadBlockData result in ProcessBlock; the initial empty list is never
        /// read.
        /// </summary>
        private List<string> DataLines = new List<string>();        
        /// <summary>
        /// Scratch buffer passed to GeneralDataBlock.WriteTextBlock. The Write methods and the
        /// closing note clear it before adding their line, so each call prints one line.
        /// </summary>
        private List<string> TextLines = new List<string>();

        public BlockDetailedFactoredLateralMoment(CDoc doc)
        {
            myDoc = doc;
        }

         private CDoc GetDocument()
        {
            return (myDoc);
        }

        /// <summary>
        /// Call it with PrintStatus false first, so that Sec_26 is known, and then with PrintStatus
        /// true to write output. The data files are read in both passes, but only the print pass
        /// writes anything.
        /// </summary>
        public void ProcessBlock()
        {
            string DataFile = "";

            if (GetDocument().PrintStatus == true)
            {
                // Sec_26 is set only by the non-print pass. If no lat_N.dat file existed then, the
                // print pass leaves here, and the heading, the tables and the closing note are all
                // skipped.
                if (GetDocument().Sec_26 == false) { return; }
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 10, 1, 0, 1, 0);
                GeneralDataBlock.WriteBlankLine(1);
                TextLines.Add("26 - FACTORED LATERAL MOMENTS");
                GeneralDataBlock.WriteTextBlock(TextLines);
                GeneralDataBlock.WriteBlankLine(1);

                // Only when a workbook is open: a new sheet "(26)" is added and the cursor is
                // reset to row 1, column 1 before the title is written.
                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsSheet = GetDocument().xlsBook.addSheet("(26)");
                    GetDocument().xlsRow = 1;
                    GetDocument().xlsCol = 1;
                    GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
                    GetDocument().xlsPutStr(0, 0, "26 - FACTORED LATERAL MOMENTS");
                }
            }
            // The four combinations are fixed. For example, iCombo = 2 reads "<first
            // argument>\lat_2.dat", and a combination whose file is missing is skipped without any
            // message.
            for (int iCombo = 1; iCombo <= 4; iCombo++)
            {
                DataFile = GetDocument().ArgumentList[0].Trim() + "\\lat_" + iCombo.ToString().Trim() + ".dat";
                if (File.Exists(DataFile))
                {
                    if (GetDocument().PrintStatus == false)
                    {
                        GetDocument().Sec_26 = true;
                    }
                    // With zero comment lines dropped, the first non-blank line after the "Load
                    // Combination N" header is the first element of the result. It is printed as
                    // the combination name. If a file lacks that header the list is empty, and
                    // nothing is written for that combination.
                    DataLines = ReadBlockData("Load Combination " + iCombo.ToString().Trim(), 0, "SPAN", DataFile);
                    if (DataLines != null)
                    {
                        if (DataLines.Count > 0)
                        {
                            if (GetDocument().PrintStatus == true)
                            {
                                WriteLoadCombination(DataLines[0]);
                            }
                            // Drops the three lines after the "15.2.N -" header. The block then
                            // ends at the next 15.2.x header or at a line starting with "Note",
                            // whichever comes first.
                            DataLines = ReadBlockData("15.2." + iCombo.ToString().Trim() + " -", 3, "Note", DataFile);
                            if (GetDocument().PrintStatus == true)
                            {
                                WriteBlock1(DataLines);
                            }
                            // DataFile is overwritten here. The next pass of the loop rebuilds it
                            // from iCombo, so later combinations still read their own lat_N.dat.
                            if (GetDocument().Redistributed == 1)
                            {
                                DataFile = GetDocument().ArgumentList[0].Trim() + "\\fm_lat_rds_det.dat";
                                if (File.Exists(DataFile))
                                {
                                    // The 15.3.N block is ended only by a line starting with
                                    // "Load" or by the end of the file, because ReadBlockData
                                    // stops early only at 15.2.x headers. Three lines after the
                                    // header are dropped.
                                    DataLines = ReadBlockData("15.3." + iCombo.ToString().Trim() + " -", 3, "Load", DataFile);
                                    if (GetDocument().PrintStatus == true)
                                    {
                                        WriteBlock2(DataLines);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // The closing note is written once after all combinations. FOS 2 gives the centerline
            // wording, and any other value gives the face-of-support wording.
            if (GetDocument().PrintStatus == true)
            {
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
                TextLines.Clear();
                if (GetDocument().FOS == 2) { TextLines.Add("Note: Moments are reported at centerline"); }
                else { TextLines.Add("Note: Moments are reported at face of support"); }
                GeneralDataBlock.WriteTextBlock(TextLines);
            }
        }

        /// <summary>
        /// Reads FileName from the start on every call and ignores blank lines. The first line
        /// containing name, compared without regard to case, opens the block and is not kept. Later
        /// lines are kept until a 15.2.1 to 15.2.4 header or the end of the file. Then
        /// nCommentLines leading lines are removed, and everything from the first line starting
        /// with EndOfBlockString is cut. It never returns null, and the result is empty when name
        /// is absent.
        /// </summary>
        public List<string> ReadBlockData(string name, int nCommentLines, string EndOfBlockString, string FileName)
        {
            List<string> ReturnList = new List<string>();
            string myLine;
            bool blockfound;
            blockfound = false;
            myReader = new StreamReader(FileName);
            while (myReader.EndOfStream == false)
            {
                myLine = myReader.ReadLine();
                if (myLine.Trim() != "")
                {
                    // This stop test runs before the name test. So the header being searched for,
                    // for example "15.2.3 - ...", cannot end the block, because blockfound is
                    // still false when that line is read.
                    if (myLine.Trim().StartsWith("15.2.1 -") || myLine.Trim().StartsWith("15.2.2 -") || myLine.Trim().StartsWith("15.2.3 -") || myLine.Trim().StartsWith("15.2.4 -"))
                    {
                        if (blockfound == true)
                        {
                            break;
                        }
                    }
                    // Example: name "15.2.2 -" matches the line "15.2.2 - ...". Lines are then
                    // kept until "15.2.3 -" appears.
                    if (myLine.ToUpper().Contains(name.ToUpper()) == true && blockfound == false)
                    {
                        blockfound = true;
                    }
                    else if (blockfound == true)
                    {
                        ReturnList.Add(myLine);
                    }
                }
            }
            myReader.Close();
            // If fewer lines than nCommentLines were collected, none are removed and the short
            // list is returned whole.
            if (ReturnList.Count >= nCommentLines)
            {
                ReturnList.RemoveRange(0, nCommentLines);
            }
            //Remove lines after "EndOfBlockString"
            string data;
            // The terminator is compared after trimming, as a case-sensitive prefix. That line and
            // every line after it are removed; if no line matches, the list is kept whole.
            for (int i = 0; i < ReturnList.Count; i++)
            {
                data = ReturnList[i];
                if (data.Trim().StartsWith(EndOfBlockString))
                {
                    ReturnList.RemoveRange(i, ReturnList.Count - i);
                    break;
                }
            }
            return (ReturnList);
        }
        /// <summary>
        /// Prints "Load Combination: " plus the trimmed line. On the sheet it resets xlsCol to 1
        /// and calls xlsPutStr(3, 0, ...), the same call form the table subheadings use.
        /// </summary>
        public void WriteLoadCombination(string LoadCombo)
        {
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
            TextLines.Clear();
            TextLines.Add("Load Combination: " + LoadCombo.Trim());
            GeneralDataBlock.WriteTextBlock(TextLines);
            GeneralDataBlock.WriteBlankLine(1);

            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsCol = 1;
                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
                GetDocument().xlsPutStr(3, 0, TextLines[0]);
            }
        }
        /// <summary>
        /// Needs Sec_26 set and at least one data line, or it writes nothing. It writes a bold
        /// subheading, then a seven-column ~DATA_TAB table mirrored on the Excel sheet.
        /// </summary>
        public void WriteBlock1(List<string> DataLines)
        {
            string[] SepChar = { " " };
            string[] strSplitArr;
            if (GetDocument().Sec_26 == false) { return; }

            if (DataLines.Count == 0) { return; }
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
            TextLines.Clear();
            TextLines.Add("Factored Lateral Moments (Not Redistributed)");
            GeneralDataBlock.WriteTextBlock(TextLines);
            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsCol = 1;
                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
                GetDocument().xlsPutStr(3, 0, TextLines[0]);
            }

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
            // Table layout: a blank line, "000", the column count, one width per column, a heading
            // row, a unit row, the data rows and then ~END_DATA_TAB. The count 7 must agree with
            // the seven widths and with the seven cells in every row.
            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            GetDocument().myWriter.WriteLine("7");
            GetDocument().myWriter.WriteLine("7 11 11 11 11 11 11");
            // Cells are separated by single spaces, so a space inside a heading cell is written as
            // ^. The heading row holds exactly seven space-separated cells.
            GetDocument().myWriter.WriteLine("Span Left^^^^^^^^Max Left^^^^^^^^^Min ^^^Middle^^^^Max ^^^Middle^^^^Min Right^^^^^^Max Right^^^^^^^Min");
            // Any Unit other than "US" or "SI" falls through to T-m. The leading ^ fills the Span
            // cell, which has no unit.
            if (GetDocument().Unit == "US")
            {
                GetDocument().myWriter.WriteLine("^ k-ft k-ft k-ft k-ft k-ft k-ft");
            }
            else if (GetDocument().Unit == "SI")
            {
                GetDocument().myWriter.WriteLine("^ kN-m kN-m kN-m kN-m kN-m kN-m");
            }
            else
            {
                GetDocument().myWriter.WriteLine("^ T-m T-m T-m T-m T-m T-m");
            }

            // Each Excel row starts with xlsRow++ and xlsCol = 0, and cells are then written in
            // table column order. The \n splits a heading cell over two lines.
            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_CENTER;
                GetDocument().xlsRow++;
                GetDocument().xlsCol = 0;
                GetDocument().xlsPutStr(0, 1, "Span");
                GetDocument().xlsPutStr(0, 1, "Left\nMax");
                GetDocument().xlsPutStr(0, 1, "Left\nMin");
                GetDocument().xlsPutStr(0, 1, "Middle\nMax");
                GetDocument().xlsPutStr(0, 1, "Middle\nMin");
                GetDocument().xlsPutStr(0, 1, "Right\nMax");
                GetDocument().xlsPutStr(0, 1, "Right\nMin");

                GetDocument().xlsRow++;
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
                }
            }
            // Each line is split on spaces with empty entries removed. It needs at least seven
            // fields, or indexing throws IndexOutOfRangeException; fields past the seventh are
            // ignored. For example, "1 -12.5 -30.1 8.2 2.0 -10.4 -25.7" gives the seven cells Span
            // through Right Min.
            foreach (string data in DataLines)
            {
                strSplitArr = data.Split(SepChar, StringSplitOptions.RemoveEmptyEntries);
                GetDocument().myWriter.WriteLine(strSplitArr[0].Trim() + " "
                    + strSplitArr[1].Trim().Replace(" ", "^") + " " +
                    strSplitArr[2].Trim().Replace(" ", "^") + " " +
                    strSplitArr[3].Trim().Replace(" ", "^") + " " +
                    strSplitArr[4].Trim().Replace(" ", "^") + " " +
                    strSplitArr[5].Trim().Replace(" ", "^") + " " +
                    strSplitArr[6].Trim().Replace(" ", "^"));
                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsRow++;
                    GetDocument().xlsCol = 0;
                    for (int col = 0; col <= 6; col++)
                    {
                        GetDocument().xlsPutStr(0, 1, strSplitArr[col]);
                    }
                }
            }
            // Closes the table opened by ~DATA_TAB; it is written even when every row came from
            // the data.
            GetDocument().myWriter.WriteLine("~END_DATA_TAB");
        }
        /// <summary>
        /// Same flow as WriteBlock1 with nine columns. The last two columns, the left and right
        /// redistribution coefficients, have no unit, so each gets ^ in the unit row and a blank
        /// cell on the sheet.
        /// </summary>
        public void WriteBlock2(List<string> DataLines)
        {
            string[] SepChar = { " " };
            string[] strSplitArr;
            if (GetDocument().Sec_26 == false) { return; }

            if (DataLines.Count == 0) { return; }
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
            TextLines.Clear();
            TextLines.Add("Factored Lateral Moments (Redistributed)");
            GeneralDataBlock.WriteTextBlock(TextLines);
            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsCol = 1;
                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
                GetDocument().xlsPutStr(3, 0, TextLines[0]);
            }

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            // The nine columns match the nine widths on the next line and the nine cells in every
            // heading and data row.
            GetDocument().myWriter.WriteLine("9");
            GetDocument().myWriter.WriteLine("7 11 11 11 11 11 11 10 10");
            GetDocument().myWriter.WriteLine("Span Left^^^^^^^^Max Left^^^^^^^^^Min ^^^Middle^^^^Max ^^^Middle^^^^Min Right^^^^^^Max Right^^^^^^^Min Redist.^Coef.^Left Redist.^Coef^Right");
            if (GetDocument().Unit == "US")
            {
                GetDocument().myWriter.WriteLine("^ k-ft k-ft k-ft k-ft k-ft k-ft ^ ^");
            }
            else if (GetDocument().Unit == "SI")
            {
                GetDocument().myWriter.WriteLine("^ kN-m kN-m kN-m kN-m kN-m kN-m ^ ^");
            }
            else
            {
                GetDocument().myWriter.WriteLine("^ T-m T-m T-m T-m T-m T-m ^ ^");
            }

            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_CENTER;
                GetDocument().xlsRow++;
                GetDocument().xlsCol = 0;
                GetDocument().xlsPutStr(0, 1, "Span");
                GetDocument().xlsPutStr(0, 1, "Left\nMax");
                GetDocument().xlsPutStr(0, 1, "Left\nMin");
                GetDocument().xlsPutStr(0, 1, "Middle\nMax");
                GetDocument().xlsPutStr(0, 1, "Middle\nMin");
                GetDocument().xlsPutStr(0, 1, "Right\nMax");
                GetDocument().xlsPutStr(0, 1, "Right\nMin");
                GetDocument().xlsPutStr(0, 1, "Redist.\nCoef.\nLeft");
                GetDocument().xlsPutStr(0, 1, "Redist.\nCoef.\nRight");
                GetDocument().xlsRow++;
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
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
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
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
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
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                }
            }
            // Each data line needs at least nine space-separated fields, or indexing throws
            // IndexOutOfRangeException; any fields past the ninth are ignored.
            foreach (string data in DataLines)
            {
                strSplitArr = data.Split(SepChar, StringSplitOptions.RemoveEmptyEntries);
                GetDocument().myWriter.WriteLine(strSplitArr[0].Trim() + " "
                    + strSplitArr[1].Trim().Replace(" ", "^") + " " +
                    strSplitArr[2].Trim().Replace(" ", "^") + " " +
                    strSplitArr[3].Trim().Replace(" ", "^") + " " +
                    strSplitArr[4].Trim().Replace(" ", "^") + " " +
                    strSplitArr[5].Trim().Replace(" ", "^") + " " +
                    strSplitArr[6].Trim().Replace(" ", "^") + " " +
                    strSplitArr[7].Trim().Replace(" ", "^") + " " +
                    strSplitArr[8].Trim().Replace(" ", "^"));
                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsRow++;
                    GetDocument().xlsCol = 0;
                    for (int col = 0; col <= 8; col++)
                    {
                        GetDocument().xlsPutStr(0, 1, strSplitArr[col]);
                    }
                }
            }
            GetDocument().myWriter.WriteLine("~END_DATA_TAB");
        }
    }
}
