/*
 * Builds report section 16, the unbalanced moment reinforcement tables, but only for documents
 * whose StructuralSystem is 2. When PrintStatus is false it only sets the section flags; when it
 * is true it checks those flags, writes a heading to the text writer and, if a workbook exists, to
 * a new sheet. It then looks for the files "<ArgumentList[0]>\<ArgumentList[1]>_unb.unc" and
 * "_unb_rds.unc". ReadBlockData pulls the data rows out of each file it finds, and WriteBlock161
 * writes them as a 13-column ~DATA_TAB table plus matching spreadsheet rows. The shared document
 * holds the writer, the flags and the xlsRow/xlsCol cursor that every step advances.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using libxl;
using System.IO;





namespace ReportGenerator
{
   public class BlockUnablancedMoment
    {
       
        /// <summary>
        /// The shared document object: it holds the section flags, the text writer, the unit
        /// system, the argument list and the spreadsheet cursor used by every method here.
        /// </summary>
        public CDoc myDoc;
       
        /// <summary>
        /// Assigned again on each ReadBlockData call and closed when that call's read loop
        /// finishes.
        /// </summary>
        private StreamReader myReader;
        /// <summary>
        /// Replaced by the list ReadBlockData returns; inside ReadBlockData a local with the same
        /// name hides this field.
        /// </summary>
        private List<string> DataLines = new List<string>();
   
        /// <summary>
        /// A scratch buffer for headings, cleared before each use so that only one heading line is
        /// passed to WriteTextBlock.
        /// </summary>
        private List<string> TextLines = new List<string>();
        
        public BlockUnablancedMoment(CDoc doc)
        {
            
                myDoc = doc;
        }


        private CDoc GetDocument()
        {
            return myDoc;
        }
        public void ProcessBlock()
        {
           
            String FileName = "";

            // Other structural systems return at once without setting any section 16 flags.
            if (GetDocument().StructuralSystem != 2)
            {
                return;
            }

            if (!GetDocument().PrintStatus)
            {
                // Flags set here decide what the printing call writes later; Sec_16_2 is set only
                // when Redistributed is 1, so WriteBlock161 skips the redistributed table in all
                // other cases.
                GetDocument().Sec_16 = true;
                

                GetDocument().Sec_16_1 = true;
                if (GetDocument().Redistributed == 1)
                {
                    GetDocument().Sec_16_2 = true;
                }
                return;
            }


            // print the title lines if this option is marked

            if (GetDocument().PrintStatus)
            {
                

                // If the non-printing call did not enable the section, nothing is written and
                // neither data file is read.
                if (!GetDocument().Sec_16)
                {
                    
                    return;
                }
              


                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 10, 1, 0, 1, 0);
                GeneralDataBlock.WriteBlankLine(1);

               
                this.TextLines.Clear();
                this.TextLines.Add(" 16 - Unbalanced Moment Reinforcement");

                GeneralDataBlock.WriteTextBlock(this.TextLines);

                GeneralDataBlock.WriteBlankLine(1);

                if (!(GetDocument().xlsBook is null))
                {
                    // Each call that gets this far adds a sheet named "(16)" and resets the cursor
                    // to row 1, column 1; the tables written later continue from this cursor.
                    GetDocument().xlsSheet = GetDocument().xlsBook.addSheet("(16)");

                    GetDocument().xlsRow = 1; GetDocument().xlsCol = 1; GetDocument().xlsAlignH = AlignH.ALIGNH_LEFT;
                    GetDocument().xlsPutStr(0, 0, "16 - Unbalanced Moment Reinforcement");
                }

            }//end if printyes

            //unb file without redist
            FileName = GetDocument().ArgumentList[0].Trim() + "\\" + GetDocument().ArgumentList[1].Trim()
                         + "_unb.unc";
            // For example, arguments "C:\run" and "slab" give "C:\run\slab_unb.unc"; if the file
            // is missing, this table is skipped with no message.
            if (File.Exists(FileName))
            {
               
                 // The data block starts at the first line containing "16 - ", its first two
                 // non-blank lines are dropped, and it ends before the first line containing
                 // "NOTE".
                 DataLines = this.ReadBlockData("16 - ", 2, "NOTE", FileName);

                if (((DataLines != null) && (DataLines.Count > 0))&& (GetDocument().PrintStatus))
                {
                    // A redist value of 0 selects the 16.1 heading and the Sec_16_1 gate.
                    WriteBlock161(DataLines, 0);
                }
           
            }//end if file


            //unb file with redist
            FileName = GetDocument().ArgumentList[0].Trim() + "\\" + GetDocument().ArgumentList[1].Trim()
                         + "_unb_rds.unc";
            // The redistributed file is handled the same way with redist 1. When both files exist,
            // both tables go to the same sheet, the second below the first, because xlsRow is not
            // reset between them.
            if (File.Exists(FileName))
            {
              
                DataLines = ReadBlockData("16 - ", 2, "NOTE", FileName);

                if (((DataLines != null) && (DataLines.Count > 0))&& (GetDocument().PrintStatus))
                {
                    WriteBlock161(DataLines, 1);
                }
            }

        }//end ProcessBlock()



        /// <summary>
        /// Reads the whole file. The first line containing name.ToUpper() opens the block, and
        /// every later non-blank line is kept, including any later line that holds the marker
        /// again. For example, after the marker the lines "Joint...", "---", "1 ...", "2 ...",
        /// "NOTE ..." and "x" with nCommentLines 2 return just "1 ..." and "2 ...". A missing
        /// marker gives an empty list, never null.
        /// </summary>
        public List<string> ReadBlockData(string name, int nCommentLines, string EndOfBlockString, string FileName)
        {
            List<string> DataLines = new List<string>();
            string myTextLine = "";
           
            bool BeginBlock = false;



            myReader = new StreamReader(FileName);
            while (!myReader.EndOfStream)
            {


                myTextLine = myReader.ReadLine();

                 //1. Ignore blank lines

                if (myTextLine.Trim() == "") {; }
                else if (myTextLine.Contains(name.ToUpper()) && (BeginBlock == false))
                {
                    BeginBlock = true;
                }



                else if (BeginBlock == true)
                {
                    DataLines.Add(myTextLine);

                }

              

                   
            }//end while
            myReader.Close();

            //Remove the comment line
            if (DataLines.Count >= nCommentLines)
            { DataLines.RemoveRange(0, nCommentLines); }
            else { DataLines.Clear(); }

            // Remove the last lines after and includingn the EndOfBlockString
            string myString = "";

            // Only the first line containing EndOfBlockString matters: that line and everything
            // after it are removed, and the break stops the loop over the shortened list.
            for (int i = 0; i < DataLines.Count; i++)
            {
                myString = DataLines[i];
                if (myString.Trim().Contains(EndOfBlockString))
                {
                    DataLines.RemoveRange(i, DataLines.Count - i);
                    break;
                }
            }
            return DataLines;
        }//end ReadBlockData

        /// <summary>
        /// Writes one table for the no-redistribution (0) or redistributed (1) results: the
        /// heading, the column and unit header rows, then one row per data line, both to the text
        /// writer and, when a workbook exists, to the sheet.
        /// </summary>
        public void WriteBlock161(List<string> DataLines, int redist)
        {
            string[] separators = new string[1];
            separators[0] = " ";

            string[] myLine;

            // Each variant has its own section flag; a redist value other than 0 or 1 passes both
            // checks and gets the 16.2 heading through the else branch.
            if ((!GetDocument().Sec_16_1) && (redist == 0)) { return; }
            if ((!GetDocument().Sec_16_2) && (redist == 1)) { return; }

            // An empty list writes nothing, not even the heading.
            if (DataLines.Count == 0) { return; }

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);

            this.TextLines.Clear();
            if (redist == 0) { 
                this.TextLines.Add("16.1 Unbalanced Moment Reinforcement - No Redistribution");
            }


            else { 
                this.TextLines.Add("16.2 Unbalanced Moment Reinforcement - Redistributed");
            }


            GeneralDataBlock.WriteTextBlock(this.TextLines);

            if (!(GetDocument().xlsBook is null))
            {


                GetDocument().xlsCol = 1; GetDocument().xlsAlignH = AlignH.ALIGNH_LEFT;
                GetDocument().xlsPutStr(3, 0, TextLines[0]);
            }


            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);


            // The header rows after the column count 13 and the widths each hold 13
            // space-separated entries, one per column, and ^ joins the words within a single
            // column label.
            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            GetDocument().myWriter.WriteLine("13");
            GetDocument().myWriter.WriteLine("5 7 7 7 7 10 10 10 10 8 8 5 5");

            // Only the unit row depends on the unit system: "US" gives ft, k-ft and in2, "SI"
            // gives m, kN-m and mm2, and any other value gives m, T-m and cm2.
            if (GetDocument().Unit == "US")
            {

                GetDocument().myWriter.WriteLine("Joint Gamma^Left Gamma^Right Width^Left Width^Right Moment^Left^Neg Moment^Left^Pos Moment^Right^Neg Moment^Right^Pos As^Top As^Bot n^Bar^Top n^Bar^Bot");

                GetDocument().myWriter.WriteLine("^ ^ ^ ft ft k-ft k-ft k-ft k-ft in2 in2 ^ ^");
            }
            else if (GetDocument().Unit == "SI")
            {

                GetDocument().myWriter.WriteLine("Joint Gamma^Left Gamma^Right Width^Left Width^Right Moment^Left^Neg Moment^Left^Pos Moment^Right^Neg Moment^Right^Pos As^Top As^Bot n^Bar^Top n^Bar^Bot");

                GetDocument().myWriter.WriteLine("^ ^ ^ m m kN-m kN-m kN-m kN-m mm2 mm2 ^ ^");
            }
            else
            {
                GetDocument().myWriter.WriteLine("Joint Gamma^Left Gamma^Right Width^Left Width^Right Moment^Left^Neg Moment^Left^Pos Moment^Right^Neg Moment^Right^Pos As^Top As^Bot n^Bar^Top n^Bar^Bot");

                GetDocument().myWriter.WriteLine("^ ^ ^ m m T-m T-m T-m T-m cm2 cm2 ^ ^");
            }


            // The sheet gets the same two header rows, 13 cells each, starting from column 0 of a
            // new row, with line breaks in place of ^.
            if (!(GetDocument().xlsBook is null))
            {
                GetDocument().xlsAlignH = AlignH.ALIGNH_CENTER;
                GetDocument().xlsRow += 1; ; GetDocument().xlsCol = 0;
                
                GetDocument().xlsPutStr(0, 1,"Joint");
                GetDocument().xlsPutStr(0, 1, "Gamma\nLeft");
                GetDocument().xlsPutStr(0, 1, "Gamma\nRight");
                GetDocument().xlsPutStr(0, 1, "Width\nLeft");
                GetDocument().xlsPutStr(0, 1, "Width\nRight");
                GetDocument().xlsPutStr(0, 1, "Moment\nLeft\nNeg");
                GetDocument().xlsPutStr(0, 1, "Moment\nLeft\nPos");
                GetDocument().xlsPutStr(0, 1, "Moment\nRight\nNeg");
                GetDocument().xlsPutStr(0, 1, "Moment\nRight\nPos");
                GetDocument().xlsPutStr(0, 1, "As\nTop");
                GetDocument().xlsPutStr(0, 1, "As\nBot");
                GetDocument().xlsPutStr(0, 1, "n Bar\nTop");
                GetDocument().xlsPutStr(0, 1, "n Bar\nBot");


                GetDocument().xlsRow += 1; ; GetDocument().xlsCol = 0;

                if (GetDocument().Unit == "US")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "ft");
                    GetDocument().xlsPutStr(0, 1, "ft");
                    GetDocument().xlsPutStr(0, 1, "k-ft");
                    GetDocument().xlsPutStr(0, 1, "k-ft");
                    GetDocument().xlsPutStr(0, 1, "k-ft");
                    GetDocument().xlsPutStr(0, 1, "k-ft");
                    GetDocument().xlsPutStr(0, 1, "in2");
                    GetDocument().xlsPutStr(0, 1, "in2");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                }
                else if (GetDocument().Unit == "SI")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "m");
                    GetDocument().xlsPutStr(0, 1, "m");
                    GetDocument().xlsPutStr(0, 1, "kN-m");
                    GetDocument().xlsPutStr(0, 1, "kN-m");
                    GetDocument().xlsPutStr(0, 1, "kN-m");
                    GetDocument().xlsPutStr(0, 1, "kN-m");
                    GetDocument().xlsPutStr(0, 1, "mm2");
                    GetDocument().xlsPutStr(0, 1, "mm2");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                }
                else
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "m");
                    GetDocument().xlsPutStr(0, 1, "m");
                    GetDocument().xlsPutStr(0, 1, "T-m");
                    GetDocument().xlsPutStr(0, 1, "T-m");
                    GetDocument().xlsPutStr(0, 1, "T-m");
                    GetDocument().xlsPutStr(0, 1, "T-m");
                    GetDocument().xlsPutStr(0, 1, "cm2");
                    GetDocument().xlsPutStr(0, 1, "cm2");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                }



            }

            foreach (string myDataLine in DataLines)
            {
                // Splitting on spaces with empty entries removed makes each field one token, so a
                // row needs at least 13 tokens; fewer throws IndexOutOfRangeException, and any
                // tokens past the thirteenth are dropped.
                myLine = myDataLine.Split(separators, StringSplitOptions.RemoveEmptyEntries);



                GetDocument().myWriter.WriteLine(myLine[0].Trim() + " " + myLine[1].Trim().Replace(" ", "^")  
                                                + " " + myLine[2].Trim().Replace(" ", "^")  
                                                + " " + myLine[3].Trim().Replace(" ", "^") 
                                                + " " + myLine[4].Trim().Replace(" ", "^") 
                                                + " " + myLine[5].Trim().Replace(" ", "^")
                                                + " " + myLine[6].Trim().Replace(" ", "^")  
                                                + " " + myLine[7].Trim().Replace(" ", "^")
                                                + " " + myLine[8].Trim().Replace(" ", "^")
                                                + " " + myLine[9].Trim().Replace(" ", "^") 
                                                + " " + myLine[10].Trim().Replace(" ", "^")
                                                + " " + myLine[11].Trim().Replace(" ", "^") 
                                                + " " + myLine[12].Trim().Replace(" ", "^") + " ");




                if (!(GetDocument().xlsBook is null))
                {
                    GetDocument().xlsRow += 1; ; GetDocument().xlsCol = 0;
                    // Each data line fills one new sheet row with the same 13 tokens written to
                    // the text table.
                    for (int i = 0; i < 13; i++)
                        GetDocument().xlsPutStr(0, 1, myLine[i]);
                }

            }//end foreach




            // Every call that passes the early returns writes exactly one complete ~DATA_TAB ...
            // ~END_DATA_TAB block.
            GetDocument().myWriter.WriteLine("~END_DATA_TAB");

        }//end WriteBlock161


    };//end calss



}//end namespace
