/*
 * Builds report section 1 (input parameters) from blk1.dat in the folder given by the first
 * program argument. ProcessBlock only sets Sec_1 when PrintStatus is false. When PrintStatus is
 * true and Sec_1 is set, it reads the concrete, reinforcement, post-tensioning and analysis-option
 * sections into fields. WriteBlockDataInTwoColumns then merges those fields into one four-column
 * ~DATA_TAB table, and also into rows on the sheet named "(1)" when a workbook is open.
 * ProcessBlockForBuildingCode uses the same gating but returns the text after the design code
 * marker instead of writing anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using libxl;

namespace ReportGenerator
{
    class BlockParameters
    {
        /// <summary>
        /// Shared report state: input folder, pass flags, text writer, workbook, current sheet and
        /// Excel cursor.
        /// </summary>
        public CDoc myDoc;
        /// <summary>
        /// Reassigned and closed within each ReadBlockData call.
        /// </summary>
        StreamReader myReader;

        /// <summary>
        /// Filled by ProcessBlock in the printing pass and read by WriteBlockDataInTwoColumns, so
        /// they must be loaded before that call. An empty list leaves its heading out of the table.
        /// </summary>
        List<string> ConcreteDataLines = new List<string>();
        List<string> ReinforcementDataLines = new List<string>();
        List<string> PostTensioningDataLines = new List<string>();
        List<string> AnalysisOptionsDataLines = new List<string>();

        /// <summary>
        /// Scratch list for GeneralDataBlock.WriteTextBlock, cleared before each use.
        /// </summary>
        List<string> TextLines = new List<string>();

        //------------------------------------------
        public BlockParameters(CDoc doc)
        {
            myDoc = doc;
        }
        //--------------------------------
        CDoc GetDocument()
        {
            return myDoc;
        }
        //--------------------------
        public void ProcessBlock()
        {
            // A missing blk1.dat ends the method, so section 1 is neither flagged nor printed.
            string FileName = GetDocument().ArgumentList[0].Trim() + "\\blk1.dat";
            if (!File.Exists(FileName))
            {
                return;
            }

            // Non-printing pass: only mark the section as present.
            if (GetDocument().PrintStatus == false)
            {
                GetDocument().Sec_1 = true;
            }

            if (GetDocument().PrintStatus == true)
            {
                // Printing pass: nothing is read or written for an unflagged section.
                if (GetDocument().Sec_1 != true) return;

                // Each call reopens the file from the start, so the order of these sections in the
                // file does not matter; the table order is fixed by WriteBlockDataInTwoColumns.
                ConcreteDataLines    = ReadBlockData("CONCRETE", FileName);
                ReinforcementDataLines   = ReadBlockData("REINFORCEMENT", FileName);
                PostTensioningDataLines = ReadBlockData("POST-TENSIONING", FileName);
                AnalysisOptionsDataLines = ReadBlockData("ANALYSIS OPTIONS USED", FileName);
                
                WriteBlockDataInTwoColumns();
            }
        }
        //---------------------------------
        public String ProcessBlockForBuildingCode()
        {
            // Returns "" in four cases: the file is missing, the pass is non-printing (which still
            // sets Sec_1), Sec_1 is not set, or no line holds the marker.
            String SelectedBuildingCode = "";

            string FileName = GetDocument().ArgumentList[0].Trim() + "\\blk1.dat";
            if (!File.Exists(FileName))
            {
                return "";
            }

            if (GetDocument().PrintStatus == false)
            {
                GetDocument().Sec_1 = true;
            }

            if (GetDocument().PrintStatus == true)
            {
                if (GetDocument().Sec_1 != true) return "";

                // Overwrites the same field that ProcessBlock fills.
                AnalysisOptionsDataLines = ReadBlockData("ANALYSIS OPTIONS USED", FileName);
                
                string strForBuildingCode = "DESIGN CODE SELECTED .. ";
                foreach (string iline in AnalysisOptionsDataLines)
                {
                    if(iline.Contains(strForBuildingCode))
                    {
                        // Takes everything after the "DESIGN CODE SELECTED .. " marker, wherever
                        // it stands in the line. If several lines match, the last one wins.
                        SelectedBuildingCode = iline.Substring(iline.IndexOf(strForBuildingCode) + strForBuildingCode.Length);
                    }
                }
            }
            return SelectedBuildingCode;
        }
        //----------------------------------------------
        public List<string> ReadBlockData(string name, string FileName)
        {
            // Keeps the non-blank lines after the first line containing name in upper case,
            // without that heading line, and stops at the next line that contains a colon.
            List<string> Lines = new List<string>();

            string OneLine = "";
            bool FoundIt = false;

            myReader = new StreamReader(FileName);
            while (!myReader.EndOfStream)
            {
                OneLine = myReader.ReadLine();

                if (OneLine.Trim() == "")
                {
                    continue;
                }

                // The colon check applies only once FoundIt is set, so a heading line with a colon
                // can still start the section. Any later colon line, including the next heading,
                // ends it.
                if (OneLine.Contains(":"))
                {
                    if (FoundIt == true)
                    {
                        break;
                    }
                }

                // Once the section has started, another line containing name is kept as data
                // rather than treated as a heading.
                if (OneLine.Contains(name.ToUpper()))
                {
                    if (FoundIt == false)
                    {
                        FoundIt = true;
                        continue;
                    }
                }

                if (FoundIt == true)
                {
                    Lines.Add(OneLine);
                }
            }
            myReader.Close();

            // Never null. The list is empty when no heading matched or when a colon line followed
            // the heading directly.
            return Lines;
        }
        //-----------------------------------------
        public void WriteBlockData(string BlockTitle, List<string> DataLines)
        {
            // Writes one section as a two-column Parameter/Value table, 50 and 20 wide; an empty
            // list writes nothing at all.
            if (DataLines.Count == 0) return;

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);

            TextLines.Clear();
            TextLines.Add(BlockTitle);
            GeneralDataBlock.WriteTextBlock(TextLines);

            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");

            GetDocument().myWriter.WriteLine("000");
            GetDocument().myWriter.WriteLine("2");
            GetDocument().myWriter.WriteLine("50 20");
            GetDocument().myWriter.WriteLine("Parameter Value");

            string[] strColumns = { "," };
            string strP, strV;

            foreach (string jline in DataLines)
            {
                // Lines without a period are subheadings: trimmed, stripped of dots, lower-cased
                // and given an upper-case first letter. ReadBlockData drops blank lines, so the
                // first character always exists here.
                if (!jline.Contains("."))
                {
                    strP = jline.Trim().Trim('.').ToLower();
                    // Insert then Remove swaps in the upper-case first character: "concrete"
                    // becomes "cConcrete", then "Concrete".
                    strP = strP.Insert(1, strP[0].ToString().ToUpper());
                    strP = strP.Remove(0, 1);
                    GetDocument().myWriter.WriteLine(strP.Replace(' ', '^'));
                    continue;
                }

                // Lines with a period are split on commas and need at least two pieces. Spaces
                // inside each cell become '^' because cells in a row are separated by single
                // spaces.
                string[] strArray = jline.Split(strColumns, StringSplitOptions.RemoveEmptyEntries);

                strP = strArray[0];
                strP = strP.Insert(1, strP[0].ToString().ToUpper());
                strP = strP.Remove(0, 1);
                strV = strArray[1];
                GetDocument().myWriter.WriteLine(strP.Replace(' ', '^') + " " + strV.Replace(' ', '^'));
            }

            GetDocument().myWriter.WriteLine("~END_DATA_TAB");
        }
        //-----------------------------------------
        public void WriteBlockDataInTwoColumns()
        {
            // Gathers every section with its heading into BlockData, then prints the first half
            // down the left Parameter/Value pair and the rest down the right pair.
            string[] strP = { " ", " ", " ", " " };
            List<string> BlockData = new List<string>();

            string[] strArray, strColumns = { ".." };

            string strV, TL, TS;
            int nData;

            nData = 0;
            // nData counts each non-empty section's lines plus one for its heading. It stays zero
            // only when all four lists are null or empty, and then the method returns with no
            // output.
            if (ConcreteDataLines != null && ConcreteDataLines.Count > 0)
            {
                nData = nData + ConcreteDataLines.Count + 1; 
                BlockData.Add("CONCRETE");
                foreach (string iline in ConcreteDataLines)
                {
                    BlockData.Add(iline);
                }
            }
            if (ReinforcementDataLines != null && ReinforcementDataLines.Count > 0)
            {
                nData = nData + ReinforcementDataLines.Count + 1; 
                BlockData.Add("REINFORCEMENT");
                foreach (string iline in ReinforcementDataLines)
                {
                    BlockData.Add(iline);
                }
            }
            if (PostTensioningDataLines != null && PostTensioningDataLines.Count > 0)
            {
                nData = nData + PostTensioningDataLines.Count + 1; 
                BlockData.Add("POST-TENSIONING");
                foreach (string iline in PostTensioningDataLines)
                {
                    BlockData.Add(iline);
                }
            }
            if (AnalysisOptionsDataLines != null && AnalysisOptionsDataLines.Count > 0)
            {
                nData = nData + AnalysisOptionsDataLines.Count + 1;
                // The printed heading differs from the "ANALYSIS OPTIONS USED" key that was used
                // to read these lines.
                BlockData.Add("ANALYSIS AND DESIGN OPTIONS");
                foreach (string iline in AnalysisOptionsDataLines)
                {
                    BlockData.Add(iline);
                }
            }
            
            if (nData == 0) return;

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);

            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");

            GetDocument().myWriter.WriteLine("000");
            GetDocument().myWriter.WriteLine("4");
            GetDocument().myWriter.WriteLine("32 17 32 17");
            GetDocument().myWriter.WriteLine("Parameter Value Parameter Value");
            
            // Excel rows are written only when the current sheet is named "(1)"; otherwise only
            // the text table is written.
            if (GetDocument().xlsBook != null && GetDocument().xlsSheet.name == "(1)")
            {
                GetDocument().xlsRow = GetDocument().xlsRow + 3;
                GetDocument().xlsCol = 0;
                GetDocument().xlsPutStr(0, 1, "Parameter:");
                GetDocument().xlsPutStr(0, 4, "Value:");
            }

            int ib, NRows;

            NRows = 0;
            // NRows is BlockData.Count halved and rounded up. Example: 7 entries give
            // IEEERemainder(7, 2) = -1, so NRows = 3 + 1 = 4. 8 entries give 0, so NRows = 4.
            if (Math.IEEERemainder((double)BlockData.Count, 2) == 0)
            {
                NRows = BlockData.Count / 2;
            }
            else
            {
                NRows = BlockData.Count / 2 + 1;
            }

            string TA = "";
            for (ib = 0; ib < NRows; ib++)
            {
                // Cells reset to a single space each row; written out as "^", that marks an empty
                // cell.
                strP[0] = " ";
                strV = " ";
                strP[1] = " ";
                TS = " ";

                TA = BlockData[ib];
                // Entries without a period are headings with no value; for example,
                // "POST-TENSIONING" prints as "Post-tensioning". Any other entry must split on
                // ".." into at least a parameter and a value.
                if (!TA.Contains("."))
                {
                    strP[0] = TA.Trim().Trim('.').ToLower();
                    strP[0] = strP[0].Insert(1, strP[0][0].ToString().ToUpper());
                    strP[0] = strP[0].Remove(0, 1);
                }
                else
                {
                    strArray = TA.Split(strColumns, StringSplitOptions.RemoveEmptyEntries);

                    strP[0] = strArray[0].Trim();
                    strP[0] = strP[0].Insert(1, strP[0][0].ToString().ToUpper());
                    strP[0] = strP[0].Remove(0, 1);
                    strV = strArray[1].Trim();
                }

                // The right half shows entry ib + NRows when it exists. With 7 entries and NRows
                // 4, rows 0 to 2 pair entries 0-2 with entries 4-6, and row 3 has an empty right
                // half.
                if (BlockData.Count > ib + NRows)
                {
                    TA = BlockData[ib + NRows];
                    if (!TA.Contains("."))
                    {
                        strP[1] = TA.Trim().Trim('.').ToLower();
                        strP[1] = strP[1].Insert(1, strP[1][0].ToString().ToUpper());
                        strP[1] = strP[1].Remove(0, 1);
                    }
                    else
                    {
                        strArray = TA.Split(strColumns, StringSplitOptions.RemoveEmptyEntries);

                        strP[1] = strArray[0].Trim();
                        strP[1] = strP[1].Insert(1, strP[1][0].ToString().ToUpper());
                        strP[1] = strP[1].Remove(0, 1);
                        TS = strArray[1].Trim();
                    }
                }

                // Spaces inside a cell become '^' since the four cells are joined with single
                // spaces.
                GetDocument().myWriter.WriteLine(strP[0].Replace(' ', '^') + " " + strV.Replace(' ', '^') + " " + strP[1].Replace(' ', '^') + " " + TS.Replace(' ', '^')); 
            }
            GetDocument().myWriter.WriteLine("~END_DATA_TAB");

            // The sheet gets one row per BlockData entry instead of two columns. Headings appear
            // as stored, for example "CONCRETE", without the title-casing used in the text table.
            if (GetDocument().xlsBook != null && GetDocument().xlsSheet.name == "(1)")
            {
                foreach (string iLine in BlockData)
                {
                    strArray = iLine.Split(strColumns, StringSplitOptions.RemoveEmptyEntries);
                    GetDocument().xlsRow++;
                    GetDocument().xlsCol = 0;
                    // A single piece means a heading, so only that text is written. Two or more
                    // pieces write the parameter and the value, and any pieces after the second go
                    // through further xlsPutStr calls.
                    if (strArray.GetUpperBound(0) == 0)
                    {
                        GetDocument().xlsPutStr(0, 1, strArray[0].Trim());
                    }
                    else
                    {
                        GetDocument().xlsPutStr(0, 1, strArray[0].Trim());
                        GetDocument().xlsPutStr(0, 4, strArray[1].Trim());
                    }

                    if (strArray.GetUpperBound(0) > 1)
                    {
                        for (int jj = 2; jj <= strArray.GetUpperBound(0); jj++)
                        {
                            GetDocument().xlsPutStr(0, 1, strArray[jj].Trim());
                        }
                    }
                }
            }
        }
    }
}
