/*
 * Turns the loading data in blk3.dat and compiled_load.int into section 3 of the report: a text
 * stream with tagged data tables and, when a workbook is open, a sheet holding the same tables.
 * ProcessBlock is called once per pass. While CDoc.PrintStatus is false it only reads the files
 * and sets Sec_3, Sec_3_1 and Sec_3_2. While PrintStatus is true it uses those flags to write the
 * heading, the 3.1 table, the free text of the "3 -" block and the 3.2 table, so a non-print pass
 * must come first. ReadBlockData cuts one titled block out of a file as raw lines, and
 * WriteBlock31 and WriteBlock32 split each line into tokens, place them by load type into a reused
 * LoadingInfo, and emit matching rows to CDoc.myWriter and to the open sheet.
 */
using System;
using System.Collections.Generic;
using System.IO;
using libxl;

namespace ReportGenerator
{
    /// <summary>
    /// Keeps the CDoc it reports into plus two scratch line lists; every method reads and changes
    /// document state (flags, writer, workbook cursors) through GetDocument.
    /// </summary>
    class BlockLoading
    {
        //*************************************************
        // Properties
        //*************************************************
        public CDoc myDoc;
        /// <summary>
        /// Receives the result of each ReadBlockData call in ProcessBlock, and each call replaces
        /// the list rather than adding to it; the writers' parameters of the same name hide this
        /// field.
        /// </summary>
        List<String> DataLines = new List<String>();
        /// <summary>
        /// Scratch list for headings passed to GeneralDataBlock.WriteTextBlock; the writers clear
        /// it before adding their heading, while ProcessBlock adds the section heading without
        /// clearing it.
        /// </summary>
        List<String> TextLines = new List<string>();

        /// <summary>
        /// ReadBlockData opens a new reader here on every call and closes it once the scan ends, so
        /// it is not held open between calls.
        /// </summary>
        private StreamReader myReader;
        
        //*************************************************
        // Subroutines
        //*************************************************
        public BlockLoading(CDoc doc)
        {
            // Only stores the document; no file is opened until ProcessBlock runs.
            myDoc = doc;

        }

        //*************************************************
        // Get Document
        //*************************************************
        CDoc GetDocument()
        {
            return myDoc;
        }

        //*************************************************
        // Process BLOCK 3
        //*************************************************
        public void ProcessBlock()
        {
            string FileName;

            // The first argument, trimmed, is taken as the directory holding blk3.dat, and later
            // compiled_load.int is looked up in the same directory.
            FileName = GetDocument().ArgumentList[0].Trim() + "\\blk3.dat";

            // Without blk3.dat nothing is read or written and no flag changes, so all of section 3
            // is left out, 3.2 included, even if compiled_load.int exists.
            if (!File.Exists(FileName)) return;

            // A non-print pass only records that section 3 exists; the print pass below tests this
            // flag, so ProcessBlock must first run with PrintStatus false on the same CDoc.
            if (!GetDocument().PrintStatus)
            {
                GetDocument().Sec_3 = true;
                
            }

            //*************************************************
            // Add to PDF File
            //*************************************************
            if (GetDocument().PrintStatus)
            {
                // Within this class Sec_3 is set only during a non-print pass, so a print pass
                // with no earlier non-print pass ends here before any output.
                if (!GetDocument().Sec_3)
                    return;
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 10,
                   1, 0, 
                   1, 0);

                GeneralDataBlock.WriteBlankLine(1);
                
                // The heading is added to the field list without clearing it first; WriteBlock31
                // and WriteBlock32 clear the list before their own headings.
                TextLines.Add("3 - INPUT APPLIED LOADING");

                GeneralDataBlock.WriteTextBlock(TextLines);

                //*************************************************
                // Add to Report File
                //*************************************************

                if (GetDocument().xlsBook != null)
                {
                    // Each print pass adds a new sheet named "(3)" and restarts the shared row and
                    // column cursors at 1, so the 3.1 and 3.2 writers place their tables below
                    // this title on the same sheet.
                    GetDocument().xlsSheet = GetDocument().xlsBook.addSheet("(3)");
                    GetDocument().xlsRow = 1;
                    GetDocument().xlsCol = 1;
                    GetDocument().xlsAlignH = AlignH.ALIGNH_LEFT;
                    GetDocument().xlsPutStr(0, 0, "3 - INPUT APPLIED LOADING");
                }
            }

            //************************************
            // Block (3.1)
            //************************************
            DataLines = ReadBlockData("3.1 -", 4, "--", FileName);
            // Block 3.1 is cut from blk3.dat: the first four non-blank lines after the "3.1 -"
            // title are dropped, and the block ends at a line starting with "--". ReadBlockData
            // never returns null, so the count test decides: an empty block sets no flag and
            // prints nothing.
            if (DataLines != null)
            {
                if (DataLines.Count > 0)
                {
                    // WriteBlock31 still tests Sec_3_1, so the table appears only if the earlier
                    // non-print pass also found rows.
                    if (GetDocument().PrintStatus)
                    {
                        WriteBlock31(DataLines);
                    }

                    if (!GetDocument().PrintStatus)
                    {
                        GetDocument().Sec_3_1 = true;
                    }
                }

            }

            if (GetDocument().PrintStatus)
            {

                // The "3 -" free-text block: six non-blank lines after its title are dropped, and
                // the scan stops at the first line starting with "3.1" or, after the drop, at a
                // "--" line. It is written after the 3.1 table, passed to WriteTextBlock whether
                // or not it has lines, and sent as read, with none of the token parsing the tables
                // get.
                DataLines = ReadBlockData("3 -", 6, "--", FileName);

                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9,
                   0, 0,
                   0, 0);

                GeneralDataBlock.WriteBlankLine(1);
              

                GeneralDataBlock.WriteTextBlock(DataLines);
            }

            //************************************
            // Block(3.2)
            //************************************
            FileName = GetDocument().ArgumentList[0].Trim() + "\\compiled_load.int";

            // The 3.2 table comes from a different file. FileName is reused, and a missing
            // compiled_load.int leaves section 3.2 out.
            DataLines = File.Exists(FileName) ? ReadBlockData("3.2 -", 2, "--", FileName) : null;

            // Null here means compiled_load.int is missing; otherwise the steps mirror 3.1, with
            // two dropped lines and Sec_3_2 as the flag.
            if (DataLines != null)
            {
                if (DataLines.Count > 0)
                {
                    if (GetDocument().PrintStatus)
                    {
                        WriteBlock32(DataLines);
                    }

                    if (!GetDocument().PrintStatus)
                    {
                        GetDocument().Sec_3_2 = true;
                    }
                }

            }

        }

        //****************************************
        // Read Block Data
        //****************************************
        public List<String> ReadBlockData(String name, int nCommentLines, String EndOfBlockString, String FileName)
        {
            // Collects the lines after the first line containing the title, skipping blank ones,
            // then drops nCommentLines leading lines and cuts the rest at the first line whose
            // trimmed text starts with EndOfBlockString. For example, with nCommentLines 4 and
            // non-blank lines title, h1, h2, h3, h4, r1, r2, "-- end", r3, the result is r1, r2.
            // Every call returns a new list, never null, and this local name hides the DataLines
            // field.
            List<String> DataLines = new List<String>();
            String TextLine = "";
            bool Start = false;


            // The constructor throws if the file is absent; ProcessBlock checks File.Exists before
            // each call that reaches here.
            myReader = new StreamReader(FileName);
            while (!myReader.EndOfStream)
            {
                TextLine = myReader.ReadLine();
                // Blank and whitespace-only lines are skipped before any other test, so they never
                // count toward nCommentLines and never end a block.
                if(TextLine.Trim() == "") continue;

                // Once inside a block, a line whose trimmed text starts with "3.1" ends the scan
                // and is not kept; this is what stops the "3 -" block, and it applies to 3.1 and
                // 3.2 too. Before the title is found the test does nothing, which lets the "3.1 -"
                // title line itself match below.
                if (TextLine.Trim().StartsWith("3.1"))
                {
                    if (Start)
                        break;
                }

                // Only the first line containing the upper-cased name starts the block, and that
                // title line is not kept; the line's own text is not upper-cased. The match is by
                // substring, so "3 -" would also match a line such as "13 - x". After Start is
                // set, later lines containing the name are kept as data.
                if (TextLine.Contains(name.ToUpper()) && !Start)
                {
                    Start = true;
                    continue;
                }

                if (Start)
                {
                    DataLines.Add(TextLine);
                }

            }
            myReader.Close();

            // The leading lines are dropped only if there are at least nCommentLines of them; a
            // shorter block is returned whole, header lines included, and is cut only by the end
            // marker.
            if (DataLines.Count >= nCommentLines)
                DataLines.RemoveRange(0, nCommentLines);

            String Line = "";
            // The end marker is searched for only after the header drop, so a "--" rule among the
            // dropped lines does not end the block. Everything from the first marker line on is
            // removed; without a marker the list runs to the end of the scan.
            for (int i = 0; i < DataLines.Count; i++)
            {
                Line = DataLines[i];
                if (Line.Trim().StartsWith(EndOfBlockString))
                {
                    DataLines.RemoveRange(i, DataLines.Count - i);
                    break;

                }

            }

            return DataLines;

        }

        //************************************************
        // Write Block 31
        //************************************************
        public void WriteBlock31(List<String> DataLines)
        {
            // Writes the 3.1 table as entered: a ~DATA_TAB block of eleven space-separated columns
            // to myWriter and, when a workbook is open, the same rows on the sheet. It returns at
            // once unless Sec_3_1 is set, and for an empty list it writes a one-line notice
            // instead of a table.
            String[] separators = {" "};

            String[] Texts;

            LoadingInfo Loading;

            if (!GetDocument().Sec_3_1)
                return;

            if (DataLines.Count == 0)
            {
                GeneralDataBlock.WriteBlankLine(1);
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9,
                   1, 0,
                   0, 0);

                TextLines.Clear();
                TextLines.Add("No Loading is assigned to the model");
                GeneralDataBlock.WriteTextBlock(TextLines);
                return;
            }
            GeneralDataBlock.WriteBlankLine(1);

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9,
                   1, 0,
                   0, 0);

            TextLines.Clear();
            TextLines.Add("3.1 Loading As Appears in User's Input Screen");
            GeneralDataBlock.WriteTextBlock(TextLines);

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9,
                0, 0,
                0, 0);

            GeneralDataBlock.WriteBlankLine(0);

       

            

            // Title

            GetDocument().myWriter.WriteLine("~DATA_TAB");
            // After ~DATA_TAB come, in order, a blank title line, "000", the column count 11, one
            // value per column, the column names and the unit row; keep the value row and both
            // name rows at eleven entries, in step with the eleven fields each data row writes.
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            GetDocument().myWriter.WriteLine("11");
            GetDocument().myWriter.WriteLine("7 7 7 9 9 9 9 9 9 9 9");
            GetDocument().myWriter.WriteLine("Span Class Type W P1 P2 A B C F M");

            // "US" and "SI" are matched exactly, and any other Unit, null included, falls to the
            // T-based row. The leading "^" entries fill the Span, Class and Type columns, which
            // have no unit.
            if (GetDocument().Unit == "US")
            {
                GetDocument().myWriter.WriteLine("^ ^ ^ k/ft2 k/ft k/ft ft ft ft k k-ft");
            }
            else if (GetDocument().Unit == "SI")
            {
                GetDocument().myWriter.WriteLine("^ ^ ^ kN/m2 kN/m kN/m m m m kN kN-m");
            }
            else
            {
                GetDocument().myWriter.WriteLine("^ ^ ^ T/m2 T/m T/m m m m T T-m");
            }

            
            if (GetDocument().xlsBook != null)
            {
                // The section title goes at the current row and the column names two rows further
                // down. Each header or data row resets xlsCol to 0 before its eleven xlsPutStr
                // calls, whose order must match the text table's column order.
                GetDocument().xlsCol = 1;
                GetDocument().xlsAlignH = AlignH.ALIGNH_LEFT;
                
                GetDocument().xlsPutStr(3, 0, "3.1 Loading As Appears in User's Input Screen");

                GetDocument().xlsAlignH = AlignH.ALIGNH_CENTER;
                GetDocument().xlsRow = GetDocument().xlsRow + 2;
                GetDocument().xlsCol = 0;
                GetDocument().xlsPutStr(0, 1, "Span");
                GetDocument().xlsPutStr(0, 1, "Class");
                GetDocument().xlsPutStr(0, 1, "Type");
                GetDocument().xlsPutStr(0, 1, "W");
                GetDocument().xlsPutStr(0, 1, "P1");
                GetDocument().xlsPutStr(0, 1, "P2");
                GetDocument().xlsPutStr(0, 1, "A");
                GetDocument().xlsPutStr(0, 1, "B");
                GetDocument().xlsPutStr(0, 1, "C");
                GetDocument().xlsPutStr(0, 1, "F");
                GetDocument().xlsPutStr(0, 1, "M");

                GetDocument().xlsRow = GetDocument().xlsRow + 1;
                GetDocument().xlsCol = 0;
                // Same unit choice as the text row above, so any change to a unit list is needed
                // in both places.
                if (GetDocument().Unit == "US")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");

                    GetDocument().xlsPutStr(0, 1, "k/ft2");
                    GetDocument().xlsPutStr(0, 1, "k/ft");
                    GetDocument().xlsPutStr(0, 1, "k/ft");
                    GetDocument().xlsPutStr(0, 1, "ft");
                    GetDocument().xlsPutStr(0, 1, "ft");
                    GetDocument().xlsPutStr(0, 1, "ft");
                    GetDocument().xlsPutStr(0, 1, "k");
                    GetDocument().xlsPutStr(0, 1, "k-ft");
                }
                else if (GetDocument().Unit == "SI")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");

                    GetDocument().xlsPutStr(0, 1, "kN/m2");
                    GetDocument().xlsPutStr(0, 1, "kN/m");
                    GetDocument().xlsPutStr(0, 1, "kN/m");
                    GetDocument().xlsPutStr(0, 1, "m");
                    GetDocument().xlsPutStr(0, 1, "m");
                    GetDocument().xlsPutStr(0, 1, "m");
                    GetDocument().xlsPutStr(0, 1, "kN");
                    GetDocument().xlsPutStr(0, 1, "kN-m");
                }
                else
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");

                    GetDocument().xlsPutStr(0, 1, "T/m2");
                    GetDocument().xlsPutStr(0, 1, "T/m");
                    GetDocument().xlsPutStr(0, 1, "T/m");
                    GetDocument().xlsPutStr(0, 1, "m");
                    GetDocument().xlsPutStr(0, 1, "m");
                    GetDocument().xlsPutStr(0, 1, "m");
                    GetDocument().xlsPutStr(0, 1, "T");
                    GetDocument().xlsPutStr(0, 1, "T-m");
                }

            
            }

            Loading = new LoadingInfo();
            foreach (String Record in DataLines)
            {
                // One LoadingInfo is reused for every record, so the eight value fields are reset
                // to a single space each time; a field the current type does not set then stays
                // blank instead of keeping the previous record's value.
                Loading.W = " ";
                Loading.P1 = " ";
                Loading.P2 = " ";
                Loading.A = " ";
                Loading.B = " ";
                Loading.C = " ";
                Loading.F = " ";
                Loading.M = " ";

                // Splitting on spaces with empty entries removed lets any run of spaces separate
                // tokens; a record with fewer tokens than its type reads throws
                // IndexOutOfRangeException.
                Texts = Record.Split(separators, StringSplitOptions.RemoveEmptyEntries);

               

                Loading.Span = Texts[0].Trim();
                Loading.Class = Texts[1].Trim();
                // Class codes L, S and X are spelled out as LL, SDL and XL; any other code is kept
                // as read.
                if (Loading.Class == "L") Loading.Class = "LL";
                if (Loading.Class == "S") Loading.Class = "SDL";
                if (Loading.Class == "X") Loading.Class = "XL";

                // The type code decides which of the tokens after the third fill which columns,
                // and an unknown type leaves every value column blank. For example, "1 L P 2.0 3.0
                // 5.0" gives Span 1, Class LL, Type P, W 2.0, A 3.0 and B 5.0.
                Loading.Type = Texts[2].Trim();
                if (Loading.Type == "U")
                {
                    Loading.W = Texts[3].Trim();
                }
                else if (Loading.Type == "P")
                {
                    Loading.W = Texts[3].Trim();
                    Loading.A = Texts[4].Trim();
                    Loading.B = Texts[5].Trim();
                }
                else if (Loading.Type == "C")
                {
                    Loading.A = Texts[3].Trim();
                    Loading.F = Texts[4].Trim();
                }
                else if (Loading.Type == "M")
                {
                    Loading.A = Texts[3].Trim();
                    Loading.M = Texts[4].Trim();
                }
                else if (Loading.Type == "V")
                {
                    Loading.P1 = Texts[3].Trim();
                    Loading.P2 = Texts[4].Trim();
                    Loading.A = Texts[5].Trim();
                    Loading.B = Texts[6].Trim();
                }
                else if (Loading.Type == "Z")
                {
                    Loading.P1 = Texts[3].Trim();
                    Loading.A = Texts[4].Trim();
                    Loading.B = Texts[5].Trim();
                    Loading.C = Texts[6].Trim();
                }
                else if (Loading.Type == "L"|| Loading.Type == "R")
                {
                    Loading.P1 = Texts[3].Trim();
                    Loading.A = Texts[4].Trim();
                    Loading.B = Texts[5].Trim();
                }
                // Each field goes out as one token, and a blank field, held as a single space,
                // becomes "^"; the example above is written as "1 LL P 2.0 ^ ^ 3.0 5.0 ^ ^ ^",
                // keeping eleven entries.
                GetDocument().myWriter.WriteLine(Loading.Span.Replace(" ", "^") + " " +
                                       Loading.Class.Replace(" ", "^") + " " +
                                       Loading.Type.Replace(" ", "^") + " " +
                                       Loading.W.Replace(" ", "^") + " " +
                                       Loading.P1.Replace(" ", "^") + " " +
                                       Loading.P2.Replace(" ", "^") + " " +
                                       Loading.A.Replace(" ", "^") + " " +
                                       Loading.B.Replace(" ", "^") + " " +
                                       Loading.C.Replace(" ", "^") + " " +
                                       Loading.F.Replace(" ", "^") + " " +
                                       Loading.M.Replace(" ", "^"));

                if (GetDocument().xlsBook != null)
                {
                    // The row cursor moves down before each record, so the first record lands on
                    // the row after the unit row.
                    GetDocument().xlsRow = GetDocument().xlsRow + 1;
                    GetDocument().xlsCol = 0;
                    GetDocument().xlsPutStr(0, 1, Loading.Span);
                    GetDocument().xlsPutStr(0, 1, Loading.Class);
                    GetDocument().xlsPutStr(0, 1, Loading.Type);
                    GetDocument().xlsPutStr(0, 1, Loading.W);
                    GetDocument().xlsPutStr(0, 1, Loading.P1);
                    GetDocument().xlsPutStr(0, 1, Loading.P2);
                    GetDocument().xlsPutStr(0, 1, Loading.A);
                    GetDocument().xlsPutStr(0, 1, Loading.B);
                    GetDocument().xlsPutStr(0, 1, Loading.C);
                    GetDocument().xlsPutStr(0, 1, Loading.F);
                    GetDocument().xlsPutStr(0, 1, Loading.M);
                }
                
            }
           
            GetDocument().myWriter.WriteLine("~END_DATA_TAB");

        }

        //************************************************
        // Write Block 32
        //************************************************
        public void WriteBlock32(List<String> DataLines)
        {
            // Writes the 3.2 compiled-load table to the same two outputs as WriteBlock31 and
            // returns at once unless Sec_3_2 is set. Compiled records carry every value at a fixed
            // token position: tokens 3 to 10 are P1, P2, F, M, A, B, C and the reduction factor.
            // The type only chooses which of them are shown.
            String[] separators = { " " };

            String[] Texts;
            

            LoadingInfo Loading;

            if (!GetDocument().Sec_3_2)
                return;

            if (DataLines.Count == 0)
            {
                GeneralDataBlock.WriteBlankLine(1);
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9,
                   1, 0,
                   0, 0);

                TextLines.Clear();
                TextLines.Add("No Loading is assigned to the model");
                GeneralDataBlock.WriteTextBlock(TextLines);
                return;
            }
           
            GeneralDataBlock.WriteBlankLine(1);
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9,
                   1, 0,
                   0, 0);

            TextLines.Clear();
            TextLines.Add("3.2 Compiled loads");
            GeneralDataBlock.WriteTextBlock(TextLines);

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9,
                0, 0,
                0, 0);

            GeneralDataBlock.WriteBlankLine(0);
     
            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            GetDocument().myWriter.WriteLine("11");
            GetDocument().myWriter.WriteLine("7 7 7 9 9 9 9 9 9 9 9");
            // Column order differs from 3.1: W is absent, F and M come before A, B and C, and the
            // last column is the reduction factor, written "Reduction^Factor" so the name stays
            // one token.
            GetDocument().myWriter.WriteLine("Span Class Type P1 P2 F M A B C Reduction^Factor");
            // Same fallback as 3.1: any Unit other than "US" or "SI" gives the T-based row.
            if (GetDocument().Unit == "US")
            {
                GetDocument().myWriter.WriteLine("^ ^ ^ k/ft k/ft k k-ft ft ft ft %");
            }
            else if (GetDocument().Unit == "SI")
            {
                GetDocument().myWriter.WriteLine("^ ^ ^ kN/m kN/m kN kN-m m m m %");
            }
            else
            {
                GetDocument().myWriter.WriteLine("^ ^ ^ T/m T/m T T-m m m m %");
            }

            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsCol = 1;
                GetDocument().xlsAlignH = AlignH.ALIGNH_LEFT;
                
                GetDocument().xlsPutStr(3, 0, "3.2 Compiled loads");

                GetDocument().xlsAlignH = AlignH.ALIGNH_CENTER;
                GetDocument().xlsRow = GetDocument().xlsRow + 2;
                GetDocument().xlsCol = 0;
                GetDocument().xlsPutStr(0, 1, "Span");
                GetDocument().xlsPutStr(0, 1, "Class");
                GetDocument().xlsPutStr(0, 1, "Type");
                GetDocument().xlsPutStr(0, 1, "P1");
                GetDocument().xlsPutStr(0, 1, "P2");
                GetDocument().xlsPutStr(0, 1, "F");
                GetDocument().xlsPutStr(0, 1, "M");
                GetDocument().xlsPutStr(0, 1, "A");
                GetDocument().xlsPutStr(0, 1, "B");
                GetDocument().xlsPutStr(0, 1, "C");
                // The sheet header breaks this name with a newline where the text table uses "^".
                GetDocument().xlsPutStr(0, 1, "Reduction\nFactor");

                GetDocument().xlsRow = GetDocument().xlsRow + 1;
                GetDocument().xlsCol = 0;
                if (GetDocument().Unit == "US")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");

                    GetDocument().xlsPutStr(0, 1, "k/ft");
                    GetDocument().xlsPutStr(0, 1, "k/ft");
                    GetDocument().xlsPutStr(0, 1, "k");
                    GetDocument().xlsPutStr(0, 1, "k-ft");
                    GetDocument().xlsPutStr(0, 1, "ft");
                    GetDocument().xlsPutStr(0, 1, "ft");
                    GetDocument().xlsPutStr(0, 1, "ft");
                    GetDocument().xlsPutStr(0, 1, "%");
                }
                else if (GetDocument().Unit == "SI")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");

                    GetDocument().xlsPutStr(0, 1, "kN/m");
                    GetDocument().xlsPutStr(0, 1, "kN/m");
                    GetDocument().xlsPutStr(0, 1, "kN");
                    GetDocument().xlsPutStr(0, 1, "kN-m");
                    GetDocument().xlsPutStr(0, 1, "m");
                    GetDocument().xlsPutStr(0, 1, "m");
                    GetDocument().xlsPutStr(0, 1, "m");
                    GetDocument().xlsPutStr(0, 1, "%");
                }
                else
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");

                    GetDocument().xlsPutStr(0, 1, "T/m");
                    GetDocument().xlsPutStr(0, 1, "T/m");
                    GetDocument().xlsPutStr(0, 1, "T");
                    GetDocument().xlsPutStr(0, 1, "T-m");
                    GetDocument().xlsPutStr(0, 1, "m");
                    GetDocument().xlsPutStr(0, 1, "m");
                    GetDocument().xlsPutStr(0, 1, "m");
                    GetDocument().xlsPutStr(0, 1, "%");
                }
            }

            Loading = new LoadingInfo();
            foreach (String Record in DataLines)
            {
                Loading.W = " ";
                Loading.P1 = " ";
                Loading.P2 = " ";
                Loading.A = " ";
                Loading.B = " ";
                Loading.C = " ";
                Loading.F = " ";
                Loading.M = " ";
            

                // Unlike 3.1, the class token is kept as read, with no expansion of L, S or X.
                Texts = Record.Split(separators, StringSplitOptions.RemoveEmptyEntries);
                Loading.Span = Texts[0].Trim();
                Loading.Class = Texts[1].Trim();

                Loading.Type = Texts[2].Trim();
                // For example, a record with tokens 2, LL, V and then t3 to t10 gives P1 t3, P2
                // t4, A t7, B t8 and reduction factor t10, while F, M and C stay blank.
                if (Loading.Type == "U")
                {
                    Loading.P1 = Texts[3].Trim();
                }
                else if (Loading.Type == "P")
                {
                    Loading.P1 = Texts[3].Trim();
                    Loading.A = Texts[7].Trim();
                    Loading.B = Texts[8].Trim();
                }
                else if (Loading.Type == "C")
                {
                    Loading.A = Texts[7].Trim();
                    Loading.F = Texts[5].Trim();
                }
                else if (Loading.Type == "M")
                {
                    Loading.A = Texts[7].Trim();
                    Loading.M = Texts[6].Trim();
                }
                else if (Loading.Type == "V")
                {
                    Loading.P1 = Texts[3].Trim();
                    Loading.P2 = Texts[4].Trim();
                    Loading.A = Texts[7].Trim();
                    Loading.B = Texts[8].Trim();
                }
                else if (Loading.Type == "Z")
                {
                    Loading.P1 = Texts[3].Trim();
                    Loading.A = Texts[7].Trim();
                    Loading.B = Texts[8].Trim();
                    Loading.C = Texts[9].Trim();
                }
                else if (Loading.Type == "L" || Loading.Type == "R")
                {
                    Loading.P1 = Texts[3].Trim();
                    Loading.A = Texts[7].Trim();
                    Loading.B = Texts[8].Trim();
                }
                // The reduction factor is read only when the class token is exactly "LL", so a
                // record of any other class needs no eleventh token and shows "^" in that column,
                // while an LL record with fewer than eleven tokens throws.
                if (Loading.Class == "LL")
                {
                    Loading.RF = Texts[10].Trim();
                }
                else
                {
                    Loading.RF = " ";
                }

                // The row follows the header order above, not the field order of LoadingInfo.
                GetDocument().myWriter.WriteLine(Loading.Span.Replace(" ", "^") + " " +
                                       Loading.Class.Replace(" ", "^") + " " +
                                       Loading.Type.Replace(" ", "^") + " " +
                                       Loading.P1.Replace(" ", "^") + " " +
                                       Loading.P2.Replace(" ", "^") + " " +
                                       Loading.F.Replace(" ", "^") + " " +
                                       Loading.M.Replace(" ", "^") + " " +
                                       Loading.A.Replace(" ", "^") + " " +
                                       Loading.B.Replace(" ", "^") + " " +
                                       Loading.C.Replace(" ", "^") + " " +
                                       Loading.RF.Replace(" ", "^"));

                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsRow = GetDocument().xlsRow + 1;
                    GetDocument().xlsCol = 0;
                    GetDocument().xlsPutStr(0, 1, Loading.Span);
                    GetDocument().xlsPutStr(0, 1, Loading.Class);
                    GetDocument().xlsPutStr(0, 1, Loading.Type);
                    GetDocument().xlsPutStr(0, 1, Loading.P1);
                    GetDocument().xlsPutStr(0, 1, Loading.P2);
                    GetDocument().xlsPutStr(0, 1, Loading.F);
                    GetDocument().xlsPutStr(0, 1, Loading.M);
                    GetDocument().xlsPutStr(0, 1, Loading.A);
                    GetDocument().xlsPutStr(0, 1, Loading.B);
                    GetDocument().xlsPutStr(0, 1, Loading.C);
                    GetDocument().xlsPutStr(0, 1, Loading.RF);
                }
                
            }
           
            GetDocument().myWriter.WriteLine("~END_DATA_TAB");

        }

        /// <summary>
        /// Holds one record's columns as display strings; both writers reuse one instance and reset
        /// its value fields per record, and only WriteBlock32 fills RF.
        /// </summary>
        struct LoadingInfo
        {
            public String Span;
            public String Class;
            public String Type;
            public String W;
            public String P1;
            public String P2;
            public String A;
            public String B;
            public String C;
            public String F;
            public String M;

            public String RF;
        }
    }
}
