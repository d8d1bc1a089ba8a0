/*
 * Produces the detailed stresses section of a report from the stress.dat file in the folder given
 * by the document's first argument. ProcessBlock drives it: for the left cantilever when enabled,
 * for spans 1 to nSpan, and for the right cantilever when enabled, it reads five numbered blocks
 * with ReadBlockData, which reopens and rescans the file from its start on every call. Block 1
 * goes to WriteBlock1 as a fixed 14-column table. Blocks 2 to 5 pass through WriteEnvelop to
 * WriteBlock2, which places up to three of them side by side in one table. Tables go as text
 * markup to the document's myWriter and, when xlsBook exists, cell by cell into a worksheet
 * through the document's shared xlsRow and xlsCol cursor. In ProcessBlock's flow nothing is
 * written unless PrintStatus and Sec_27 are both true.
 */
using System;
using System.IO;
using System.Collections.Generic;
using libxl;


namespace ReportGenerator
{
    class BlockDetailedStresses
    {
        // General Variables :' Variables used and/or inherited by the entire code ------------------------------------|---3--4|---5--6|---7--8|---9--0-

        public CDoc myDoc;

        /// <summary>
        /// Rows of block 1 for the section now being processed; ProcessBlock replaces the whole
        /// list for each cantilever or span rather than appending, so it only ever holds the latest
        /// section.
        /// </summary>
        List<String> DataLines = new List<String>();
        /// <summary>
        /// Rows of blocks 2, 3, 4 and 5 of the current section, held in DataInitial, DataService_1,
        /// DataService_2 and DataService_3 in that order; like DataLines they are replaced per
        /// section and handed to WriteEnvelop as arguments.
        /// </summary>
        List<String> DataInitial = new List<String>();
        List<String> DataService_1 = new List<String>();
        List<String> DataService_2 = new List<String>();
        List<String> DataService_3 = new List<String>();

        /// <summary>
        /// Reassigned to a new reader on the stress file by every ReadBlockData call and closed at
        /// the end of that call, so no reader stays open between calls.
        /// </summary>
        private StreamReader myReader;

        /// <summary>
        /// Scratch list of title lines passed to GeneralDataBlock.WriteTextBlock; ProcessBlock and
        /// WriteBlock1 both clear it before filling it.
        /// </summary>
        List<String> TextLines = new List<String>();

        // Methods // Constructor |---------------------------------------------------------------------------80
        // This subroutine assigns local values to the global ones

        public BlockDetailedStresses(CDoc doc)
        {
            myDoc = doc;
        }

        // This function returns the document

        private CDoc GetDocument()
        {
            // Every member reads and writes document state through this accessor instead of
            // touching myDoc directly.
            return myDoc;
        }

        // This subroutine processes the detailed stresses block

        public void ProcessBlock()
        {
            // Variable Declaration :' DECLARES LOCAL VARIABLES FOR I/O AND CALCULATION --------------------------|---3--4|---5--6|---7--8|---9--0-

            string FileName = "";

            // Check Files // Summary

            FileName = GetDocument().ArgumentList[0].Trim() + "\\stress.dat";                              // For DetailedStresses block this file is given

            // Without stress.dat the whole section is skipped: no title, no worksheet, no Sec_27
            // change. The path is ArgumentList[0] with surrounding blanks removed plus a backslash
            // and stress.dat, so ArgumentList must hold at least one entry.
            if (!File.Exists(FileName))
                return;

            // Check Print Status
            //      If False, section 27 is enabled
            if (!GetDocument().PrintStatus)
                GetDocument().Sec_27 = true;

            // Title Block // Data

            if (GetDocument().PrintStatus)
            {
                // With printing on, a disabled section ends the block here, before any title or
                // worksheet is created.
                if (!GetDocument().Sec_27)
                    return;
                // The title goes to the text stream between two blank lines, and the same text
                // goes to the new worksheet below when a workbook exists.
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 10, 1, 0, 1, 0);
                GeneralDataBlock.WriteBlankLine(1);
                TextLines.Clear();
                TextLines.Add("27 - DETAILED STRESSES");
                GeneralDataBlock.WriteTextBlock(TextLines);
                GeneralDataBlock.WriteBlankLine(1);
                if (GetDocument().xlsBook != null)                                                              //Checks whether xlsbook object is there
                {
                    // A new sheet named "(27)" becomes the current xlsSheet and the shared cursor
                    // is set to row 1, column 1, left aligned; WriteBlock1 and WriteBlock2 move on
                    // from this cursor for the rest of the section.
                    GetDocument().xlsSheet = GetDocument().xlsBook.addSheet("(27)");
                    GetDocument().xlsRow = 1;
                    GetDocument().xlsCol = 1;
                    GetDocument().xlsAlignH = AlignH.ALIGNH_LEFT;
                    GetDocument().xlsPutStr(0, 0, "27 - DETAILED STRESSES");

                }
            }

            // Data

            if (GetDocument().LeftCL == 1)
            {
                // Each section is read as five blocks whose headers start with "1 - " to "5 - "
                // followed by the section label; every block drops its first four non-blank lines
                // and ends before a line starting with "1 -". Block 1 is printed only with
                // PrintStatus, while blocks 2 to 5 are always read and WriteEnvelop decides
                // whether to write them.
                DataLines = ReadBlockData("1 - LEFT CANTILEVER", 4, "1 -", FileName);
                if (GetDocument().PrintStatus)
                    WriteBlock1(DataLines, "CL");

                DataInitial = ReadBlockData("2 - LEFT CANTILEVER", 4, "1 -", FileName);
                DataService_1 = ReadBlockData("3 - LEFT CANTILEVER", 4, "1 -", FileName);
                DataService_2 = ReadBlockData("4 - LEFT CANTILEVER", 4, "1 -", FileName);
                DataService_3 = ReadBlockData("5 - LEFT CANTILEVER", 4, "1 -", FileName);
                WriteEnvelop("CL", DataInitial, DataService_1, DataService_2, DataService_3);
            }
            // Spans run from 1 to nSpan; with nSpan 0 or less the loop body never runs. For span 3
            // the block 1 label is "1 - SPAN =3", and since ReadBlockData ignores spaces a file
            // header "1 - SPAN = 3" matches it.
            for (int i = 1; i <= GetDocument().nSpan; i++)
            {
                DataLines = ReadBlockData("1 - SPAN =" + i.ToString().Trim(), 4, "1 -", FileName);
                if (GetDocument().PrintStatus)
                    WriteBlock1(DataLines, "SPAN " + i.ToString().Trim());

                DataInitial = ReadBlockData("2 - SPAN =" + i.ToString().Trim(), 4, "1 -", FileName);
                DataService_1 = ReadBlockData("3 - SPAN =" + i.ToString().Trim(), 4, "1 -", FileName);
                DataService_2 = ReadBlockData("4 - SPAN =" + i.ToString().Trim(), 4, "1 -", FileName);
                DataService_3 = ReadBlockData("5 - SPAN =" + i.ToString().Trim(), 4, "1 -", FileName);
                WriteEnvelop("SPAN " + i.ToString().Trim(), DataInitial, DataService_1, DataService_2, DataService_3);
            }

            // Data

            if (GetDocument().RightCL == 1)
            {
                // Same five reads as the left cantilever, labelled "CR"; it runs after the span
                // loop, so these tables come after those of the last span.
                DataLines = ReadBlockData("1 - RIGHT CANTILEVER", 4, "1 -", FileName);
                if (GetDocument().PrintStatus)
                    WriteBlock1(DataLines, "CR");

                DataInitial = ReadBlockData("2 - RIGHT CANTILEVER", 4, "1 -", FileName);
                DataService_1 = ReadBlockData("3 - RIGHT CANTILEVER", 4, "1 -", FileName);
                DataService_2 = ReadBlockData("4 - RIGHT CANTILEVER", 4, "1 -", FileName);
                DataService_3 = ReadBlockData("5 - RIGHT CANTILEVER", 4, "1 -", FileName);
                WriteEnvelop("CR", DataInitial, DataService_1, DataService_2, DataService_3);
            }

        } // ProcessBlock

        //    ' Procedure Name : WriteEnvelop()

        private void WriteEnvelop(string SpanName, List<String> DataInitial, List<String> DataService1, List<String> DataService2, List<String> DataService3)
        {
            bool HasInitial;
            bool HasService_1;
            bool HasService_2;
            bool HasService_3;


            // Nothing is written unless PrintStatus is set, so with printing off the reads done by
            // ProcessBlock produce no output.
            if (GetDocument().PrintStatus)
            {
                HasInitial = (DataInitial.Count > 0);
                HasService_1 = (DataService1.Count > 0);
                HasService_2 = (DataService2.Count > 0);
                HasService_3 = (DataService3.Count > 0);

                // WriteBlock2 lays out at most three groups of four value columns per table, so
                // when all four blocks have rows two tables are written: mode 0 with the three
                // envelope blocks, then mode 1 with the initial block alone. Otherwise mode 2 puts
                // whichever blocks exist into a single table.
                if (HasInitial && HasService_1 && HasService_2 && HasService_3)
                {
                    WriteBlock2(DataInitial, DataService1, DataService2, DataService3, 0, SpanName);
                    WriteBlock2(DataInitial, DataService1, DataService2, DataService3, 1, SpanName);
                }
                else
                    WriteBlock2(DataInitial, DataService1, DataService2, DataService3, 2, SpanName);
            }
        } // WriteEnvelop

        //    ' Procedure Name : ReadBlockData()
        //    '     Function :   IT READS THE BLOCK DATA AND SAVES THE DATA IN THE LIST

        public List<String> ReadBlockData(String name, int nCommentLines, String EndOfBlockString, String FileName)
        {
            // Rescans the whole file on each call. It starts collecting after the first line whose
            // text, with spaces removed, begins with name with spaces removed and upper-cased ("2
            // - LEFT CANTILEVER" becomes "2-LEFTCANTILEVER"), and stops at the next boundary line.
            // The header line itself is not kept, and a header that never appears gives an empty
            // list.
            List<string> DataLines = new List<String>();
            String line = "";
            Boolean found = false;
 
            // Read Data // Summary

            myReader = new StreamReader(FileName);
            
            while (!myReader.EndOfStream)
            {
                line = myReader.ReadLine();
                // Blank lines are dropped before any other test, so they never count among the
                // nCommentLines removed below.
                if (line.Trim() == "")
                    continue;
                
                // Boundary lines start, spaces ignored, with SPAN, RIGHTCANTILEVER, Stress or
                // STRESS; they only end collection once the header was found, and earlier ones are
                // passed over. The test is case-sensitive, and numbered headers such as "2 - SPAN
                // =1" begin with a digit, so they do not stop collection here.
                if (line.Trim().Replace(" ", "").StartsWith("SPAN") || line.Trim().Replace(" ", "").StartsWith("RIGHTCANTILEVER") || line.Trim().Replace(" ", "").StartsWith("Stress") || line.Trim().Replace(" ", "").StartsWith("STRESS"))
                    if (found)
                        break;

                // The !found test lets only the first matching line open the block; the name is
                // upper-cased but the file line is not, so the header in the file must be in upper
                // case to match.
                if (line.Trim().Replace(" ", "").StartsWith(name.Replace(" ", "").ToUpper()) && !found)
                {
                    found = true;
                    continue;
                }    

                if (found)
                    DataLines.Add(line);
            }
                                                                                                                
            // Closing here releases the file before the next ReadBlockData call opens it again.
            myReader.Close();
             
            // Trim Data Arraylist  // Summary

            if (DataLines.Count >= nCommentLines)
                DataLines.RemoveRange(0, nCommentLines);                                    // deletes specified no. of rows
            else
                DataLines.Clear();

            // After the first nCommentLines rows are dropped (or every row when fewer were
            // collected; with 4 and three collected rows the result is empty), this loop keeps
            // only the rows before the first one whose trimmed text starts with EndOfBlockString.
            String item = "";
            for (int i = 0; i < DataLines.Count; i++)
            {
                item = DataLines[i];
                // Data stops at the first line starting with EndOfBlockString, and that line and
                // everything after it are discarded. A row such as "0.05 21.51 -3.20" does not.
                if (item.Trim().StartsWith(EndOfBlockString))
                {
                    // Removes from index i to the end in one call; for 10 rows with the marker at
                    // i = 7 the count is 10 - 7 = 3 and rows 0 to 6 remain.
                    DataLines.RemoveRange(i, DataLines.Count - i);
                    break;
                }
            }
            return DataLines;
        } //ReadBlockData

        //    ' Procedure Name : WriteBlock1()

        public void WriteBlock1(List<String> DataLines, String SpanName)
        {
            // Separator for String.Split; with RemoveEmptyEntries a run of several spaces between
            // values yields no empty tokens, so "0.05   21.51" splits into exactly two.
            String[] Words = { " " };
            String[] SingleData = { "" };

            
            // Check if section 27 is enabled   // Checks
            //      Exit Subroutine

            if (!GetDocument().Sec_27) return;

            // Check Input Data                                                                                       // Checks
            //      Exit Subroutine

            if (DataLines.Count == 0) return;

            // Write Block //

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);

            // The section label ("CL", "CR" or "SPAN n") is written as a heading above the table
            // and, with a workbook, into the sheet through xlsPutStr(3, 0, ...) after xlsCol is
            // set to 1.
            TextLines.Clear();
            TextLines.Add(SpanName);

            GeneralDataBlock.WriteTextBlock(TextLines);

            if (GetDocument().xlsBook != null)                                                                      //Checks whether xlsbook object is there
            {
                GetDocument().xlsCol = 1;
                GetDocument().xlsAlignH = AlignH.ALIGNH_LEFT;
                GetDocument().xlsPutStr(3, 0, TextLines[0]);

            }

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);

            // Table markup: start tag, a blank line, "000", the column count 14 and one width of 7
            // per column; the header and unit rows below each hold 14 space-separated cells to
            // match.
            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            GetDocument().myWriter.WriteLine("14");
            GetDocument().myWriter.WriteLine("7 7 7 7 7 7 7 7 7 7 7 7 7 7");


            // Cells are separated by single spaces, so ^ takes the place of a space inside a cell
            // and stands for a cell with no text, as the leading ^ of the unit row does for the
            // X/L column.
            GetDocument().myWriter.WriteLine("X/L X SW^^^Top SW^^^Bot SDL^Top SDL^Bot XL^^^Top XL^^^^Bot LL^Top^Max-T LL^Top^Max-C LL^Bot^Max-T LL^Bot^Max-C PT^^^Top PT^^^Bot");
            // Unit "US" gives ft and psi, "SI" gives m and MPa, and any other value, null
            // included, gives m and kg/cm2.
            if (GetDocument().Unit == "US")
                GetDocument().myWriter.WriteLine("^ ft psi psi psi psi psi psi psi psi psi psi psi psi");
            else if (GetDocument().Unit == "SI")
                GetDocument().myWriter.WriteLine("^ m MPa MPa MPa MPa MPa MPa MPa MPa MPa MPa MPa MPa");
            else
                 GetDocument().myWriter.WriteLine("^ m kg/cm2 kg/cm2 kg/cm2 kg/cm2 kg/cm2 kg/cm2 kg/cm2 kg/cm2 kg/cm2 kg/cm2 kg/cm2 kg/cm2");

            if (GetDocument().xlsBook != null)                                                                      //Checks whether xlsbook object is there
            {
                // Worksheet header: the cursor moves down one row and back to column 0, then one
                // xlsPutStr(0, 1, ...) call per column writes the labels in the same 14-column
                // order, with \n where the text stream uses ^.
                GetDocument().xlsAlignH = AlignH.ALIGNH_CENTER;
                GetDocument().xlsRow++;
                GetDocument().xlsCol = 0;
                GetDocument().xlsPutStr(0, 1, "X/L");
                GetDocument().xlsPutStr(0, 1, "X");
                GetDocument().xlsPutStr(0, 1, "SW\nTop");
                GetDocument().xlsPutStr(0, 1, "SW\nBot");
                GetDocument().xlsPutStr(0, 1, "SDL\nTop");
                GetDocument().xlsPutStr(0, 1, "SDL\nBot");
                GetDocument().xlsPutStr(0, 1, "XL\nTop");
                GetDocument().xlsPutStr(0, 1, "XL\nBot");
                GetDocument().xlsPutStr(0, 1, "LL\nTop\nMax-T");
                GetDocument().xlsPutStr(0, 1, "LL\nTop\nMax-C");
                GetDocument().xlsPutStr(0, 1, "LL\nBot\nMax-T");
                GetDocument().xlsPutStr(0, 1, "LL\nBot\nMax-C");
                GetDocument().xlsPutStr(0, 1, "PT\nTop");
                GetDocument().xlsPutStr(0, 1, "PT\nBot");
                GetDocument().xlsRow++;
                GetDocument().xlsCol = 0;
                // The unit row follows the same three-way choice as the text stream, again one
                // call per column, after another row step.
                if (GetDocument().Unit == "US")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "ft");
                    GetDocument().xlsPutStr(0, 1, "psi");
                    GetDocument().xlsPutStr(0, 1, "psi");
                    GetDocument().xlsPutStr(0, 1, "psi");
                    GetDocument().xlsPutStr(0, 1, "psi");
                    GetDocument().xlsPutStr(0, 1, "psi");
                    GetDocument().xlsPutStr(0, 1, "psi");
                    GetDocument().xlsPutStr(0, 1, "psi");
                    GetDocument().xlsPutStr(0, 1, "psi");
                    GetDocument().xlsPutStr(0, 1, "psi");
                    GetDocument().xlsPutStr(0, 1, "psi");
                    GetDocument().xlsPutStr(0, 1, "psi");
                    GetDocument().xlsPutStr(0, 1, "psi");
                }
                else if (GetDocument().Unit == "SI")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "m");
                    GetDocument().xlsPutStr(0, 1, "MPa");
                    GetDocument().xlsPutStr(0, 1, "MPa");
                    GetDocument().xlsPutStr(0, 1, "MPa");
                    GetDocument().xlsPutStr(0, 1, "MPa");
                    GetDocument().xlsPutStr(0, 1, "MPa");
                    GetDocument().xlsPutStr(0, 1, "MPa");
                    GetDocument().xlsPutStr(0, 1, "MPa");
                    GetDocument().xlsPutStr(0, 1, "MPa");
                    GetDocument().xlsPutStr(0, 1, "MPa");
                    GetDocument().xlsPutStr(0, 1, "MPa");
                    GetDocument().xlsPutStr(0, 1, "MPa");
                    GetDocument().xlsPutStr(0, 1, "MPa");
                }
                else
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "m");
                    GetDocument().xlsPutStr(0, 1, "kg/cm2");
                    GetDocument().xlsPutStr(0, 1, "kg/cm2");
                    GetDocument().xlsPutStr(0, 1, "kg/cm2");
                    GetDocument().xlsPutStr(0, 1, "kg/cm2");
                    GetDocument().xlsPutStr(0, 1, "kg/cm2");
                    GetDocument().xlsPutStr(0, 1, "kg/cm2");
                    GetDocument().xlsPutStr(0, 1, "kg/cm2");
                    GetDocument().xlsPutStr(0, 1, "kg/cm2");
                    GetDocument().xlsPutStr(0, 1, "kg/cm2");
                    GetDocument().xlsPutStr(0, 1, "kg/cm2");
                    GetDocument().xlsPutStr(0, 1, "kg/cm2");
                    GetDocument().xlsPutStr(0, 1, "kg/cm2");
                }
            }
            
            // Each row is split into tokens. More than two tokens is treated as a full row and
            // only indexes 0 to 13 are written, so a full row needs at least 14 tokens: 3 to 13
            // throw IndexOutOfRangeException and tokens past the fourteenth are not written.
            foreach (String item in DataLines)
            {
                SingleData = item.Split(Words, StringSplitOptions.RemoveEmptyEntries);
                if (SingleData.GetLength(0) > 2)
                {
                    GetDocument().myWriter.WriteLine(SingleData[0].Trim().Replace(" ", "^") + " " +
                                                                     SingleData[1].Trim().Replace(" ", "^") + " " +
                                                                     SingleData[2].Trim().Replace(" ", "^") + " " +
                                                                     SingleData[3].Trim().Replace(" ", "^") + " " +
                                                                     SingleData[4].Trim().Replace(" ", "^") + " " +
                                                                     SingleData[5].Trim().Replace(" ", "^") + " " +
                                                                     SingleData[6].Trim().Replace(" ", "^") + " " +
                                                                     SingleData[7].Trim().Replace(" ", "^") + " " +
                                                                     SingleData[8].Trim().Replace(" ", "^") + " " +
                                                                     SingleData[9].Trim().Replace(" ", "^") + " " +
                                                                     SingleData[10].Trim().Replace(" ", "^") + " " +
                                                                     SingleData[11].Trim().Replace(" ", "^") + " " +
                                                                     SingleData[12].Trim().Replace(" ", "^") + " " +
                                                                     SingleData[13].Trim().Replace(" ", "^"));
                if (GetDocument().xlsBook != null)                                                                  //Checks whether xlsbook object is there
                {
                    GetDocument().xlsRow++;
                    GetDocument().xlsCol = 0;
                    for (int j = 0; j <= 13; j++)
                    {
                        GetDocument().xlsPutStr(0, 1, SingleData[j]);
                    }

                }
                }
                else
                {
                    // Rows of one or two tokens keep their first two values and get 12 ^
                    // placeholders to reach 14 cells; a row with a single token would throw on
                    // SingleData[1].
                    GetDocument().myWriter.WriteLine(SingleData[0].Trim().Replace(" ", "^") + " " +
                                                                     SingleData[1].Trim().Replace(" ", "^") +
                                                                     " ^ ^ ^ ^ ^ ^ ^ ^ ^ ^ ^ ^");
                    if (GetDocument().xlsBook != null)                                                                  //Checks whether xlsbook object is there
                    {                           
                        GetDocument().xlsRow++;
                        GetDocument().xlsCol = 0;
                        // The sheet row gets the same shape: the two values, then 12 cells holding
                        // a single space.
                        for (int j = 0; j <= 13; j++)
                        {
                            if(j<=1)
                                GetDocument().xlsPutStr(0, 1, SingleData[j]);
                            else
                                GetDocument().xlsPutStr(0, 1, " ");
                        }

                    }
                }
            } //foreach
                                                                                                                  
            // Closes the table opened by ~DATA_TAB; every path past the two early returns reaches
            // it.
            GetDocument().myWriter.WriteLine("~END_DATA_TAB");

        } // WriteBlock1

        //    ' Procedure Name : getHeading()

        private String getHeading(bool bHasInitial, bool bHasService1, bool bHasService2, bool bHasService3, int mod)
        {
            // mod = 0 - Service envelopes, mod = 1 - Initial, mod = 2 - all available data

            String TempLine = "X/L X";

            // Each present block adds four cells. Mode 0 leaves out the initial group, mode 1
            // leaves out all three envelope groups and mode 2 keeps every group whose flag is
            // true; mode 2 with Initial, Env-1 and Env-3 present gives 2 + 4 + 4 + 4 = 14 cells.
            if (bHasInitial && mod != 0)
                TempLine += " Initial^Top^Max-T Initial^Top^Max-C Initial^Bot^Max-T Initial^Bot^Max-C";

            if (bHasService1 && mod != 1)
                TempLine += " Env-1^Top^Max-T Env-1^Top^Max-C Env-1^Bot^Max-T Env-1^Bot^Max-C";

            if (bHasService2 && mod != 1)
                TempLine += " Env-2^Top^Max-T Env-2^Top^Max-C Env-2^Bot^Max-T Env-2^Bot^Max-C";

            // The heading ends with \n in both branches because WriteBlock2 writes it with Write,
            // not WriteLine.
            if (bHasService3 && mod != 1)
                TempLine += " Env-3^Top^Max-T Env-3^Top^Max-C Env-3^Bot^Max-T Env-3^Bot^Max-C\n";
            else
                TempLine += "\n";

            return TempLine;
        } //getHeading

        //    ' Procedure Name : WriteBlock2()
        //    '     Function :   WRITES OUT THE DATA IN CASE OF ENVELOPE CASE

        public void WriteBlock2(List<String> DataInitial, List<String> DataService_1,
            List<String> DataService_2, List<String> DataService_3, int mod, String SpanName)
        {
            // Presence flags come from the raw blocks before any mode choice and feed both
            // getHeading and the worksheet header, so the text and sheet headers list the same
            // groups.
            Boolean HasInitial = (DataInitial.Count > 0);
            Boolean HasService_1 = (DataService_1.Count > 0);
            Boolean HasService_2 = (DataService_2.Count > 0);
            Boolean HasService_3 = (DataService_3.Count > 0);
            String[] Words = { " " };
            // Values1 to Values3 start as one empty string (length 1) and are only reassigned for
            // non-empty arrays, so a group with no rows fails the >= 2 and > 2 tests below and
            // adds no cells.
            String[] Values1 = { "" };
            String[] Values2 = { "" };
            String[] Values3 = { "" };
            String HeadingLine = "";
            List<String> DataArray1 = new List<String>();
            List<String> DataArray2 = new List<String>();
            List<String> DataArray3 = new List<String>();
            int NoofColumns;


            if (!GetDocument().Sec_27) return;

            HeadingLine = getHeading(HasInitial, HasService_1, HasService_2, HasService_3, mod);        
                                                                                                                 
            // Picks up to three arrays for the table's groups. Mode 0 takes the three envelope
            // blocks and mode 1 the initial block alone. Mode 2 leaves out the first missing block
            // in the order Initial, Env-1, Env-2, and otherwise Env-3; with only Initial and Env-2
            // present it takes Initial, Env-2 and an empty Env-3, matching getHeading's order.
            if (mod == 0)
            {
                DataArray1 = DataService_1;
                DataArray2 = DataService_2;
                DataArray3 = DataService_3;
            }
            else if (mod == 1)
            {
                DataArray1 = DataInitial;
            }
            else if (!HasInitial)
            {
                DataArray1 = DataService_1;
                DataArray2 = DataService_2;
                DataArray3 = DataService_3;
            }
            else if (!HasService_1)
            {
                DataArray1 = DataInitial;
                DataArray2 = DataService_2;
                DataArray3 = DataService_3;
            }
            else if (!HasService_2)
            {
                DataArray1 = DataInitial;
                DataArray2 = DataService_1;
                DataArray3 = DataService_3;
            }
            else 
            {
                DataArray1 = DataInitial;
                DataArray2 = DataService_1;
                DataArray3 = DataService_2;
            }
        
            // When every chosen array is empty no table is started, so no empty ~DATA_TAB pair is
            // written.
            if (DataArray1.Count + DataArray2.Count + DataArray3.Count == 0) return;
        
            // Write Block //

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);

            // NoofColumns is 2 for X/L and X plus 4 per non-empty chosen array; it drives the
            // worksheet unit row and the ^ padding of each text row.
            NoofColumns = 2;
            if (DataArray1.Count > 0) NoofColumns = NoofColumns + 4;
            if (DataArray2.Count > 0) NoofColumns = NoofColumns + 4;
            if (DataArray3.Count > 0) NoofColumns = NoofColumns + 4;

            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            // The declared column count comes from the total row count, not NoofColumns: 63 rows
            // give 14, 42 give 10 and any other total gives 6. These agree with NoofColumns when
            // each non-empty array holds 21 rows, as three arrays of 21 give 63 and 2 + 3 × 4 =
            // 14.
            if (DataArray1.Count + DataArray2.Count + DataArray3.Count == 63)
            {
                GetDocument().myWriter.WriteLine("14");
                GetDocument().myWriter.WriteLine("7 7 7 7 7 7 7 7 7 7 7 7 7 7");
            }
            else if (DataArray1.Count + DataArray2.Count + DataArray3.Count == 42)
            {
                GetDocument().myWriter.WriteLine("10");
                GetDocument().myWriter.WriteLine("7 7 7 7 7 7 7 7 7 7");
            }
            else
            {
                GetDocument().myWriter.WriteLine("6");
                GetDocument().myWriter.WriteLine("7 7 7 7 7 7");
            }
            // HeadingLine already ends in \n, so Write is enough here.
            GetDocument().myWriter.Write(HeadingLine);

            // The unit row uses the same row-count test: two leading cells plus 12, 8 or 4 unit
            // cells, giving 14, 10 or 6.
            if (DataArray1.Count + DataArray2.Count + DataArray3.Count == 63)
            {
                if (GetDocument().Unit == "US")
                    GetDocument().myWriter.WriteLine("^ ft psi psi psi psi psi psi psi psi psi psi psi psi");
                else if (GetDocument().Unit =="SI")
                    GetDocument().myWriter .WriteLine("^ m MPa MPa MPa MPa MPa MPa MPa MPa MPa MPa MPa MPa");
                else
                    GetDocument().myWriter.WriteLine("^ m kg/cm2 kg/cm2 kg/cm2 kg/cm2 kg/cm2 kg/cm2 kg/cm2 kg/cm2 kg/cm2 kg/cm2 kg/cm2 kg/cm2");
            }
            else if (DataArray1.Count + DataArray2.Count + DataArray3.Count == 42)
            {
                if (GetDocument().Unit == "US")
                    GetDocument().myWriter.WriteLine("^ ft psi psi psi psi psi psi psi psi");
                else if (GetDocument().Unit =="SI")
                    GetDocument().myWriter.WriteLine("^ m MPa MPa MPa MPa MPa MPa MPa MPa");
                else
                    GetDocument().myWriter.WriteLine("^ m kg/cm2 kg/cm2 kg/cm2 kg/cm2 kg/cm2 kg/cm2 kg/cm2 kg/cm2");
            }
            else
            {
                if (GetDocument().Unit == "US")
                    GetDocument().myWriter.WriteLine("^ ft psi psi psi psi");
                else if (GetDocument().Unit =="SI")
                    GetDocument().myWriter.WriteLine("^ m MPa MPa MPa MPa");
                else
                    GetDocument().myWriter.WriteLine("^ m kg/cm2 kg/cm2 kg/cm2 kg/cm2");     
            }

            if (GetDocument().xlsBook != null)                                                                      //Checks whether xlsbook object is there
            {
                GetDocument().xlsAlignH = AlignH.ALIGNH_CENTER;
                // The cursor drops three rows below the previous output before this table's
                // header; the group tests match those in getHeading.
                GetDocument().xlsRow += 3;
                GetDocument().xlsCol = 0;
               
                GetDocument().xlsPutStr(0, 1, "X/L");
                GetDocument().xlsPutStr(0, 1, "X");
                if (HasInitial && mod != 0)
                {
                    GetDocument().xlsPutStr(0, 1, "Initial\nTop\nMax-T");
                    GetDocument().xlsPutStr(0, 1, "Initial\nTop\nMax-C");
                    GetDocument().xlsPutStr(0, 1, "Initial\nBot\nMax-T");
                    GetDocument().xlsPutStr(0, 1, "Initial\nBot\nMax-C");
                                                                                                            
                }

                if (HasService_1 && mod != 1)
                {
                    GetDocument().xlsPutStr(0, 1, "Env-1\nTop\nMax-T");
                    GetDocument().xlsPutStr(0, 1, "Env-1\nTop\nMax-C");
                    GetDocument().xlsPutStr(0, 1, "Env-1\nBot\nMax-T");
                    GetDocument().xlsPutStr(0, 1, "Env-1\nBot\nMax-C");

                }
                if (HasService_2 && mod != 1)
                {
                    GetDocument().xlsPutStr(0, 1, "Env-2\nTop\nMax-T");
                    GetDocument().xlsPutStr(0, 1, "Env-2\nTop\nMax-C");
                    GetDocument().xlsPutStr(0, 1, "Env-2\nBot\nMax-T");
                    GetDocument().xlsPutStr(0, 1, "Env-2\nBot\nMax-C");

                }
                if (HasService_3 && mod != 1)
                {
                    GetDocument().xlsPutStr(0, 1, "Env-3\nTop\nMax-T");
                    GetDocument().xlsPutStr(0, 1, "Env-3\nTop\nMax-C");
                    GetDocument().xlsPutStr(0, 1, "Env-3\nBot\nMax-T");
                    GetDocument().xlsPutStr(0, 1, "Env-3\nBot\nMax-C");

                }
                GetDocument().xlsRow++;
                GetDocument().xlsCol = 0;
                if (GetDocument().Unit == "US")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "ft");
                    // Unit cells run from column 2 to NoofColumns - 1, one per value column;
                    // NoofColumns 10 gives 8 cells after " " and the length unit.
                    for (int j = 2; j < NoofColumns; j++)
                    {
                        GetDocument().xlsPutStr(0, 1, "psi");
                    }
                }
                else if (GetDocument().Unit == "SI")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "m");
                    for (int j = 2; j < NoofColumns; j++)
                    {
                        GetDocument().xlsPutStr(0, 1, "MPa");
                    }
                }
                else
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "m");
                    for (int j = 2; j < NoofColumns; j++)
                    {
                        GetDocument().xlsPutStr(0, 1, "kg/cm2");
                    }
                }
            }

            // Rows are paired by index up to the longest array, and every non-empty array is
            // indexed at idx_item, so non-empty arrays must be of equal length or the shorter one
            // throws ArgumentOutOfRangeException.
            for (int idx_item = 0; idx_item < Math.Max(Math.Max((DataArray1.Count), DataArray2.Count), DataArray3.Count); idx_item++)
            {
                if (DataArray1.Count > 0) Values1 = DataArray1[idx_item].Split(Words, StringSplitOptions.RemoveEmptyEntries);
                if (DataArray2.Count > 0) Values2 = DataArray2[idx_item].Split(Words, StringSplitOptions.RemoveEmptyEntries);
                if (DataArray3.Count > 0) Values3 = DataArray3[idx_item].Split(Words, StringSplitOptions.RemoveEmptyEntries);
                
                // The X/L and X cells come from the first of Values1, Values2 and Values3 with at
                // least two tokens; bArray1Data keeps later arrays from repeating them. The
                // worksheet moves to a new row only when one of them supplies these cells.
                var bArray1Data = false;

                if (Values1.GetLength(0) >= 2)
                {
                    GetDocument().myWriter.Write(Values1[0].Trim().Replace(" ", "^") + " " +
                                 Values1[1].Trim().Replace(" ", "^"));
                    bArray1Data = true;

                    if (GetDocument().xlsBook != null)                                                               //Checks whether xlsbook object is there
                    {
                       
                        // Value cells written further down for this row go on without another
                        // xlsRow step, so they land on the row opened here.
                        GetDocument().xlsRow++;
                        GetDocument().xlsCol = 0;
                        for (int j = 0; j <= 1; j++)
                        {
                            GetDocument().xlsPutStr(0, 1, Values1[j]);
                        }
                    }

                }
                if (!bArray1Data)
                {
                    if (Values2.GetLength(0) >= 2)
                    {
                        GetDocument().myWriter.Write(Values2[0].Trim().Replace(" ", "^") + " " +
                                     Values2[1].Trim().Replace(" ", "^"));
                        bArray1Data = true;

                        if (GetDocument().xlsBook != null)                                                           //Checks whether xlsbook object is there
                        {
                            
                            GetDocument().xlsRow++;
                            GetDocument().xlsCol = 0;
                            for (int j = 0; j <= 1; j++)
                            {
                                GetDocument().xlsPutStr(0, 1, Values2[j]);
                            }

                        }

                    }
                    if (!bArray1Data)
                    {
                        if (Values3.GetLength(0) >= 2)
                        {
                            GetDocument().myWriter.Write(Values3[0].Trim().Replace(" ", "^") + " " +
                                         Values3[1].Trim().Replace(" ", "^"));

                            bArray1Data = true;
                            if (GetDocument().xlsBook != null)                                                       //Checks whether xlsbook object is there
                            {
                               
                                GetDocument().xlsRow++;
                                GetDocument().xlsCol = 0;
                                for (int j = 0; j <= 1; j++)
                                {
                                    GetDocument().xlsPutStr(0, 1, Values3[j]);
                                }

                            }

                        }
                    }
                }
                int ColumnCount = 2;

                // Each array whose row has more than two tokens adds its tokens 2 to 5 as four
                // cells, so such a row must hold at least six tokens.
                if (Values1.GetLength(0) > 2)
                {
                    GetDocument().myWriter.Write(" " + Values1[2].Trim().Replace(" ", "^") + " " +
                                 Values1[3].Trim().Replace(" ", "^") + " " +
                                 Values1[4].Trim().Replace(" ", "^") + " " +
                                 Values1[5].Trim().Replace(" ", "^"));

                    ColumnCount += 4;
                    if (GetDocument().xlsBook != null)                                                               //Checks whether xlsbook object is there
                    {
                        
                        for (int j = 2; j <= 5; j++)
                        {
                            GetDocument().xlsPutStr(0, 1, Values1[j]);
                        }

                    }


                }
                if (Values2.GetLength(0) > 2)
                {
                    GetDocument().myWriter.Write(" " + Values2[2].Trim().Replace(" ", "^") + " " +
                                 Values2[3].Trim().Replace(" ", "^") + " " +
                                 Values2[4].Trim().Replace(" ", "^") + " " +
                                 Values2[5].Trim().Replace(" ", "^"));
                    ColumnCount += 4;

                    if (GetDocument().xlsBook != null)                                                               //Checks whether xlsbook object is there
                    {
                        
                        for (int j = 2; j <= 5; j++)
                        {
                            GetDocument().xlsPutStr(0, 1, Values2[j]);
                        }

                    }
                }
                if (Values3.GetLength(0) > 2)
                {
                    GetDocument().myWriter.Write(" " + Values3[2].Trim().Replace(" ", "^") + " " +
                                 Values3[3].Trim().Replace(" ", "^") + " " +
                                 Values3[4].Trim().Replace(" ", "^") + " " +
                                 Values3[5].Trim().Replace(" ", "^"));
                    ColumnCount += 4;
                    if (GetDocument().xlsBook != null)                                                               //Checks whether xlsbook object is there
                    {
                        
                        for (int j = 2; j <= 5; j++)
                        {
                            GetDocument().xlsPutStr(0, 1, Values3[j]);
                        }

                    }
                } //Values3

                // Pads with " ^" from ColumnCount up to NoofColumns so every text row has as many
                // cells as the header; with NoofColumns 14 and a middle array row of only two
                // tokens, ColumnCount stops at 10 and four " ^" are added.
                for (int noCol = ColumnCount; noCol < NoofColumns; noCol++)
                    GetDocument().myWriter.Write(" ^");

                // The row was built with Write calls, so it is ended here.
                GetDocument().myWriter.Write("\n");

            } // item

            // Closes this table; WriteEnvelop may open a second one right after for mode 1.
            GetDocument().myWriter.WriteLine("~END_DATA_TAB");

        } // WriteBlock2
    }
}
