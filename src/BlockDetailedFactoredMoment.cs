/*
 * Builds report section 25, factored moments and reactions, from blk10.dat, plus fm_rds_det.dat
 * when moments are redistributed. ProcessBlock walks load combinations 1 to 4. For each one,
 * ReadBlockData supplies the combination name, the 10.1.n moments and the 10.2.n reactions, and
 * the 10.5.n redistributed moments when Redistributed is 1. As in section 22, a non-printing pass
 * sets Sec_25 once blk10.dat exists, and a printing pass writes output only when Sec_25 is set.
 * WriteLoadCombination and WriteBlock1 to WriteBlock3 write to the document writer and, with a
 * workbook open, to this section's sheet, moving the shared xlsRow cursor down.
 */
using System.Collections.Generic;
using System.IO;
using libxl;

namespace ReportGenerator
{
    class BlockDetailedFactoredMoment
    {
        /// <summary>
        /// The shared report document, holding flags, units, writer and the workbook cursor.
        /// </summary>
        public CDoc					myDoc;

        /// <summary>
        /// Reopened by every ReadBlockData call and closed before that call returns.
        /// </summary>
        StreamReader				myReader   = null;

        /// <summary>
        /// Rows from the latest ReadBlockData call, overwritten for each block of each combination.
        /// </summary>
        List<string>				DataLines = new List<string>();
        /// <summary>
        /// Scratch text lines. The writers clear it before use; the section heading is appended to
        /// it.
        /// </summary>
        List<string>				TextLines = new List<string>();
       
        public	BlockDetailedFactoredMoment(	CDoc     doc)
        {
            myDoc = doc;
        }

        private CDoc GetDocument()
        {
            return myDoc;
        }

        /// <summary>
        /// The heading, sheet and closing note are written outside the combination loop. A printing
        /// pass with Sec_25 set therefore writes them even if blk10.dat is gone.
        /// </summary>
        public  void ProcessBlock()
        {
            string		FileName = "";

            if (GetDocument().PrintStatus)
            {
                // The printing pass leaves the section out when no earlier pass set Sec_25.
                if (!GetDocument().Sec_25)
                    return;

                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 10, 1, 0, 1, 0);
                GeneralDataBlock.WriteBlankLine(1);
 
                TextLines.Add("25 - FACTORED MOMENTS AND REACTIONS");
                GeneralDataBlock.WriteTextBlock(TextLines);
                GeneralDataBlock.WriteBlankLine(1);

                if (GetDocument().xlsBook != null)
                {
                    // Each section gets its own sheet, named after its number, with the title
                    // first and the cursor reset to row 1, column 1.
                    GetDocument().xlsSheet = GetDocument().xlsBook.addSheet("(25)");
                    GetDocument().xlsRow = 1; GetDocument().xlsCol  = 1;
                    GetDocument().xlsAlignH = AlignH.ALIGNH_LEFT;
                    GetDocument().xlsPutStr(0, 0, "25 - FACTORED MOMENTS AND REACTIONS");
                }
            }
            // The path is rebuilt on each pass because the redistribution step reassigns FileName.
            // Without this, the next combination would be read from fm_rds_det.dat.
            for (int n = 1; n <= 4; n++)
            {
                FileName = GetDocument().ArgumentList[0].Trim() + "\\blk10.dat";
                // A missing blk10.dat ends the loop at once, so no combination is read and Sec_25
                // is left as it was.
                if (!File.Exists(FileName))
                    break;

                // Non-printing pass: mark section 25 as present so that the printing pass includes
                // it.
                if (!GetDocument().PrintStatus)
                    GetDocument().Sec_25 = true;

                // Reads the lines after the first line containing "Load Combination n" (case
                // ignored); the first of them is taken as the combination name. A combination with
                // no header, or nothing after it, is skipped along with all its tables.
                DataLines = ReadBlockData("Load Combination " + n.ToString().Trim(), 0, "Note", FileName);

                if (DataLines == null)
                    continue;
                if (DataLines.Count == 0)
                    continue;

                if (GetDocument().PrintStatus)
                    WriteLoadCombination(DataLines[0]);

                // The 10.1.n block: three lines after its header are dropped, and rows stop at the
                // first line starting with "Note" or at the next 10.1 or 10.2 header.
                DataLines = ReadBlockData("10.1." + n.ToString().Trim() + " -", 3, "Note", FileName);
                if  (GetDocument().PrintStatus)
                    WriteBlock1(DataLines);

                // The 10.2.n block: three lines are dropped, and rows stop at the first line
                // starting with "Load" or at the next 10.1 or 10.2 header.
                DataLines = ReadBlockData("10.2." + n.ToString().Trim() + " -", 3, "Load", FileName);
                if  (GetDocument().PrintStatus)
                    WriteBlock2(DataLines);

                // Redistributed moments come from a second file; when that file is missing, the
                // combination has no redistributed table.
                if (GetDocument().Redistributed == 1)
                {
                    FileName = GetDocument().ArgumentList[0].Trim() + "\\fm_rds_det.dat";
                    if (File.Exists(FileName))
                    {
                        // This file is cut off by the "Load" line, or by a 10.1 or 10.2 header if
                        // it holds one; otherwise collection runs to the end of the file.
                        DataLines = ReadBlockData("10.5." + n.ToString().Trim() + " -", 3, "Load", FileName);
                        if (GetDocument().PrintStatus)
                            WriteBlock3(DataLines);
                    }
                }
            }
            // After all combinations, a closing note says where moments are taken: FOS equal to 2
            // means the centerline, and any other value means the face of support.
            if (GetDocument().PrintStatus)
            {
                TextLines.Clear();
                if (GetDocument().FOS == 2)
                    TextLines.Add("Note: Moments are reported at centerline");
                else
                    TextLines.Add("Note: Moments are reported at face of support");
                 
                GeneralDataBlock.WriteTextBlock(TextLines);
            }
        }

        /// <summary>
        /// Finds the first line whose upper-cased text contains the upper-cased name. It collects
        /// later non-blank lines until one starts with "10.1.k -" or "10.2.k -" for k from 1 to 4,
        /// drops the first nCommentLines and cuts at the first line starting with EndOfBlockString.
        /// It opens FileName without checking that it exists; ProcessBlock checks first. Example
        /// for "10.2.1 -", 3 and "Load": [t1, t2, t3, "1 10 8 5 4 3 2", "Load Combination 2"]
        /// becomes ["1 10 8 5 4 3 2"].
        /// </summary>
        public List<string>  ReadBlockData(	 string          name,
                                           int             nCommentLines,
                                           string          EndOfBlockString,
	                                       string          FileName )
          {
	        List<string> listString = new List<string>();
 
            string     sLine = "";
            bool       blockDetected = false;

            myReader = new StreamReader(FileName);

            while (!myReader.EndOfStream)
            {
                sLine = myReader.ReadLine();
                if (sLine.Trim() == "")
                    continue;

		        // The stop test runs before the header match but only acts once a block is found.
		        // The block's own header, which carries one of these prefixes, therefore starts
		        // collection and does not end it.
		        if (sLine.Trim().StartsWith("10.1.1 -") || sLine.Trim().StartsWith("10.2.1 -") ||
                    sLine.Trim().StartsWith("10.1.2 -") || sLine.Trim().StartsWith("10.2.2 -") ||
			        sLine.Trim().StartsWith("10.1.3 -") || sLine.Trim().StartsWith("10.2.3 -") ||
                    sLine.Trim().StartsWith("10.1.4 -") || sLine.Trim().StartsWith("10.2.4 -"))
                    if (blockDetected)
				        break;

                // The header line itself is not kept.
                if (sLine.ToUpper().Contains(name.ToUpper()) && !blockDetected)
				        blockDetected = true;
                else if (blockDetected)
				        listString.Add(sLine);
	        }			
            myReader.Close();

	        // When fewer lines than nCommentLines were collected, they are all header lines and
	        // no rows remain.
	        if (listString.Count >= nCommentLines)
		        listString.RemoveRange(0, nCommentLines);
	        else
		        listString.Clear();

            string     cline="";
 	        for (int i=0; i<listString.Count; i++)
	        {
		        cline = listString[i];
		        if (cline.Trim().StartsWith(EndOfBlockString))
		        {
			        listString.RemoveRange(i, listString.Count-i);
			        break;
                }
            }

            return listString;
        }

        /// <summary>
        /// Writes "Load Combination: " plus the trimmed name, then a blank line, and puts the same
        /// text in the sheet at column 1, left-aligned.
        /// </summary>
        public void WriteLoadCombination(string LoadCombo)
        {
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
            TextLines.Clear();
            TextLines.Add("Load Combination: " + LoadCombo.Trim());
            GeneralDataBlock.WriteTextBlock(TextLines);

            GeneralDataBlock.WriteBlankLine(1);

            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsCol = 1; GetDocument().xlsAlignH = AlignH.ALIGNH_LEFT;
                GetDocument().xlsPutStr(3, 0, TextLines[0]);
            }
        }
        /// <summary>
        /// Does nothing when Sec_25 is off or the list is empty, so a combination without a 10.1
        /// block gets neither a caption nor a table. Otherwise, it writes a caption and a
        /// seven-column table: the span plus maximum and minimum moments at left, middle and right.
        /// </summary>
        public void WriteBlock1(List<string>  DataLines)
        {
            string[] words;
	        string[] sep = { " " };

            if (!GetDocument().Sec_25)
                return;

	        if (DataLines.Count==0)
		        return;

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
             TextLines.Clear();
            TextLines.Add("Factored Design Moments (Not Redistributed)");
            GeneralDataBlock.WriteTextBlock(TextLines);

            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsCol     = 1; GetDocument().xlsAlignH = AlignH.ALIGNH_LEFT;
                GetDocument().xlsPutStr(3, 0, TextLines[0]);
            }

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
            // Preamble: column count 7 and seven widths, 7 for the span and 11 for each moment.
            // Caption words are joined by runs of "^" so each caption stays one token.
            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            GetDocument().myWriter.WriteLine("7");
            GetDocument().myWriter.WriteLine("7 11 11 11 11 11 11");
	        GetDocument().myWriter.WriteLine("Span Left^^^^^^^^Max Left^^^^^^^^^Min ^^^Middle^^^^Max ^^^Middle^^^^Min Right^^^^^^Max Right^^^^^^^Min");
	        // Every moment column shares one unit. "US" and "SI" have their own labels, and any
	        // other value uses T-m.
	        if (GetDocument().Unit=="US")
                 GetDocument().myWriter.WriteLine("^ k-ft k-ft k-ft k-ft k-ft k-ft");
            else if (GetDocument().Unit=="SI")
                GetDocument().myWriter.WriteLine("^ kN-m kN-m kN-m kN-m kN-m kN-m");
             else
                GetDocument().myWriter.WriteLine("^ T-m T-m T-m T-m T-m T-m");

            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsAlignH = AlignH.ALIGNH_CENTER;
               
                // The sheet caption row uses line breaks where the text table uses runs of "^"; a
                // unit row follows.
                GetDocument().xlsRow++; GetDocument().xlsCol = 0;
                GetDocument().xlsPutStr(0, 1, "Span"); GetDocument().xlsPutStr(0, 1, "Left\nMax"); GetDocument().xlsPutStr(0, 1, "Left\nMin");
                GetDocument().xlsPutStr(0, 1, "Middle\nMax"); GetDocument().xlsPutStr(0, 1, "Middle\nMin");
                GetDocument().xlsPutStr(0, 1, "Right\nMax"); GetDocument().xlsPutStr(0, 1, "Right\nMin"); 

                GetDocument().xlsRow++; GetDocument().xlsCol = 0;
	            if (GetDocument().Unit=="US")
                {
                    GetDocument().xlsPutStr(0, 1, " "); GetDocument().xlsPutStr(0, 1, "k-ft"); GetDocument().xlsPutStr(0, 1, "k-ft"); GetDocument().xlsPutStr(0, 1, "k-ft");
                    GetDocument().xlsPutStr(0, 1, "k-ft"); GetDocument().xlsPutStr(0, 1, "k-ft"); GetDocument().xlsPutStr(0, 1, "k-ft"); 
                }
                else  if (GetDocument().Unit=="SI")
                {
                    GetDocument().xlsPutStr(0, 1, " "); GetDocument().xlsPutStr(0, 1, "kN-m"); GetDocument().xlsPutStr(0, 1, "kN-m"); GetDocument().xlsPutStr(0, 1, "kN-m");
                    GetDocument().xlsPutStr(0, 1, "kN-m"); GetDocument().xlsPutStr(0, 1, "kN-m"); GetDocument().xlsPutStr(0, 1, "kN-m");
                }
                else
                {
                    GetDocument().xlsPutStr(0, 1, " "); GetDocument().xlsPutStr(0, 1, "T-m"); GetDocument().xlsPutStr(0, 1, "T-m"); GetDocument().xlsPutStr(0, 1, "T-m");
                    GetDocument().xlsPutStr(0, 1, "T-m"); GetDocument().xlsPutStr(0, 1, "T-m"); GetDocument().xlsPutStr(0, 1, "T-m");
                }
            }


	        // Each row must split into at least seven space-separated tokens, read in order as
	        // span and six moments; extra tokens are ignored.
	        foreach(string line in DataLines)
	        {
		        words = line.Split(sep, System.StringSplitOptions.RemoveEmptyEntries);
                GetDocument().myWriter.WriteLine(words[0].Trim() 		+ " " +
                                     words[1].Trim().Replace(" ", "^") + " " +
                                     words[2].Trim().Replace(" ", "^") + " " +
                                     words[3].Trim().Replace(" ", "^") + " " +
                                     words[4].Trim().Replace(" ", "^") + " " +
                                     words[5].Trim().Replace(" ", "^") + " " +
                                     words[6].Trim().Replace(" ", "^") );

                // Each data row starts a new sheet row at column 0 and copies the same seven
                // tokens.
                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsRow++; GetDocument().xlsCol = 0;
                    for (int i = 0; i <= 6; i++)
                        GetDocument().xlsPutStr(0, 1, words[i]);
                }
            }

            // Closes the table opened by the preamble above.
            GetDocument().myWriter.WriteLine("~END_DATA_TAB");
        }

        /// <summary>
        /// Same guards as WriteBlock1. The table has one row per joint with seven columns: maximum
        /// and minimum reaction, and maximum and minimum lower-column and upper-column moments.
        /// </summary>
        public void WriteBlock2(List<string>  DataLines )
        {
            string[] words;
	        string[] sep = { " " };

            if (!GetDocument().Sec_25)
                return;

	        if (DataLines.Count==0)
		        return;

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
             TextLines.Clear();
            TextLines.Add("Reactions and Column Moments");
            GeneralDataBlock.WriteTextBlock(TextLines);

            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsCol     = 1; GetDocument().xlsAlignH = AlignH.ALIGNH_LEFT;
                GetDocument().xlsPutStr(3, 0, TextLines[0]);
            }

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            GetDocument().myWriter.WriteLine("7");
            GetDocument().myWriter.WriteLine("7 11 11 11 11 11 11");
	        GetDocument().myWriter.WriteLine("Joint Reaction^Max Reaction^Min Moment^Lower^Column^Max Moment^Lower^Column^Min Moment^Upper^Column^Max Moment^Upper^Column^Min");
	        // Reactions take force units and column moments take moment units; any unit value
	        // other than "US" or "SI" uses T and T-m.
	        if (GetDocument().Unit=="US")
    		         GetDocument().myWriter.WriteLine("^ k k k-ft k-ft k-ft k-ft");
	        else if (GetDocument().Unit=="SI")
    		         GetDocument().myWriter.WriteLine("^ kN kN kN-m kN-m kN-m kN-m");
	        else
    		         GetDocument().myWriter.WriteLine("^ T T T-m T-m T-m T-m");

            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsAlignH = AlignH.ALIGNH_CENTER;
               
                GetDocument().xlsRow++; GetDocument().xlsCol = 0;
                // Sheet captions stack their words on separate lines where the text captions use
                // "^".
                GetDocument().xlsPutStr(0, 1, "Joint"); GetDocument().xlsPutStr(0, 1, "Reaction\nMax"); GetDocument().xlsPutStr(0, 1, "Reaction\nMin");
                GetDocument().xlsPutStr(0, 1, "Moment\nLower\nColumn\nMax"); GetDocument().xlsPutStr(0, 1, "Moment\nLower\nColumn\nMin");
                GetDocument().xlsPutStr(0, 1, "Moment\nUpper\nColumn\nMax"); GetDocument().xlsPutStr(0, 1, "Moment\nUpper\nColumn\nMin"); 

                GetDocument().xlsRow++; GetDocument().xlsCol = 0;
	            if (GetDocument().Unit=="US")
                {
                    GetDocument().xlsPutStr(0, 1, " "); GetDocument().xlsPutStr(0, 1, "k"); GetDocument().xlsPutStr(0, 1, "k"); GetDocument().xlsPutStr(0, 1, "k-ft");
                    GetDocument().xlsPutStr(0, 1, "k-ft"); GetDocument().xlsPutStr(0, 1, "k-ft"); GetDocument().xlsPutStr(0, 1, "k-ft");  
                }
	            else  if (GetDocument().Unit=="SI")
                {
                    GetDocument().xlsPutStr(0, 1, " "); GetDocument().xlsPutStr(0, 1, "kN"); GetDocument().xlsPutStr(0, 1, "kN"); GetDocument().xlsPutStr(0, 1, "kN-m");
                    GetDocument().xlsPutStr(0, 1, "kN-m"); GetDocument().xlsPutStr(0, 1, "kN-m"); GetDocument().xlsPutStr(0, 1, "kN-m");
                }
	            else
                {
                    GetDocument().xlsPutStr(0, 1, " "); GetDocument().xlsPutStr(0, 1, "T"); GetDocument().xlsPutStr(0, 1, "T"); GetDocument().xlsPutStr(0, 1, "T-m");
                    GetDocument().xlsPutStr(0, 1, "T-m"); GetDocument().xlsPutStr(0, 1, "T-m"); GetDocument().xlsPutStr(0, 1, "T-m");
                }
            }


	        // Each row must split into at least seven tokens: the joint, then the six values in
	        // caption order.
	        foreach(string line in DataLines)
	        {
		        words = line.Split(sep, System.StringSplitOptions.RemoveEmptyEntries);
                GetDocument().myWriter.WriteLine(words[0].Trim()    + " " +
                                     words[1].Trim().Replace(" ", "^") + " " +
                                     words[2].Trim().Replace(" ", "^") + " " +
                                     words[3].Trim().Replace(" ", "^") + " " +
                                     words[4].Trim().Replace(" ", "^") + " " +
                                     words[5].Trim().Replace(" ", "^") + " " +
                                     words[6].Trim().Replace(" ", "^") );

                // Each joint starts a new sheet row at column 0 with the same seven tokens.
                if (GetDocument().xlsBook != null)
                    {
                        GetDocument().xlsRow++; GetDocument().xlsCol = 0;
                        for (int i = 0; i <= 6; i++)
                            GetDocument().xlsPutStr(0, 1, words[i]);
                    }
            }

            GetDocument().myWriter.WriteLine("~END_DATA_TAB");
         }

        /// <summary>
        /// Same guards as WriteBlock1, for redistributed moments. The table has nine columns: the
        /// seven moment columns plus left and right redistribution coefficients, 10 wide, whose
        /// unit cells are blank ("^").
        /// </summary>
        public void WriteBlock3(List<string>  DataLines )
        {
            string[] words;
	        string[] sep = { " " };

            if (!GetDocument().Sec_25)
                return;

	        if (DataLines.Count==0)
		        return;

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
             TextLines.Clear();
            TextLines.Add("Factored Design Moments (Redistributed)");
            GeneralDataBlock.WriteTextBlock(TextLines);

            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsCol     = 1; GetDocument().xlsAlignH = AlignH.ALIGNH_LEFT;
                GetDocument().xlsPutStr(3, 0, TextLines[0]);
            }

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            GetDocument().myWriter.WriteLine("9");
            GetDocument().myWriter.WriteLine("7 11 11 11 11 11 11 10 10");
	        GetDocument().myWriter.WriteLine("Span Left^^^^^^^^Max Left^^^^^^^^^Min ^^^Middle^^^^Max ^^^Middle^^^^Min Right^^^^^^Max Right^^^^^^^Min Redist.^Coef.^Left Redist.^Coef^Right");
	        if (GetDocument().Unit=="US")
                 GetDocument().myWriter.WriteLine("^ k-ft k-ft k-ft k-ft k-ft k-ft ^ ^");
            else if (GetDocument().Unit=="SI")
                GetDocument().myWriter.WriteLine("^ kN-m kN-m kN-m kN-m kN-m kN-m ^ ^");
             else
                GetDocument().myWriter.WriteLine("^ T-m T-m T-m T-m T-m T-m ^ ^");

            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsAlignH = AlignH.ALIGNH_CENTER;
               
                GetDocument().xlsRow++; GetDocument().xlsCol = 0;
                GetDocument().xlsPutStr(0, 1, "Span"); GetDocument().xlsPutStr(0, 1, "Left\nMax"); GetDocument().xlsPutStr(0, 1, "Left\nMin");
                GetDocument().xlsPutStr(0, 1, "Middle\nMax"); GetDocument().xlsPutStr(0, 1, "Middle\nMin");
                GetDocument().xlsPutStr(0, 1, "Right\nMax"); GetDocument().xlsPutStr(0, 1, "Right\nMin"); 
                GetDocument().xlsPutStr(0, 1, "Redist.\nCoef.\nLeft"); GetDocument().xlsPutStr(0, 1, "Redist.\nCoef.\nRight"); 

                GetDocument().xlsRow++; GetDocument().xlsCol = 0;
	            if (GetDocument().Unit=="US")
                {
                    GetDocument().xlsPutStr(0, 1, " "); GetDocument().xlsPutStr(0, 1, "k-ft"); GetDocument().xlsPutStr(0, 1, "k-ft"); GetDocument().xlsPutStr(0, 1, "k-ft");
                    GetDocument().xlsPutStr(0, 1, "k-ft"); GetDocument().xlsPutStr(0, 1, "k-ft"); GetDocument().xlsPutStr(0, 1, "k-ft"); GetDocument().xlsPutStr(0, 1, " "); GetDocument().xlsPutStr(0, 1, " ");
                }
                else  if (GetDocument().Unit=="SI")
                {
                    GetDocument().xlsPutStr(0, 1, " "); GetDocument().xlsPutStr(0, 1, "kN-m"); GetDocument().xlsPutStr(0, 1, "kN-m"); GetDocument().xlsPutStr(0, 1, "kN-m");
                    GetDocument().xlsPutStr(0, 1, "kN-m"); GetDocument().xlsPutStr(0, 1, "kN-m"); GetDocument().xlsPutStr(0, 1, "kN-m"); GetDocument().xlsPutStr(0, 1, " "); GetDocument().xlsPutStr(0, 1, " ");
                }
                else
                {
                    GetDocument().xlsPutStr(0, 1, " "); GetDocument().xlsPutStr(0, 1, "T-m"); GetDocument().xlsPutStr(0, 1, "T-m"); GetDocument().xlsPutStr(0, 1, "T-m");
                    GetDocument().xlsPutStr(0, 1, "T-m"); GetDocument().xlsPutStr(0, 1, "T-m"); GetDocument().xlsPutStr(0, 1, "T-m"); GetDocument().xlsPutStr(0, 1, " "); GetDocument().xlsPutStr(0, 1, " ");
                }
            }

	        // Each row must split into at least nine tokens; the first seven match the
	        // unredistributed table and the last two are the left and right coefficients.
	        foreach(string line in DataLines)
	        {
		        words = line.Split(sep, System.StringSplitOptions.RemoveEmptyEntries);
                GetDocument().myWriter.WriteLine(words[0].Trim()    + " " +
                                     words[1].Trim().Replace(" ", "^") + " " +
                                     words[2].Trim().Replace(" ", "^") + " " +
                                     words[3].Trim().Replace(" ", "^") + " " +
                                     words[4].Trim().Replace(" ", "^") + " " +
                                     words[5].Trim().Replace(" ", "^") + " " +
                                     words[6].Trim().Replace(" ", "^") + " " +
                                     words[7].Trim().Replace(" ", "^") + " " +
                                     words[8].Trim().Replace(" ", "^"));
                // Each row starts a new sheet row at column 0 with all nine tokens.
                if (GetDocument().xlsBook != null)
                    {
                        GetDocument().xlsRow++; GetDocument().xlsCol = 0;
                        for (int i = 0; i <= 8; i++)
                            GetDocument().xlsPutStr(0, 1, words[i]);
                    }
            }
            GetDocument().myWriter.WriteLine("~END_DATA_TAB");
        }
   }
}
