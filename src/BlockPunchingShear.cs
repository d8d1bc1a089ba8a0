/*
 * Builds section 13 of the report, on punching shear, from the file punout_compact.dat in the
 * folder named by the document's first argument. ProcessBlock is called in two passes, told apart
 * by the document's PrintStatus. With PrintStatus false it writes nothing and only sets Sec_13 and
 * a Sec_13_1/2/3 flag for each subsection that has rows. With PrintStatus true it writes the
 * sections whose flags are set. For each subsection, ReadBlockData rescans the file from the start
 * and returns that subsection's rows. A WriteBlock11x method then emits them as a ~DATA_TAB table
 * through the document's writer. When a workbook exists and the output isn't concise, the same
 * table is copied to a "(13)" sheet through the document's shared xlsRow/xlsCol cursor. The flag
 * pass has to run first, because each writer returns at once when its flag is unset.
 */
namespace ReportGenerator
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// Holds no result of its own. Everything it produces goes through the document passed to the
    /// constructor, and the only state it keeps between calls is the two line lists below.
    /// </summary>
    internal class BlockPunchingShear
    {
        /// <summary>
        /// Source of the input folder, unit system, font, pass flags, text writer and workbook
        /// cursor. Every method reaches it through GetDocument.
        /// </summary>
        public CDoc myDoc;
        /// <summary>
        /// Replaced by a new reader on each ReadBlockData call and closed before that call returns,
        /// so no reader stays open between sections.
        /// </summary>
        System.IO.StreamReader myReader;

        /// <summary>
        /// Rows of the subsection most recently read. ProcessBlock overwrites it before each
        /// section.
        /// </summary>
        private List<string> DataLines = new List<string>();
        /// <summary>
        /// Scratch list for plain text lines handed to WriteTextBlock. Every user clears it first.
        /// After a write method returns it still holds that method's last text, which ProcessBlock
        /// replaces before writing its notes.
        /// </summary>
        private List<string> TextLines = new List<string>();

        public BlockPunchingShear(CDoc doc)
        {
            myDoc = doc;
        }

        CDoc GetDocument()
        {
            return myDoc;
        }

        public void ProcessBlock(bool concise)
        {
            string filename = "";

            // The first argument is trimmed and joined to the fixed file name with a backslash.
            // ArgumentList must have at least one element.
            filename = GetDocument().ArgumentList[0].Trim() + "\\punout_compact.dat";

            // Without the file nothing is written and no flag is set, so the writing pass later
            // also finds Sec_13 false and skips the section.
            if (!File.Exists(filename))
            {
                return;
            }

            // In the flag pass the section as a whole is marked present as soon as the file
            // exists, even if no subsection turns out to have rows.
            if (GetDocument().PrintStatus == false)
            {
                GetDocument().Sec_13 = true;
            }

            if (GetDocument().PrintStatus)
            {
                if (GetDocument().Sec_13 == false)
                {
                    return;
                }

                // Section heading style and a blank line are written before the concise check, so
                // concise output gets them too but no numbered title.
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 10, 1, 0, 1, 0);
                GeneralDataBlock.WriteBlankLine(1);
                // In concise mode no "(13)" sheet is added, and every later sheet write in this
                // class is also guarded by !concise. Nothing from this section can land on a sheet
                // left over from an earlier section.
                if (!concise)
                {
                    TextLines.Clear();
                    TextLines.Add(" 13 - PUNCHING SHEAR REINFORCEMENT");
                    GeneralDataBlock.WriteTextBlock(TextLines);
                    GeneralDataBlock.WriteBlankLine(1);
                    if (GetDocument().xlsBook != null)
                    {
                        // The new sheet becomes the document's current sheet, with its cursor
                        // reset to row 1, column 1 before the title goes in.
                        GetDocument().xlsSheet = GetDocument().xlsBook.addSheet("(13)");
                        GetDocument().xlsRow = 1;
                        GetDocument().xlsCol = 1;
                        GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
                        GetDocument().xlsPutStr(0, 0, "13 - PUNCHING SHEAR REINFORCEMENT");
                    }
                }
            }

            // Each subsection is found by its "13.x - " marker. The four non-blank lines after the
            // marker are skipped, and the rows stop before the first line holding "NOTE".
            DataLines = ReadBlockData("13.1 - ", 4, "NOTE", filename);
            // 13.1 is handled only when not concise, in both passes. In concise mode Sec_13_1 is
            // never set and the geometry table never appears.
            if (DataLines != null && DataLines.Count > 0 && !concise)
            {
                if (GetDocument().PrintStatus)
                {
                    WriteBlock111(DataLines);
                }

                // Marks that the flag pass found rows, which WriteBlock111 checks in the writing
                // pass.
                if (GetDocument().PrintStatus == false)
                {
                    GetDocument().Sec_13_1 = true;
                }
            }

            // Stresses are read in both modes. Concise only changes the heading and drops the
            // sheet copy inside WriteBlock112.
            DataLines = ReadBlockData("13.2 - ", 4, "NOTE", filename);
            if (DataLines != null && DataLines.Count > 0)
            {
                if (GetDocument().PrintStatus)
                {
                    WriteBlock112(DataLines, concise);
                }

                if (GetDocument().PrintStatus == false)
                {
                    GetDocument().Sec_13_2 = true;
                }
            }

            DataLines = ReadBlockData("13.3 - ", 4, "NOTE", filename);
            if (DataLines != null && DataLines.Count > 0)
            {
                if (GetDocument().PrintStatus)
                {
                    // The footnote follows the reinforcement table directly and explains the Dist
                    // headers written there.
                    WriteBlock113(DataLines, concise);
                    TextLines.Clear();
                    TextLines.Add("Dist. = Distance measured from the face of support");
                    GeneralDataBlock.WriteTextBlock(TextLines);
                }

                if (GetDocument().PrintStatus == false)
                {
                    GetDocument().Sec_13_3 = true;
                }
            }

            // Closing notes explain the "---" and "***" markers the tables write for unchecked and
            // overstressed columns. They are written in both modes.
            if (GetDocument().PrintStatus)
            {
                TextLines.Clear();
                TextLines.Add("Note: Columns with --- have not been checked for punching shear.");
                TextLines.Add("Note: Columns with *** have exceeded the maximum allowable shear stress.");
                GeneralDataBlock.WriteTextBlock(TextLines);
                if (GetDocument().xlsBook != null && !concise)
                {
                    // Notes go two rows below the last sheet row used, one line per xlsPutStr
                    // call.
                    GetDocument().xlsRow = GetDocument().xlsRow + 2;
                    GetDocument().xlsCol = 1;
                    GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
                    for (int k = 0; k < TextLines.Count; k++)
                    {
                        GetDocument().xlsPutStr(1, 0, TextLines[k]);
                    }
                }
            }
        }

        /// <summary>
        /// Scans the whole file from its first line. Capture starts after the first line containing
        /// name in upper case, then keeps every non-blank line until the next line naming any of
        /// the three subsections, or until the file ends. The first nCommentLines kept lines are
        /// dropped, and everything from the first line containing EndOfBlockString is cut. Example:
        /// marker, four heading lines, rows A, B, C, a NOTE line, then the 13.2 marker. Eight lines
        /// are kept, four are dropped, and the cut at the NOTE leaves A, B, C. Returns an empty
        /// list, not null, when the marker is missing.
        /// </summary>
        public List<string> ReadBlockData(string name, int nCommentLines, string EndOfBlockString, string FileName)
        {
            List<string> Buffer = new List<string>();
            string Buf = "";
            bool GetData = false;

            myReader = new System.IO.StreamReader(FileName);

            while (!(myReader.EndOfStream))
            {
                Buf = myReader.ReadLine();

                // Blank lines are ignored entirely, so they neither count toward nCommentLines nor
                // end the capture.
                if (Buf.Trim() != "")
                {
                    // End of Punching Shear Check
                    if (Buf.Trim().Contains("13.1 -") || Buf.Trim().Contains("13.2 -") || Buf.Trim().Contains("13.3 -"))
                    {
                        // A marker seen before capture starts doesn't stop the scan. This lets the
                        // subsection's own marker line reach the start test below.
                        if (GetData)
                        {
                            break;
                        }
                    }

                    // The marker line itself is never stored: only lines after the one that sets
                    // GetData go to the buffer.
                    if (Buf.Contains(name.ToUpper()) && !GetData)
                    {
                        GetData = true;
                    }
                    else if (GetData)
                    {
                        Buffer.Add(Buf);
                    }
                }
            }

            myReader.Close();

            // With fewer kept lines than nCommentLines the subsection counts as empty, and callers
            // then skip it.
            if (Buffer.Count >= nCommentLines)
            {
                Buffer.RemoveRange(0, nCommentLines);
            }
            else
            {
                Buffer.Clear();
            }

            string mytext = "";
            // After RemoveRange, Count equals i, so the loop ends at the first matching line. That
            // line and all after it are gone.
            for (int i = 0; i < Buffer.Count; i++)
            {
                mytext = Buffer[i];
                if (mytext.Trim().Contains(EndOfBlockString))
                {
                    Buffer.RemoveRange(i, Buffer.Count - i);
                }
            }

            return Buffer;
        }

        /// <summary>
        /// Writes the critical-section geometry table. It returns without output unless the flag
        /// pass set Sec_13_1 and there is at least one row.
        /// </summary>
        public void WriteBlock111(List<string> DataLines)
        {
            string[] SplitBuf = null;
            string[] spacer = { " " };

            if (!GetDocument().Sec_13_1)
            {
                return;
            }

            if (DataLines.Count == 0)
            {
                return;
            }

            // The heading and the table body get different style blocks, each written just before
            // the text it applies to.
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
            TextLines.Clear();
            TextLines.Add("13.1 Critical Section Geometry");
            GeneralDataBlock.WriteTextBlock(TextLines);
            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsCol = 1;
                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
                GetDocument().xlsPutStr(3, 0, TextLines[0]);
            }

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
            // Table markup for the document writer: ~DATA_TAB, a blank line, "000", the column
            // count, one width per column, a header row, a units row, the records, then
            // ~END_DATA_TAB. Cells are separated by spaces, so "^" stands for an empty cell or a
            // space inside a label.
            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            GetDocument().myWriter.WriteLine("7");
            GetDocument().myWriter.WriteLine("9 9 9 11 11 11 11");
            GetDocument().myWriter.WriteLine("Column Layer Cond. a d b1 b2");

            // "US" gives inches and "SI" gives millimetres. Any other Unit value falls through to
            // centimetres, here and in every other table of this section.
            if (GetDocument().Unit == "US")
            {
                GetDocument().myWriter.WriteLine("^ ^ ^ in in in in");
            }
            else if (GetDocument().Unit == "SI")
            {
                GetDocument().myWriter.WriteLine("^ ^ ^ mm mm mm mm");
            }
            else
            {
                GetDocument().myWriter.WriteLine("^ ^ ^ cm cm cm cm");
            }

            // The sheet gets the same header and units rows. The cursor moves to a new row at
            // column 0, and each xlsPutStr(0, 1, ...) call supplies the next column of that row in
            // table order.
            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_CENTER;
                GetDocument().xlsRow++;
                GetDocument().xlsCol = 0;
                GetDocument().xlsPutStr(0, 1, "Column");
                GetDocument().xlsPutStr(0, 1, "Layer");
                GetDocument().xlsPutStr(0, 1, "Cond.");
                GetDocument().xlsPutStr(0, 1, "a");
                GetDocument().xlsPutStr(0, 1, "d");
                GetDocument().xlsPutStr(0, 1, "b1");
                GetDocument().xlsPutStr(0, 1, "b2");
                GetDocument().xlsRow++;
                GetDocument().xlsCol = 0;
                if (GetDocument().Unit == "US")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "in");
                    GetDocument().xlsPutStr(0, 1, "in");
                    GetDocument().xlsPutStr(0, 1, "in");
                    GetDocument().xlsPutStr(0, 1, "in");
                }
                else if (GetDocument().Unit == "SI")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "mm");
                    GetDocument().xlsPutStr(0, 1, "mm");
                    GetDocument().xlsPutStr(0, 1, "mm");
                    GetDocument().xlsPutStr(0, 1, "mm");
                }
                else
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "cm");
                    GetDocument().xlsPutStr(0, 1, "cm");
                    GetDocument().xlsPutStr(0, 1, "cm");
                    GetDocument().xlsPutStr(0, 1, "cm");
                }
            }

            foreach (string record in DataLines)
            {
                // Runs of spaces collapse, since empty entries are dropped. A record needs at
                // least two tokens, and seven unless the second is "Not". Fewer tokens throw an
                // index exception here.
                SplitBuf = record.Split(spacer, StringSplitOptions.RemoveEmptyEntries);
                // A second token "Not" marks a column that wasn't checked. Its label is followed
                // by six "---" cells, so the row still has seven columns.
                if (SplitBuf[1] == "Not")
                {
                    GetDocument().myWriter.WriteLine(SplitBuf[0].Trim() + " --- --- --- --- --- ---");
                    if (GetDocument().xlsBook != null)
                    {
                        GetDocument().xlsRow++;
                        GetDocument().xlsCol = 0;
                        GetDocument().xlsPutStr(0, 1, SplitBuf[0]);
                        for (int i = 1; i <= 6; i++)
                        {
                            GetDocument().xlsPutStr(0, 1, "---");
                        }
                    }
                }
                else
                {
                    // Only the first seven tokens are written. Any token beyond the seventh is
                    // dropped from both the text and the sheet.
                    GetDocument().myWriter.WriteLine(SplitBuf[0].Trim() + " " + SplitBuf[1].Trim().Replace(" ", "^") + " "
                                + SplitBuf[2].Trim().Replace(" ", "^") + " " + SplitBuf[3].Trim().Replace(" ", "^") + " "
                                + SplitBuf[4].Trim().Replace(" ", "^") + " " + SplitBuf[5].Trim().Replace(" ", "^") + " "
                                + SplitBuf[6].Trim().Replace(" ", "^") + " ");
                    if (GetDocument().xlsBook != null)
                    {
                        GetDocument().xlsRow++;
                        GetDocument().xlsCol = 0;
                        for (int i = 0; i <= 6; i++)
                        {
                            GetDocument().xlsPutStr(0, 1, SplitBuf[i]);
                        }
                    }

                }
            }

            // Closes the table opened above. Without this marker the following text would belong
            // to the table.
            GetDocument().myWriter.WriteLine("~END_DATA_TAB");
        }

        /// <summary>
        /// Writes the ten-column stress table. Its flag and empty-row checks work as in
        /// WriteBlock111. Concise only drops the "13.2" number from the heading and leaves out
        /// every sheet write.
        /// </summary>
        public void WriteBlock112(List<string> DataLines, bool concise)
        {
            string[] SplitBuf = null;
            string[] spacer = { " " };

            if (!GetDocument().Sec_13_2)
            {
                return;
            }

            if (DataLines.Count == 0)
            {
                return;
            }

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
            TextLines.Clear();
            if (!concise)
            {
                TextLines.Add("13.2 Critical Section Stresses");
            }
            if (concise)
            {
                TextLines.Add("Critical Section Stresses");
            }
            GeneralDataBlock.WriteTextBlock(TextLines);
            if (GetDocument().xlsBook != null && !concise)
            {
                GetDocument().xlsCol = 1;
                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
                // TextLines[0] is the heading just added, which is always present because exactly
                // one of the two branches above adds it.
                GetDocument().xlsPutStr(3, 0, TextLines[0]);
            }

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            GetDocument().myWriter.WriteLine("10");
            GetDocument().myWriter.WriteLine("7 7 7 11 11 10 10 10 10 9");
            // Multi-word headers join their words with "^" here, while the sheet copy breaks them
            // onto lines with "\n".
            GetDocument().myWriter.WriteLine("Label Layer Cond. Factored^shear Factored^moment Stress^due^to^shear Stress^due^to^moment Total^stress Allowable^stress Stress^ratio");
            // US uses k, k-ft and ksi, SI uses kN, kN-m and MPa, and other units use T, T-m and
            // kg/cm2. The label, layer, condition and ratio columns have no unit.
            if (GetDocument().Unit == "US")
            {
                GetDocument().myWriter.WriteLine("^ ^ ^ k k-ft ksi ksi ksi ksi ^");
            }
            else if (GetDocument().Unit == "SI")
            {
                GetDocument().myWriter.WriteLine("^ ^ ^ kN kN-m MPa MPa MPa MPa ^");
            }
            else
            {
                GetDocument().myWriter.WriteLine("^ ^ ^ T T-m kg/cm2 kg/cm2 kg/cm2 kg/cm2 ^");
            }

            if (GetDocument().xlsBook != null && !concise)
            {
                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_CENTER;
                GetDocument().xlsRow++;
                GetDocument().xlsCol = 0;
                GetDocument().xlsPutStr(0, 1, "Label");
                GetDocument().xlsPutStr(0, 1, "Layer");
                GetDocument().xlsPutStr(0, 1, "Cond.");
                GetDocument().xlsPutStr(0, 1, "Factored\nShear");
                GetDocument().xlsPutStr(0, 1, "Factored\nMoment");
                GetDocument().xlsPutStr(0, 1, "Stress\ndue to\nshear");
                GetDocument().xlsPutStr(0, 1, "Stress\ndue to\nmoment");
                GetDocument().xlsPutStr(0, 1, "Total\nstress");
                GetDocument().xlsPutStr(0, 1, "Allowable\nstress");
                GetDocument().xlsPutStr(0, 1, "Stress\nratio");
                GetDocument().xlsRow++;
                GetDocument().xlsCol = 0;
                if (GetDocument().Unit == "US")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "k");
                    GetDocument().xlsPutStr(0, 1, "k-ft");
                    GetDocument().xlsPutStr(0, 1, "ksi");
                    GetDocument().xlsPutStr(0, 1, "ksi");
                    GetDocument().xlsPutStr(0, 1, "ksi");
                    GetDocument().xlsPutStr(0, 1, "ksi");
                    GetDocument().xlsPutStr(0, 1, " ");
                }
                else if (GetDocument().Unit == "SI")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "kN");
                    GetDocument().xlsPutStr(0, 1, "kN-m");
                    GetDocument().xlsPutStr(0, 1, "MPa");
                    GetDocument().xlsPutStr(0, 1, "MPa");
                    GetDocument().xlsPutStr(0, 1, "MPa");
                    GetDocument().xlsPutStr(0, 1, "MPa");
                    GetDocument().xlsPutStr(0, 1, " ");
                }
                else
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "T");
                    GetDocument().xlsPutStr(0, 1, "T-m");
                    GetDocument().xlsPutStr(0, 1, "kg/cm2");
                    GetDocument().xlsPutStr(0, 1, "kg/cm2");
                    GetDocument().xlsPutStr(0, 1, "kg/cm2");
                    GetDocument().xlsPutStr(0, 1, "kg/cm2");
                    GetDocument().xlsPutStr(0, 1, " ");
                }
            }

            foreach (string record in DataLines)
            {
                SplitBuf = record.Split(spacer, StringSplitOptions.RemoveEmptyEntries);
                // An unchecked column is written as its label and nine "---" cells, keeping the
                // row at ten columns.
                if (SplitBuf[1] == "Not")
                {
                    GetDocument().myWriter.WriteLine(SplitBuf[0].Trim() + " --- --- --- --- --- --- --- --- ---");
                    if (GetDocument().xlsBook != null && !concise)
                    {
                        GetDocument().xlsRow++;
                        GetDocument().xlsCol = 0;
                        GetDocument().xlsPutStr(0, 1, SplitBuf[0]);
                        for (int i = 1; i <= 9; i++)
                        {
                            GetDocument().xlsPutStr(0, 1, "---");
                        }
                    }
                }
                else
                {
                    // Checked rows need at least ten tokens. Tokens past the tenth are dropped.
                    GetDocument().myWriter.WriteLine(SplitBuf[0].Trim() + " " + SplitBuf[1].Trim().Replace(" ", "^") + " "
                                + SplitBuf[2].Trim().Replace(" ", "^") + " " + SplitBuf[3].Trim().Replace(" ", "^") + " "
                                + SplitBuf[4].Trim().Replace(" ", "^") + " " + SplitBuf[5].Trim().Replace(" ", "^") + " "
                                + SplitBuf[6].Trim().Replace(" ", "^") + " " + SplitBuf[7].Trim().Replace(" ", "^") + " "
                                + SplitBuf[8].Trim().Replace(" ", "^") + " " + SplitBuf[9].Trim().Replace(" ", "^") + " ");
                    if (GetDocument().xlsBook != null && !concise)
                    {
                        GetDocument().xlsRow++;
                        GetDocument().xlsCol = 0;
                        for (int i = 0; i <= 9; i++)
                        {
                            GetDocument().xlsPutStr(0, 1, SplitBuf[i]);
                        }
                    }
                }
            }

            GetDocument().myWriter.WriteLine("~END_DATA_TAB");
        }

        /// <summary>
        /// Writes the reinforcement layout: the heading, a short list of reinforcement settings,
        /// then an eleven-column table of positions. Its flag and empty-row checks work as in
        /// WriteBlock111.
        /// </summary>
        public void WriteBlock113(List<string> DataLines, bool concise)
        {
            string[] SplitBuf = null;
            // "|" is a separator as well as space, so vertical bars between values in the file
            // never become tokens.
            string[] spacer = { " ", "|" };

            if (!GetDocument().Sec_13_3)
            {
                return;
            }

            if (DataLines.Count == 0)
            {
                return;
            }

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
            TextLines.Clear();
            if (!concise)
            {
                TextLines.Add("13.3 Punching Shear Reinforcement");
            }
            if (concise)
            {
                TextLines.Add("Punching Shear Reinforcement");
            }
            GeneralDataBlock.WriteTextBlock(TextLines);
            if (GetDocument().xlsBook != null && !concise)
            {
                GetDocument().xlsCol = 1;
                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
                GetDocument().xlsPutStr(3, 0, TextLines[0]);
            }

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
            TextLines.Clear();
            // ShearPlacementMethod 1 selects studs and any other value selects stirrups. The same
            // test chooses the table headers further down.
            if (GetDocument().ShearPlacementMethod == 1)
            {
                TextLines.Add("Reinforcement option: Shear Studs");
            }
            else
            {
                TextLines.Add("Reinforcement option: Stirrups");
            }
            // Each setting line is added only when its value is nonzero, so zero is treated as not
            // set.
            if (GetDocument().RebarSize_shear != 0)
            {
                TextLines.Add("Bar Size: " + GetDocument().RebarSize_shear.ToString());
            }
            if (GetDocument().Stud_Diameter != 0)
            {
                TextLines.Add("Stud diameter: " + GetDocument().Stud_Diameter.ToString());
            }
            if (GetDocument().Rails_Per_Side_B != 0)
            {
                TextLines.Add("Number of rails per side b: " + GetDocument().Rails_Per_Side_B.ToString());
            }
            if (GetDocument().Rails_Per_Side_D != 0)
            {
                TextLines.Add("Number of rails per side d: " + GetDocument().Rails_Per_Side_D.ToString());
            }
            GeneralDataBlock.WriteTextBlock(TextLines);
            if (GetDocument().xlsBook != null && !concise)
            {
                // The settings list starts two sheet rows below the previous output, one line per
                // xlsPutStr call.
                GetDocument().xlsRow = GetDocument().xlsRow + 2;
                GetDocument().xlsCol = 1;
                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
                for (int i = 0; i < TextLines.Count; i++)
                {
                    GetDocument().xlsPutStr(1, 0, TextLines[i]);
                }
            }

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            // Eleven columns: the column label at width 7, then ten value columns of width 8 each.
            GetDocument().myWriter.WriteLine("11");
            GetDocument().myWriter.WriteLine("7 8 8 8 8 8 8 8 8 8 8");

            // Studs get ten distance columns. Stirrups get five Dist/N_Legs pairs, so in that
            // layout a record's values alternate distance and leg count, and only distances carry
            // a unit.
            if (GetDocument().ShearPlacementMethod == 1)
            {
                GetDocument().myWriter.WriteLine("Col. Dist Dist Dist Dist Dist Dist Dist Dist Dist Dist");
                if (GetDocument().Unit == "US")
                {
                    GetDocument().myWriter.WriteLine("^ in in in in in in in in in in");
                }
                else if (GetDocument().Unit == "SI")
                {
                    GetDocument().myWriter.WriteLine("^ mm mm mm mm mm mm mm mm mm mm");
                }
                else
                {
                    GetDocument().myWriter.WriteLine("^ cm cm cm cm cm cm cm cm cm cm");
                }

                if (GetDocument().xlsBook != null && !concise)
                {
                    GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_CENTER;
                    GetDocument().xlsRow = GetDocument().xlsRow + 2;
                    GetDocument().xlsCol = 0;
                    GetDocument().xlsPutStr(0, 1, "Col.");
                    for (int i = 0; i < 10; i++)
                    {
                        GetDocument().xlsPutStr(0, 1, "Dist");
                    }
                    GetDocument().xlsRow++;
                    GetDocument().xlsCol = 0;
                    if (GetDocument().Unit == "US")
                    {
                        GetDocument().xlsPutStr(0, 1, " ");
                        for (int i = 0; i < 10; i++)
                        {
                            GetDocument().xlsPutStr(0, 1, "in");
                        }
                    }
                    else if (GetDocument().Unit == "SI")
                    {
                        GetDocument().xlsPutStr(0, 1, " ");
                        for (int i = 0; i < 10; i++)
                        {
                            GetDocument().xlsPutStr(0, 1, "mm");
                        }
                    }
                    else
                    {
                        GetDocument().xlsPutStr(0, 1, " ");
                        for (int i = 0; i < 10; i++)
                        {
                            GetDocument().xlsPutStr(0, 1, "cm");
                        }
                    }
                }
            }
            else
            {
                GetDocument().myWriter.WriteLine("Col. Dist N_Legs Dist N_Legs Dist N_Legs Dist N_Legs Dist N_Legs");
                if (GetDocument().Unit == "US")
                {
                    GetDocument().myWriter.WriteLine("^ in ^ in ^ in ^ in ^ in ^");
                }
                else if (GetDocument().Unit == "SI")
                {
                    GetDocument().myWriter.WriteLine("^ mm ^ mm ^ mm ^ mm ^ mm ^");
                }
                else
                {
                    GetDocument().myWriter.WriteLine("^ cm ^ cm ^ cm ^ cm ^ cm ^");
                }

                if (GetDocument().xlsBook != null && !concise)
                {
                    GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_CENTER;
                    GetDocument().xlsRow = GetDocument().xlsRow + 2;
                    GetDocument().xlsCol = 0;
                    GetDocument().xlsPutStr(0, 1, "Col.");
                    // Steps by two so that five header pairs fill the ten value columns, matching
                    // the text header.
                    for (int i = 0; i < 10; i += 2)
                    {
                        GetDocument().xlsPutStr(0, 1, "Dist");
                        GetDocument().xlsPutStr(0, 1, "N_Legs");
                    }
                    GetDocument().xlsRow++;
                    GetDocument().xlsCol = 0;
                    if (GetDocument().Unit == "US")
                    {
                        GetDocument().xlsPutStr(0, 1, " ");
                        for (int i = 0; i < 10; i += 2)
                        {
                            GetDocument().xlsPutStr(0, 1, "in");
                            GetDocument().xlsPutStr(0, 1, " ");
                        }
                    }
                    else if (GetDocument().Unit == "SI")
                    {
                        GetDocument().xlsPutStr(0, 1, " ");
                        for (int i = 0; i < 10; i += 2)
                        {
                            GetDocument().xlsPutStr(0, 1, "mm");
                            GetDocument().xlsPutStr(0, 1, " ");
                        }
                    }
                    else
                    {
                        GetDocument().xlsPutStr(0, 1, " ");
                        for (int i = 0; i < 10; i += 2)
                        {
                            GetDocument().xlsPutStr(0, 1, "cm");
                            GetDocument().xlsPutStr(0, 1, " ");
                        }
                    }
                }
            }


            foreach (string record in DataLines)
            {
                SplitBuf = record.Split(spacer, StringSplitOptions.RemoveEmptyEntries);
                // A line that holds only a column label produces a row with empty cells and no
                // data: the label and ten blanks, as declared.
                if (SplitBuf.GetLength(0) == 1)
                {
                    // The label is followed by ten "^" cells, giving the eleven columns the header
                    // declares.
                    GetDocument().myWriter.WriteLine(SplitBuf[0].Trim() + " ^ ^ ^ ^ ^ ^ ^ ^ ^ ^");
                    if (GetDocument().xlsBook != null && !concise)
                    {
                        GetDocument().xlsRow++;
                        GetDocument().xlsCol = 0;
                        GetDocument().xlsPutStr(0, 1, SplitBuf[0]);
                        for (int i = 1; i <= 10; i++)
                        {
                            GetDocument().xlsPutStr(0, 1, " ");
                        }
                    }
                }
                else if (SplitBuf[1] == "Not")
                {
                    // An unchecked column gets "---" in the first two value cells and blanks in
                    // the other eight.
                    GetDocument().myWriter.WriteLine(SplitBuf[0].Trim() + " --- --- ^ ^ ^ ^ ^ ^ ^ ^");
                    if (GetDocument().xlsBook != null && !concise)
                    {
                        GetDocument().xlsRow++;
                        GetDocument().xlsCol = 0;
                        GetDocument().xlsPutStr(0, 1, SplitBuf[0]);
                        GetDocument().xlsPutStr(0, 1, "---");
                        GetDocument().xlsPutStr(0, 1, "---");
                        for (int i = 1; i <= 8; i++)
                        {
                            GetDocument().xlsPutStr(0, 1, " ");
                        }
                    }
                }
                else if (SplitBuf[1] == "****")
                {
                    // The file's "****" is written as "***" in the first two value cells, the
                    // marker the closing note describes as exceeding the allowable stress.
                    GetDocument().myWriter.WriteLine(SplitBuf[0].Trim() + " *** *** ^ ^ ^ ^ ^ ^ ^ ^");
                    if (GetDocument().xlsBook != null && !concise)
                    {
                        GetDocument().xlsRow++;
                        GetDocument().xlsCol = 0;
                        GetDocument().xlsPutStr(0, 1, SplitBuf[0]);
                        GetDocument().xlsPutStr(0, 1, "***");
                        GetDocument().xlsPutStr(0, 1, "***");
                        for (int i = 1; i <= 8; i++)
                        {
                            GetDocument().xlsPutStr(0, 1, " ");
                        }
                    }
                }
                else
                {
                    // left is the number of output rows needed for the n-1 values after the label,
                    // ceil((n-1)/10). For 23 values, (24-2)/10+1 = 3 rows.
                    int left = (int)((SplitBuf.GetLength(0) - 2) / 10 + 1);
                    // IEEERemainder rounds the quotient to the nearest integer, with ties going to
                    // even, so the raw result runs from -5 to 5. For 7 values it gives 7-10 = -3,
                    // for 15 values 15-20 = -5, for 10 values 0, and for 23 values 3.
                    int mod = (int)(Math.IEEERemainder((SplitBuf.GetLength(0) - 1), 10));

                    // Shifting non-positive results up by ten turns them into the count of values
                    // on the last row, from 1 to 10. That gives 7, 5, 10 and 3 for the examples
                    // above. A full last row of ten is therefore handled by the padded-row code,
                    // not by this loop.
                    if (mod <= 0)
                    {
                        mod = mod + 10;
                    }

                    // Each full row j repeats the label and takes values (j-1)*10+1 through j*10.
                    // For 23 values that is values 1-10, then 11-20.
                    for (int j = 1; j <= left - 1; j++)
                    {
                        GetDocument().myWriter.WriteLine(SplitBuf[0].Trim() + " " + SplitBuf[1 + (j - 1) * 10].Trim().Replace(" ", "^") + " "
                                + SplitBuf[2 + (j - 1) * 10].Trim().Replace(" ", "^") + " " + SplitBuf[3 + (j - 1) * 10].Trim().Replace(" ", "^") + " "
                            + SplitBuf[4 + (j - 1) * 10].Trim().Replace(" ", "^") + " " + SplitBuf[5 + (j - 1) * 10].Trim().Replace(" ", "^") + " "
                            + SplitBuf[6 + (j - 1) * 10].Trim().Replace(" ", "^") + " " + SplitBuf[7 + (j - 1) * 10].Trim().Replace(" ", "^") + " "
                            + SplitBuf[8 + (j - 1) * 10].Trim().Replace(" ", "^") + " " + SplitBuf[9 + (j - 1) * 10].Trim().Replace(" ", "^") + " "
                            + SplitBuf[10 + (j - 1) * 10].Trim().Replace(" ", "^") + " ");
                        if (GetDocument().xlsBook != null && !concise)
                        {
                            GetDocument().xlsRow++;
                            GetDocument().xlsCol = 0;
                            GetDocument().xlsPutStr(0, 1, SplitBuf[0]);
                            for (int i = 1; i <= 10; i++)
                            {
                                GetDocument().xlsPutStr(0, 1, SplitBuf[i + (j - 1) * 10]);
                            }
                        }
                    }

                    // The last row is written piece by piece and padded with "^" up to ten value
                    // columns. This keeps every row at the eleven columns declared in the table
                    // header. The sheet gets the same row, its unused cells left empty.
                    if (mod > 0)
                    {
                        GetDocument().myWriter.Write(SplitBuf[0].Trim() + " ");
                        if (GetDocument().xlsBook != null && !concise)
                        {
                            GetDocument().xlsRow++;
                            GetDocument().xlsCol = 0;
                            GetDocument().xlsPutStr(0, 1, SplitBuf[0]);
                        }
                        for (int i = 1; i <= mod; i++)
                        {
                            // Offsetting by (left-1)*10 skips the values already written in full
                            // rows. For 23 values the last row takes tokens 21 to 23 and is then
                            // padded with seven "^".
                            GetDocument().myWriter.Write(SplitBuf[i + (left - 1) * 10].Trim().Replace(" ", "^") + " ");
                            if (GetDocument().xlsBook != null && !concise)
                                GetDocument().xlsPutStr(0, 1, SplitBuf[i + (left - 1) * 10]);
                        }
                        for (int i = mod + 1; i <= 10; i++)
                        {
                            GetDocument().myWriter.Write("^ ");
                        }
                        GetDocument().myWriter.Write("\n");
                    }
                }
            }

            // A single closing marker ends the table after all records, however many rows each
            // record wrapped into.
            GetDocument().myWriter.WriteLine("~END_DATA_TAB");
        }

        /// <summary>
        /// Writes a "Legend:" heading and one line per record. Each line is the text before the
        /// record's first colon, a colon and two tabs, then the text between the first and second
        /// colons. For "d: effective depth" that gives "d:\t\teffective depth". A record without
        /// non-empty text on both sides of a colon throws an index exception. An empty list writes
        /// nothing.
        /// </summary>
        public void WriteLegend(List<string> DataLines)
        {
            string[] SplitBuf = null;
            string[] spacer = { ":" };

            if (DataLines.Count == 0)
            {
                return;
            }

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
            TextLines.Clear();
            TextLines.Add("Legend:");
            GeneralDataBlock.WriteTextBlock(TextLines);

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
            TextLines.Clear();
            foreach (string record in DataLines)
            {
                SplitBuf = record.Split(spacer, StringSplitOptions.RemoveEmptyEntries);
                TextLines.Add(SplitBuf[0].Trim() + ":\t\t" + SplitBuf[1].Trim());
            }
            GeneralDataBlock.WriteTextBlock(TextLines);
        }
    }
}
