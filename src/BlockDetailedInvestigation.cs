/*
 * Builds report section 33 for investigation mode in two passes, both driven by the shared CDoc.
 * When PrintStatus is false, ProcessBlock only marks which subsections apply and returns. When it
 * is true, it writes the section heading and then handles each subsection whose flag is set and
 * whose .usr file exists in the folder given by ArgumentList[0]. For each one it reads a block per
 * left cantilever, span and right cantilever with ReadBlockData and passes it to the matching
 * WriteBlock33x method, which writes a tagged table through the document's myWriter. Every writer
 * shares the TextLines buffer and clears it before filling it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using libxl;

namespace ReportGenerator
{
    /// <summary>
    /// Block 33 - Investigation Mode
    /// </summary>
    class BlockDetailedInvestigation
    {
        /// <summary>
        /// Shared document that supplies the pass flag, the section flags, the span layout, the
        /// unit system, the font name and the text writer.
        /// </summary>
        public CDoc myDoc;
        /// <summary>
        /// ReadBlockData opens a new reader on each call and closes it after the scan, so no read
        /// position carries over between calls.
        /// </summary>
        StreamReader myReader;

        /// <summary>
        /// Holds the block most recently returned by ReadBlockData and is replaced on every call.
        /// </summary>
        List<string> DataLines = new List<string>();
        /// <summary>
        /// Scratch list for GeneralDataBlock.WriteTextBlock; each use clears it first, so its
        /// contents last only until the next write.
        /// </summary>
        List<string> TextLines = new List<string>();

        public BlockDetailedInvestigation(CDoc doc)
        {
            myDoc = doc;
        }

        CDoc GetDocument()
        {
            return myDoc;
        }

        public void ProcessBlock()
        {
            // Mode 0 turns the section off in both passes, so no flags are set and nothing is
            // written.
            if (GetDocument().InvestigationMode == 0) return;
            // Flag pass: 33 and 33.1 are always marked, and 33.2 only for mode 3, then the method
            // returns before any file is read. This method does not set Sec_33_3.
            if (!GetDocument().PrintStatus)
            {
                GetDocument().Sec_33 = true;
                GetDocument().Sec_33_1 = true;

                if (GetDocument().InvestigationMode == 3)
                    GetDocument().Sec_33_2 = true;

                return;
            }
            // Reached only with PrintStatus true, because the false case returned above.
            if (GetDocument().PrintStatus)
            {
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 10, 1, 0, 1, 0);
                GeneralDataBlock.WriteBlankLine(1);

                TextLines.Clear();
                // The heading appears only if at least one subsection is enabled; each subsection
                // below tests its own flag again.
                if (GetDocument().Sec_33_1 || GetDocument().Sec_33_2 || GetDocument().Sec_33_3)
                {
                    TextLines.Add(" 33 - Investigation Mode");
                    GeneralDataBlock.WriteTextBlock(TextLines);
                    GeneralDataBlock.WriteBlankLine(1);
                }
            }

            // FileName is reassigned for each subsection, and a subsection whose file is missing
            // is skipped without any output.
            string FileName = "";
            if (GetDocument().Sec_33_1)
            {
                // ArgumentList[0] must exist and name the folder that holds the .usr files; an
                // empty list throws on this index.
                FileName = GetDocument().ArgumentList[0].Trim() + @"\rcamcap.usr";
                if (File.Exists(FileName))
                {
                    GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
                    TextLines.Clear();
                    /// 33.1 Moment Capacity and Demand Moment
                    TextLines.Add("33.1 Moment Capacity and Demand Moment");
                    TextLines.Add(" ");
                    GeneralDataBlock.WriteTextBlock(TextLines);
                    // Tables are written as left cantilever, then spans 1..nSpan, then right
                    // cantilever, and the same order repeats in 33.2 and 33.3.
                    if (GetDocument().LeftCL == 1)
                    {
                        DataLines = ReadBlockData("LEFT CANTILEVER", 3, "NOTE", FileName);
                        WriteBlock331(DataLines, "CL");
                    }
                    for (int i = 1; i <= GetDocument().nSpan; i++)
                    {
                        // The key is "SPAN =" plus the number, e.g. "SPAN =2". It is compared with
                        // spaces removed, so it finds a file line such as "SPAN = 2".
                        DataLines = ReadBlockData("SPAN =" + (i).ToString().Trim(), 3, "NOTE", FileName);
                        WriteBlock331(DataLines, "SPAN " + (i).ToString().Trim());
                    }
                    if (GetDocument().RightCL == 1)
                    {
                        DataLines = ReadBlockData("RIGHT CANTILEVER", 3, "NOTE", FileName);
                        WriteBlock331(DataLines, "CR");
                    }
                }
            }

            if (GetDocument().Sec_33_2)
            {
                FileName = GetDocument().ArgumentList[0].Trim() + @"\rcarebar.usr";
                if (File.Exists(FileName))
                {
                    GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
                    TextLines.Clear();
                    TextLines.Add("33.2 Rebar Used in Investigation");
                    TextLines.Add(" ");
                    GeneralDataBlock.WriteTextBlock(TextLines);
                    if (GetDocument().LeftCL == 1)
                    {
                        // Rebar blocks are cut at their first line containing REBAR, not NOTE.
                        DataLines = ReadBlockData("LEFT CANTILEVER", 3, "REBAR", FileName);
                        WriteBlock332(DataLines, "CL");
                    }
                    for (int i = 1; i <= GetDocument().nSpan; i++)
                    {
                        DataLines = ReadBlockData("SPAN =" + (i).ToString().Trim(), 3, "REBAR", FileName);
                        WriteBlock332(DataLines, "SPAN " + (i).ToString().Trim());
                    }
                    if (GetDocument().RightCL == 1)
                    {
                        DataLines = ReadBlockData("RIGHT CANTILEVER", 3, "REBAR", FileName);
                        WriteBlock332(DataLines, "CR");
                    }
                }
            }

            if (GetDocument().Sec_33_3)
            {
                FileName = GetDocument().ArgumentList[0].Trim() + @"\rcadefln.usr";
                if (File.Exists(FileName))
                {
                    GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
                    TextLines.Clear();
                    TextLines.Add("33.3 Deflection");
                    TextLines.Add(" ");
                    GeneralDataBlock.WriteTextBlock(TextLines);
                    if (GetDocument().LeftCL == 1)
                    {
                        // Deflection blocks are cut at their first line containing MOMENT.
                        DataLines = ReadBlockData("LEFT CANTILEVER", 3, "MOMENT", FileName);
                        WriteBlock333(DataLines, "CL");
                    }
                    for (int i = 1; i <= GetDocument().nSpan; i++)
                    {
                        DataLines = ReadBlockData("SPAN =" + (i).ToString().Trim(), 3, "MOMENT", FileName);
                        WriteBlock333(DataLines, "SPAN " + (i).ToString().Trim());
                    }
                    if (GetDocument().RightCL == 1)
                    {
                        DataLines = ReadBlockData("RIGHT CANTILEVER", 3, "MOMENT", FileName);
                        WriteBlock333(DataLines, "CR");
                    }
                }
            }
        }

        /// <summary>
        /// Scans the whole file for the first nonblank line that, with spaces removed, starts with
        /// name (spaces removed and upper-cased). It collects the nonblank lines after that line
        /// until one starts with SPAN, RIGHTCANTILEVER, SELECTED or MOMENTCAPACITY. It then drops
        /// the first nCommentLines and cuts at the first remaining line containing
        /// EndOfBlockString. Example: 10 collected lines with nCommentLines 3 leave 7, and if the
        /// sixth of those contains NOTE, 5 are returned. The file side is not upper-cased, so
        /// header lines must already be in upper case.
        /// </summary>
        public List<string> ReadBlockData(string name, int nCommentLines, string EndOfBlockString, string FileName)
        {
            List<string> DataLines = new List<string>();
            string s = "";
            bool readDataFlag = false;
            myReader = new StreamReader(FileName);
            while (!myReader.EndOfStream)
            {
                s = myReader.ReadLine();
                if (s.Trim() != "")
                {
                    // These prefixes mark the start of another block. Before the target header
                    // they are ignored, and after it they end the scan; the target header itself
                    // gets past this test because the flag is still false.
                    if ((s.Trim().Replace(" ", "").StartsWith("SPAN")) || (s.Trim().Replace(" ", "").StartsWith("RIGHTCANTILEVER")) ||
                        (s.Trim().Replace(" ", "").StartsWith("SELECTED")) || (s.Trim().Replace(" ", "").StartsWith("MOMENTCAPACITY")))
                    {
                        if (readDataFlag) break;
                    }
                    // Only the first matching line starts collection, and later lines that also
                    // match are kept as data.
                    if (s.Trim().Replace(" ", "").StartsWith(name.Replace(" ", "").ToUpper()) && !readDataFlag)
                    {
                        readDataFlag = true;
                    }
                    else
                    {
                        if (readDataFlag)
                        {
                            DataLines.Add(s);
                        }
                    }
                }
            }
            myReader.Close();
            // With fewer lines than nCommentLines the block counts as having no data, so an empty
            // list is returned and the writer prints nothing for it.
            if (DataLines.Count >= nCommentLines)
            {
                DataLines.RemoveRange(0, nCommentLines);
            }
            else
            {
                DataLines.Clear();
            }

            string test = "";
            for (int i = 0; i < DataLines.Count; i++)
            {
                test = DataLines[i];
                // Contains, not StartsWith, so the marker may sit anywhere in the line; that line
                // and every line after it are removed.
                if (test.Trim().Contains(EndOfBlockString))
                {
                    DataLines.RemoveRange(i, DataLines.Count - i);
                    break;
                }
            }
            return DataLines;
        }

        /// <summary>
        /// Writes one span's 33.1 table: first the span label, then a ~DATA_TAB block made of a
        /// blank line, "000", the column count, the widths, the header cells and a units row, then
        /// one row per data line and finally ~END_DATA_TAB. Cells are separated by spaces, so ^
        /// replaces a space inside a header cell and fills any unit cell that has no unit.
        /// </summary>
        public void WriteBlock331(List<string> DataLines, string SpanName)
        {
            string[] sep = new string[] { " " };
            string[] LineDatas;
            
            
            // An empty block produces neither the label nor the table.
            if (DataLines.Count == 0) return;

            /// 33.1 Moment Capacity and Demand Moment
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
            TextLines.Clear();
            
            TextLines.Add(SpanName);
            GeneralDataBlock.WriteTextBlock(TextLines);

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            // The count 8 must match the eight widths, the eight header cells, the eight unit
            // cells and the eight fields written per row.
            GetDocument().myWriter.WriteLine("8");
            GetDocument().myWriter.WriteLine("8 8 12 12 12 12 12 12");
            GetDocument().myWriter.WriteLine("X/L X Demand^Moment^Pos Demand^Moment^Neg Moment^Capacity^Pos Moment^Capacity^Neg Demand/Capacity^Pos Demand/Capacity^Neg");
            // Any Unit other than "US" or "SI" falls through to the metric-ton units.
            if (GetDocument().Unit == "US")
            {
                GetDocument().myWriter.WriteLine("^ ft k-ft k-ft k-ft k-ft ^ ^");
            }
            else if (GetDocument().Unit == "SI")
            {
                GetDocument().myWriter.WriteLine("^ m kN-m kN-m kN-m kN-m ^ ^");
            }
            else
            {
                GetDocument().myWriter.WriteLine("^ m T-m T-m T-m T-m ^ ^");
            }
            foreach (string s in DataLines)
            {
                // Splitting on spaces with empty entries removed collapses padded columns into
                // fields. Each row must yield at least eight fields, since a shorter row throws on
                // the index, and fields past the eighth are dropped.
                LineDatas = s.Split(sep, StringSplitOptions.RemoveEmptyEntries);
                GetDocument().myWriter.WriteLine(
                        LineDatas[0].Trim().Replace(" ", "^") + " " + LineDatas[1].Trim().Replace(" ", "^") + " " + LineDatas[2].Trim().Replace(" ", "^") + " "
                        + LineDatas[3].Trim().Replace(" ", "^") + " " + LineDatas[4].Trim().Replace(" ", "^") + " " + LineDatas[5].Trim().Replace(" ", "^") + " "
                        + LineDatas[6].Trim().Replace(" ", "^") + " " + LineDatas[7].Trim().Replace(" ", "^"));
            }
            GetDocument().myWriter.WriteLine("~END_DATA_TAB");
        }

        public void WriteBlock332(List<string> DataLines, string SpanName)
        {
            string[] sep = new string[] { " " };
            string[] LineDatas;
            
            
            if (DataLines.Count == 0) return;

            /// 33.2 Rebar Used in Investigation
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
            TextLines.Clear();
            
            TextLines.Add(SpanName);
            GeneralDataBlock.WriteTextBlock(TextLines);

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            // Four columns, matching the four widths, header cells, unit cells and fields taken
            // from each row.
            GetDocument().myWriter.WriteLine("4");
            GetDocument().myWriter.WriteLine("8 8 12 12");
            GetDocument().myWriter.WriteLine("X/L X Top^Rebar Bot^Rebar");
            if (GetDocument().Unit == "US")
            {
                GetDocument().myWriter.WriteLine("^ ft in2 in2");
            }
            else if (GetDocument().Unit == "SI")
            {
                GetDocument().myWriter.WriteLine("^ m mm2 mm2");
            }
            else
            {
                GetDocument().myWriter.WriteLine("^ m cm2 cm2");
            }
            foreach (string s in DataLines)
            {
                // Each rebar row must yield at least four fields; any further fields are ignored.
                LineDatas = s.Split(sep, StringSplitOptions.RemoveEmptyEntries);
                GetDocument().myWriter.WriteLine(
                        LineDatas[0].Trim().Replace(" ", "^") + " " + LineDatas[1].Trim().Replace(" ", "^") + " "
                        + LineDatas[2].Trim().Replace(" ", "^") + " " + LineDatas[3].Trim().Replace(" ", "^"));
            }
            GetDocument().myWriter.WriteLine("~END_DATA_TAB");
        }

        public void WriteBlock333(List<string> DataLines, string SpanName)
        {
            string[] sep = new string[] { " " };
            string[] LineDatas;
            
            
            if (DataLines.Count == 0) return;

            /// 33.3 Deflection
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
            TextLines.Clear();
            
            TextLines.Add(SpanName);
            GeneralDataBlock.WriteTextBlock(TextLines);

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            // Seven columns; the five after X/L and X share one length unit in the units row
            // below.
            GetDocument().myWriter.WriteLine("7");
            GetDocument().myWriter.WriteLine("8 8 12 12 12 12 12");
            GetDocument().myWriter.WriteLine("X/L X SW LL SDL XL Total");
            if (GetDocument().Unit == "US")
            {
                GetDocument().myWriter.WriteLine("^ ft in in in in in");
            }
            else if (GetDocument().Unit == "SI")
            {
                GetDocument().myWriter.WriteLine("^ m mm mm mm mm mm");
            }
            else
            {
                GetDocument().myWriter.WriteLine("^ m cm cm cm cm cm");
            }
            foreach (string s in DataLines)
            {
                // Each deflection row must yield at least seven fields.
                LineDatas = s.Split(sep, StringSplitOptions.RemoveEmptyEntries);
                GetDocument().myWriter.WriteLine(
                        LineDatas[0].Trim().Replace(" ", "^") + " " + LineDatas[1].Trim().Replace(" ", "^") + " "
                        + LineDatas[2].Trim().Replace(" ", "^") + " " + LineDatas[3].Trim().Replace(" ", "^") + " "
                        + LineDatas[4].Trim().Replace(" ", "^") + " " + LineDatas[5].Trim().Replace(" ", "^") + " "
                        + LineDatas[6].Trim().Replace(" ", "^"));
            }
            GetDocument().myWriter.WriteLine("~END_DATA_TAB");
        }
    }
}
