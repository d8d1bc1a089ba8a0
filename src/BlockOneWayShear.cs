/*
 * Writes report section 12, the shear envelope, from struprc.dat in the folder given by
 * ArgumentList[0]. Output goes to the text report and, when the CDoc holds a workbook, also to a
 * sheet named "(12)". ProcessBlock runs in two passes keyed on PrintStatus: the first sets Sec_12
 * and Sec_12_1, and the second writes the headings, one table per left cantilever, span and right
 * cantilever, and closing notes. IsDesignCodeBritish together with PTMode == 1 chooses the
 * twelve-column WriteBlock11_British over the nine-column WriteBlock11. The sheet cursor xlsRow
 * and xlsCol lives on the CDoc, and each writer moves it forward.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using libxl;

namespace ReportGenerator
{
    class BlockOneWayShear
    {
        /// <summary>
        /// Shared document that supplies the flags, span layout, units and text writer, plus the
        /// optional workbook with its row and column cursor.
        /// </summary>
        public CDoc myDoc;
        /// <summary>
        /// Used by both ReadBlockData and IsDesignCodeBritish, each of which opens a new reader and
        /// closes it after its scan.
        /// </summary>
        StreamReader myReader;

        List<string> DataLines = new List<string>();
        /// <summary>
        /// Scratch list for WriteTextBlock that is cleared before each use; the writers also copy
        /// its first line, the span label, to the sheet.
        /// </summary>
        List<string> TextLines = new List<string>();

        public BlockOneWayShear(CDoc doc)
        {
            myDoc = doc;
        }

        CDoc GetDocument()
        {
            return myDoc;
        }

        public void ProcessBlock()
        {
            string FileName = "";
            // Without struprc.dat both passes return here, so this method never sets Sec_12 and
            // the section is left out.
            FileName = GetDocument().ArgumentList[0].Trim() + @"\struprc.dat";
            if (!File.Exists(FileName))
            {
                return;
            }
            // Called before the pass check, so criteria.dat is scanned on every call, flag pass
            // included.
            bool isBritish = IsDesignCodeBritish();

            // The flag pass does not return here. The span loops below still read each block, but
            // every write after them is guarded by PrintStatus, so nothing is output.
            if (!GetDocument().PrintStatus)
            {
                GetDocument().Sec_12 = true;
                GetDocument().Sec_12_1 = true;
            }
            if (GetDocument().PrintStatus)
            {
                // In the print pass a cleared Sec_12 suppresses the whole section, and a cleared
                // Sec_12_1 stops right after the section heading, with no tables and no notes.
                if (!GetDocument().Sec_12) return;

                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 10, 1, 0, 1, 0);
                GeneralDataBlock.WriteBlankLine(1);

                TextLines.Clear();
                TextLines.Add(" 12 - SHEAR REINFORCEMENT");
                GeneralDataBlock.WriteTextBlock(TextLines);
                GeneralDataBlock.WriteBlankLine(1);
                if (!GetDocument().Sec_12_1)
                    /// 12.1 Shear Calculation Envelope
                    return;
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
                TextLines.Clear();
                TextLines.Add("12.1 Shear Calculation Envelope");
                GeneralDataBlock.WriteTextBlock(TextLines);

                // The workbook is optional. When present, the section gets a new sheet and the
                // cursor restarts at row 1, column 1 for the heading, with the subheading placed
                // three rows lower.
                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsSheet = GetDocument().xlsBook.addSheet("(12)");
                    GetDocument().xlsRow = 1;
                    GetDocument().xlsCol = 1;
                    GetDocument().xlsAlignH = AlignH.ALIGNH_LEFT;
                    GetDocument().xlsPutStr(0, 0, "12 - SHEAR REINFORCEMENT");
                    GetDocument().xlsRow = GetDocument().xlsRow + 3;
                    GetDocument().xlsPutStr(0, 0, "12.1 Shear Calculation Envelope");
                }
            }
            // Blocks are read in the order left cantilever, spans 1..nSpan, right cantilever,
            // which also sets the table order in both the text and the sheet.
            if (GetDocument().LeftCL == 1)
            {
                DataLines = ReadBlockData("LEFT CANTILEVER", 3, "NOTE", FileName);
                if (GetDocument().PrintStatus)
                {
                    // The British layout is chosen only when the code is British and PTMode is 1;
                    // every other combination gets the nine-column table.
                    if (isBritish && GetDocument().PTMode == 1)
                    {
                        WriteBlock11_British(DataLines, "CL");
                    }
                    else
                    {
                        WriteBlock11(DataLines, "CL");
                    }
                }
            }
            for (int i = 1; i <= GetDocument().nSpan; i++)
            {
                // Here the key keeps its space, e.g. "SPAN 3", and ReadBlockData matches it with
                // Contains against the raw line.
                DataLines = ReadBlockData("SPAN " + (i).ToString().Trim(), 3, "NOTE", FileName);
                if (GetDocument().PrintStatus)
                {
                    if (isBritish && GetDocument().PTMode == 1)
                    {
                        WriteBlock11_British(DataLines, "SPAN " + (i).ToString().Trim());
                    }
                    else
                    {
                        WriteBlock11(DataLines, "SPAN " + (i).ToString().Trim());
                    }
                }
            }

            if (GetDocument().RightCL == 1)
            {
                DataLines = ReadBlockData("RIGHT CANTILEVER", 3, "NOTE", FileName);
                if (GetDocument().PrintStatus)
                {
                    if (isBritish && GetDocument().PTMode == 1)
                    {
                        WriteBlock11_British(DataLines, "CR");
                    }
                    else
                    {
                        WriteBlock11(DataLines, "CR");
                    }
                }
            }
            // The notes follow all span tables and are written even if every block was empty,
            // provided Sec_12 and Sec_12_1 let execution reach here.
            if (GetDocument().PrintStatus)
            {
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 10, 0, 0, 1, 0);
                TextLines.Clear();
                TextLines.Add("Note: \"Ratio\" is calculated using paired shear (V) and moment (M) design values resulting in the lowest concrete capacity. For ACI and CSA codes, the lowest value of V*d/M is used.");

                TextLines.Add("Note: Sections with **** have exceeded the maximum allowable shear stress.");
                TextLines.Add("Note: Sections marked with xxxx have insufficient depth for shear design.");
                TextLines.Add("Note: Base stirrups flagged as OK satisfy the requirements - additional reinforcement is not needed. Base stirrups flagged as NS are not sufficient - additional stirrups are reported in the table.");
                GeneralDataBlock.WriteTextBlock(TextLines);
            }
        }

        /// <summary>
        /// Same scan shape as the investigation reader but with looser tests. The header is the
        /// first line that contains name upper-cased, and the block ends at the next line
        /// containing SPAN or CANTILEVER anywhere. Blank lines are skipped and never count toward
        /// nCommentLines. Example: a header, 3 comment lines, 6 data rows and a NOTE line give 10
        /// collected lines, which become 7 after trimming and 6 once the NOTE line is cut.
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
                if (s.Trim() == "") continue;
                // Any collected line, comment lines included, that mentions SPAN or CANTILEVER
                // ends the block, so those words must not occur inside a block's own text.
                if (s.Trim().Contains("SPAN") || s.Trim().Contains("CANTILEVER"))
                {
                    if (readDataFlag) break;
                }

                // Only the first match starts collection, and matching lines after it are treated
                // as data.
                if (s.Contains(name.ToUpper()) && !readDataFlag)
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
            myReader.Close();
            // With fewer lines than nCommentLines the block is returned empty, and the writers
            // then skip it.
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
                if (test.Trim().Contains(EndOfBlockString))
                {
                    DataLines.RemoveRange(i, DataLines.Count - i);
                    break;
                }
            }
            return DataLines;
        }

        /// <summary>
        /// Writes one block as a nine-column text table. With a workbook, it also mirrors the block
        /// to the sheet as a label row, a header row, a units row and one row per data line. Rows
        /// are split on spaces, so each data line must yield at least nine fields, and extra fields
        /// are dropped.
        /// </summary>
        public void WriteBlock11(List<string> DataLines, string SpanName)
        {
            string[] sep = new string[] { " " };
            string[] LineDatas;
            
            
            // ProcessBlock already returns before calling here when Sec_12 is off, so this check
            // matters only for other callers.
            if (!GetDocument().Sec_12)
                /// 12.1 Shear Calculation Envelope --------------------------------------------------------------
                return;
            // An empty block writes no label, table or sheet rows.
            if (DataLines.Count == 0) return;

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
            TextLines.Clear();
            
            TextLines.Add(SpanName);
            GeneralDataBlock.WriteTextBlock(TextLines);
            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsCol = 1;
                GetDocument().xlsAlignH = AlignH.ALIGNH_LEFT;
                GetDocument().xlsPutStr(3, 0, TextLines[0]);
            }

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            // Nine columns: the count, the nine widths, the nine header cells, the nine unit cells
            // and the nine fields per row must stay in step.
            GetDocument().myWriter.WriteLine("9");
            GetDocument().myWriter.WriteLine("11 11 11 11 11 11 11 11 8");
            GetDocument().myWriter.WriteLine("X/L X d Vu,max Mu,max Ratio Req. Spacing Base");
            if (GetDocument().Unit == "US")
            {
                GetDocument().myWriter.WriteLine("^ ft in k kft ^ in2/ft in ^");
            }
            else if (GetDocument().Unit == "SI")
            {
                GetDocument().myWriter.WriteLine("^ m mm kN kNm ^ mm2/m mm ^");
            }
            else
            {
                GetDocument().myWriter.WriteLine("^ m cm T Tm ^ cm2/m cm ^");
            }
            // The sheet header and units rows repeat the text table's headers with right
            // alignment. Before each new sheet row, xlsRow is incremented and xlsCol is reset to
            // 0.
            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsAlignH = AlignH.ALIGNH_RIGHT;
                GetDocument().xlsRow++;
                GetDocument().xlsCol = 0;
                GetDocument().xlsPutStr(0, 1, "X/L");
                GetDocument().xlsPutStr(0, 1, "X");
                GetDocument().xlsPutStr(0, 1, "d");
                GetDocument().xlsPutStr(0, 1, "Vu,max");
                GetDocument().xlsPutStr(0, 1, "Mu,max");
                GetDocument().xlsPutStr(0, 1, "Ratio");
                GetDocument().xlsPutStr(0, 1, "Req.");
                GetDocument().xlsPutStr(0, 1, "Spacing");
                GetDocument().xlsPutStr(0, 1, "Base");

                GetDocument().xlsRow++;
                GetDocument().xlsCol = 0;
                // The sheet units repeat the text units row, with a blank cell wherever the text
                // row has ^.
                if (GetDocument().Unit == "US")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "ft");
                    GetDocument().xlsPutStr(0, 1, "in");
                    GetDocument().xlsPutStr(0, 1, "k");
                    GetDocument().xlsPutStr(0, 1, "k-ft");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "in2/ft");
                    GetDocument().xlsPutStr(0, 1, "in");
                    GetDocument().xlsPutStr(0, 1, " ");
                }
                else if (GetDocument().Unit == "SI")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "m");
                    GetDocument().xlsPutStr(0, 1, "mm");
                    GetDocument().xlsPutStr(0, 1, "kN");
                    GetDocument().xlsPutStr(0, 1, "kN-m");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "mm2/m");
                    GetDocument().xlsPutStr(0, 1, "mm");
                    GetDocument().xlsPutStr(0, 1, " ");
                }
                else
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "m");
                    GetDocument().xlsPutStr(0, 1, "cm");
                    GetDocument().xlsPutStr(0, 1, "T");
                    GetDocument().xlsPutStr(0, 1, "T-m");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "cm2/m");
                    GetDocument().xlsPutStr(0, 1, "cm");
                    GetDocument().xlsPutStr(0, 1, " ");
                }
            }
            foreach (string s in DataLines)
            {
                // Fields come from splitting on spaces with empty entries removed, so runs of
                // padding between columns collapse.
                LineDatas = s.Split(sep, StringSplitOptions.RemoveEmptyEntries);
                GetDocument().myWriter.WriteLine(
                        LineDatas[0].Trim().Replace(" ", "^") + " " + LineDatas[1].Trim().Replace(" ", "^") + " " + LineDatas[2].Trim().Replace(" ", "^") + " "
                        + LineDatas[3].Trim().Replace(" ", "^") + " " + LineDatas[4].Trim().Replace(" ", "^") + " " + LineDatas[5].Trim().Replace(" ", "^") + " "
                        + LineDatas[6].Trim().Replace(" ", "^") + " " + LineDatas[7].Trim().Replace(" ", "^") + " " + LineDatas[8].Trim().Replace(" ", "^"));

                // Each data row gets its own sheet row, with fields 0 to 8 written as text into
                // successive cells.
                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsRow++;
                    GetDocument().xlsCol = 0;
                    for (int i = 0; i <= 8; i++)
                    {
                        GetDocument().xlsPutStr(0, 1, LineDatas[i]);
                    }
                }                        
            }
            GetDocument().myWriter.WriteLine("~END_DATA_TAB");
        }

        /// <summary>
        /// Follows the same flow as WriteBlock11 but with twelve columns, adding Vc, Vco and vcr
        /// between Mu and Ratio. Each data line must yield at least twelve fields.
        /// </summary>
        public void WriteBlock11_British(List<string> DataLines, string SpanName)
        {
            string[] sep = new string[] { " " };
            string[] LineDatas;
            
            
            if (!GetDocument().Sec_12)
                /// 12.1 Shear Calculation Envelope --------------------------------------------------------------
                return;
            if (DataLines.Count == 0) return;

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
            TextLines.Clear();
            
            TextLines.Add(SpanName);
            GeneralDataBlock.WriteTextBlock(TextLines);
            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsCol = 1;
                GetDocument().xlsAlignH = AlignH.ALIGNH_LEFT;
                GetDocument().xlsPutStr(3, 0, TextLines[0]);
            }

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            // Twelve columns with narrower widths; the header cells, the unit cells and the sheet
            // loop up to index 11 must all keep this count.
            GetDocument().myWriter.WriteLine("12");
            GetDocument().myWriter.WriteLine("5 5 9 11 11 11 11 11 11 11 11 8");
            GetDocument().myWriter.WriteLine("X/L X d Vu Mu Vc Vco vcr Ratio Req. Spacing Base");
            // Every unit system gets a units line, as in the sheet; any Unit other than "US" or
            // "SI" falls through to the metric-ton units.
            if (GetDocument().Unit == "US")
            {
                GetDocument().myWriter.WriteLine("^ ft in k kft k k k ^ in2/ft in ^");
            }
            else if (GetDocument().Unit == "SI")
            {
                GetDocument().myWriter.WriteLine("^ m mm kN kNm kN kN kN ^ mm2/m mm ^");
            }
            else
            {
                GetDocument().myWriter.WriteLine("^ m cm T Tm T T T ^ cm2/m cm ^");
            }
            // Sheet rows use the same cursor steps as WriteBlock11: increment the row, reset the
            // column, then write the cells.
            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsAlignH = AlignH.ALIGNH_RIGHT;
                GetDocument().xlsRow++;
                GetDocument().xlsCol = 0;
                GetDocument().xlsPutStr(0, 1, "X/L");
                GetDocument().xlsPutStr(0, 1, "X");
                GetDocument().xlsPutStr(0, 1, "d");
                GetDocument().xlsPutStr(0, 1, "Vu");
                GetDocument().xlsPutStr(0, 1, "Mu");
                GetDocument().xlsPutStr(0, 1, "Vc");
                GetDocument().xlsPutStr(0, 1, "Vco");
                GetDocument().xlsPutStr(0, 1, "Vcr");
                GetDocument().xlsPutStr(0, 1, "Ratio");
                GetDocument().xlsPutStr(0, 1, "Req.");
                GetDocument().xlsPutStr(0, 1, "Spacing");
                GetDocument().xlsPutStr(0, 1, "Base");

                GetDocument().xlsRow++;
                GetDocument().xlsCol = 0;
                if (GetDocument().Unit == "US")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "ft");
                    GetDocument().xlsPutStr(0, 1, "in");
                    GetDocument().xlsPutStr(0, 1, "k");
                    GetDocument().xlsPutStr(0, 1, "k-ft");
                    GetDocument().xlsPutStr(0, 1, "k");
                    GetDocument().xlsPutStr(0, 1, "k");
                    GetDocument().xlsPutStr(0, 1, "k");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "in2/ft");
                    GetDocument().xlsPutStr(0, 1, "in");
                    GetDocument().xlsPutStr(0, 1, " ");
                }
                else if (GetDocument().Unit == "SI")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "m");
                    GetDocument().xlsPutStr(0, 1, "mm");
                    GetDocument().xlsPutStr(0, 1, "kN");
                    GetDocument().xlsPutStr(0, 1, "kN-m");
                    GetDocument().xlsPutStr(0, 1, "kN");
                    GetDocument().xlsPutStr(0, 1, "kN");
                    GetDocument().xlsPutStr(0, 1, "kN");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "mm2/m");
                    GetDocument().xlsPutStr(0, 1, "mm");
                    GetDocument().xlsPutStr(0, 1, " ");
                }
                else
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "m");
                    GetDocument().xlsPutStr(0, 1, "cm");
                    GetDocument().xlsPutStr(0, 1, "T");
                    GetDocument().xlsPutStr(0, 1, "T-m");
                    GetDocument().xlsPutStr(0, 1, "T");
                    GetDocument().xlsPutStr(0, 1, "T");
                    GetDocument().xlsPutStr(0, 1, "T");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "cm2/m");
                    GetDocument().xlsPutStr(0, 1, "cm");
                    GetDocument().xlsPutStr(0, 1, " ");
                }
            }
            foreach (string s in DataLines)
            {
                LineDatas = s.Split(sep, StringSplitOptions.RemoveEmptyEntries);
                GetDocument().myWriter.WriteLine(
                        LineDatas[0].Trim().Replace(" ", "^") + " " + LineDatas[1].Trim().Replace(" ", "^") + " " + LineDatas[2].Trim().Replace(" ", "^") + " "
                        + LineDatas[3].Trim().Replace(" ", "^") + " " + LineDatas[4].Trim().Replace(" ", "^") + " " + LineDatas[5].Trim().Replace(" ", "^") + " "
                        + LineDatas[6].Trim().Replace(" ", "^") + " " + LineDatas[7].Trim().Replace(" ", "^") + " " + LineDatas[8].Trim().Replace(" ", "^") + " "
                        + LineDatas[9].Trim().Replace(" ", "^") + " " + LineDatas[10].Trim().Replace(" ", "^") + " " + LineDatas[11].Trim().Replace(" ", "^"));

                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsRow++;
                    GetDocument().xlsCol = 0;
                    // Copies fields 0 through 11, one per cell, matching the twelve header cells
                    // above.
                    for (int i = 0; i <= 11; i++)
                    {
                        GetDocument().xlsPutStr(0, 1, LineDatas[i]);
                    }
                }                        
            }
            GetDocument().myWriter.WriteLine("~END_DATA_TAB");
        }

        /// <summary>
        /// Finds the first line in criteria.dat that contains both 888 and 910, parses the line
        /// right after it as an integer design code, and returns true for 2 or 10. Returns false
        /// when criteria.dat is missing. Example: a marker line followed by "10" gives true, and
        /// one followed by "1" gives false.
        /// </summary>
        bool IsDesignCodeBritish()
        {
            string s = "";
            string FileName = @"" + GetDocument().ArgumentList[0].Trim() + @"\criteria.dat";
            if (!File.Exists(FileName))
            {
                return false;
            }
            myReader = new StreamReader(FileName);
            while (!myReader.EndOfStream)
            {
                s = myReader.ReadLine();
                if (s.Trim() == "") continue;
                // Both numbers must appear on the same line. The loop stops there, so the next
                // ReadLine returns the value line, which must follow directly because blank lines
                // are not skipped at that point.
                if (s.Trim().Contains("888") && s.Trim().Contains("910"))
                    break;
            }
            s = myReader.ReadLine();
            myReader.Close();
            // Int32.Parse accepts an integer with surrounding whitespace; any other text throws.
            int designCode = Int32.Parse(s);
            return (designCode == 2 || designCode == 10);
        }
    }
}
