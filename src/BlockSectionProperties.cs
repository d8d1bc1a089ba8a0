/*
 * Turns section 4 of the results file blk4567.dat into report tables. ProcessBlock finds the file,
 * ReadBlockData pulls out the lines of subsection 4.1 or 4.2, and one of four WriteBlock methods
 * writes them as a ~DATA_TAB table to the document's writer and, when a workbook is open, as
 * worksheet rows. ProcessBlock is meant to run twice on the same CDoc. With PrintStatus false it
 * only records which sections hold data in Sec_4, Sec_4_1 and Sec_4_2; with PrintStatus true it
 * writes just those sections. The writers check those flags, so the recording pass must come
 * first. When EffectiveWidth is 1 and StructuralSystem is 3, both subsections use the wider
 * layouts with b_eff columns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using libxl;

namespace ReportGenerator
{
    /// <summary>
    /// Keeps only scratch lists and a reader of its own. Every position, flag and output target
    /// lives on the shared CDoc, so each call here moves xlsRow and the writer along for whatever
    /// runs next.
    /// </summary>
    class BlockSectionProperties
    {
        /// <summary>
        /// Shared document. It supplies the input folder, unit system, layout switches and section
        /// flags, and owns the text writer and the workbook cursor (xlsRow, xlsCol) that every
        /// write here advances.
        /// </summary>
        public CDoc myDoc;
        /// <summary>
        /// Reopened by each ReadBlockData call and closed after that call's scan of the file.
        /// </summary>
        StreamReader myReader;
        /// <summary>
        /// Holds the result of the latest ReadBlockData call; ProcessBlock overwrites it for 4.1
        /// and then again for 4.2.
        /// </summary>
        List<string> DataLines = new List<string>();
        /// <summary>
        /// Buffer for heading text passed to GeneralDataBlock.WriteTextBlock; each WriteBlock
        /// method clears it before adding its own title.
        /// </summary>
        List<string> TextLines = new List<string>();

        public BlockSectionProperties(CDoc doc)
        {
            this.myDoc = doc;
        }

        private CDoc GetDocument()
        {
            return this.myDoc;
        }

        /// <summary>
        /// Runs one pass over section 4, either recording or printing depending on PrintStatus.
        /// Returns quietly when the data file is absent, so a missing file leaves every section 4
        /// flag unchanged.
        /// </summary>
        public void ProcessBlock()
        {
            // The first program argument is taken as the folder holding the data file; spaces
            // around it are trimmed before the fixed file name is appended after a backslash.
            string FileName = GetDocument().ArgumentList[0].Trim() + "\\blk4567.dat";
            if (!File.Exists(FileName))
                return;

            // Recording pass: the file merely existing marks section 4 as present, even if neither
            // subsection later turns out to have rows.
            if (!GetDocument().PrintStatus)
            {
                GetDocument().Sec_4 = true;
            }
            if (GetDocument().PrintStatus)
            {
                // Printing pass: skip the whole section unless the recording pass marked it.
                if (!GetDocument().Sec_4)
                    return;

                // The section title is written before either subsection is read, so it appears
                // even when both subsections turn out empty.
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 10, 1, 0, 1, 0);
                GeneralDataBlock.WriteBlankLine(1);
                TextLines.Add("4 - CALCULATED SECTION PROPERTIES");
                GeneralDataBlock.WriteTextBlock(TextLines);

                // With a workbook open, section 4 gets its own sheet named "(4)", and the cursor
                // is reset so the title lands at the top with the subsection tables below it.
                if ((((GetDocument().xlsBook)) != null))
                {
                    GetDocument().xlsSheet = GetDocument().xlsBook.addSheet("(4)");
                    GetDocument().xlsRow = 1;
                    GetDocument().xlsCol = 1;
                    GetDocument().xlsAlignH = AlignH.ALIGNH_LEFT;
                    GetDocument().xlsPutStr(0, 0, "4 - CALCULATED SECTION PROPERTIES");
                }

            }

            // The combined layout switch decides how many leading lines of the 4.1 block are
            // dropped as headings: 4 for the wide layout, 3 otherwise. The block ends at its first
            // line beginning with "Note".
            if ((GetDocument().EffectiveWidth == 1 && GetDocument().StructuralSystem == 3))
            {
                DataLines = ReadBlockData("4.1 -", 4, "Note", FileName);
            }
            else
            {
                DataLines = ReadBlockData("4.1 -", 3, "Note", FileName);
            }

            // An empty list means the 4.1 heading was not found or nothing followed it; then
            // Sec_4_1 stays as it was and nothing is printed.
            if ((DataLines != null && DataLines.Count > 0))
            {
                // The same switch used for reading picks the writer, so the rows read under one
                // layout are written by that layout's table.
                if (GetDocument().PrintStatus)
                {
                    if ((GetDocument().EffectiveWidth == 1 && GetDocument().StructuralSystem == 3))
                    {
                        WriteBlock412(DataLines);
                    }
                    else
                    {
                        WriteBlock411(DataLines);
                    }
                }

                // Recording pass only: mark 4.1 so that in the printing pass WriteBlock411 or
                // WriteBlock412, which both check this flag, will emit it.
                if (!GetDocument().PrintStatus)
                {
                    GetDocument().Sec_4_1 = true;
                }
            }

            // Subsection 4.2 always drops 7 leading lines, whatever the layout, and stops at the
            // first line beginning with "--".
            DataLines = ReadBlockData("4.2 -", 7, "--", FileName);
            if ((DataLines != null && DataLines.Count > 0))
            {
                if (GetDocument().PrintStatus)
                {
                    if ((GetDocument().EffectiveWidth == 1 && GetDocument().StructuralSystem == 3))
                    {
                        WriteBlock422(DataLines);
                    }
                    else
                    {
                        WriteBlock421(DataLines);
                    }
                }
                // Mark 4.2 for the printing pass, where WriteBlock421 and WriteBlock422 return
                // early unless it is set.
                if (!GetDocument().PrintStatus)
                {
                    GetDocument().Sec_4_2 = true;
                }
            }


        }

        /// <summary>
        /// Scans the whole file once, collecting the non-blank lines that follow the first line
        /// containing name, then trims lines from the front and the back. Returns an empty list,
        /// never null, when the heading is absent.
        /// </summary>
        public List<string> ReadBlockData(string name, int nCommentLines, string EndOfBlockString, string FileName)
        {
            List<string> lines = new List<string>();
            string int_str;
            bool StartFlag = false;
            myReader = new StreamReader(FileName);

            while (!(myReader.EndOfStream))
            {
                int_str = myReader.ReadLine();
                // Blank lines are skipped entirely, so they neither count toward nCommentLines nor
                // end a block.
                if ((int_str.Trim() != ""))
                {

                    // A following section heading ends collection only once the block has started.
                    // A 4.1 block therefore ends where 4.2 begins, and a 4.2 block ends at section
                    // 5 or at end of file. For name "4.2 -" the heading line is reached while
                    // StartFlag is still false, so it starts the block instead of ending it.
                    if (int_str.Trim().StartsWith("4.2 -") || int_str.Trim().StartsWith("5 -"))
                    {
                        if ((StartFlag == true))
                            break;
                    }

                    // Matching uses Contains rather than StartsWith, so the heading may sit
                    // anywhere in the line. The heading line itself is not collected, and after
                    // the block starts, later lines containing name are collected like any other.
                    if (int_str.Contains(name.ToUpper()) && StartFlag == false)
                    {
                        StartFlag = true;
                    }
                    else if ((StartFlag == true))
                    {
                        lines.Add(int_str);
                    }
                }
            }
            myReader.Close();


            // Drops the heading lines below the title. If fewer lines than nCommentLines were
            // collected, none are removed and a very short block comes back whole. Example:
            // nCommentLines 3 and lines [h1, h2, h3, row1, row2, Note...] leave [row1, row2,
            // Note...].
            if (lines.Count >= nCommentLines)
                lines.RemoveRange(0, nCommentLines);// Remove the Comment lines

            string ThisLine = "";
            // Cuts everything from the first line whose trimmed text starts with EndOfBlockString
            // to the end, so [row1, row2, Note...] becomes [row1, row2]. Without a match the list
            // is kept as it is.
            for (int i = 0; i <= lines.Count - 1; i++)
            {
                ThisLine = lines[i];
                if (ThisLine.Trim().StartsWith(EndOfBlockString))
                {
                    lines.RemoveRange(i, (lines.Count - i));
                    break;
                }
            }

            return lines;
        }

        /// <summary>
        /// Writes the 4.1 table in the ordinary layout with five columns: Span, Area, I, Yb and Yt.
        /// Does nothing unless the recording pass set Sec_4_1 and DataLines has at least one line.
        /// </summary>
        public void WriteBlock411(List<string> DataLines)
        {
            string[] words;
            char[] delimiterChars = { ' ' };
            if (!(GetDocument().Sec_4_1))
                return;

            if (DataLines.Count == 0)
                return;

            // The title uses one font style; the second WriteFontStyleBlock call then sets the
            // style for the table body that follows.
            GeneralDataBlock.WriteBlankLine(1);
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
            TextLines.Clear();
            TextLines.Add("4.1 Section Properties of Uniform Spans and Cantilevers");
            GeneralDataBlock.WriteTextBlock(TextLines);
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
            GeneralDataBlock.WriteBlankLine(0);

            // Table header in the writer's markup. After ~DATA_TAB come a blank line, "000", the
            // column count, a widths line, the column names and a units row. The count is 5, and
            // the widths, names and units lines each have five entries, matching the five tokens
            // written for each row. "^" fills the unitless Span cell.
            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            GetDocument().myWriter.WriteLine("5");
            GetDocument().myWriter.WriteLine("7 14 14 14 14");
            GetDocument().myWriter.WriteLine("Span Area I Yb Yt");
            // Any Unit other than "US" or "SI" falls through to centimetre units.
            if (GetDocument().Unit == "US")
            {
                GetDocument().myWriter.WriteLine("^ in2 in4 in in");
            }
            else if (GetDocument().Unit == "SI")
            {
                GetDocument().myWriter.WriteLine("^ mm2 mm4 mm mm");
            }
            else
            {
                GetDocument().myWriter.WriteLine("^ cm2 cm4 cm cm");
            }

            // Workbook copy of the same table. After the title, xlsRow moves down two rows for the
            // column names and one more for the units, with xlsCol reset to 0 before each row so
            // that row's run of xlsPutStr calls starts again from the first column.
            if ((((GetDocument().xlsBook)) != null))
            {
                GetDocument().xlsCol = 1;
                GetDocument().xlsAlignH = AlignH.ALIGNH_LEFT;
                GetDocument().xlsPutStr(3, 0, "4.1 Section Properties of Uniform Spans and Cantilevers");
                GetDocument().xlsAlignH = AlignH.ALIGNH_CENTER;
                GetDocument().xlsRow += 2;
                GetDocument().xlsCol = 0;
                GetDocument().xlsPutStr(0, 1, "Span");
                GetDocument().xlsPutStr(0, 1, "Area");
                GetDocument().xlsPutStr(0, 1, "I");
                GetDocument().xlsPutStr(0, 1, "Yb");
                GetDocument().xlsPutStr(0, 1, "Yt");
                GetDocument().xlsRow++;
                GetDocument().xlsCol = 0;

                if (GetDocument().Unit == "US")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "in2");
                    GetDocument().xlsPutStr(0, 1, "in4");
                    GetDocument().xlsPutStr(0, 1, "in");
                    GetDocument().xlsPutStr(0, 1, "in");

                }
                else if (GetDocument().Unit == "SI")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "mm2");
                    GetDocument().xlsPutStr(0, 1, "mm4");
                    GetDocument().xlsPutStr(0, 1, "mm");
                    GetDocument().xlsPutStr(0, 1, "mm");
                }
                else
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "cm2");
                    GetDocument().xlsPutStr(0, 1, "cm4");
                    GetDocument().xlsPutStr(0, 1, "cm");
                    GetDocument().xlsPutStr(0, 1, "cm");
                }
            }
            // Each data line is split on spaces with empty entries dropped, and its first five
            // tokens become one row. Example: "1   12.5  300.0  4.1  5.9" is written as "1 12.5
            // 300.0 4.1 5.9". A line with fewer than five tokens throws IndexOutOfRangeException,
            // and extra tokens are ignored.
            foreach (string ThisLine in DataLines)
            {
                words = ThisLine.Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);
                GetDocument().myWriter.WriteLine(words[0].Trim() + " " + words[1].Trim().Replace(" ", "^") + " " + words[2].Trim().Replace(" ", "^") + " " + words[3].Trim().Replace(" ", "^") + " " + words[4].Trim().Replace(" ", "^"));

                // The same five tokens go onto a new worksheet row, one xlsPutStr call per column.
                if ((((GetDocument().xlsBook)) != null))
                {
                    GetDocument().xlsRow++;
                    GetDocument().xlsCol = 0;
                    for (int i = 0; i <= 4; i++)
                    {
                        GetDocument().xlsPutStr(0, 1, words[i]);
                    }
                }
            }
            // Written after the last row, closing the table opened by ~DATA_TAB above.
            GetDocument().myWriter.WriteLine("~END_DATA_TAB");
        }
        /// <summary>
        /// Wide-layout form of WriteBlock411, used when EffectiveWidth is 1 and StructuralSystem is
        /// 3. It has eight columns (Span, Area, Yb, Yt, b_eff, I, Yb, Yt) and the same guards on
        /// Sec_4_1 and on an empty list.
        /// </summary>
        public void WriteBlock412(List<string> DataLines)
        {
            string[] words;
            char[] delimiterChars = { ' ' };
            if (!(GetDocument().Sec_4_1))
                return;

            if (DataLines.Count == 0)
                return;

            GeneralDataBlock.WriteBlankLine(1);
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
            TextLines.Clear();
            TextLines.Add("4.1 Section Properties of Uniform Spans and Cantilevers");
            GeneralDataBlock.WriteTextBlock(TextLines);
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
            GeneralDataBlock.WriteBlankLine(0);

            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            // Header for eight columns, with width 12 for each numeric column; the widths, names
            // and units lines each carry eight entries.
            GetDocument().myWriter.WriteLine("8");
            GetDocument().myWriter.WriteLine("7 12 12 12 12 12 12 12");
            GetDocument().myWriter.WriteLine("Span Area Yb Yt b_eff I Yb Yt");
            if (GetDocument().Unit == "US")
            {
                GetDocument().myWriter.WriteLine("^ in2 in in in in4 in in");
            }
            else if (GetDocument().Unit == "SI")
            {
                GetDocument().myWriter.WriteLine("^ mm2 mm mm mm mm4 mm mm");
            }
            else
            {
                GetDocument().myWriter.WriteLine("^ cm2 cm cm cm cm4 cm cm");
            }

            if ((((GetDocument().xlsBook)) != null))
            {
                GetDocument().xlsCol = 1;
                GetDocument().xlsAlignH = AlignH.ALIGNH_LEFT;
                GetDocument().xlsPutStr(3, 0, "4.1 Section Properties of Uniform Spans and Cantilevers");
                GetDocument().xlsAlignH = AlignH.ALIGNH_CENTER;
                GetDocument().xlsRow += 2;
                GetDocument().xlsCol = 0;
                GetDocument().xlsPutStr(0, 1, "Span");
                GetDocument().xlsPutStr(0, 1, "Area");
                GetDocument().xlsPutStr(0, 1, "Yb");
                GetDocument().xlsPutStr(0, 1, "Yt");
                GetDocument().xlsPutStr(0, 1, "b_eff");
                GetDocument().xlsPutStr(0, 1, "I");
                GetDocument().xlsPutStr(0, 1, "Yb");
                GetDocument().xlsPutStr(0, 1, "Yt");
                GetDocument().xlsRow++;
                GetDocument().xlsCol = 0;

                if (GetDocument().Unit == "US")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "in2");
                    GetDocument().xlsPutStr(0, 1, "in");
                    GetDocument().xlsPutStr(0, 1, "in");
                    GetDocument().xlsPutStr(0, 1, "in");
                    GetDocument().xlsPutStr(0, 1, "in4");
                    GetDocument().xlsPutStr(0, 1, "in");
                    GetDocument().xlsPutStr(0, 1, "in");
                }
                else if (GetDocument().Unit == "SI")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "mm2");
                    GetDocument().xlsPutStr(0, 1, "mm");
                    GetDocument().xlsPutStr(0, 1, "mm");
                    GetDocument().xlsPutStr(0, 1, "mm");
                    GetDocument().xlsPutStr(0, 1, "mm4");
                    GetDocument().xlsPutStr(0, 1, "mm");
                    GetDocument().xlsPutStr(0, 1, "mm");
                }
                else
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "cm2");
                    GetDocument().xlsPutStr(0, 1, "cm");
                    GetDocument().xlsPutStr(0, 1, "cm");
                    GetDocument().xlsPutStr(0, 1, "cm");
                    GetDocument().xlsPutStr(0, 1, "cm4");
                    GetDocument().xlsPutStr(0, 1, "cm");
                    GetDocument().xlsPutStr(0, 1, "cm");
                }
            }

            // Each row needs at least eight tokens. Tokens 0 through 7 go to both the writer and
            // the worksheet in header order.
            foreach (string ThisLine in DataLines)
            {
                words = ThisLine.Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);
                GetDocument().myWriter.WriteLine(words[0].Trim() + " " + words[1].Trim().Replace(" ", "^") + " " + words[2].Trim().Replace(" ", "^") + " " + words[3].Trim().Replace(" ", "^") + " "
                     + words[4].Trim().Replace(" ", "^") + " "
                     + words[5].Trim().Replace(" ", "^") + " "
                     + words[6].Trim().Replace(" ", "^") + " "
                     + words[7].Trim().Replace(" ", "^"));

                if ((((GetDocument().xlsBook)) != null))
                {
                    GetDocument().xlsRow++;
                    GetDocument().xlsCol = 0;
                    for (int i = 0; i <= 7; i++)
                    {
                        GetDocument().xlsPutStr(0, 1, words[i]);
                    }
                }
            }
            GetDocument().myWriter.WriteLine("~END_DATA_TAB");
        }
        /// <summary>
        /// Writes 4.2, where the block mixes group lines with segment lines. A line starting with
        /// "SPAN" or "CANT" only sets the current span label, and every other line becomes a
        /// six-column row (Span, Segment, Area, I, Yb, Yt) with that label in front.
        /// </summary>
        public void WriteBlock421(List<string> DataLines)
        {
            string[] words;
            string Span;
            char[] delimiterChars = { ' ' };

            if (!(GetDocument().Sec_4_2))
                return;

            if ((DataLines.Count == 0))
                return;

            GeneralDataBlock.WriteBlankLine(1);
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
            TextLines.Clear();
            TextLines.Add("4.2 Section Properties for Non-Uniform Spans");
            GeneralDataBlock.WriteTextBlock(TextLines);
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
            GeneralDataBlock.WriteBlankLine(0);

            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            // Six columns: the span label plus the five tokens of each segment line.
            GetDocument().myWriter.WriteLine("6");
            GetDocument().myWriter.WriteLine("7 7 14 14 14 14");
            GetDocument().myWriter.WriteLine("Span Segment Area I Yb Yt");
            if (GetDocument().Unit == "US")
            {
                GetDocument().myWriter.WriteLine("^ ^ in2 in4 in in");
            }
            else if (GetDocument().Unit == "SI")
            {
                GetDocument().myWriter.WriteLine("^ ^ mm2 mm4 mm mm");
            }
            else
            {
                GetDocument().myWriter.WriteLine("^ ^ cm2 cm4 cm cm");
            }

            if (!(GetDocument().xlsBook == null))
            {
                GetDocument().xlsCol = 1;
                GetDocument().xlsAlignH = AlignH.ALIGNH_LEFT;
                GetDocument().xlsPutStr(3, 0, "4.2 Section Properties for Non-Uniform Spans");
                GetDocument().xlsAlignH = AlignH.ALIGNH_CENTER;
                GetDocument().xlsRow += 2;
                GetDocument().xlsCol = 0;
                GetDocument().xlsPutStr(0, 1, "Span");
                GetDocument().xlsPutStr(0, 1, "Segment");
                GetDocument().xlsPutStr(0, 1, "Area");
                GetDocument().xlsPutStr(0, 1, "I");
                GetDocument().xlsPutStr(0, 1, "Yb");
                GetDocument().xlsPutStr(0, 1, "Yt");
                GetDocument().xlsRow++;
                GetDocument().xlsCol = 0;

                if (GetDocument().Unit == "US")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "in2");
                    GetDocument().xlsPutStr(0, 1, "in4");
                    GetDocument().xlsPutStr(0, 1, "in");
                    GetDocument().xlsPutStr(0, 1, "in");

                }
                else if (GetDocument().Unit == "SI")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "mm2");
                    GetDocument().xlsPutStr(0, 1, "mm4");
                    GetDocument().xlsPutStr(0, 1, "mm");
                    GetDocument().xlsPutStr(0, 1, "mm");
                }
                else
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "cm2");
                    GetDocument().xlsPutStr(0, 1, "cm4");
                    GetDocument().xlsPutStr(0, 1, "cm");
                    GetDocument().xlsPutStr(0, 1, "cm");
                }
            }

            // The label carries across lines until the next SPAN or CANT line; segment lines that
            // come before any such line get an empty label.
            Span = "";
            foreach (string ThisLine in DataLines)
            {
                words = ThisLine.Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);
                // StartsWith is case-sensitive, so only upper-case SPAN and CANT lines count as
                // group lines, and any other line falls to the segment branch. Example: "SPAN 2"
                // sets the label to "2".
                if (ThisLine.Trim().StartsWith("SPAN"))
                {
                    Span = words[1];
                }
                else if (ThisLine.Trim().StartsWith("CANT"))
                {
                    // Only the second token decides the cantilever side, compared without regard
                    // to case: "CANT left" gives "CL", and any other word gives "CR".
                    if (words[1].Trim().ToUpper() == "LEFT")
                    {
                        Span = "CL";
                    }
                    else
                    {
                        Span = "CR";
                    }
                }
                else
                {
                    // Example: with label "2", the segment line "1 85.0 900.0 6.0 6.0" is written
                    // as "2 1 85.0 900.0 6.0 6.0". Segment lines need at least five tokens.
                    GetDocument().myWriter.WriteLine(Span + " " + words[0].Trim().Replace(" ", "^") + " " + words[1].Trim().Replace(" ", "^") + " " + words[2].Trim().Replace(" ", "^") + " " + words[3].Trim().Replace(" ", "^") + " "
                    + words[4].Trim().Replace(" ", "^"));

                    if ((((GetDocument().xlsBook)) != null))
                    {
                        GetDocument().xlsRow++;
                        GetDocument().xlsCol = 0;
                        // The label fills the first worksheet cell, so the five tokens land under
                        // Segment through Yt.
                        GetDocument().xlsPutStr(0, 1, Span);
                        for (int i = 0; i <= 4; i++)
                        {
                            GetDocument().xlsPutStr(0, 1, words[i]);
                        }
                    }
                }
            }
            GetDocument().myWriter.WriteLine("~END_DATA_TAB");
        }
        /// <summary>
        /// Wide-layout 4.2 writer with nine columns (Span, Seg., Area, Yb, Yt, b_eff, I, Yb, Yt).
        /// SPAN and CANT lines set the label as in WriteBlock421, but each segment line must supply
        /// eight tokens.
        /// </summary>
        public void WriteBlock422(List<string> DataLines)
        {
            string[] words;
            string Span;
            char[] delimiterChars = { ' ' };

            if (!(GetDocument().Sec_4_2))
                return;

            if ((DataLines.Count == 0))
                return;

            GeneralDataBlock.WriteBlankLine(1);
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
            TextLines.Clear();
            TextLines.Add("4.2 Section Properties for Non-Uniform Spans");
            GeneralDataBlock.WriteTextBlock(TextLines);
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
            GeneralDataBlock.WriteBlankLine(0);

            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            // Nine columns: the label column plus eight token columns, with widths 7 and 7 for
            // Span and Seg. and 12 for each value.
            GetDocument().myWriter.WriteLine("9");
            GetDocument().myWriter.WriteLine("7 7 12 12 12 12 12 12 12");
            GetDocument().myWriter.WriteLine("Span Seg. Area Yb Yt b_eff i Yb Yt");
            if (GetDocument().Unit == "US")
            {
                GetDocument().myWriter.WriteLine("^ ^ in2 in in in in4 in in");
            }
            else if (GetDocument().Unit == "SI")
            {
                GetDocument().myWriter.WriteLine("^ ^ mm2 mm mm mm mm4 mm mm");
            }
            else
            {
                GetDocument().myWriter.WriteLine("^ ^ cm2 cm cm cm cm4 cm cm");
            }

            if ((((GetDocument().xlsBook)) != null))
            {
                GetDocument().xlsCol = 1;
                GetDocument().xlsAlignH = AlignH.ALIGNH_LEFT;
                GetDocument().xlsPutStr(3, 0, "4.2 Section Properties for Non-Uniform Spans");
                GetDocument().xlsAlignH = AlignH.ALIGNH_CENTER;
                GetDocument().xlsRow += 2;
                GetDocument().xlsCol = 0;
                GetDocument().xlsPutStr(0, 1, "Span");
                GetDocument().xlsPutStr(0, 1, "Seg.");
                GetDocument().xlsPutStr(0, 1, "Area");
                GetDocument().xlsPutStr(0, 1, "Yb");
                GetDocument().xlsPutStr(0, 1, "Yt");
                GetDocument().xlsPutStr(0, 1, "b_eff");
                GetDocument().xlsPutStr(0, 1, "I");
                GetDocument().xlsPutStr(0, 1, "Yb");
                GetDocument().xlsPutStr(0, 1, "Yt");
                GetDocument().xlsRow++;
                GetDocument().xlsCol = 0;

                if (GetDocument().Unit == "US")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "in2");
                    GetDocument().xlsPutStr(0, 1, "in");
                    GetDocument().xlsPutStr(0, 1, "in");
                    GetDocument().xlsPutStr(0, 1, "in");
                    GetDocument().xlsPutStr(0, 1, "in4");
                    GetDocument().xlsPutStr(0, 1, "in");
                    GetDocument().xlsPutStr(0, 1, "in");
                }
                else if (GetDocument().Unit == "SI")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "mm2");
                    GetDocument().xlsPutStr(0, 1, "mm");
                    GetDocument().xlsPutStr(0, 1, "mm");
                    GetDocument().xlsPutStr(0, 1, "mm");
                    GetDocument().xlsPutStr(0, 1, "mm4");
                    GetDocument().xlsPutStr(0, 1, "mm");
                    GetDocument().xlsPutStr(0, 1, "mm");
                }
                else
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "cm2");
                    GetDocument().xlsPutStr(0, 1, "cm");
                    GetDocument().xlsPutStr(0, 1, "cm");
                    GetDocument().xlsPutStr(0, 1, "cm");
                    GetDocument().xlsPutStr(0, 1, "cm4");
                    GetDocument().xlsPutStr(0, 1, "cm");
                    GetDocument().xlsPutStr(0, 1, "cm");
                }
            }
            Span = "";
            foreach (string ThisLine in DataLines)
            {
                words = ThisLine.Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);
                if (ThisLine.Trim().StartsWith("SPAN"))
                {
                    Span = words[1];
                }
                else if (ThisLine.Trim().StartsWith("CANT"))
                {
                    if (words[1].Trim().ToUpper() == "LEFT")
                    {
                        Span = "CL";
                    }
                    else
                    {
                        Span = "CR";
                    }
                }
                else
                {
                    // Row text is the label followed by tokens 0 through 7, nine fields in all to
                    // match the header.
                    GetDocument().myWriter.WriteLine(Span + " " + words[0].Trim().Replace(" ", "^") + " " + words[1].Trim().Replace(" ", "^") + " " + words[2].Trim().Replace(" ", "^") + " " + words[3].Trim().Replace(" ", "^") + " "
                        + words[4].Trim().Replace(" ", "^") + " "
                        + words[5].Trim().Replace(" ", "^") + " "
                        + words[6].Trim().Replace(" ", "^") + " "
                        + words[7].Trim().Replace(" ", "^"));

                    if ((((GetDocument().xlsBook)) != null))
                    {

                        GetDocument().xlsRow++;
                        GetDocument().xlsCol = 0;
                        GetDocument().xlsPutStr(0, 1, Span);
                        // Label first, then eight tokens, filling nine worksheet cells on the new
                        // row.
                        for (int i = 0; i <= 7; i++)
                        {
                            GetDocument().xlsPutStr(0, 1, words[i]);
                        }
                    }
                }
            }
            GetDocument().myWriter.WriteLine("~END_DATA_TAB");
        }
    }
}
