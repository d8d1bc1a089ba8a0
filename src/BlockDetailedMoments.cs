/*
 * Writes report section 23, detailed moments, from moments.dat in the folder named by the first
 * program argument. ProcessBlock works in two passes chosen by the shared CDoc's PrintStatus. The
 * non-print pass sets Sec_23 whenever the file exists. The print pass, if Sec_23 is set, writes
 * the heading and then one table per member in order: the left cantilever when LeftCL is 1, spans
 * 1 to nSpan, and the right cantilever when RightCL is 1. ReadBlockData cuts each member's lines
 * out of the file, and WriteBlock11 writes them as a ~DATA_TAB table and as sheet "(23)" rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace ReportGenerator
{
    class BlockDetailedMoments
    {
        /// <summary>
        /// Shared report document; it supplies the writer, the Excel cursor, Sec_23, and the
        /// LeftCL, RightCL, nSpan, PTMode and Unit settings.
        /// </summary>
        public CDoc myDoc;
        /// <summary>
        /// Opened anew and closed inside each ReadBlockData call.
        /// </summary>
        private StreamReader myReader;
        private List<string> DataLines = new List<string>();
        /// <summary>
        /// Cleared before each use, so every WriteTextBlock call prints exactly one line.
        /// </summary>
        private List<string> TextLines = new List<string>();

        public BlockDetailedMoments(CDoc doc)
        {
            myDoc = doc;
        }

        private CDoc GetDocument()
        {
            return (myDoc);
        }

        /// <summary>
        /// The non-print pass only records whether the file exists. The print pass then reads the
        /// file once per member, since ReadBlockData scans it from the top on every call.
        /// </summary>
        public void ProcessBlock()
        {
            string DataFile = "";

            DataFile = GetDocument().ArgumentList[0].Trim() + "\\moments.dat";
            // Without moments.dat both passes return here, so the section is left out and Sec_23
            // is not changed.
            if (File.Exists(DataFile) == false) { return; }
            if (GetDocument().PrintStatus == false)
            {
                GetDocument().Sec_23 = true;
            }
            if (GetDocument().PrintStatus == true)
            {
                // Sec_23 comes from the earlier non-print pass; if it was never set, nothing in
                // section 23 is written.
                if (GetDocument().Sec_23 == false) { return; }
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 10, 1, 0, 1, 0);
                GeneralDataBlock.WriteBlankLine(1);
                TextLines.Clear();
                TextLines.Add(" 23 - DETAILED MOMENTS");
                GeneralDataBlock.WriteTextBlock(TextLines);
                GeneralDataBlock.WriteBlankLine(1);
                // Only when a workbook is open: a new sheet "(23)" gets the title, with the cursor
                // reset to row 1, column 1.
                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsSheet = GetDocument().xlsBook.addSheet("(23)");
                    GetDocument().xlsRow = 1;
                    GetDocument().xlsCol = 1;
                    GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
                    GetDocument().xlsPutStr(0, 0, "23 - DETAILED MOMENTS");
                }
                if (GetDocument().LeftCL == 1)
                {
                    // Each member block drops its first two non-blank lines after the header and
                    // is cut at the first line containing "NOTE". The left cantilever table is
                    // labelled "CL".
                    DataLines = ReadBlockData("LEFT CANTILEVER", 2, "NOTE", DataFile);
                    if (DataLines != null)
                    {
                        if (DataLines.Count > 0)
                        {
                            if (GetDocument().PrintStatus == true)
                            {
                                WriteBlock11(DataLines, "CL");
                            }
                        }
                    }
                }
                // If nSpan is 0 no span tables are written. For example, iSpan = 3 searches for
                // "SPAN =3", which matches a header written "SPAN = 3" once spaces are removed,
                // and the table is labelled "SPAN 3".
                for (int iSpan = 1; iSpan <= GetDocument().nSpan; iSpan++)
                {
                    DataLines = ReadBlockData("SPAN =" + iSpan.ToString().Trim(), 2, "NOTE", DataFile);
                    if (DataLines != null)
                    {
                        if (DataLines.Count > 0)
                        {
                            if (GetDocument().PrintStatus == true)
                            {
                                WriteBlock11(DataLines, "SPAN " + iSpan.ToString().Trim());
                            }
                        }
                    }
                }
                // The right cantilever block runs from its header to the next SPAN line or the end
                // of the file, and it is labelled "CR".
                if (GetDocument().RightCL == 1)
                {
                    DataLines = ReadBlockData("RIGHT CANTILEVER", 2, "NOTE", DataFile);
                    if (DataLines != null)
                    {
                        if (DataLines.Count > 0)
                        {
                            if (GetDocument().PrintStatus == true)
                            {
                                WriteBlock11(DataLines, "CR");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blank lines are skipped. The header line opens the block and is not kept, and kept lines
        /// run until the next SPAN or RIGHT CANTILEVER header. Then nCommentLines leading lines are
        /// removed, and the list is cut at the first line containing EndOfBlockString. The result
        /// is never null and is empty when the header is absent.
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
                    // Spaces are removed before this test, so "SPAN = 4" and "RIGHT CANTILEVER"
                    // both match. The test runs before the header match, so the header being
                    // searched for does not end its own block. A left cantilever block therefore
                    // stops at the first span header.
                    if (myLine.Trim().Replace(" ", "").StartsWith("SPAN") || myLine.Trim().Replace(" ", "").StartsWith("RIGHTCANTILEVER"))
                    {
                        if (blockfound == true)
                        {
                            break;
                        }
                    }
                    // Both sides have all spaces removed, and only name is upper-cased, so the
                    // header in the file must already be in upper case. The match is on a prefix
                    // of the line.
                    if (myLine.Trim().Replace(" ", "").StartsWith(name.Replace(" ", "").ToUpper()) == true && blockfound == false)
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
            // Unlike a plain removal, a block with fewer lines than nCommentLines is emptied
            // completely, so a block holding only heading lines produces no table.
            if (ReturnList.Count >= nCommentLines)
            {
                ReturnList.RemoveRange(0, nCommentLines);
            }
            else
            {
                ReturnList.Clear();
            }
            //Remove lines after "EndOfBlockString"
            string data;
            // The end marker can appear anywhere in a trimmed line and is case-sensitive. That
            // line and all lines after it are removed.
            for (int i = 0; i < ReturnList.Count; i++)
            {
                data = ReturnList[i];
                if (data.Trim().Contains(EndOfBlockString))
                {
                    ReturnList.RemoveRange(i, ReturnList.Count - i);
                    break;
                }
            }
            return (ReturnList);
        }

        /// <summary>
        /// Writes SpanName as a bold subheading, then one ~DATA_TAB table. PTMode 1 gives nine
        /// columns, with PT and Secondary moments added; any other value gives seven.
        /// </summary>
        public void WriteBlock11(List<string> DataLines, string SpanName)
        {
            string[] SepChar = { " " };
            string[] strSplitArr;
            if (DataLines.Count == 0) { return; }
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
            TextLines.Clear();
            TextLines.Add(SpanName);
            GeneralDataBlock.WriteTextBlock(TextLines);
            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsCol = 1;
                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
                GetDocument().xlsPutStr(3, 0, TextLines[0]);
            }
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);

            if (GetDocument().PTMode == 1)
            {
                GetDocument().myWriter.WriteLine("~DATA_TAB");
                GetDocument().myWriter.WriteLine(" ");
                GetDocument().myWriter.WriteLine("000");
                GetDocument().myWriter.WriteLine("9");
                GetDocument().myWriter.WriteLine("7 7 11 11 11 11 11 11 11");
                // X/L has no unit, so the unit row starts with ^. X is in ft for US and in m
                // otherwise, and the moment columns follow Unit.
                GetDocument().myWriter.WriteLine("X/L X SW SDL XL LL^Min LL^Max PT Secondary");
                if (GetDocument().Unit == "US")
                {
                    GetDocument().myWriter.WriteLine("^ ft k-ft k-ft k-ft k-ft k-ft k-ft k-ft");
                }
                else if (GetDocument().Unit == "SI")
                {
                    GetDocument().myWriter.WriteLine("^ m kN-m kN-m kN-m kN-m kN-m kN-m kN-m");
                }
                else
                {
                    GetDocument().myWriter.WriteLine("^ m T-m T-m T-m T-m T-m T-m T-m");
                }

                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_CENTER;
                    GetDocument().xlsRow++;
                    GetDocument().xlsCol = 0;
                    GetDocument().xlsPutStr(0, 1, "X/L");
                    GetDocument().xlsPutStr(0, 1, "X");
                    GetDocument().xlsPutStr(0, 1, "SW");
                    GetDocument().xlsPutStr(0, 1, "SDL");
                    GetDocument().xlsPutStr(0, 1, "XL");
                    GetDocument().xlsPutStr(0, 1, "LL\nMin");
                    GetDocument().xlsPutStr(0, 1, "LL\nMax");
                    GetDocument().xlsPutStr(0, 1, "PT");
                    GetDocument().xlsPutStr(0, 1, "Secondary");
                    GetDocument().xlsRow++;
                    GetDocument().xlsCol = 0;
                    if (GetDocument().Unit == "US")
                    {
                        GetDocument().xlsPutStr(0, 1, " ");
                        GetDocument().xlsPutStr(0, 1, "ft");
                        GetDocument().xlsPutStr(0, 1, "k-ft");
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
                        GetDocument().xlsPutStr(0, 1, "m");
                        GetDocument().xlsPutStr(0, 1, "kN-m");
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
                        GetDocument().xlsPutStr(0, 1, "m");
                        GetDocument().xlsPutStr(0, 1, "T-m");
                        GetDocument().xlsPutStr(0, 1, "T-m");
                        GetDocument().xlsPutStr(0, 1, "T-m");
                        GetDocument().xlsPutStr(0, 1, "T-m");
                        GetDocument().xlsPutStr(0, 1, "T-m");
                        GetDocument().xlsPutStr(0, 1, "T-m");
                        GetDocument().xlsPutStr(0, 1, "T-m");
                    }
                }
                // In the PT layout every data line needs at least nine space-separated fields; any
                // beyond the ninth are dropped.
                foreach (string data in DataLines)
                {
                    strSplitArr = data.Split(SepChar, StringSplitOptions.RemoveEmptyEntries);
                    GetDocument().myWriter.WriteLine(strSplitArr[0].Trim().Replace(" ", "^") + " "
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
            }
            else
            {
                GetDocument().myWriter.WriteLine("~DATA_TAB");
                GetDocument().myWriter.WriteLine(" ");
                GetDocument().myWriter.WriteLine("000");
                GetDocument().myWriter.WriteLine("7");
                GetDocument().myWriter.WriteLine("7 7 11 11 11 11 11");
                GetDocument().myWriter.WriteLine("X/L X SW SDL XL LL^Min LL^Max");
                if (GetDocument().Unit == "US")
                {
                    GetDocument().myWriter.WriteLine("^ ft k-ft k-ft k-ft k-ft k-ft");
                }
                else if (GetDocument().Unit == "SI")
                {
                    GetDocument().myWriter.WriteLine("^ m kN-m kN-m kN-m kN-m kN-m");
                }
                else
                {
                    GetDocument().myWriter.WriteLine("^ m T-m T-m T-m T-m T-m");
                }

                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_CENTER;
                    // This branch moves xlsRow forward by two before its heading row, where the PT
                    // branch moves it by one, so here the Excel heading sits one row lower.
                    GetDocument().xlsRow = GetDocument().xlsRow + 2;
                    GetDocument().xlsCol = 0;
                    GetDocument().xlsPutStr(0, 1, "X/L");
                    GetDocument().xlsPutStr(0, 1, "X");
                    GetDocument().xlsPutStr(0, 1, "SW");
                    GetDocument().xlsPutStr(0, 1, "SDL");
                    GetDocument().xlsPutStr(0, 1, "XL");
                    GetDocument().xlsPutStr(0, 1, "LL\nMin");
                    GetDocument().xlsPutStr(0, 1, "LL\nMax");
                    GetDocument().xlsRow++;
                    GetDocument().xlsCol = 0;
                    if (GetDocument().Unit == "US")
                    {
                        GetDocument().xlsPutStr(0, 1, " ");
                        GetDocument().xlsPutStr(0, 1, "ft");
                        GetDocument().xlsPutStr(0, 1, "k-ft");
                        GetDocument().xlsPutStr(0, 1, "k-ft");
                        GetDocument().xlsPutStr(0, 1, "k-ft");
                        GetDocument().xlsPutStr(0, 1, "k-ft");
                        GetDocument().xlsPutStr(0, 1, "k-ft");
                    }
                    else if (GetDocument().Unit == "SI")
                    {
                        GetDocument().xlsPutStr(0, 1, " ");
                        GetDocument().xlsPutStr(0, 1, "m");
                        GetDocument().xlsPutStr(0, 1, "kN-m");
                        GetDocument().xlsPutStr(0, 1, "kN-m");
                        GetDocument().xlsPutStr(0, 1, "kN-m");
                        GetDocument().xlsPutStr(0, 1, "kN-m");
                        GetDocument().xlsPutStr(0, 1, "kN-m");
                    }
                    else
                    {
                        GetDocument().xlsPutStr(0, 1, " ");
                        GetDocument().xlsPutStr(0, 1, "m");
                        GetDocument().xlsPutStr(0, 1, "T-m");
                        GetDocument().xlsPutStr(0, 1, "T-m");
                        GetDocument().xlsPutStr(0, 1, "T-m");
                        GetDocument().xlsPutStr(0, 1, "T-m");
                        GetDocument().xlsPutStr(0, 1, "T-m");
                    }
                }
                // In the seven-column layout every data line needs at least seven space-separated
                // fields; any beyond the seventh are dropped.
                foreach (string data in DataLines)
                {
                    strSplitArr = data.Split(SepChar, StringSplitOptions.RemoveEmptyEntries);
                    GetDocument().myWriter.WriteLine(strSplitArr[0].Trim().Replace(" ", "^") + " "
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
            }
            // Closes the table for either layout, since both branches open one with ~DATA_TAB.
            GetDocument().myWriter.WriteLine("~END_DATA_TAB");
        }
    }
}
