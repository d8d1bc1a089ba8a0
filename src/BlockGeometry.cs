/*
 * Reads the geometry file blk2.dat from the folder named by the document's first argument and
 * turns its sections into report tables. These go to the document's writer as ~DATA_TAB blocks
 * and, when a workbook is open, as rows on a sheet named "(2)". ProcessBlock drives the work: for
 * each section it calls ReadBlockData to cut that section's lines out of the file, then passes
 * them to the matching WriteBlock method. The document's PrintStatus picks one of two modes. With
 * it false, only the Sec_2 flags are set for sections that hold data. With it true, the writers
 * run, and each returns at once unless its flag was set before. The methods share the document,
 * the TextLines buffer and the workbook cursor xlsRow/xlsCol, so tables and sheet rows appear in
 * the order ProcessBlock calls the writers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;

namespace ReportGenerator
{
    /// <summary>
    /// Holds no parsed state between calls apart from the two line buffers. Everything the output
    /// depends on (flags, units, font, writer, workbook cursor) is read from or written to the CDoc
    /// passed to the constructor.
    /// </summary>
    internal class BlockGeometry
    {
        /// <summary>
        /// Reused for every section in ProcessBlock. Each ReadBlockData call replaces it with a new
        /// list, so it only ever holds the section most recently read.
        /// </summary>
        private List<string> DataLines = new List<string>();
        /// <summary>
        /// Shared heading buffer handed to GeneralDataBlock.WriteTextBlock. The writers clear it
        /// before adding their own heading, so the text sent each time is only the line just added.
        /// </summary>
        private List<string> TextLines = new List<string>();
        
        /// <summary>
        /// The document every method reads and writes through GetDocument. It is public, so code
        /// holding this object can swap the document it reports into.
        /// </summary>
        public CDoc myDoc;
        /// <summary>
        /// Set anew on every ReadBlockData call and closed at the end of that call; no other method
        /// uses it.
        /// </summary>
        private StreamReader myReader; 

        /// <summary>
        /// Only stores the document; nothing is read from disk until ProcessBlock runs.
        /// </summary>
        public BlockGeometry(CDoc doc)
        {
            myDoc = doc;
        }
                
        /// <summary>
        /// Single access point for the document; every method goes through it rather than touching
        /// myDoc directly.
        /// </summary>
        private CDoc GetDocument()
        {
            return myDoc;
        }

        /// <summary>
        /// This function processes the Block 2 file, which defines the geometry of the structure
        /// </summary>
        public void ProcessBlock()
        {           
            
            // The path is built by appending a backslash and the file name to the trimmed first
            // argument. An argument like "C:\run " therefore becomes "C:\run\blk2.dat".
            string GeometryFile = GetDocument().ArgumentList[0].Trim() + @"\blk2.dat";
            
            // With no geometry file nothing is written and no Sec_2 flag is set, so a later run
            // with PrintStatus true also produces no section 2.
            if (!File.Exists(GeometryFile))
                return;

            // In the run with PrintStatus false this marks section 2 as present. The branch below
            // relies on that flag having been set by such a run.
            if (!GetDocument().PrintStatus)
                GetDocument().Sec_2 = true;

            // The section heading, the sheet and the body font are set up only when printing. The
            // flag-setting run touches neither the writer nor the workbook.
            if (GetDocument().PrintStatus)
            {
                
                // Returns before any output when no earlier flag-setting run found the file, so a
                // report printed without that run has no section 2.
                if (!GetDocument().Sec_2)
                    return;

                // The heading is written with 10 as the second argument, while the body and the
                // sub-headings below use 9.
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 10, 1, 0, 1, 0);
                GeneralDataBlock.WriteBlankLine(1);
                TextLines.Add("2 - INPUT GEOMETRY");
                GeneralDataBlock.WriteTextBlock(TextLines);

                // Workbook output is optional. When xlsBook is null every xls step in this class
                // is skipped and only the text writer is fed.
                if (GetDocument().xlsBook != null)
                {                    
                    // A new sheet is added and the cursor is reset to row 1, column 1. Every later
                    // xlsPutStr in the writers builds on this cursor, so the writers must run
                    // after this step.
                    GetDocument().xlsSheet = GetDocument().xlsBook.addSheet("(2)");
                    GetDocument().xlsRow = 1;
                    GetDocument().xlsCol = 1;
                    GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
                    // The title goes in with offsets 0, 0. The writers below move the cursor down
                    // before their own headings.
                    GetDocument().xlsPutStr(0, 0, "2 - INPUT GEOMETRY");
                }
                            
            }

            // Switches the font before the first table, so text written by WriteBlock211 onward
            // uses this setting unless a writer changes it.
            if(GetDocument().PrintStatus) 
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);           

            // The second argument is how many lines directly after the section heading are dropped
            // as comment text. It differs per section: 6 here, 9 for 2.1.2, 4 for 2.1.3 to 2.1.5,
            // 5 for 2.1.6 and 4 for 2.2.
            DataLines = ReadBlockData("2.1.1", 6, "--", GeometryFile);
            // ReadBlockData always returns a list, so in practice only the count decides whether
            // the section exists.
            if (DataLines != null && DataLines.Count > 0)
            {
                if (GetDocument().PrintStatus)
                    WriteBlock211(DataLines);
                
                // The flag is set only in the run with PrintStatus false. In that run the writer
                // is not called, and in the printing run the writer checks this flag first.
                if (!GetDocument().PrintStatus)
                    GetDocument().Sec_2_1 = true;
            }

            // Same read, write and flag pattern as 2.1.1, with 9 leading lines dropped. The writer
            // reached here prints the table titled 2.2.
            DataLines = ReadBlockData("2.1.2", 9, "--", GeometryFile);
            if (DataLines != null && DataLines.Count > 0)
            {
                if (GetDocument().PrintStatus) 
                    WriteBlock212(DataLines);

                if (!GetDocument().PrintStatus)
                    GetDocument().Sec_2_2 = true;
            }

            DataLines = ReadBlockData("2.1.3", 4, "--", GeometryFile);
            if (DataLines != null && DataLines.Count > 0)
            {
                if (GetDocument().PrintStatus) 
                    WriteBlock213(DataLines);

                if (!GetDocument().PrintStatus)
                    GetDocument().Sec_2_3 = true;
            }

            DataLines = ReadBlockData("2.1.4", 4, "--", GeometryFile);
            if (DataLines != null && DataLines.Count > 0)
            {
                if (GetDocument().PrintStatus) 
                    WriteBlock214(DataLines);

                if (!GetDocument().PrintStatus)
                    GetDocument().Sec_2_4 = true;
            }

            DataLines = ReadBlockData("2.1.5", 4, "--", GeometryFile);
            if (DataLines != null && DataLines.Count > 0)
            {
                if (GetDocument().PrintStatus) 
                    WriteBlock215(DataLines);

                if (!GetDocument().PrintStatus)
                    GetDocument().Sec_2_5 = true;
            }

            // The 2.1.6 section feeds the table titled 2.6, and the section below feeds 2.7.
            // Report numbering differs from the file's section names from 2.1.2 onward.
            DataLines = ReadBlockData("2.1.6", 5, "--", GeometryFile);
            if (DataLines != null && DataLines.Count > 0)
            {
                if (GetDocument().PrintStatus) 
                    WriteBlock216(DataLines);

                if (!GetDocument().PrintStatus)
                    GetDocument().Sec_2_6 = true;
            }

            // This singles-out 2.2 from 2.1.7+
            DataLines = ReadBlockData("2.2 -", 4, "--", GeometryFile);
            // The file section named 2.2 is reported as table 2.7 and is guarded by Sec_2_7.
            if (DataLines != null && DataLines.Count > 0)
            {
                if (GetDocument().PrintStatus) 
                    WriteBlock22(DataLines);

                if (!GetDocument().PrintStatus)
                    GetDocument().Sec_2_7 = true;
            }
        }
        
        #region Read Block Data

        /// <summary>
        /// This function find section section i.je 2.1.1 in the input string array 
        /// </summary>
        /// <param name="name">Section to find e.g 2.1.1</param>
        public List<string> ReadBlockData(string name, int nCommentLines, string EndOfBlockString, string FileName)
        {
            // Collects the lines that follow the heading containing the section name, up to the
            // next line starting with "2.". Leading comment lines and everything from the end
            // marker on are then cut off.
            List<string> lstDataLine = new List<string>();
            
            // Holds the raw line. Trimming is applied only in the tests, so kept lines keep their
            // leading spaces for the exact match further down.
            string myLine="";
            bool bFound = false;
                               
            // Each call opens the file again from the start. Reading seven sections means seven
            // full passes over blk2.dat.
            myReader = new StreamReader(FileName);
            while (!myReader.EndOfStream)
            {
                myLine = myReader.ReadLine();
                // Blank lines are neither kept nor counted, so they never count toward the comment
                // lines removed below.
                if (myLine.Trim() != "")
                {
                    // Any line beginning with "2." after the section has started ends capture,
                    // including headings of unrelated sections. Before the match this test has no
                    // effect.
                    if (myLine.Trim().StartsWith("2."))
                    {
                        if (bFound)
                            break;
                    }

                    // The name is uppercased and then searched for anywhere in the raw line,
                    // case-sensitively. Only the first matching line starts capture. The heading
                    // line itself is not added, and later lines that contain the name again are
                    // kept as data.
                    if (myLine.Contains(name.ToUpper()) == true && bFound == false)
                    {
                        bFound = true;
                    }
                    else
                    {
                        // Only lines after the matched heading are kept, and they are kept
                        // untrimmed.
                        if (bFound)
                            lstDataLine.Add(myLine);
                    }
                }
            }
            // The whole file has been read or the loop broke at the next section. Either way the
            // reader is closed before any list work.
            myReader.Close();     

            // If fewer lines were captured than the comment count, nothing is removed and all of
            // them reach the end-marker cut. For example, 3 lines captured against a count of 4
            // are all kept.
            if (lstDataLine.Count >= nCommentLines)
            {
                // some of the comments even though there, aren't blocked off with dashes
                if (lstDataLine[0] == "        No Support is defined")
                {
                    // A first line that is exactly eight spaces followed by "No Support is
                    // defined" removes only that one line instead of the full comment count.
                    nCommentLines = 1;
                    lstDataLine.RemoveRange(0, nCommentLines);
                }
                else
                    lstDataLine.RemoveRange(0, nCommentLines);
            }
            
            // Worked example: with lines L0 to L9 captured and 4 comment lines, L0 to L3 are
            // removed. If L8 is the first of the rest whose trimmed text starts with "--", it sits
            // at index 4, so indexes 4 and 5 go and L4 to L7 are returned.
            string str;
            // remove the end of line string and all the stuff after it;
            for (int i = 0; i < lstDataLine.Count; i++)
            {
                str = lstDataLine[i];
                if (str.Trim().StartsWith(EndOfBlockString))
                {
                    // Removes the marker line and every line after it. Only the first marker
                    // matters because the loop breaks right after.
                    lstDataLine.RemoveRange(i, lstDataLine.Count - i);
                    break;
                }
            }
            
            // The list may be empty, for example when the section is absent or when the first
            // remaining line is a marker line. ProcessBlock treats empty as no data.
            return lstDataLine;
        }
       
        /// <summary>
        /// Start the Block211
        /// </summary>
        /// <param name="DataLines"></param>
        public void WriteBlock211(List<string> DataLines)
        {
            // Splitting on single spaces with empty entries removed turns runs of spaces into one
            // separator, so tokens never contain spaces.
            string[] delimiters = { " " };
            string[] strData;
            // One struct value is reused for every line; fields not assigned on a line keep what
            // an earlier line put there.
            SpanInfo stSpanInfo = new SpanInfo();
            
            // Set from the END line's text and used after the loop to add the note lines under the
            // table.
            bool LeftFixed = false;
            bool RightFixed = false;
            int Index = 0;

            // Does nothing unless an earlier run with PrintStatus false found section 2.1.1 and
            // set this flag.
            if (!GetDocument().Sec_2_1) return;

            if (DataLines.Count == 0)
                return;

            //Write the principal Span Data of Uniform Spans
            GeneralDataBlock.WriteBlankLine(1);
            // Sub-headings are written with the third argument 1 and body text with 0. This call
            // and the one after the heading differ only in that argument.
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);

            TextLines.Clear();
            TextLines.Add("2.1 Principal Span Data of Uniform Spans");
            GeneralDataBlock.WriteTextBlock(TextLines);
            
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
            GeneralDataBlock.WriteBlankLine(0);

            // A table block is these lines in order: the marker, a blank line, "000", the column
            // count, one width per column, the headings and the unit row. The data rows follow,
            // then ~END_DATA_TAB. The count and the number of widths must both match the 12 cells
            // of every row.
            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            GetDocument().myWriter.WriteLine("12");
            GetDocument().myWriter.WriteLine("6 6 6 8 8 8 8 8 8 8 8 8");
            // Spaces separate cells here, so a heading made of two words joins them with "^":
            // "TF^Width" is one cell. The workbook headings below use a newline in the same place.
            GetDocument().myWriter.WriteLine("Span Form Length Width Depth TF^Width TF^Thick. BF/MF^Width BF/MF^Thick. Rh Right^Mult. Left^Mult.");
            // Any unit other than "US" or "SI" falls through to the metre and centimetre row, and
            // the same three-way choice is repeated for the workbook.
            if (GetDocument().Unit == "US")
                GetDocument().myWriter.WriteLine("^ ^ ft in in in in in in in ^ ^");
            else if (GetDocument().Unit == "SI")
                GetDocument().myWriter.WriteLine("^ ^ m mm mm mm mm mm mm mm ^ ^");
            else
                GetDocument().myWriter.WriteLine("^ ^ m cm cm cm cm cm cm cm ^ ^");


            // Sheet output mirrors the text table: heading, then column titles, then units, each
            // on its own row.
            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsCol = 1;
                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
                // The heading goes in at offsets 3, 0 with column 1 and left alignment. Every
                // writer uses the same call shape for its heading.
                GetDocument().xlsPutStr(3, 0, "2.1 Principal Span Data of Uniform Spans");

                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_CENTER;
                // Moves down two rows after the heading. The column titles then start at column 0
                // with centred alignment.
                GetDocument().xlsRow = GetDocument().xlsRow + 2;
                GetDocument().xlsCol = 0;
                // Each cell is written with offsets 0, 1 after xlsCol is reset to 0, so the titles
                // fill one row in the order listed.
                GetDocument().xlsPutStr(0, 1, "Span");
                GetDocument().xlsPutStr(0, 1, "Form");
                GetDocument().xlsPutStr(0, 1, "Length");
                GetDocument().xlsPutStr(0, 1, "Width");
                GetDocument().xlsPutStr(0, 1, "Depth");
                GetDocument().xlsPutStr(0, 1, "TF\nWidth");
                GetDocument().xlsPutStr(0, 1, "TF\nThick." );
                GetDocument().xlsPutStr(0, 1, "BF/MF\nWidth");
                GetDocument().xlsPutStr(0, 1, "BF/MF\nThick.");
                GetDocument().xlsPutStr(0, 1, "Rh");
                GetDocument().xlsPutStr(0, 1, "Right\nMult.");
                GetDocument().xlsPutStr(0, 1, "Left\nMult.");
                // Moves to the unit row. Each data row later moves the cursor down again before
                // writing, so no cells overlap.
                GetDocument().xlsRow++;

                GetDocument().xlsCol = 0;
                if (GetDocument().Unit == "US")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "ft");
                    GetDocument().xlsPutStr(0, 1, "in");
                    GetDocument().xlsPutStr(0, 1, "in");
                    GetDocument().xlsPutStr(0, 1, "in");
                    GetDocument().xlsPutStr(0, 1, "in");
                    GetDocument().xlsPutStr(0, 1, "in");
                    GetDocument().xlsPutStr(0, 1, "in");
                    GetDocument().xlsPutStr(0, 1, "in");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                }
                else if (GetDocument().Unit == "SI")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "m");
                    GetDocument().xlsPutStr(0, 1, "mm");
                    GetDocument().xlsPutStr(0, 1, "mm");
                    GetDocument().xlsPutStr(0, 1, "mm");
                    GetDocument().xlsPutStr(0, 1, "mm");
                    GetDocument().xlsPutStr(0, 1, "mm");
                    GetDocument().xlsPutStr(0, 1, "mm");
                    GetDocument().xlsPutStr(0, 1, "mm");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                }
                else
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "m");
                    GetDocument().xlsPutStr(0, 1, "cm" );
                    GetDocument().xlsPutStr(0, 1, "cm" );
                    GetDocument().xlsPutStr(0, 1, "cm" );
                    GetDocument().xlsPutStr(0, 1, "cm" );
                    GetDocument().xlsPutStr(0, 1, "cm" );
                    GetDocument().xlsPutStr(0, 1, "cm" );
                    GetDocument().xlsPutStr(0, 1, "cm" );
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                }
            }
            
            // Each line is either a span row, which becomes one table row, or an END line, which
            // carries only the fixed-end notes.
            foreach (string str in DataLines)
            {
                strData = str.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);

                stSpanInfo.Span = strData[0].Trim();
                // A second token of "U" or "N" is a type marker that shifts every later token by
                // one. Any other second token means no marker: Type becomes "U" and the form is
                // read from token 1.
                if (strData[1].Trim() == "U" || strData[1].Trim() == "N")
                {
                    Index = 1;
                    stSpanInfo.Type = strData[1].Trim();
                }
                else
                {
                    Index = 0;
                    stSpanInfo.Type = "U";
                }

                // Worked example: "3 N 1 30 12 24 0.5 1 1" gives Index 1. Form is then "1" from
                // token 2, Length "30", Width "12" and Depth "24" from tokens 3 to 5.
                stSpanInfo.Form = strData[1+Index].Trim();
                stSpanInfo.Length = strData[2+Index].Trim();
                stSpanInfo.Width = strData[3+Index].Trim();
                stSpanInfo.Depth = strData[4+Index].Trim();

                // A Form of "END" writes no row. Any other Form must parse as an integer, because
                // int.Parse below is not caught here and would end the method mid-table.
                if (stSpanInfo.Form != "END")
                {
                    // Form 1 reads 8 tokens (9 with a marker). Form 2 reads 10, and any other
                    // number reads 12, so a line shorter than its form needs raises an index
                    // error.
                    if (int.Parse(stSpanInfo.Form) == 1)
                    {
                        // A single space here becomes "^" in the text row below, so the cell stays
                        // present but empty and the row keeps 12 cells.
                        stSpanInfo.TFW = " ";
                        stSpanInfo.TFT = " ";
                        stSpanInfo.BFFW = " ";
                        stSpanInfo.BMFT = " ";

                        // Continuing the example, tokens 6, 7 and 8 give "0.5", "1" and "1".
                        stSpanInfo.Rh = strData[5+Index].Trim();
                        stSpanInfo.LM = strData[6+Index].Trim();
                        stSpanInfo.RM = strData[7+Index].Trim();
                    }
                    else if (int.Parse(stSpanInfo.Form) == 2)
                    {
                        // Form 2 fills only the first two flange cells. The last three values then
                        // come from tokens 7 to 9 plus Index.
                        stSpanInfo.TFW = strData[5+Index].Trim();
                        stSpanInfo.TFT = strData[6+Index].Trim();
                        stSpanInfo.BFFW = " ";
                        stSpanInfo.BMFT = " ";

                        stSpanInfo.Rh = strData[7+Index].Trim();
                        stSpanInfo.LM = strData[8+Index].Trim();
                        stSpanInfo.RM = strData[9+Index].Trim();
                    }
                    else
                    {
                        // Every form number other than 1 and 2 is read with all four flange
                        // values, taking tokens 5 to 11 plus Index.
                        stSpanInfo.TFW = strData[5+Index].Trim();
                        stSpanInfo.TFT = strData[6+Index].Trim();
                        stSpanInfo.BFFW = strData[7+Index].Trim();
                        stSpanInfo.BMFT = strData[8+Index].Trim();

                        stSpanInfo.Rh = strData[9+Index].Trim();
                        stSpanInfo.LM = strData[10+Index].Trim();
                        stSpanInfo.RM = strData[11+Index].Trim();
                    }

                    // Cells are joined by single spaces, so a value containing a space would shift
                    // the columns. Replace turns any space into "^", as with the blank flange
                    // cells.
                    GetDocument().myWriter.WriteLine(stSpanInfo.Span + " " +
                        stSpanInfo.Form.Replace(" ", "^") + " " +
                        stSpanInfo.Length.Replace(" ", "^") + " " +
                        stSpanInfo.Width.Replace(" ", "^") + " " +
                        stSpanInfo.Depth.Replace(" ", "^") + " " +
                        stSpanInfo.TFW.Replace(" ", "^") + " " +
                        stSpanInfo.TFT.Replace(" ", "^") + " " +
                        stSpanInfo.BFFW.Replace(" ", "^") + " " +
                        stSpanInfo.BMFT.Replace(" ", "^") + " " +
                        stSpanInfo.Rh.Replace(" ", "^") + " " +
                        stSpanInfo.LM.Replace(" ", "^") + " " +
                        stSpanInfo.RM.Replace(" ", "^"));

                    // The sheet row gets the raw values. The blank flange cells go in as a single
                    // space, not "^".
                    if (GetDocument().xlsBook != null)
                    {
                        GetDocument().xlsRow++;
                        GetDocument().xlsCol = 0;
                        GetDocument().xlsPutStr(0, 1, stSpanInfo.Span);
                        GetDocument().xlsPutStr(0, 1, stSpanInfo.Form);
                        GetDocument().xlsPutStr(0, 1, stSpanInfo.Length);
                        GetDocument().xlsPutStr(0, 1, stSpanInfo.Width);
                        GetDocument().xlsPutStr(0, 1, stSpanInfo.Depth);
                        GetDocument().xlsPutStr(0, 1, stSpanInfo.TFW);
                        GetDocument().xlsPutStr(0, 1, stSpanInfo.TFT);
                        GetDocument().xlsPutStr(0, 1, stSpanInfo.BFFW);
                        GetDocument().xlsPutStr(0, 1, stSpanInfo.BMFT);
                        GetDocument().xlsPutStr(0, 1, stSpanInfo.Rh);
                        GetDocument().xlsPutStr(0, 1, stSpanInfo.LM);
                        GetDocument().xlsPutStr(0, 1, stSpanInfo.RM);
                     }
                }
                else
                {
                    // Both phrases are checked independently, so a single END line can set both
                    // notes.
                    if (str.Contains("LEFT IS ROTATIONALLY FIXED"))
                        LeftFixed = true;

                    if (str.Contains("RIGHT IS ROTATIONALLY FIXED"))
                        RightFixed = true;
                }
            }
            
            // Closes the table before the notes, so the notes are written as text after it rather
            // than as rows.
            GetDocument().myWriter.WriteLine("~END_DATA_TAB");

            // Each note is written as its own text block, left first, then right.
            if (LeftFixed)
            {
                TextLines.Clear();
                TextLines.Add("The end support at left is rotationally fixed");
                GeneralDataBlock.WriteTextBlock(TextLines);
            }
            if (RightFixed)
            {
                TextLines.Clear();
                TextLines.Add("The end support at right is rotationally fixed");
                GeneralDataBlock.WriteTextBlock(TextLines);
            }
            LeftFixed = false;
            RightFixed = false;
        }

        /// <summary>
        /// Start the Block212
        /// </summary>
        /// <param name="DataLines"></param>
        public void WriteBlock212(List<string> DataLines)
        {
            // The colon is a separator too, so a heading such as "SPAN 3:" splits into "SPAN" and
            // "3".
            string[] delimiters = { " ", ":" };
            string[] strData;
            // Span carries over between lines. A SPAN or CANT line sets it and each following
            // segment line reuses it until the next such line.
            SpanInfo stSpanInfo = new SpanInfo();
  
            // Runs only if the flag-setting run found the file section named 2.1.2.
            if (!GetDocument().Sec_2_2) return;

            if (DataLines.Count == 0)
                return;

            GeneralDataBlock.WriteBlankLine(1);
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);

            TextLines.Clear();
            TextLines.Add("2.2 Detailed Data for Nonuniform Spans");
            GeneralDataBlock.WriteTextBlock(TextLines);

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
            GeneralDataBlock.WriteBlankLine(0);

            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            // Thirteen columns, one more than table 2.1, because a segment number follows the
            // span.
            GetDocument().myWriter.WriteLine("13");
            GetDocument().myWriter.WriteLine("6 6 6 8 8 8 8 8 8 8 8 8 8");
            // The third value of each segment line, kept in the Length field, is written under the
            // Left^Dist. heading.
            GetDocument().myWriter.WriteLine("Span Seg. Form Left^Dist. Width Depth TF^Width TF^Thick. BF/MF^Width BF/MF^Thick. Rh Right^Mult. Left^Mult.");
            if (GetDocument().Unit == "US")
                GetDocument().myWriter.WriteLine("^ ^ ^ ft in in in in in in in ^ ^");
            else if (GetDocument().Unit == "SI")
                GetDocument().myWriter.WriteLine("^ ^ ^ m mm mm mm mm mm mm mm ^ ^");
            else
                GetDocument().myWriter.WriteLine("^ ^ ^ m cm cm cm cm cm cm cm ^ ^");
            
            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsCol = 1;
                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
                GetDocument().xlsPutStr(3, 0, "2.2 Detailed Data for Nonuniform Spans");

                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_CENTER;
                GetDocument().xlsRow = GetDocument().xlsRow + 2;
                GetDocument().xlsCol = 0;
                GetDocument().xlsPutStr(0, 1, "Span");
                GetDocument().xlsPutStr(0, 1, "Seg.");
                GetDocument().xlsPutStr(0, 1, "Form");
                GetDocument().xlsPutStr(0, 1, "Left\nDist");
                GetDocument().xlsPutStr(0, 1, "Width");
                GetDocument().xlsPutStr(0, 1, "Depth");
                GetDocument().xlsPutStr(0, 1, "TF\nWidth");
                GetDocument().xlsPutStr(0, 1, "TF\nThick.");
                GetDocument().xlsPutStr(0, 1, "BF/MF\nWidth");
                GetDocument().xlsPutStr(0, 1, "BF/MF\nThick.");
                GetDocument().xlsPutStr(0, 1, "Rh");
                GetDocument().xlsPutStr(0, 1, "Right\nMult.");
                GetDocument().xlsPutStr(0, 1, "Left\nMult.");
                GetDocument().xlsRow++;

                GetDocument().xlsCol = 0;
                if (GetDocument().Unit == "US")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "ft");
                    GetDocument().xlsPutStr(0, 1, "in");
                    GetDocument().xlsPutStr(0, 1, "in");
                    GetDocument().xlsPutStr(0, 1, "in");
                    GetDocument().xlsPutStr(0, 1, "in");
                    GetDocument().xlsPutStr(0, 1, "in");
                    GetDocument().xlsPutStr(0, 1, "in");
                    GetDocument().xlsPutStr(0, 1, "in");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                }
                else if (GetDocument().Unit == "SI")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "m");
                    GetDocument().xlsPutStr(0, 1, "mm");
                    GetDocument().xlsPutStr(0, 1, "mm");
                    GetDocument().xlsPutStr(0, 1, "mm");
                    GetDocument().xlsPutStr(0, 1, "mm");
                    GetDocument().xlsPutStr(0, 1, "mm");
                    GetDocument().xlsPutStr(0, 1, "mm");
                    GetDocument().xlsPutStr(0, 1, "mm");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                }
                else
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "m");
                    GetDocument().xlsPutStr(0, 1, "cm");
                    GetDocument().xlsPutStr(0, 1, "cm");
                    GetDocument().xlsPutStr(0, 1, "cm");
                    GetDocument().xlsPutStr(0, 1, "cm");
                    GetDocument().xlsPutStr(0, 1, "cm");
                    GetDocument().xlsPutStr(0, 1, "cm");
                    GetDocument().xlsPutStr(0, 1, "cm");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                }
            }

            // Lines are handled by their trimmed start: "SPAN", "CANT" or anything else. Only the
            // last kind writes a row.
            foreach (string str in DataLines)
            {
                strData = str.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);

                // StartsWith is case-sensitive, so lowercase headings fall through to the segment
                // branch and are parsed as data.
                if (str.Trim().StartsWith("SPAN"))
                {
                    try
                    {
                        // Normally the token after SPAN. A line with a single token, such as
                        // "SPAN" alone, makes the index throw, and Span becomes that token itself.
                        stSpanInfo.Span = strData[1];
                    }
                    catch
                    {
                        stSpanInfo.Span = strData[0];
                    }
                    
                }
                else if (str.Trim().StartsWith("CANT"))
                {
                    // The side word is compared after uppercasing, so "left" and "Left" both give
                    // "CL". Any other word, including "RIGHT", gives "CR". A CANT line with no
                    // second token throws here uncaught.
                    if (strData[1].Trim().ToUpper() == "LEFT")
                        stSpanInfo.Span = "CL";
                    else
                        stSpanInfo.Span = "CR";
                }
                else
                {
                    // Segment lines have no type marker, so indexes are fixed: segment, form, left
                    // distance, width, depth. After these come the flange and end values,
                    // following the same form rules as table 2.1.
                    stSpanInfo.Segment = strData[0].Trim();
                    stSpanInfo.Form = strData[1].Trim();
                    // Length holds the value under Left^Dist. The struct field is shared with
                    // table 2.1, where it holds span length.
                    stSpanInfo.Length = strData[2].Trim();
                    stSpanInfo.Width = strData[3].Trim();
                    stSpanInfo.Depth = strData[4].Trim();

                    // Every segment line needs an integer form. Form 1 needs 8 tokens, form 2
                    // needs 10 and all other forms need 12.
                    if (int.Parse(stSpanInfo.Form) == 1)
                    {
                        stSpanInfo.TFW = " ";
                        stSpanInfo.TFT = " ";
                        stSpanInfo.BFFW = " ";
                        stSpanInfo.BMFT = " ";

                        stSpanInfo.Rh = strData[5].Trim();
                        stSpanInfo.LM = strData[6].Trim();
                        stSpanInfo.RM = strData[7].Trim();
                    }
                    else if (int.Parse(stSpanInfo.Form) == 2)
                    {
                        stSpanInfo.TFW = strData[5].Trim();
                        stSpanInfo.TFT = strData[6].Trim();
                        stSpanInfo.BFFW = " ";
                        stSpanInfo.BMFT = " ";

                        stSpanInfo.Rh = strData[7].Trim();
                        stSpanInfo.LM = strData[8].Trim();
                        stSpanInfo.RM = strData[9].Trim();
                    }
                    else
                    {
                        stSpanInfo.TFW = strData[5].Trim();
                        stSpanInfo.TFT = strData[6].Trim();
                        stSpanInfo.BFFW = strData[7].Trim();
                        stSpanInfo.BMFT = strData[8].Trim();

                        stSpanInfo.Rh = strData[9].Trim();
                        stSpanInfo.LM = strData[10].Trim();
                        stSpanInfo.RM = strData[11].Trim();
                    }

                    // If no SPAN or CANT line came first, Span is still null and concatenation
                    // gives an empty first cell. The row then has only twelve space-separated
                    // values.
                    GetDocument().myWriter.WriteLine(
                        stSpanInfo.Span + " " +
                        stSpanInfo.Segment.Replace(" ", "^") + " " +
                        stSpanInfo.Form.Replace(" ", "^") + " " +
                        stSpanInfo.Length.Replace(" ", "^") + " " +
                        stSpanInfo.Width.Replace(" ", "^") + " " +
                        stSpanInfo.Depth.Replace(" ", "^") + " " +
                        stSpanInfo.TFW.Replace(" ", "^") + " " +
                        stSpanInfo.TFT.Replace(" ", "^") + " " +
                        stSpanInfo.BFFW.Replace(" ", "^") + " " +
                        stSpanInfo.BMFT.Replace(" ", "^") + " " +
                        stSpanInfo.Rh.Replace(" ", "^") + " " +
                        stSpanInfo.LM.Replace(" ", "^") + " " +
                        stSpanInfo.RM.Replace(" ", "^"));

                    // The sheet row repeats the 13 values in the same order as the text row.
                    if (GetDocument().xlsBook != null)
                    {
                        GetDocument().xlsRow++;
                        GetDocument().xlsCol = 0;
                        GetDocument().xlsPutStr(0, 1, stSpanInfo.Span);
                        GetDocument().xlsPutStr(0, 1, stSpanInfo.Segment);
                        GetDocument().xlsPutStr(0, 1, stSpanInfo.Form);
                        GetDocument().xlsPutStr(0, 1, stSpanInfo.Length);
                        GetDocument().xlsPutStr(0, 1, stSpanInfo.Width);
                        GetDocument().xlsPutStr(0, 1, stSpanInfo.Depth);
                        GetDocument().xlsPutStr(0, 1, stSpanInfo.TFW);
                        GetDocument().xlsPutStr(0, 1, stSpanInfo.TFT);
                        GetDocument().xlsPutStr(0, 1, stSpanInfo.BFFW);
                        GetDocument().xlsPutStr(0, 1, stSpanInfo.BMFT);
                        GetDocument().xlsPutStr(0, 1, stSpanInfo.Rh);
                        GetDocument().xlsPutStr(0, 1, stSpanInfo.LM);
                        GetDocument().xlsPutStr(0, 1, stSpanInfo.RM);
                    }

                }
            }

            // There are no fixed-end notes in this table, so the block closes directly after the
            // last row.
            GetDocument().myWriter.WriteLine("~END_DATA_TAB");          
        }

        /// <summary>
        /// Start the Block213
        /// </summary>
        /// <param name="DataLines"></param>
        public void WriteBlock213(List<string> DataLines)
        {           
            // Each line is expected to hold at least two tokens, a span and its width. Extra
            // tokens are ignored and fewer raise an index error.
            string[] delimiters = { " " };
            string[] strData;
         
            // Guarded by Sec_2_3, which the flag-setting run sets from file section 2.1.3.
            if (!GetDocument().Sec_2_3) return;

            if (DataLines.Count == 0) return;
                      
            GeneralDataBlock.WriteBlankLine(1);
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);

            TextLines.Clear();
            TextLines.Add("2.3 Effective Width Data of Uniform Spans");
            GeneralDataBlock.WriteTextBlock(TextLines);

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
            GeneralDataBlock.WriteBlankLine(0);

            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            // Two columns, with widths 8 and 20.
            GetDocument().myWriter.WriteLine("2");
            GetDocument().myWriter.WriteLine("8 20");
            GetDocument().myWriter.WriteLine("Span Effective^Width");
            if (GetDocument().Unit == "US")
                GetDocument().myWriter.WriteLine("^ in");
            else if (GetDocument().Unit == "SI")
                GetDocument().myWriter.WriteLine("^ mm");
            else
                GetDocument().myWriter.WriteLine("^ cm");

            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsCol = 1;
                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
                GetDocument().xlsPutStr(3, 0, "2.3 Effective Width Data of Uniform Spans");

                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_CENTER;
                GetDocument().xlsRow = GetDocument().xlsRow + 2;
                GetDocument().xlsCol = 0;
                GetDocument().xlsPutStr(0, 1, "Span");
                GetDocument().xlsPutStr(0, 1, "Effective\nWidth");
                GetDocument().xlsRow++;

                GetDocument().xlsCol = 0;
                if (GetDocument().Unit == "US")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "in");
                }
                else if (GetDocument().Unit == "SI")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "mm");
                }
                else
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "cm");
                }
            }

            foreach (string str in DataLines)
            {
                strData = str.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);

                // Only tokens 0 and 1 are written. The Trim and Replace calls keep the cell count
                // at two.
                GetDocument().myWriter.WriteLine(strData[0].Trim() + " " + strData[1].Trim().Replace(" ", "^"));
                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsRow++;
                    GetDocument().xlsCol = 0;
                    // Writes exactly tokens 0 and 1 into the new sheet row.
                    for(int i=0;i<=1;i++)
                        GetDocument().xlsPutStr(0, 1, strData[i]);
                }
                    
            }

            GetDocument().myWriter.WriteLine("~END_DATA_TAB");
        }

        /// <summary>
        /// Start the Block214
        /// </summary>
        /// <param name="DataLines"></param>
        public void WriteBlock214(List<string> DataLines)
        {
            // The colon separator lets "SPAN 2:" and similar headings split cleanly, as in table
            // 2.2.
            string[] delimiters = { " ", ":" };
            string[] strData;
            SpanInfo stSpanInfo = new SpanInfo();
         
            if (!GetDocument().Sec_2_4) return;

            if (DataLines.Count == 0) return;

            GeneralDataBlock.WriteBlankLine(1);
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);

            TextLines.Clear();
            TextLines.Add("2.4 Effective Width Data for Non-Uniform Spans");
            GeneralDataBlock.WriteTextBlock(TextLines);

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
            GeneralDataBlock.WriteBlankLine(0);

            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            // Three columns: span, segment and effective width.
            GetDocument().myWriter.WriteLine("3");
            GetDocument().myWriter.WriteLine("8 8 20");
            GetDocument().myWriter.WriteLine("Span Seg. Effective^Width");
            if (GetDocument().Unit == "US")
                GetDocument().myWriter.WriteLine("^ ^ in");
            else if (GetDocument().Unit == "SI")
                GetDocument().myWriter.WriteLine("^ ^ mm");
            else
                GetDocument().myWriter.WriteLine("^ ^ cm");

            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsCol = 1;
                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
                GetDocument().xlsPutStr(3, 0, "2.4 Effective Width Data for Non-Uniform Spans");

                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_CENTER;
                GetDocument().xlsRow = GetDocument().xlsRow + 2;
                GetDocument().xlsCol = 0;
                GetDocument().xlsPutStr(0, 1, "Span");
                GetDocument().xlsPutStr(0, 1, "Seg.");
                GetDocument().xlsPutStr(0, 1, "Effective\nWidth");
                GetDocument().xlsRow++;

                GetDocument().xlsCol = 0;
                if (GetDocument().Unit == "US")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "in");
                }
                else if (GetDocument().Unit == "SI")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "mm");
                }
                else
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "cm");
                }
            }

            foreach (string str in DataLines)
            {
                strData = str.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
                // Unlike table 2.2, a SPAN line with no second token is not caught here and ends
                // the method with an index error.
                if (str.Trim().StartsWith("SPAN"))
                {
                    // The span value persists for all following segment lines until the next SPAN
                    // or CANT line.
                    stSpanInfo.Span = strData[1];
                }
                else if (str.Trim().StartsWith("CANT"))
                {
                    if (strData[1].Trim().ToUpper() == "LEFT")
                        stSpanInfo.Span = "CL";
                    else
                        stSpanInfo.Span = "CR";
                }
                else
                {
                    // Segment lines give two tokens, segment and width. The struct's Width field
                    // is reused for the effective width.
                    stSpanInfo.Segment = strData[0].Trim();
                    stSpanInfo.Width = strData[1].Trim();
                   
                    // The row ends with an extra space after the width. Span is written as set by
                    // the last SPAN or CANT line.
                    GetDocument().myWriter.WriteLine(
                        stSpanInfo.Span + " " +
                        stSpanInfo.Segment.Replace(" ", "^") + " " +
                        stSpanInfo.Width.Replace(" ", "^") + " ");
                    
                    if (GetDocument().xlsBook != null)
                    {
                        GetDocument().xlsRow++;
                        GetDocument().xlsCol = 0;
                        GetDocument().xlsPutStr(0, 1, stSpanInfo.Span);
                        GetDocument().xlsPutStr(0, 1, stSpanInfo.Segment);
                        GetDocument().xlsPutStr(0, 1, stSpanInfo.Width);
                    }
                    
                }
            }

            GetDocument().myWriter.WriteLine("~END_DATA_TAB");
        }

        /// <summary>
        /// Start the Block215
        /// </summary>
        /// <param name="DataLines"></param>
        public void WriteBlock215(List<string> DataLines)
        {
            // Each line must carry 10 tokens, a joint and nine values. The loop below reads
            // indexes 0 to 9 without a length check.
            string[] delimiters = { " " };
            string[] strData;            
          
            if (!GetDocument().Sec_2_5) return;

            if (DataLines.Count == 0) return;

            GeneralDataBlock.WriteBlankLine(1);
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);

            TextLines.Clear();
            TextLines.Add("2.5 Drop Cap and Drop Panel Data");
            GeneralDataBlock.WriteTextBlock(TextLines);

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
            GeneralDataBlock.WriteBlankLine(0);

            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            // Ten columns; the first is 6 wide and the rest 9.
            GetDocument().myWriter.WriteLine("10");
            GetDocument().myWriter.WriteLine("6 9 9 9 9 9 9 9 9 9");
            // Ten headings joined with "^" inside each cell, matching the ten tokens per line.
            GetDocument().myWriter.WriteLine("Joint Cap^T Cap^B Cap^DL Cap^DR Drop^TL Drop^TR Drop^B Drop^L Drop^R");
            if (GetDocument().Unit == "US")
                GetDocument().myWriter.WriteLine("^ in in in in in in in in in");
            else if (GetDocument().Unit == "SI")
                GetDocument().myWriter.WriteLine("^ mm mm mm mm mm mm mm mm mm");
            else
                GetDocument().myWriter.WriteLine("^ cm cm cm cm cm cm cm cm cm");

            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsCol = 1;
                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
                GetDocument().xlsPutStr(3, 0, "2.5 Drop Cap and Drop Panel Data");

                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_CENTER;
                GetDocument().xlsRow = GetDocument().xlsRow + 2;
                GetDocument().xlsCol = 0;
                GetDocument().xlsPutStr(0, 1, "Joint");
                GetDocument().xlsPutStr(0, 1, "Cap\nT");
                GetDocument().xlsPutStr(0, 1, "Cap\nB");
                GetDocument().xlsPutStr(0, 1, "Cap\nDL");
                GetDocument().xlsPutStr(0, 1, "Cap\nDR");
                GetDocument().xlsPutStr(0, 1, "Drop\nTL");
                GetDocument().xlsPutStr(0, 1, "Drop\nTR");
                GetDocument().xlsPutStr(0, 1, "Drop\nB");
                GetDocument().xlsPutStr(0, 1, "Drop\nL");
                GetDocument().xlsPutStr(0, 1, "Drop\nR");
                GetDocument().xlsRow++;

                GetDocument().xlsCol = 0;
                if (GetDocument().Unit == "US")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "in");
                    GetDocument().xlsPutStr(0, 1, "in");
                    GetDocument().xlsPutStr(0, 1, "in");
                    GetDocument().xlsPutStr(0, 1, "in");
                    GetDocument().xlsPutStr(0, 1, "in");
                    GetDocument().xlsPutStr(0, 1, "in");
                    GetDocument().xlsPutStr(0, 1, "in");
                    GetDocument().xlsPutStr(0, 1, "in");
                    GetDocument().xlsPutStr(0, 1, "in");
                }
                else if (GetDocument().Unit == "SI")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "mm");
                    GetDocument().xlsPutStr(0, 1, "mm");
                    GetDocument().xlsPutStr(0, 1, "mm");
                    GetDocument().xlsPutStr(0, 1, "mm");
                    GetDocument().xlsPutStr(0, 1, "mm");
                    GetDocument().xlsPutStr(0, 1, "mm");
                    GetDocument().xlsPutStr(0, 1, "mm");
                    GetDocument().xlsPutStr(0, 1, "mm");
                    GetDocument().xlsPutStr(0, 1, "mm");
                }
                else
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "cm");
                    GetDocument().xlsPutStr(0, 1, "cm");
                    GetDocument().xlsPutStr(0, 1, "cm");
                    GetDocument().xlsPutStr(0, 1, "cm");
                    GetDocument().xlsPutStr(0, 1, "cm");
                    GetDocument().xlsPutStr(0, 1, "cm");
                    GetDocument().xlsPutStr(0, 1, "cm");
                    GetDocument().xlsPutStr(0, 1, "cm");
                    GetDocument().xlsPutStr(0, 1, "cm");
                }
            }

            foreach (string str in DataLines)
            {
                strData = str.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);

                // Tokens are written in file order, so the columns follow the token positions on
                // each line.
                GetDocument().myWriter.WriteLine(strData[0].Trim() + " " +
                    strData[1].Trim().Replace(" ", "^") + " " +
                    strData[2].Trim().Replace(" ", "^") + " " +
                    strData[3].Trim().Replace(" ", "^") + " " +
                    strData[4].Trim().Replace(" ", "^") + " " +
                    strData[5].Trim().Replace(" ", "^") + " " +
                    strData[6].Trim().Replace(" ", "^") + " " +
                    strData[7].Trim().Replace(" ", "^") + " " +
                    strData[8].Trim().Replace(" ", "^") + " " +
                    strData[9].Trim().Replace(" ", "^"));

                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsRow++;
                    GetDocument().xlsCol = 0;
                    // The sheet row takes tokens 0 to 9 as they are, one cell each.
                    for (int i = 0; i <= 9; i++)
                        GetDocument().xlsPutStr(0, 1, strData[i]);
                }
            }    

            GetDocument().myWriter.WriteLine("~END_DATA_TAB");            
        }

        /// <summary>
        /// Start the Block216
        /// </summary>
        /// <param name="DataLines"></param>
        public void WriteBlock216(List<string> DataLines)
        {
            // Every line must give four tokens: a joint and three values.
            string[] delimiters = { " " };
            string[] strData;

            if (!GetDocument().Sec_2_6) return;

            if (DataLines.Count == 0) return;

            GeneralDataBlock.WriteBlankLine(1);
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);

            TextLines.Clear();
            TextLines.Add("2.6 Transverse Beam Data");
            GeneralDataBlock.WriteTextBlock(TextLines);

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
            GeneralDataBlock.WriteBlankLine(0);

            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            // Four columns, matching the four tokens per line.
            GetDocument().myWriter.WriteLine("4");
            GetDocument().myWriter.WriteLine("6 10 10 10");
            GetDocument().myWriter.WriteLine("Joint Depth Width^Before Width^After");
            if (GetDocument().Unit == "US")
                GetDocument().myWriter.WriteLine("^ in in in");
            else if (GetDocument().Unit == "SI")
                GetDocument().myWriter.WriteLine("^ mm mm mm");
            else
                GetDocument().myWriter.WriteLine("^ cm cm cm");

            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsCol = 1;
                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
                GetDocument().xlsPutStr(3, 0, "2.6 Transverse Beam Data");

                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_CENTER;
                GetDocument().xlsRow = GetDocument().xlsRow + 2;
                GetDocument().xlsCol = 0;
                GetDocument().xlsPutStr(0, 1, "Joint");
                GetDocument().xlsPutStr(0, 1, "Depth");
                GetDocument().xlsPutStr(0, 1, "Width\nBefore");
                GetDocument().xlsPutStr(0, 1, "Width\nAfter");                
                GetDocument().xlsRow++;

                GetDocument().xlsCol = 0;
                if (GetDocument().Unit == "US")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "in");
                    GetDocument().xlsPutStr(0, 1, "in");
                    GetDocument().xlsPutStr(0, 1, "in");
                }
                else if (GetDocument().Unit == "SI")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "mm");
                    GetDocument().xlsPutStr(0, 1, "mm");
                    GetDocument().xlsPutStr(0, 1, "mm");
                }
                else
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "cm");
                    GetDocument().xlsPutStr(0, 1, "cm");
                    GetDocument().xlsPutStr(0, 1, "cm");
                }
            }

            foreach (string str in DataLines)
            {
                strData = str.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);              

                // Only tokens 0 to 3 are written, so extra tokens on a line are dropped.
                GetDocument().myWriter.WriteLine(strData[0].Trim() + " " +
                    strData[1].Trim().Replace(" ", "^") + " " +
                    strData[2].Trim().Replace(" ", "^") + " " +
                    strData[3].Trim().Replace(" ", "^"));               

                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsRow++;
                    GetDocument().xlsCol = 0;
                    for (int i = 0; i <= 3; i++)
                        GetDocument().xlsPutStr(0, 1, strData[i]);
                }
            }

            GetDocument().myWriter.WriteLine("~END_DATA_TAB");
        }

        /// <summary>
        /// Start the Block22
        /// </summary>
        /// <param name="DataLines"></param>
        public void WriteBlock22(List<string> DataLines)
        {
            // Unlike the other writers, this one catches parse errors per line. A bad line is
            // reported and skipped, and the rest of the table is still written.
            string[] delimiters = { " " };
            string[] strData;
            int dataLength;

            // Guarded by Sec_2_7, which the flag-setting run sets from the file section matched by
            // "2.2 -".
            if (!GetDocument().Sec_2_7) return;
            if (DataLines.Count == 0) return;

            GeneralDataBlock.WriteBlankLine(1);
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);

            TextLines.Clear();
            TextLines.Add("2.7 Support Width and Column Data");
            GeneralDataBlock.WriteTextBlock(TextLines);

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
            GeneralDataBlock.WriteBlankLine(0);

            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            // Twelve columns: joint and support width, then five lower-column cells and five
            // upper-column cells.
            GetDocument().myWriter.WriteLine("12");
            GetDocument().myWriter.WriteLine("6 8 8 8 8 8 8 8 8 8 8 8");
            // The headings tag each group with LC or UC. Text rows must fill both groups, using
            // "^" when a group has no data.
            GetDocument().myWriter.WriteLine("Joint Support^Width Length^LC B(DIA.)^LC D^LC %^LC CBC^LC Length^UC B(DIA.)^UC D^UC %^UC CBC^UC");           
            if (GetDocument().Unit == "US")
                GetDocument().myWriter.WriteLine("^ in ft in in ^ ^ ft in in ^ ^");
            else if (GetDocument().Unit == "SI")
                GetDocument().myWriter.WriteLine("^ mm m mm mm ^ ^ m mm mm ^ ^");
            else
                GetDocument().myWriter.WriteLine("^ cm m cm cm ^ ^ m cm cm ^ ^");

            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsCol = 1;
                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
                GetDocument().xlsPutStr(3, 0, "2.7 Support Width and Column Data");

                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_CENTER;
                GetDocument().xlsRow = GetDocument().xlsRow + 2;
                GetDocument().xlsCol = 0;
                GetDocument().xlsPutStr(0, 1, "Joint");
                GetDocument().xlsPutStr(0, 1, "Support\nWidth");
                GetDocument().xlsPutStr(0, 1, "Length\nLC");
                GetDocument().xlsPutStr(0, 1, "B(DIA.)\nLC");
                GetDocument().xlsPutStr(0, 1, "D\nLC");
                GetDocument().xlsPutStr(0, 1, "%\nLC");
                GetDocument().xlsPutStr(0, 1, "CBC\nLC");
                GetDocument().xlsPutStr(0, 1, "Length\nUC");
                GetDocument().xlsPutStr(0, 1, "B(DIA.)\nUC");
                GetDocument().xlsPutStr(0, 1, "D\nUC");
                GetDocument().xlsPutStr(0, 1, "%\nUC");
                GetDocument().xlsPutStr(0, 1, "CBC\nUC");
                GetDocument().xlsRow++;

                GetDocument().xlsCol = 0;
                if (GetDocument().Unit == "US")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "in");
                    GetDocument().xlsPutStr(0, 1, "ft");
                    GetDocument().xlsPutStr(0, 1, "in");
                    GetDocument().xlsPutStr(0, 1, "in");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "ft");
                    GetDocument().xlsPutStr(0, 1, "in");
                    GetDocument().xlsPutStr(0, 1, "in");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                }
                else if (GetDocument().Unit == "SI")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "mm");
                    GetDocument().xlsPutStr(0, 1, "m");
                    GetDocument().xlsPutStr(0, 1, "mm");
                    GetDocument().xlsPutStr(0, 1, "mm");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "m");
                    GetDocument().xlsPutStr(0, 1, "mm");
                    GetDocument().xlsPutStr(0, 1, "mm");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                }
                else
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "cm");
                    GetDocument().xlsPutStr(0, 1, "m");
                    GetDocument().xlsPutStr(0, 1, "cm");
                    GetDocument().xlsPutStr(0, 1, "cm");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "m");
                    GetDocument().xlsPutStr(0, 1, "cm");
                    GetDocument().xlsPutStr(0, 1, "cm");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                }
            }

            // Each line is parsed inside its own try, so one bad line does not stop the others.
            foreach (string str in DataLines)
            {
                try
                {
                    strData = str.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
                    dataLength = strData.Length;

                    // Lines whose first token is WIDTH or JOINT are skipped as heading text and
                    // produce no row.
                    if (strData[0] != "WIDTH" && strData[0] != "JOINT")
                    {

                        // Both columns are written only when tokens 2 and 7 are both positive and
                        // the line has more than 10 tokens. Token 7 is parsed only when token 2 is
                        // positive, because && stops at the first false test.
                        if (double.Parse(strData[2]) > 0 && double.Parse(strData[7]) > 0 && dataLength > 10)
                        {
                            GetDocument().myWriter.WriteLine(strData[0].Trim() + " " +
                                strData[1].Trim().Replace(" ", "^") + " " +
                                strData[2].Trim().Replace(" ", "^") + " " +
                                strData[3].Trim().Replace(" ", "^") + " " +
                                strData[4].Trim().Replace(" ", "^") + " " +
                                strData[5].Trim().Replace(" ", "^") + " " +
                                strData[6].Trim().Replace(" ", "^") + " " +
                                strData[7].Trim().Replace(" ", "^") + " " +
                                strData[8].Trim().Replace(" ", "^") + " " +
                                strData[9].Trim().Replace(" ", "^") + " " +
                                strData[10].Trim().Replace(" ", "^") + " " +
                                strData[11].Trim().Replace(" ", "^"));
                        }
                        else if (double.Parse(strData[7]) > 0)
                        {
                            // In this layout, tokens 7 to 11 are written into the upper-column
                            // cells, as in the sheet. Five "^" placeholders fill the lower-column
                            // cells, so the row still has 12 cells.
                            GetDocument().myWriter.WriteLine(strData[0].Trim() + " " +
                                strData[1].Trim().Replace(" ", "^") + " ^ ^ ^ ^ ^ " +
                                strData[7].Trim().Replace(" ", "^") + " " +
                                strData[8].Trim().Replace(" ", "^") + " " +
                                strData[9].Trim().Replace(" ", "^") + " " +
                                strData[10].Trim().Replace(" ", "^") + " " +
                                strData[11].Trim().Replace(" ", "^"));
                        }
                        else
                        {
                            // Reached when token 7 is zero or negative. A line like "5 24 10 12 2
                            // 1.5 1 0 0 0 0 0" writes tokens 0 to 6 plus five "^" cells. The line
                            // still needs at least 8 tokens, or parsing token 7 throws.
                            GetDocument().myWriter.WriteLine(strData[0].Trim() + " " +
                                strData[1].Trim().Replace(" ", "^") + " " +
                                strData[2].Trim().Replace(" ", "^") + " " +
                                strData[3].Trim().Replace(" ", "^") + " " +
                                strData[4].Trim().Replace(" ", "^") + " " +
                                strData[5].Trim().Replace(" ", "^") + " " +
                                strData[6].Trim().Replace(" ", "^") + " ^ ^ ^ ^ ^");
                        }

                        // Sheet columns are fixed per group, so a missing lower group leaves its
                        // cells empty rather than shifting the upper group left.
                        if (GetDocument().xlsBook != null)
                        {
                            GetDocument().xlsRow++;
                            GetDocument().xlsCol = 0;
                            for (int i = 0; i <= 1; i++)
                                GetDocument().xlsPutStr(0, 1, strData[i]);
                            // The lower group goes into columns 2 to 6 only when token 2 is
                            // positive, the same test the text rows use.
                            GetDocument().xlsCol = 2;
                            if (double.Parse(strData[2]) > 0)
                            {
                                for (int i = 2; i <= 6; i++)
                                    GetDocument().xlsPutStr(0, 1, strData[i]);
                            }
                            // The cursor is reset to 7 even if the lower group was skipped, so
                            // upper values always start at the same column.
                            GetDocument().xlsCol = 7;
                            if (double.Parse(strData[7]) > 0)
                            {
                                for (int i = 7; i <= 11; i++)
                                    GetDocument().xlsPutStr(0, 1, strData[i]);
                            }
                        }

                    }

                }
                catch
                {
                    // Shown once per failing line. That line adds nothing further to the text
                    // table, and the loop moves on.
                    MessageBox.Show("The support and column geometry could not be parsed by the report generator");

                }
            }

            // Closes the table even if every line failed to parse, so the block is always paired.
            GetDocument().myWriter.WriteLine("~END_DATA_TAB");
        }

        #endregion Read Block Data

        /// <summary>
        /// A value type, so the single instance in each writer is updated in place and never shared
        /// between writers. String fields start as null until a line assigns them.
        /// </summary>
        private struct SpanInfo
        {
            public string Span;
            public string Type;
            public string Segment;
            public string Form;
            public string Length;
            public string Width;
            public string Depth;
            public string TFW;
            public string TFT;
            public string BFFW;
            public string BMFT;
            public string Rh;
            public string LM;
            public string RM;
        }
    }
}
