/*
 * Turns the wbal.dat results file into report section 22, a table of post-tensioning balanced
 * loads. ProcessBlock runs in one of two modes, chosen by the shared document's PrintStatus.
 * Without printing, it only sets Sec_22 when the file exists. With printing, it writes the section
 * only if Sec_22 was set. The printing path writes the heading, adds a workbook sheet when a
 * workbook is open, gets the block rows from ReadBlockData and passes them to WriteBlock, which
 * writes a ~DATA_TAB table and copies each row to the sheet.
 */
using System.Collections.Generic;
using System.IO;
using libxl;

namespace ReportGenerator
{
    class BlockDetailedBalancedLoading
    {
        /// <summary>
        /// The shared report document: section flags, units, font, writer and the workbook cursor
        /// all live on it and are changed here.
        /// </summary>
        public CDoc					myDoc;

        /// <summary>
        /// Reopened by every ReadBlockData call and closed before that call returns.
        /// </summary>
        StreamReader				myReader   = null;

        /// <summary>
        /// Rows of the current block, replaced by the ReadBlockData result in ProcessBlock.
        /// </summary>
        List<string>				DataLines = new List<string>();
        /// <summary>
        /// Scratch text lines for WriteTextBlock; WriteBlock clears the list before adding its
        /// message.
        /// </summary>
        List<string>				TextLines = new List<string>();
       
        /// <summary>
        /// One parsed row. W, F, M, A and B hold the strings for the table columns of the same
        /// letters (a and b in lower case), and " " means the load type has no such value.
        /// </summary>
        private struct LoadingInfo
        {
            public string			Span;
            public string			Type;
            public string			W;
            public string			A;
            public string			B;
            public string			F;
            public string			M;
        }

        public	BlockDetailedBalancedLoading(	CDoc     doc)
        {
            myDoc = doc;
        }

        private CDoc GetDocument()
        {
            return myDoc;
        }

        public void ProcessBlock()
        {
            // The data file sits in the folder named by the first argument; with no file there,
            // the section is neither flagged nor printed.
            string FileName = GetDocument().ArgumentList[0].Trim() + "\\wbal.dat";
            if (!File.Exists(FileName))
                return;

            // Non-printing pass: record that section 22 has data so that a later printing pass
            // includes it.
            if (!GetDocument().PrintStatus)
                GetDocument().Sec_22 = true;

            if (GetDocument().PrintStatus)
            {
                // The printing pass leaves the section out when no earlier pass set Sec_22.
                if (!GetDocument().Sec_22)
                    return;

                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 10, 1, 0, 1, 0);
                GeneralDataBlock.WriteBlankLine(1);

                // format output text
                TextLines.Add("22 - POST-TENSIONING BALANCED LOADING");
                GeneralDataBlock.WriteTextBlock(TextLines);

                // With a workbook open, the section gets its own sheet, named after the section
                // number, and the title goes in first.
                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsSheet = GetDocument().xlsBook.addSheet("(22)");
                    GetDocument().xlsRow = 1; GetDocument().xlsCol = 1;
                    GetDocument().xlsAlignH = AlignH.ALIGNH_LEFT;
                    GetDocument().xlsPutStr(0, 0, "22 - POST-TENSIONING BALANCED LOADING");
                }

                // Collects the rows under the first line containing "SPAN", drops one line after
                // it and stops at a line starting with "--". An empty result prints nothing beyond
                // the heading.
                DataLines = ReadBlockData("SPAN", 1, "--", FileName);
                if (DataLines != null)
                {
                    if (DataLines.Count > 0) 
                    {
                        if (GetDocument().PrintStatus)
                            WriteBlock(DataLines);
                    }
                }
            }
        }

        /// <summary>
        /// Finds the first line containing name in upper case; the line itself is compared
        /// unchanged, so the match is case-sensitive. It collects every later non-blank line until
        /// one starting with "NOTE", drops the first nCommentLines and cuts the list at the first
        /// line starting with EndOfBlockString. Example with "SPAN", 1 and "--": ["units", "1 A 1
        /// 2.5", "-- total"] becomes ["1 A 1 2.5", "-- total"] and then ["1 A 1 2.5"]. It returns
        /// null only for a missing file and an empty list when nothing matches.
        /// </summary>
        public List<string> ReadBlockData(string name,
						                  int    nCommentLines,
						                  string EndOfBlockString,
						                  string FileName)
        {
            List<string> listString = new List<string>();

            string     sLine = "";
            bool       blockDetected = false;
            
            if (!File.Exists(FileName))
                 return null;

            myReader = new StreamReader(FileName);

            while (!myReader.EndOfStream)
            {
                sLine = myReader.ReadLine();
                if (sLine.Trim() == "")
                    continue;

 		        // A "NOTE" line ends the block only after the header is found; before that, it
 		        // falls through to the header test.
 		        if (sLine.Trim().StartsWith("NOTE"))
                    if (blockDetected)
				        break;

                // The header line itself is not kept; after detection, every line is kept,
                // including later ones that contain name.
                if (sLine.Contains(name.ToUpper()) && !blockDetected)
				        blockDetected = true;
                else if (blockDetected)
				        listString.Add(sLine);
	        }			
            myReader.Close();

	        if (listString.Count >= nCommentLines)
		        listString.RemoveRange(0, nCommentLines);

            string    cline="";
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

        public void WriteBlock(List<string>  DataLines )
        {
            string[] words;
            LoadingInfo loadInfo = new LoadingInfo();
            string[] sep = { " " };

	        // An empty list gives a one-line message in place of the table and leaves the workbook
	        // untouched.
	        if (DataLines.Count==0)
            {
                GeneralDataBlock.WriteBlankLine(1);
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
                TextLines.Clear();
                TextLines.Add("There is no post-tensioning balanced loading for this model.");
                GeneralDataBlock.WriteTextBlock(TextLines);
                return;
            }

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
            GeneralDataBlock.WriteBlankLine(1);
            // Table preamble for the writer: a blank line, "000", the column count 7, seven column
            // widths, the captions and then the unit row. Cells are space-separated tokens, so "^"
            // marks an empty cell.
            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            GetDocument().myWriter.WriteLine("7");
            GetDocument().myWriter.WriteLine("7 7 10 10 10 10 10");
	        GetDocument().myWriter.WriteLine("Span Type W F M a b");
                // "US" and "SI" have their own unit labels; any other unit value falls back to the
                // T-based labels.
                if (GetDocument().Unit=="US")
                    GetDocument().myWriter.WriteLine("^ ^ k/ft k k-ft ft ft");
                else if (GetDocument().Unit=="SI")
                    GetDocument().myWriter.WriteLine("^ ^ kN/m kN kN-m m m");
                else
                    GetDocument().myWriter.WriteLine("^ ^ T/m T T-m m m");

            if (GetDocument().xlsBook != null)
            {
                // Leaves a gap below the title, then writes a caption row and a unit row, each
                // from column 0, in the same seven-column order as the text table.
                GetDocument().xlsRow += 2;
                GetDocument().xlsAlignH = AlignH.ALIGNH_CENTER;
                GetDocument().xlsRow++; GetDocument().xlsCol = 0;
                GetDocument().xlsPutStr(0, 1, "Span"); GetDocument().xlsPutStr(0, 1, "Type"); GetDocument().xlsPutStr(0, 1, "W");
                GetDocument().xlsPutStr(0, 1, "F"); GetDocument().xlsPutStr(0, 1, "M"); GetDocument().xlsPutStr(0, 1, "a");
                GetDocument().xlsPutStr(0, 1, "b");

                GetDocument().xlsRow++; GetDocument().xlsCol = 0;
                if (GetDocument().Unit == "US")
                {
                    GetDocument().xlsPutStr(0, 1, " "); GetDocument().xlsPutStr(0, 1, " "); GetDocument().xlsPutStr(0, 1, "k/ft"); GetDocument().xlsPutStr(0, 1, "k");
                    GetDocument().xlsPutStr(0, 1, "k-ft"); GetDocument().xlsPutStr(0, 1, "ft"); GetDocument().xlsPutStr(0, 1, "ft");
                }
                else if (GetDocument().Unit == "SI")
                {
                    GetDocument().xlsPutStr(0, 1, " "); GetDocument().xlsPutStr(0, 1, " "); GetDocument().xlsPutStr(0, 1, "kN/m"); GetDocument().xlsPutStr(0, 1, "kN");
                    GetDocument().xlsPutStr(0, 1, "kN-m"); GetDocument().xlsPutStr(0, 1, "m"); GetDocument().xlsPutStr(0, 1, "m");
                }
                else
                {
                    GetDocument().xlsPutStr(0, 1, " "); GetDocument().xlsPutStr(0, 1, " "); GetDocument().xlsPutStr(0, 1, "T/m"); GetDocument().xlsPutStr(0, 1, "T");
                    GetDocument().xlsPutStr(0, 1, "T-m"); GetDocument().xlsPutStr(0, 1, "m"); GetDocument().xlsPutStr(0, 1, "m");
                }
            }

            loadInfo = new LoadingInfo();

	        foreach(string line in DataLines)
	        {
		        // Resets the value fields on every row so that a type lacking a value prints
		        // blank, not the previous row's value; Span and Type are overwritten each time.
		        loadInfo.W  = " "; loadInfo.A  = " ";
		        loadInfo.B  = " "; loadInfo.F  = " ";
		        loadInfo.M  = " ";

		        // Splits on runs of spaces. A row with exactly one token produces no output at
		        // all. Token 0 is the span, token 1 is not used, token 2 is the load type, and
		        // later tokens depend on the type.
		        words = line.Split(sep, System.StringSplitOptions.RemoveEmptyEntries);
		        if (words.GetLength(0)!=1)
		        {
			        loadInfo.Span = words[0].Trim();
			        loadInfo.Type = words[2].Trim();
			        // The type decides which tokens fill which columns: 1 gives W; 2 gives F and
			        // a; 3 gives W, a and b; 4 gives M and a; any other type leaves all five
			        // blank. Example: "2 L 3 1.50 4.00 8.00" gives Span 2, Type 3, W 1.50, a 4.00
			        // and b 8.00, and prints "2 3 1.50 ^ ^ 4.00 8.00".
			        if (loadInfo.Type == "1")
				        loadInfo.W = words[3].Trim();
			        else	if (loadInfo.Type == "2")
			        {
				        loadInfo.F = words[3].Trim();
				        loadInfo.A = words[4].Trim();
			        }
			        else	if (loadInfo.Type == "3")
			        {
				        loadInfo.W = words[3].Trim();
				        loadInfo.A = words[4].Trim();
				        loadInfo.B = words[5].Trim();
			        }
			        else	if (loadInfo.Type == "4")
			        {
				        loadInfo.M = words[3].Trim();
				        loadInfo.A = words[4].Trim();
			        }

                    // Spaces become "^" so each field stays a single token; the " " placeholders
                    // print as "^".
                    GetDocument().myWriter.WriteLine(   loadInfo.Span.Replace(" ", "^") + " " +
                                         loadInfo.Type.Replace(" ", "^") + " " +
                                         loadInfo.W.Replace(" ", "^")    + " " +
                                         loadInfo.F.Replace(" ", "^")    + " " +
                                         loadInfo.M.Replace(" ", "^")    + " " +
                                         loadInfo.A.Replace(" ", "^")    + " " +
                                         loadInfo.B.Replace(" ", "^"));
                    // The sheet row takes the same seven values in the same order, starting again
                    // from column 0 on a new row.
                    if (GetDocument().xlsBook != null)
                    {
                        GetDocument().xlsRow++; GetDocument().xlsCol = 0;
                        GetDocument().xlsPutStr(0, 1, loadInfo.Span); GetDocument().xlsPutStr(0, 1, loadInfo.Type); GetDocument().xlsPutStr(0, 1, loadInfo.W);
                        GetDocument().xlsPutStr(0, 1, loadInfo.F); GetDocument().xlsPutStr(0, 1, loadInfo.M); GetDocument().xlsPutStr(0, 1, loadInfo.A);
                        GetDocument().xlsPutStr(0, 1, loadInfo.B);
                    }
                }
	        }
            // Closes the table even when every row produced no output.
            GetDocument().myWriter.WriteLine("~END_DATA_TAB");
        }
    }
}
