/*
 * Turns the punching-shear results in punout.dat, found in the folder named by the first program
 * argument, into section 30 of the report and, when a workbook is open, an Excel sheet.
 * ProcessBlock runs in one of two modes set by the document's PrintStatus. Without printing, it
 * switches the section on and reads each column's blocks, which also loads reinforcement settings
 * into the document. With printing, it writes a heading, the settings, one table per column and
 * closing notes. ReadBlockData pulls one named block out of the file, and WriteBlockColumn merges
 * a column's three blocks into a 14-column ~DATA_TAB table. Text goes through GeneralDataBlock and
 * the document's myWriter, and Excel output goes through the document's shared cursor (xlsRow,
 * xlsCol, xlsAlignH), which each method moves on in call order.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;

namespace ReportGenerator {
    /// <summary>
    /// Keeps the parsed blocks and a reusable text buffer for one report section; all output state
    /// lives in the CDoc given to the constructor.
    /// </summary>
    internal class BlockDetailedPunchingShear {
        private List<string> DataLines = new List<string>();
        /// <summary>
        /// DataGeometry, DataStress and DataReinforcement are overwritten for each column in
        /// ProcessBlock before being handed to WriteBlockColumn.
        /// </summary>
        private List<string> DataGeometry = new List<string>();
        private List<string> DataStress = new List<string>();
        private List<string> DataReinforcement = new List<string>();
        /// <summary>
        /// Reassigned by every ReadBlockData call and not kept open between calls.
        /// </summary>
        private StreamReader myReader;
        /// <summary>
        /// Shared scratch list for GeneralDataBlock.WriteTextBlock; each use clears it first, and
        /// the Excel writes that follow read the same entries back.
        /// </summary>
        private List<string> TextLines = new List<string>();
        public CDoc myDoc;
        /// <summary>
        /// Number of columns to report, set in ProcessBlock as nSpan + 1, so 3 spans give columns 1
        /// to 4.
        /// </summary>
        public int nColumns;

        public BlockDetailedPunchingShear(CDoc doc) {
            myDoc = doc;
        }

        private CDoc GetDocument() {
            return myDoc;
        }

        /// <summary>
        /// Called once per pass: with PrintStatus false it only enables the section and reads the
        /// blocks, and with PrintStatus true it writes the report text and, if a workbook exists, a
        /// sheet named "(30)".
        /// </summary>
        public void ProcessBlock() {
            nColumns = myDoc.nSpan + 1;
            string FileName = "";
            FileName = GetDocument().ArgumentList[0].Trim() + "\\punout.dat";

            // Without the results file the section is skipped in both passes, and Sec_30 is left
            // unchanged.
            if (!File.Exists(FileName)) {
                return;
            } else {
                // A non-print pass sets Sec_30, and the print pass below writes nothing unless
                // Sec_30 is true.
                if (!GetDocument().PrintStatus) {
                    GetDocument().Sec_30 = true;
                }

                if (GetDocument().PrintStatus) {
                    if (!GetDocument().Sec_30) {
                        return;
                    }

                    GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 10, 1, 0, 1, 0);
                    GeneralDataBlock.WriteBlankLine(1);
                    TextLines.Clear();
                    TextLines.Add(" 30 - PUNCHING SHEAR REINFORCEMENT");
                    GeneralDataBlock.WriteTextBlock(TextLines);
                    GeneralDataBlock.WriteBlankLine(1);

                    // A new sheet is added and the cursor reset to row 1, column 1, before the
                    // title goes in; the later writes in this class move xlsRow and xlsCol on from
                    // here.
                    if (GetDocument().xlsBook != null) {
                        GetDocument().xlsSheet = GetDocument().xlsBook.addSheet("(30)");
                        GetDocument().xlsRow = 1;
                        GetDocument().xlsCol = 1;
                        GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
                        GetDocument().xlsPutStr(0, 0, "30 - PUNCHING SHEAR REINFORCEMENT");
                    }

                    GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);

                    // These settings are document fields that ReadBlockData sets while scanning
                    // punout.dat. In this method it runs only in the column loop below, so on a
                    // print pass they show what earlier reads left behind.
                    TextLines.Clear();
                    if (GetDocument().ShearPlacementMethod == 1) {
                        TextLines.Add("Reinforcement option: " + "Stud");
                    } else {
                        TextLines.Add("Reinforcement option: " + "Stirrup");
                    }
                    // A zero value counts as not given, and its line is left out.
                    if (GetDocument().RebarSize_shear != 0) {
                        TextLines.Add("Bar Size: " + GetDocument().RebarSize_shear.ToString());
                    }

                    if (GetDocument().Stud_Diameter != 0) {
                        TextLines.Add("Stud diameter: " + GetDocument().Stud_Diameter.ToString());
                    }
                    if (GetDocument().Rails_Per_Side_B != 0) {
                        TextLines.Add("Number of rails per side b: " + GetDocument().Rails_Per_Side_B.ToString());
                    }
                    if (GetDocument().Rails_Per_Side_D != 0) {
                        TextLines.Add("Number of rails per side d: " + GetDocument().Rails_Per_Side_D.ToString());
                    }

                    GeneralDataBlock.WriteTextBlock(TextLines);

                    // The sheet gets the same settings lines as the text report, starting two rows
                    // below the current row.
                    if (GetDocument().xlsBook != null) {
                        GetDocument().xlsRow += 2;
                        GetDocument().xlsCol = 1;
                        GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
                        for (int i = 0; i < TextLines.Count; i++) {
                            GetDocument().xlsPutStr(1, 0, TextLines[i]);
                        }
                    }
                }

                // Columns are numbered from 1, and their blocks are found by headings such as
                // "13.1 - Column 2". All three blocks are read even on a non-print pass, which is
                // where the document's reinforcement settings get loaded. Each read drops the
                // first 4 lines of the block and stops at the first line containing "NOTE".
                for (int iij = 1; iij <= nColumns; iij++) {
                    DataGeometry = ReadBlockData("13.1 - Column " + iij.ToString().Trim(), 4, "NOTE", FileName);
                    DataStress = ReadBlockData("13.2 - Column " + iij.ToString().Trim(), 4, "NOTE", FileName);
                    DataReinforcement = ReadBlockData("13.3 - Column " + iij.ToString().Trim(), 4, "NOTE", FileName);
                    // The legend below is written even when WriteBlockColumn returns early for an
                    // empty geometry block.
                    if (GetDocument().PrintStatus) {
                        WriteBlockColumn(DataGeometry, DataStress, DataReinforcement, iij);
                        TextLines.Clear();
                        // Uses the same test as the table heading: 1 means studs, and any other
                        // value means stirrup legs.
                        if (GetDocument().ShearPlacementMethod != 1) {
                            TextLines.Add("Dist. = Distance between the legs");
                        } else {
                            TextLines.Add("Dist. = Distance between shear studs between layers");
                        }

                        GeneralDataBlock.WriteTextBlock(TextLines);
                        GeneralDataBlock.WriteBlankLine(1);

                        if (GetDocument().xlsBook != null) {
                            GetDocument().xlsRow += 1;
                            GetDocument().xlsCol = 1;
                            GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
                            GetDocument().xlsPutStr(1, 0, TextLines[0]);
                        }
                    }
                }

                // These notes explain markers written by WriteBlockColumn, such as the "---" rows
                // for reinforcement lines that start with "Punching".
                if (GetDocument().PrintStatus) {
                    TextLines.Clear();
                    TextLines.Add("Note: Columns with --- have not been checked for punching shear.");
                    TextLines.Add("Note: Columns with *** have exceeded the maximum allowable shear stress.");
                    TextLines.Add("Note: For the layers with As = 0.00, more reinforcement is provided to satisfy provision 13.3.7.4 of canadian-04 design code.");

                    GeneralDataBlock.WriteTextBlock(TextLines);

                    if (GetDocument().xlsBook != null) {
                        GetDocument().xlsRow += 2;
                        GetDocument().xlsCol = 1;
                        GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
                        for (int i = 0; i < TextLines.Count; i++) {
                            GetDocument().xlsPutStr(1, 0, TextLines[i]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Scans FileName from the top for the line containing name and collects the non-blank
        /// lines after it until the next "13.1 -", "13.2 -" or "13.3 -" heading. It then drops the
        /// first nCommentLines and cuts the rest at the first line containing EndOfBlockString. Any
        /// setting line read before the scan stops updates the document, so settings lying after
        /// the stopping heading are not seen by that call. Returns an empty list if name never
        /// appears.
        /// </summary>
        public List<string> ReadBlockData(string name, int nCommentLines, string EndOfBlockString, string FileName) {
            List<string> dataFound = new List<string>();
            string s = "";
            string[] ss;
            bool found = false;

            // The file is opened again on each call and closed after the scan, also when a
            // setting fails to convert.
            using (myReader = new StreamReader(FileName))
            while (!myReader.EndOfStream) {
                s = myReader.ReadLine();
                // Blank lines are skipped entirely, so they neither count toward nCommentLines nor
                // end a block.
                if (s.Trim() != "") {

                    if (s.Trim().Contains("Bar size")) {
                        // Split() with no arguments splits on each whitespace character and keeps
                        // empty entries, so these fixed indices assume a fixed spacing; "a  b"
                        // gives "a", "", "b", with b at index 2. A value that is not a number
                        // makes Convert throw out of this method.
                        ss = s.Split();
                        if (ss.Length - 1 >= 4) {
                            GetDocument().RebarSize_shear = Convert.ToDouble(ss[4]);
                        }
                    }
                    if (s.Trim().Contains("Stud Diameter")) {
                        ss = s.Split();
                        if (ss.Length - 1 >= 6) {
                            // If the expected slot is empty because of one extra space, the next
                            // slot is tried instead.
                            if (ss[6] != "") {
                                GetDocument().Stud_Diameter = Convert.ToDouble(ss[6]);
                            } else if (ss.Length - 1 >= 7) {
                                if (ss[7] != "") {
                                    GetDocument().Stud_Diameter = Convert.ToDouble(ss[7]);
                                }
                            }
                        }
                    }
                    if (s.Trim().Contains("Number of Rails Per Side b")) {
                        ss = s.Split();
                        if (ss.Length - 1 >= 8) {
                            GetDocument().Rails_Per_Side_B = Convert.ToDouble(ss[8]);
                        }
                    }
                    if (s.Trim().Contains("Number of Rails Per Side d")) {
                        ss = s.Split();
                        if (ss.Length - 1 >= 8) {
                            GetDocument().Rails_Per_Side_D = Convert.ToDouble(ss[8]);
                        }
                    }

                    // ShearPlacementMethod picks the stud or stirrup wording and the row layout
                    // that WriteBlockColumn uses.
                    if (s.Trim().Contains("Reinf option")) {
                        ss = s.Split();
                        if (ss.Length - 1 >= 4) {
                            GetDocument().ShearPlacementMethod = Convert.ToUInt32(ss[4]);
                        }
                    }

                    // A block ends at the next heading of any of the three kinds. The target's own
                    // heading does not stop the scan, because found is still false when that line
                    // is read.
                    if (s.Trim().Contains("13.1 -") || s.Trim().Contains("13.2 -") || s.Trim().Contains("13.3 -")) {
                        if (found) {
                            break;
                        }
                    }


                    // The heading line only sets found and is not collected; Contains matches the
                    // name anywhere in the line.
                    if (s.Contains(name) & !found) {
                        found = true;
                    } else if (found) {
                        dataFound.Add(s);
                    }
                }
            }
            myReader.Close();

            // With nCommentLines 4, 10 collected lines leave 6, and 3 collected lines leave none.
            if (dataFound.Count >= nCommentLines) {
                dataFound.RemoveRange(0, nCommentLines);
            } else {
                dataFound.Clear();
            }

            string Aux = "";
            for (int ii = 0; ii < dataFound.Count; ii++) {
                Aux = dataFound[ii];
                if (Aux.Trim().Contains(EndOfBlockString)) {
                    dataFound.RemoveRange(ii, dataFound.Count - ii);
                    break; 
                }
            }

            return dataFound;
        }

        /// <summary>
        /// Writes one ~DATA_TAB table for a column from three line lists matched by position, so
        /// DataStress and DataReinforcement need at least as many lines as DataGeometry. Nothing at
        /// all is written when the geometry list is empty.
        /// </summary>
        public void WriteBlockColumn(List<string> DataGeometry, List<string> DataStress, List<string> DataReinforcement, int ColumnNumber) {
            string[] cc;
            string[] cct;
            string[] cch;

            int i;
            int ii;

            if (DataGeometry.Count == 0) {
                return;
            }

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
            TextLines.Clear();
            TextLines.Add("Column - " + ColumnNumber);
            GeneralDataBlock.WriteTextBlock(TextLines);
            if (GetDocument().xlsBook != null) {
                GetDocument().xlsRow += 2;
                GetDocument().xlsCol = 1;
                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
                GetDocument().xlsPutStr(1, 0, TextLines[0]);
            }

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
            // The 14 written here matches the count of widths, headings and unit tokens on the
            // following lines. "^" fills the unit slot of unitless columns, so each of those lines
            // keeps 14 space-separated tokens.
            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            GetDocument().myWriter.WriteLine("14");
            GetDocument().myWriter.WriteLine("6 6 8 8 8 8 8 8 7 7 7 7 7 7");
            if (GetDocument().ShearPlacementMethod == 1) {
                GetDocument().myWriter.WriteLine("Layer Cond. a d b1 b2 Vu Mu Stress Allow. Ratio As NStuds Dist.");
            } else {
                GetDocument().myWriter.WriteLine("Layer Cond. a d b1 b2 Vu Mu Stress Allow. Ratio As NLegs Dist.");
            }
            // Any Unit other than "US" or "SI" gets the cm, T and kg/cm2 units.
            if (GetDocument().Unit == "US") {
                GetDocument().myWriter.WriteLine("^ ^ in in in in k k-ft ksi ksi ^ in2 ^ in");
            } else if (GetDocument().Unit == "SI") {
                GetDocument().myWriter.WriteLine("^ ^ mm mm mm mm kN kN-m MPa MPa ^ mm2 ^ mm");
            } else {
                GetDocument().myWriter.WriteLine("^ ^ cm cm cm cm T T-m kg/cm2 kg/cm2 ^ cm2 ^ cm");
            }


            // The sheet gets the same headings and units as two rows, each started at column 0 and
            // filled one cell at a time.
            if (GetDocument().xlsBook != null) {
                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_CENTER;
                GetDocument().xlsRow += 1;
                GetDocument().xlsCol = 0;
                GetDocument().xlsPutStr(0, 1, "Layer");
                GetDocument().xlsPutStr(0, 1, "Cond.");
                GetDocument().xlsPutStr(0, 1, "a");
                GetDocument().xlsPutStr(0, 1, "d");
                GetDocument().xlsPutStr(0, 1, "b1");
                GetDocument().xlsPutStr(0, 1, "b2");
                GetDocument().xlsPutStr(0, 1, "Vu");
                GetDocument().xlsPutStr(0, 1, "Mu");
                GetDocument().xlsPutStr(0, 1, "Stress");
                GetDocument().xlsPutStr(0, 1, "Allow.");
                GetDocument().xlsPutStr(0, 1, "Ratio");
                GetDocument().xlsPutStr(0, 1, "As");
                GetDocument().xlsPutStr(0, 1, GetDocument().ShearPlacementMethod == 1 ? "NStuds" : "NLegs");
                GetDocument().xlsPutStr(0, 1, "Dist.");

                GetDocument().xlsRow += 1;
                GetDocument().xlsCol = 0;
                if (GetDocument().Unit == "US") {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "in");
                    GetDocument().xlsPutStr(0, 1, "in");
                    GetDocument().xlsPutStr(0, 1, "in");
                    GetDocument().xlsPutStr(0, 1, "in");
                    GetDocument().xlsPutStr(0, 1, "k");
                    GetDocument().xlsPutStr(0, 1, "k-ft");
                    GetDocument().xlsPutStr(0, 1, "ksi");
                    GetDocument().xlsPutStr(0, 1, "ksi");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "in2");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "in");
                } else if (GetDocument().Unit == "SI") {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "mm");
                    GetDocument().xlsPutStr(0, 1, "mm");
                    GetDocument().xlsPutStr(0, 1, "mm");
                    GetDocument().xlsPutStr(0, 1, "mm");
                    GetDocument().xlsPutStr(0, 1, "kN");
                    GetDocument().xlsPutStr(0, 1, "kN-m");
                    GetDocument().xlsPutStr(0, 1, "MPa");
                    GetDocument().xlsPutStr(0, 1, "MPa");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "mm2");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "mm");
                } else {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "cm");
                    GetDocument().xlsPutStr(0, 1, "cm");
                    GetDocument().xlsPutStr(0, 1, "cm");
                    GetDocument().xlsPutStr(0, 1, "cm");
                    GetDocument().xlsPutStr(0, 1, "T");
                    GetDocument().xlsPutStr(0, 1, "T-m");
                    GetDocument().xlsPutStr(0, 1, "kg/cm2");
                    GetDocument().xlsPutStr(0, 1, "kg/cm2");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "cm2");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "cm");
                }
            }

            // Each line is split on spaces with empty entries removed, so the indices below count
            // values regardless of spacing.
            for (i = 0; i < DataGeometry.Count; i++) {
                cc = DataGeometry[i].Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                cct = DataStress[i].Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                cch = DataReinforcement[i].Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                // A reinforcement line starting with "Punching" replaces the whole row with 14
                // "---" cells, matching the note written at the end of ProcessBlock.
                if (cch[0] == "Punching") {
                    GetDocument().myWriter.WriteLine("--- --- --- --- --- --- --- --- --- --- --- --- --- ---");
                    if (GetDocument().xlsBook != null) {
                        GetDocument().xlsRow += 1;
                        GetDocument().xlsCol = 0;
                        for (ii = 0; ii <= 13; ii++) {
                            GetDocument().xlsPutStr(0, 1, "---");
                        }
                    }
                } else if (GetDocument().ShearPlacementMethod == 0) {
                    double NAux;
                    NAux = Convert.ToDouble(cch[4]);
                    // Row layout: geometry values 0 to 5 (Layer to b2), stress values 2 to 6 (Vu
                    // to Ratio) and reinforcement values 3 to 5 (As, count, Dist.), giving 6 + 5 +
                    // 3 = 14 cells.
                    GetDocument().myWriter.WriteLine(cc[0].Trim() + " " +
                            cc[1].Trim().Replace(" ", "^") + " " +
                            cc[2].Trim().Replace(" ", "^") + " " +
                            cc[3].Trim().Replace(" ", "^") + " " +
                            cc[4].Trim().Replace(" ", "^") + " " +
                            cc[5].Trim().Replace(" ", "^") + " " +
                            cct[2].Trim().Replace(" ", "^") + " " +
                            cct[3].Trim().Replace(" ", "^") + " " +
                            cct[4].Trim().Replace(" ", "^") + " " +
                            cct[5].Trim().Replace(" ", "^") + " " +
                            cct[6].Trim().Replace(" ", "^") + " " +
                            cch[3].Trim().Replace(" ", "^") + " " +
                            cch[4].Trim().Replace(" ", "^") + " " +
                            cch[5].Trim().Replace(" ", "^") + " ");
                    // The sheet row repeats the same 14 values, starting at column 0 of a new row.
                    if (GetDocument().xlsBook != null) {
                        GetDocument().xlsRow += 1;
                        GetDocument().xlsCol = 0;
                        for (ii = 0; ii <= 5; ii++) {
                            GetDocument().xlsPutStr(0, 1, cc[ii]);
                        }
                        for (ii = 2; ii <= 6; ii++) {
                            GetDocument().xlsPutStr(0, 1, cct[ii]);
                        }
                        for (ii = 3; ii <= 5; ii++) {
                            GetDocument().xlsPutStr(0, 1, cch[ii]);
                        }
                    }
                } else {
                    // For other placement methods the same layout is tried first. If it throws,
                    // for example because the reinforcement line has only five values and cch[5]
                    // is out of range, the catch rebuilds the row from reinforcement values 2 to 4
                    // instead.
                    try {
                        GetDocument().myWriter.WriteLine(cc[0].Trim() + " " +
                            cc[1].Trim().Replace(" ", "^") + " " +
                            cc[2].Trim().Replace(" ", "^") + " " +
                            cc[3].Trim().Replace(" ", "^") + " " +
                            cc[4].Trim().Replace(" ", "^") + " " +
                            cc[5].Trim().Replace(" ", "^") + " " +
                            cct[2].Trim().Replace(" ", "^") + " " +
                            cct[3].Trim().Replace(" ", "^") + " " +
                            cct[4].Trim().Replace(" ", "^") + " " +
                            cct[5].Trim().Replace(" ", "^") + " " +
                            cct[6].Trim().Replace(" ", "^") + " " +
                            cch[3].Trim().Replace(" ", "^") + " " +
                            cch[4].Trim().Replace(" ", "^") + " " +
                            cch[5].Trim().Replace(" ", "^") + " ");
                        if (GetDocument().xlsBook != null) {
                            GetDocument().xlsRow += 1;
                            GetDocument().xlsCol = 0;
                            for (ii = 0; ii <= 5; ii++) {
                                GetDocument().xlsPutStr(0, 1, cc[ii]);
                            }
                            for (ii = 2; ii <= 6; ii++) {
                                GetDocument().xlsPutStr(0, 1, cct[ii]);
                            }
                            for (ii = 3; ii <= 5; ii++) {
                                GetDocument().xlsPutStr(0, 1, cch[ii]);
                            }
                        }
                    } catch {
                        GetDocument().myWriter.WriteLine(cc[0].Trim() + " " +
                            cc[1].Trim().Replace(" ", "^") + " " +
                            cc[2].Trim().Replace(" ", "^") + " " +
                            cc[3].Trim().Replace(" ", "^") + " " +
                            cc[4].Trim().Replace(" ", "^") + " " +
                            cc[5].Trim().Replace(" ", "^") + " " +
                            cct[2].Trim().Replace(" ", "^") + " " +
                            cct[3].Trim().Replace(" ", "^") + " " +
                            cct[4].Trim().Replace(" ", "^") + " " +
                            cct[5].Trim().Replace(" ", "^") + " " +
                            cct[6].Trim().Replace(" ", "^") + " " +
                            cch[2].Trim().Replace(" ", "^") + " " +
                            cch[3].Trim().Replace(" ", "^") + " " +
                            cch[4].Trim().Replace(" ", "^") + " ");
                        // The sheet row uses the same shifted reinforcement values as the text row
                        // just written.
                        if (GetDocument().xlsBook != null) {
                            GetDocument().xlsRow += 1;
                            GetDocument().xlsCol = 0;
                            for (ii = 0; ii <= 5; ii++) {
                                GetDocument().xlsPutStr(0, 1, cc[ii]);
                            }
                            for (ii = 2; ii <= 6; ii++) {
                                GetDocument().xlsPutStr(0, 1, cct[ii]);
                            }
                            for (ii = 2; ii <= 4; ii++) {
                                GetDocument().xlsPutStr(0, 1, cch[ii]);
                            }
                        }
                    }
                }
            }
            // Closes the table opened with ~DATA_TAB; it is reached for every column whose
            // geometry block was not empty.
            GetDocument().myWriter.WriteLine("~END_DATA_TAB");
        }
    }
}
