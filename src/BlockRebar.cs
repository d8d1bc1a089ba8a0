/*
 * Turns the mild-steel rebar sections of a slab result run into report tables, plus matching
 * worksheet cells when a workbook is open, and also sums a rebar quantity from the provided-bar
 * listing. ProcessBlock picks the required file (crebar1) and the provided file (rebarlen), each
 * with an _rds suffix for redistributed results. It pulls each numbered section out with
 * ReadBlockData and hands the rows to WriteBlock91, WriteBlock92, WriteBlock93 or
 * WriteBlock93Concise. All shared state lives in the parent CDoc: its Sec_ flags, writer, unit
 * string, font and Excel cursor. Within this class the Sec_ flags are set only when PrintStatus is
 * false and gate output only when it is true, so a pass without printing must leave them set
 * before a printing pass shows anything. Result files label sections 11.x or 12.x, while the
 * report numbers them 10.x or 11.x.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace ReportGenerator
{
    /// <summary>
    /// One instance covers one block variant: the redistributed flag chooses both the input file
    /// names and the section prefixes, while the required and provided flags choose which halves
    /// ProcessBlock emits; the flags are independent, so both halves can run in a single call.
    /// </summary>
    class BlockRebar
    {
        /// <summary>
        /// The main class for rebar for one square slab-supported system (one-way or two-way)
        /// </summary>
        #region Class members
        public CDoc myDoc;
        /// <summary>
        /// Selects the _rds result files, file section prefix 12 instead of 11, report numbering 11
        /// instead of 10, and the Sec_11 flag family instead of Sec_10.
        /// </summary>
        public bool myRedistributed;
        /// <summary>
        /// When true, ProcessBlock reads crebar1.dat or crebar1_rds.dat and emits report
        /// subsections x.1.1 to x.1.3.
        /// </summary>
        public bool myRequired;
        /// <summary>
        /// When true, ProcessBlock reads rebarlen.dat or rebarlen_rds.dat and emits report
        /// subsections x.2.1 to x.2.6; ProcessBlockQuantities does not look at this flag and reads
        /// that file whenever it exists.
        /// </summary>
        public bool myProvided;

        /// <summary>
        /// Replaced by a new reader on each ReadBlockData call and closed before that call returns
        /// normally; it keeps no position between sections, so every section lookup rescans the
        /// file from its start.
        /// </summary>
        StreamReader myReader;
        /// <summary>
        /// TopSteel, BotSteel and ProvidedSteel are overwritten by each ReadBlockData result inside
        /// ProcessBlock, so they carry nothing from one section to the next.
        /// </summary>
        List<string> TopSteel = new List<string>();
           List<string> BotSteel = new List<string>();
           List<string> ProvidedSteel = new List<string>();
        /// <summary>
        /// Shared scratch buffer for heading text: each writer clears it, adds the heading and
        /// passes it to WriteTextBlock, and the Excel code then reads TextLines[0], so the heading
        /// must be added before any such read.
        /// </summary>
        List<string> TextLines = new List<string>();
        #endregion Class members

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="doc">
        /// The parent CDoc class for this block
        /// </param>
        /// <param name="redistributed">
        /// Redistributed or not
        /// </param>
        /// <param name="required">
        /// The require block status
        /// </param>
        /// <param name="provided">
        /// The provided block status
        /// </param>
        public BlockRebar(CDoc doc, bool redistributed, bool required, bool provided)
        {
            // Class members
            myDoc = doc;
            myRedistributed = redistributed;
            myRequired = required;
            myProvided = provided;
        }
        #endregion //Constructor

        #region Methods
        /// <summary>
        /// Return the parent document
        /// </summary>
        CDoc GetDocument() { return myDoc; }

        /// <summary>
        /// Return True if this is a redistributed block
        /// </summary>
        bool IsRedistributed() { return myRedistributed; }

        /// <summary>
        /// Return True if this is a required rebar block
        /// </summary>
        bool PrintRequired() { return myRequired; }

        /// <summary>
        /// Return True if this is a provided rebar block
        /// </summary>
        bool PrintProvided() { return myProvided; }

        /// <summary>
        /// Write the required and provided steel read from the result files
        /// to the report
        /// </summary>
        /// <param name="concise">
        /// Boolean variable indicates whether to print max or the whole report.
        /// False indicates printing everything.
        /// True indicates printing max only
        /// </param>
        public void ProcessBlock(bool concise)
        {
            // Result files sit in the directory named by the first program argument, trimmed and
            // given a trailing backslash, so an argument of results gives paths such as
            // results\crebar1.dat.
            string ResultDir = GetDocument().ArgumentList[0].Trim() + "\\";
            
            // Write block title
            if (GetDocument().PrintStatus)
            {
                // In the printing pass a font style block goes out before anything else for this
                // block, even if the Sec_ check below then returns early.
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 10, 1, 0, 1, 0);
                GeneralDataBlock.WriteBlankLine(1);
            }

            // FileName, BlockNumber and Block11Number are filled by the branches below; mySection
            // is rebuilt before every ReadBlockData call.
            string FileName = "";
            string BlockNumber = "", Block11Number = "";
            string mySection = "";

            // Test whether redistributed block, whether the converted blocks
            // have 1 or 2 blocks of subsections like 21.1, and 21.2
            if (!IsRedistributed()) // Redistributed not rd = no redistrubtion
                       {
                // Two numbering schemes run side by side: Block11Number is the header prefix
                // inside the result file and BlockNumber is the number printed in the report, so
                // file section 11.4.1 is printed as report section 10.2.1 when results are not
                // redistributed.
                Block11Number = "11";
                BlockNumber = "10";
            }
            else
                       {

                // Redistributed results use file prefix 12 and report number 11, so file section
                // 12.2.1 is printed under heading 11.1.2.
                Block11Number = "12";
                BlockNumber = "11";
            }

            // Write block number
            if (GetDocument().PrintStatus)
                       {
                // Unredistributed Reinforcing Steel Summary
                if (!IsRedistributed())
                           {
                    // In the printing pass a block whose Sec_10 flag was never set is skipped
                    // completely, both its required and provided halves, before the block heading
                    // is written.
                    if (!GetDocument().Sec_10) return;
                    TextLines.Clear();
                    if (!concise)
                               {
                        // The unredistributed heading is written only in full mode, while the
                        // redistributed heading below is written in concise mode too; in concise
                        // mode TextLines stays empty here, which is why the Excel step further
                        // down also requires !concise before reading TextLines[0].
                        TextLines.Add(BlockNumber + " - MILD STEEL - NO REDISTRIBUTION");
                        GeneralDataBlock.WriteTextBlock(TextLines);

                        // Blank line
                        GeneralDataBlock.WriteBlankLine(1);
                    }
                           }
                else
                           {
                    // Redistributed Reinforcing Steel Summary
                    if (!GetDocument().Sec_11) 
                        return;
                    TextLines.Clear();
                    // Written whenever Sec_11 is set, whether or not concise.
                    TextLines.Add(BlockNumber + " - MILD STEEL - REDISTRIBUTED");
                    GeneralDataBlock.WriteTextBlock(TextLines);

                    // Blank line
                    GeneralDataBlock.WriteBlankLine(1);
                }

                // Write to Excel worksheet
                #region Write to Excel worksheet
                if (GetDocument().xlsBook != null && !concise)
                           {
                    // Each block gets its own worksheet named after the report number, such as
                    // (10) or (11), in full mode only; the Excel cursor is reset to row 1, column
                    // 1 here, and every later writer advances xlsRow from this point.
                    GetDocument().xlsSheet = GetDocument().xlsBook.addSheet("(" + BlockNumber + ")");
                    GetDocument().xlsRow = 1;
                    GetDocument().xlsCol = 1;
                    GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
                    GetDocument().xlsPutStr(0, 0, TextLines[0]);
                }
                #endregion //Write to Excel worksheet
            }

            // Print required block
            if (PrintRequired())
                       {
                // File name
                if (!IsRedistributed())
                           {
                    // Required rebar comes from crebar1.dat, or crebar1_rds.dat for redistributed
                    // results; if the file is absent the whole required half is skipped without
                    // any message.
                    FileName = ResultDir + "crebar1.dat";
                }
                else
                           {
                    FileName = ResultDir + "crebar1_rds.dat";
                }

                if (File.Exists(FileName))
                           {
                    // Set block printing flag
                    if (!IsRedistributed())
                               {
                        // In the discovery pass, finding the file is enough to mark both the block
                        // and its required subsection, even if every section later turns out
                        // empty; the Sec_ flags are only ever set to true in this class, never
                        // cleared.
                        if (!GetDocument().PrintStatus)
                                   {
                            GetDocument().Sec_10 = true;
                            GetDocument().Sec_10_1 = true;
                        }
                    }
                    else
                               {
                        if (!GetDocument().PrintStatus)
                                   {
                            GetDocument().Sec_11 = true;
                            GetDocument().Sec_11_1 = true;
                        }
                    }

                    // Write block number
                    if (GetDocument().PrintStatus)
                               {
                        // Unredistributed Reinforcing Steel Summary
                        if ((!IsRedistributed()) && GetDocument().Sec_10_1 ||
                            IsRedistributed() && GetDocument().Sec_11_1)
                                   {
                            // In concise mode the x.1 heading, its font switch and blank lines are
                            // left out, though the column and middle strip tables below still
                            // print.
                            if (!concise)
                                       {
                                // Write test font size
                                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);

                                // Blank line
                                GeneralDataBlock.WriteBlankLine(1);

                                TextLines.Clear();
                                TextLines.Add(BlockNumber + ".1 Required Rebar");
                                GeneralDataBlock.WriteTextBlock(TextLines);

                                // Blank line
                                GeneralDataBlock.WriteBlankLine(1);

                                // Write to Excel worksheet
                                #region Write to Excel worksheet
                                if (GetDocument().xlsBook != null)
                                           {
                                    // Moves the Excel cursor two rows down before the subsection
                                    // heading; WriteBlock91 adds further rows for its own heading,
                                    // column header and data, so these increments set the vertical
                                    // layout of the sheet.
                                    GetDocument().xlsRow = GetDocument().xlsRow + 2;
                                    GetDocument().xlsCol = 1;
                                    GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
                                    GetDocument().xlsPutStr(1, 0, TextLines[0]);
                                }
                                #endregion //Write to Excel worksheet
                            }
                        }
                    }   // Write block number


                    // Required steel in strip systems
                    mySection = Block11Number + ".1.1 -";
                    // Required sections have four non-blank lines after the section header that
                    // ReadBlockData strips; a section whose first remaining row starts with No
                    // rebar comes back empty and prints nothing.
                    TopSteel = ReadBlockData(mySection, 4, "No rebar",FileName);

                    mySection = Block11Number + ".1.2 -";
                    BotSteel = ReadBlockData(mySection, 4, "No rebar", FileName);

                    // The total strip table needs at least one top or bottom row and is skipped
                    // entirely in concise mode, so a concise discovery pass never sets its
                    // Sec_x_1_1 flag either.
                    if (TopSteel != null && BotSteel != null &&
                        (TopSteel.Count + BotSteel.Count > 0) && !concise)
                    {
                        // The title's leading digit is what WriteBlock91 uses to choose the flag,
                        // 1 meaning Sec_10_1_1 or Sec_11_1_1, and it also becomes the last part of
                        // the printed number, as in 10.1.1.
                        if (GetDocument().PrintStatus) WriteBlock91(TopSteel, BotSteel, "1 Total Strip Required Rebar");

                        if (!IsRedistributed())
                                   {
                            // Discovery pass only: records that this subsection has rows, so the
                            // later printing pass lets WriteBlock91 through.
                            if (!GetDocument().PrintStatus) GetDocument().Sec_10_1_1 = true;
                        }
                        else
                                   {
                            if (!GetDocument().PrintStatus) GetDocument().Sec_11_1_1 = true;
                        }
                    }   // Required steel in strip systems

                    // Required steel in column strips - negative and positive moment
                    mySection = Block11Number + ".2.1 -";
                    // Column strip sections x.2.1 and x.2.2 are read and printed in both full and
                    // concise modes, unlike the total strip pair above.
                    TopSteel = ReadBlockData(mySection, 4, "No rebar", FileName);

                    mySection = Block11Number + ".2.2 -";
                    BotSteel = ReadBlockData(mySection, 4, "No rebar", FileName);

                    if (TopSteel != null && BotSteel != null &&
                        TopSteel.Count + BotSteel.Count > 0) {
                        if (GetDocument().PrintStatus) WriteBlock91(TopSteel, BotSteel, "2 Column Strip Required Rebar");

                        if (!IsRedistributed())
                                   {
                            if (!GetDocument().PrintStatus) GetDocument().Sec_10_1_2 = true;
                        }
                        else
                                   {
                            if (!GetDocument().PrintStatus) GetDocument().Sec_11_1_2 = true;
                        }
                    }   // Required steel in column strips


                    // Required steel in middle strips - negative and positive moment
                    mySection = Block11Number + ".3.1 -";
                    // The middle strip pair x.3.1 and x.3.2 becomes report subsection x.1.3
                    // through the title digit 3.
                    TopSteel = ReadBlockData(mySection, 4, "No rebar", FileName);

                    mySection = Block11Number + ".3.2 -";
                    BotSteel = ReadBlockData(mySection, 4, "No rebar", FileName);

                    if (TopSteel != null && BotSteel != null &&
                        TopSteel.Count + BotSteel.Count > 0)
                    {
                        if (GetDocument().PrintStatus) WriteBlock91(TopSteel, BotSteel, "3 Middle Strip Required Rebar");

                        if (!IsRedistributed())
                                   {
                            if (!GetDocument().PrintStatus) GetDocument().Sec_10_1_3 = true;
                        }
                        else
                                   {
                            if (!GetDocument().PrintStatus) GetDocument().Sec_11_1_3 = true;
                        }
                    }   // Required steel in middle strips

                }

            }  // Print required block

            // Print provided block
            if (PrintProvided())
                       {
                // File name
                if (!IsRedistributed())
                           {
                    // Provided rebar comes from rebarlen.dat or rebarlen_rds.dat;
                    // ProcessBlockQuantities reads the same file for its total.
                    FileName = ResultDir + "rebarlen.dat";
                }
                else
                           {
                    FileName = ResultDir + "rebarlen_rds.dat";
                }

                if (File.Exists(FileName))
                           {
                    // Set block printing flag
                    if (!IsRedistributed())
                               {
                        // As in the required half, finding the file marks the block and its
                        // provided subsection x.2 during the discovery pass.
                        if (!GetDocument().PrintStatus)
                                   {
                            GetDocument().Sec_10 = true;
                            GetDocument().Sec_10_2 = true;
                        }
                    }
                    else
                               {
                        if (!GetDocument().PrintStatus)
                                   {
                            GetDocument().Sec_11 = true;
                            GetDocument().Sec_11_2 = true;
                        }
                    }

                    // Write block number
                    if (GetDocument().PrintStatus)
                               {
                        // Unredistributed Reinforcing Steel Summary
                        if ( (!IsRedistributed() && GetDocument().Sec_10_2)  ||
                             ( IsRedistributed() && GetDocument().Sec_11_2) )
                                   {

                            // Write test font size
                            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);

                            // Blank line
                            GeneralDataBlock.WriteBlankLine(1);

                            TextLines.Clear();
                            // In concise mode the font switch and blank line above are still
                            // written, but the x.2 heading text and its Excel cell are not.
                            if (!concise)
                                       {
                                TextLines.Add(BlockNumber + ".2 Provided Rebar");
                                GeneralDataBlock.WriteTextBlock(TextLines);

                                // Blank line
                                GeneralDataBlock.WriteBlankLine(1);

                                // Write to Excel worksheet
                                #region Write to Excel worksheet
                                if (GetDocument().xlsBook != null)
                                           {
                                    GetDocument().xlsRow = GetDocument().xlsRow + 2;
                                    GetDocument().xlsCol = 1;
                                    GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
                                    GetDocument().xlsPutStr(1, 0, TextLines[0]);
                                }
                                #endregion //Write to Excel worksheet
                            }
                        }
                    }   // Write block number


                    // Provided steel in strip systems
                    mySection = Block11Number + ".4.1 -";
                    // Provided-bar listings have three leading lines to strip, one fewer than the
                    // required and disposition tables; ProcessBlockQuantities uses the same count
                    // for the same section, so the two must change together.
                    ProvidedSteel = ReadBlockData(mySection, 3, "No rebar", FileName);
                    if (ProvidedSteel != null && ProvidedSteel.Count > 0)
                    {
                        // Full mode prints the numbered title 10.2.1 or 11.2.1, gated inside
                        // WriteBlock92 by Sec_x_2_1.
                        if (GetDocument().PrintStatus  && (!concise) )
                                   {
                            WriteBlock92(ProvidedSteel, "1 Total Strip Provided Rebar", false); // No concise method
                        }
                        if (concise)
                                   {
                            // The leading space in this title keeps WriteBlock92's
                            // Title.StartsWith digit checks from matching, and concise mode there
                            // also skips all Excel output.
                            WriteBlock92(ProvidedSteel, " Total Strip Provided Rebar", concise);// Concise method
                        }
                        // This flag is set whether or not concise, unlike the required total strip
                        // flag above.
                        if (!IsRedistributed())
                                   {
                            if (!GetDocument().PrintStatus) GetDocument().Sec_10_2_1 = true;
                        }
                        else
                                   {
                            if (!GetDocument().PrintStatus) GetDocument().Sec_11_2_1 = true;
                        }
                    }   // Provided steel in strip systems


                    // Sections x.4.2 and x.4.3 hold the top and bottom disposition rows for the
                    // total strip, printed as report subsection x.2.2.
                    mySection = Block11Number + ".4.2 -";
                    TopSteel = ReadBlockData(mySection, 4, "No rebar", FileName);

                    mySection = Block11Number + ".4.3 -";
                    BotSteel = ReadBlockData(mySection, 4, "No rebar", FileName);

                    if (TopSteel != null && BotSteel != null &&
                        TopSteel.Count + BotSteel.Count > 0)
                    {
                        // WriteBlock93 and WriteBlock93Concise check only titles beginning 4, 5 or
                        // 6, so the Sec_x_2_2 test on the calls below is the only gate on this
                        // table in either mode.
                        if (GetDocument().PrintStatus) 
                        {
                            // Concise mode uses WriteBlock93Concise, which writes the same table
                            // body without the numbered heading.
                            if (concise)
                            {
                                // Both branches test the x.2.2 flag of the block type being
                                // processed.
                                if (IsRedistributed() ? GetDocument().Sec_11_2_2 : GetDocument().Sec_10_2_2) WriteBlock93Concise(TopSteel, BotSteel, "2 Total Strip Steel Disposition");
                            }
                            else
                            {
                                if (IsRedistributed() ? GetDocument().Sec_11_2_2 : GetDocument().Sec_10_2_2) WriteBlock93(TopSteel, BotSteel, "2 Total Strip Steel Disposition");
                            }
                        }

                        // Discovery pass sets the flag that the conditions above read in the
                        // printing pass.
                        if (!IsRedistributed())
                                   {
                            if (!GetDocument().PrintStatus) GetDocument().Sec_10_2_2 = true;
                        }
                        else
                                   {
                            if (!GetDocument().PrintStatus) GetDocument().Sec_11_2_2 = true;
                        }

                    }   // Provided steel in strip systems


                    // Provided steel in column strips - Positive moments
                    mySection = Block11Number + ".5.1 -";
                    // Section x.5.1 lists provided column strip bars in the eight-column
                    // WriteBlock92 layout; title digit 3 ties it to Sec_x_2_3.
                    ProvidedSteel = ReadBlockData(mySection, 3, "No rebar", FileName);
                    if (ProvidedSteel != null && ProvidedSteel.Count > 0)
                    {
                        // Printed in full and concise modes alike, always with the numbered title.
                        if (GetDocument().PrintStatus) WriteBlock92(ProvidedSteel, "3 Column Strip Provided Rebar", false);

                        if (!IsRedistributed())
                                   {
                            if (!GetDocument().PrintStatus) GetDocument().Sec_10_2_3 = true;
                        }
                        else
                                   {
                            if (!GetDocument().PrintStatus) GetDocument().Sec_11_2_3 = true;
                        }
                    }   // Provided steel in column strips - Positive moments

                    // Provided steel in column strips - negative and positive moment
                    mySection = Block11Number + ".5.2 -";
                    // The column strip disposition pair x.5.2 and x.5.3 becomes report subsection
                    // x.2.4, gated inside WriteBlock93 by Sec_x_2_4.
                    TopSteel = ReadBlockData(mySection, 4, "No rebar", FileName);

                    mySection = Block11Number + ".5.3 -";
                    BotSteel = ReadBlockData(mySection, 4, "No rebar", FileName);

                    if (TopSteel != null && BotSteel != null &&
                        TopSteel.Count + BotSteel.Count > 0)
                    {
                        // Unlike the total strip disposition, this one and the middle strip
                        // disposition always use the full WriteBlock93, with its numbered heading
                        // and Excel heading, even in concise mode.
                        if (GetDocument().PrintStatus) WriteBlock93(TopSteel, BotSteel, "4 Column Strip Steel Disposition");

                        if (!IsRedistributed())
                                   {
                            if (!GetDocument().PrintStatus) GetDocument().Sec_10_2_4 = true;
                        }
                        else
                                   {
                            if (!GetDocument().PrintStatus) GetDocument().Sec_11_2_4 = true;
                        }

                    }   // Provided steel in column strips - Negative and positive moments


                    // Provided steel in middle strips - positive moment
                    mySection = Block11Number + ".6.1 -";
                    // Middle strip provided bars become report subsection x.2.5, gated inside
                    // WriteBlock92 by Sec_x_2_5.
                    ProvidedSteel = ReadBlockData(mySection, 3, "No rebar", FileName);
                    if (ProvidedSteel != null && ProvidedSteel.Count > 0)
                    {
                        if (GetDocument().PrintStatus) WriteBlock92(ProvidedSteel, "5 Middle Strip Provided Rebar", false);

                        if (!IsRedistributed())
                                   {
                            if (!GetDocument().PrintStatus) GetDocument().Sec_10_2_5 = true;
                        }
                        else
                                   {
                            if (!GetDocument().PrintStatus) GetDocument().Sec_11_2_5 = true;
                        }
                    }   // Provided steel in middle strips - positive moment

                    // Provided steel in middle strips - Negative and Positive moment
                    mySection = Block11Number + ".6.2 -";
                    // The middle strip disposition pair x.6.2 and x.6.3 becomes report subsection
                    // x.2.6, gated inside WriteBlock93 by Sec_x_2_6.
                    TopSteel = ReadBlockData(mySection, 4, "No rebar", FileName);

                    mySection = Block11Number + ".6.3 -";
                    BotSteel = ReadBlockData(mySection, 4, "No rebar", FileName);

                    if (TopSteel != null && BotSteel != null &&
                        TopSteel.Count + BotSteel.Count > 0)
                    {
                        if (GetDocument().PrintStatus) WriteBlock93(TopSteel, BotSteel, "6 Middle Strip Steel Disposition");

                        if (!IsRedistributed())
                                   {
                            if (!GetDocument().PrintStatus) GetDocument().Sec_10_2_6 = true;
                        }
                        else
                                   {
                            if (!GetDocument().PrintStatus) GetDocument().Sec_11_2_6 = true;
                        }
                    }   // Provided steel in middle strips - Negative and positive moments

                }

            }  // Print provided block
        }   // public void ProcessBlock(bool concise)

        /// <summary>
        /// Compute rebar total quantities
        /// </summary>
        /// <returns>
        /// Rebar quantity
        /// </returns>
        public double ProcessBlockQuantities()
        {
            // Accumulates length times bar area over every row of the total strip provided
            // listing, with the area scaled to square metres (SI, MKS) or square feet (US); stays
            // 0 when the file or section is missing.
            double Total = 0;

            string BlockNumber = "", Block11Number = "";
            string FileName = "";

            // Uses the same result directory as ProcessBlock: the first argument, trimmed, with a
            // backslash appended.
            string WorkDir = GetDocument().ArgumentList[0].Trim() + "\\";

            // Test whether redistributed block, whether the converted blocks
            // have 1 or 2 blocks of subsections like 21.1, and 21.2
            if (!IsRedistributed()) // Redistributed not rd = no redistrubtion
                       {
                Block11Number = "11";
                // Only the provided listing feeds the total; the required file is not read, and
                // PrintStatus, the Sec_ flags and the provided flag play no part here.
                FileName = WorkDir + "rebarlen.dat";
            }
            else
                       {

                Block11Number = "12";
                FileName = WorkDir + "rebarlen_rds.dat";
            }

            #region Collect data from block 11/12.4.1
            // A missing file leaves Total at 0.
            if (File.Exists(FileName))
            {
                // Same section and the same three stripped lines as the x.2.1 table in
                // ProcessBlock, so the sum covers exactly the rows that table prints.
                List<string> QuantitySteel = ReadBlockData(Block11Number + ".4.1 -", 3, "No rebar", FileName);

                if (QuantitySteel != null && QuantitySteel.Count > 0)
                {
                    string[] delimiter = { " " }, items;
                    if (QuantitySteel.Count == 0)
                        return 0;

                    // A font style block and an empty text block go to the report before summing,
                    // even though the method's result is only the returned number.
                    GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);

                    TextLines.Clear();
                    GeneralDataBlock.WriteTextBlock(TextLines);
                    GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);

                    foreach (string B in QuantitySteel)
                    {
                        items = B.Split(delimiter, StringSplitOptions.RemoveEmptyEntries);
                        // SI areas are in mm2, so dividing by 1000000 gives m2: a row with length
                        // 12 and area 200 adds 12 × 200 / 1000000 = 0.0024.
                        if (GetDocument().Unit == "SI")
                        {
                            // Add total rebar length multiplied by area of one bar in mm2/1000000
                            Total   += Convert.ToDouble(items[6]) * (Convert.ToDouble(items[7]) / 1000000);
                        }
                        // MKS areas are in cm2, so dividing by 10000 gives m2: length 12 and area
                        // 2 adds 12 × 2 / 10000 = 0.0024.
                        if (GetDocument().Unit == "MKS")
                        {
                            Total   += Convert.ToDouble(items[6]) * (Convert.ToDouble(items[7]) / 10000);
                        }
                        // US areas are in in2 and lengths in ft, so dividing by 144 gives ft2:
                        // length 20 and area 0.31 adds 20 × 0.31 / 144 ≈ 0.0431. A Unit value
                        // matching none of the three strings adds nothing.
                        if (GetDocument().Unit == "US")
                        {
                            Total   += Convert.ToDouble(items[6]) * (Convert.ToDouble(items[7]) / 144);
                        }
                    }
                }
            }
            #endregion     // Collect data from block 11/12.4.1

            return Total;
        }   // public double ProcessBlockQuantities()

        /// <summary>
        /// Read one block of text from the result files
        /// </summary>
        /// <param name="name">
        /// Name of the section to be read
        /// </param>
        /// <param name="nCommentLines">
        /// # of comment lines to be removed
        /// </param>
        /// <param name="EndOfBlockString">
        /// End of block token
        /// </param>
        /// <param name="FileName"></param>
        /// <returns>
        /// Section data
        /// </returns>
        public List<string> ReadBlockData(string name, int nCommentLines, string EndOfBlockString, string FileName)
        {
            // Local variables
            List<string> SectionData = new List<string>();
            string myline = "";
            bool BeginInput = false;
            // Opens the file fresh for every section, so ProcessBlock scans the provided file up
            // to nine times and the required file six times per block.
            myReader = new StreamReader(FileName);

            // Read the file up to the specified place
            while (!myReader.EndOfStream)
                       {
                myline = myReader.ReadLine();
                // Blank and whitespace-only lines are dropped before any test, so they neither
                // start nor end a section and never count toward nCommentLines.
                if (myline.Trim() != "")
                           {
                    // Any recognised section header under 11 or 12, at any depth, ends a section
                    // already being collected; the wanted header also matches this list but passes
                    // through because BeginInput is still false when it is met.
                    if (myline.Trim().StartsWith("11.1 -" ) ||
                    myline.Trim().StartsWith("11.1.1 -") || myline.Trim().StartsWith("11.1.2 -") ||
                    myline.Trim().StartsWith("11.2 -") || myline.Trim().StartsWith("11.2.1 -") || myline.Trim().StartsWith("11.2.2 -") ||
                    myline.Trim().StartsWith("11.3 -") || myline.Trim().StartsWith("11.3.1 -") || myline.Trim().StartsWith("11.3.2 -") ||
                    myline.Trim().StartsWith("11.4 -") || myline.Trim().StartsWith("11.4.1 -") || myline.Trim().StartsWith("11.4.2 -") || myline.Trim().StartsWith("11.4.3 -") ||
                    myline.Trim().StartsWith("11.5 -") || myline.Trim().StartsWith("11.5.1 -") || myline.Trim().StartsWith("11.5.2 -") || myline.Trim().StartsWith("11.5.3 -") ||
                    myline.Trim().StartsWith("11.6 -") || myline.Trim().StartsWith("11.6.1 -") || myline.Trim().StartsWith("11.6.2 -") || myline.Trim().StartsWith("11.6.3 -") ||
                    myline.Trim().StartsWith("12.1 -")|| myline.Trim().StartsWith("12.1.1 -")|| myline.Trim().StartsWith("12.1.2 -")||
                    myline.Trim().StartsWith("12.2 -")|| myline.Trim().StartsWith("12.2.1 -")|| myline.Trim().StartsWith("12.2.2 -")||
                    myline.Trim().StartsWith("12.3 -")|| myline.Trim().StartsWith("12.3.1 -")|| myline.Trim().StartsWith("12.3.2 -")||
                    myline.Trim().StartsWith("12.4 -")|| myline.Trim().StartsWith("12.4.1 -")|| myline.Trim().StartsWith("12.4.2 -")|| myline.Trim().StartsWith("12.4.3 -")||
                    myline.Trim().StartsWith("12.5 -")|| myline.Trim().StartsWith("12.5.1 -")|| myline.Trim().StartsWith("12.5.2 -")|| myline.Trim().StartsWith("12.5.3 -")||
                    myline.Trim().StartsWith("12.6 -")|| myline.Trim().StartsWith("12.6.1 -")|| myline.Trim().StartsWith("12.6.2 -")|| myline.Trim().StartsWith("12.6.3 -")   )
                           {
                        if (BeginInput) break;
                    }

                    // The wanted header is found by substring, not prefix, and the header itself
                    // is not stored; only the first match starts collection, and ToUpper leaves
                    // the digit-and-dash names passed by this class unchanged.
                    if (myline.Contains(name.ToUpper()) && !BeginInput)
                               {
                        BeginInput = true;
                    }
                    else
                               {
                        // Every later non-blank line is kept until the next header or the end of
                        // the file, so the last section in a file runs to its end.
                        if (BeginInput) SectionData.Add(myline);
                    }
                }   // if (myline.Trim() != "")
            }   // while (!myReader.EndOfStream)

            // Close the file
            myReader.Close();

            // Remove the input data file echo
            if (SectionData.Count >= nCommentLines)
                SectionData.RemoveRange(0, nCommentLines);
            else
                SectionData.Clear();


            // Remove the end of block lines
            string miline = "";
            // Cuts the list at the first row whose trimmed text begins with the end token. If
            // fewer rows than nCommentLines were gathered, the list was already cleared above.
            // After stripping, rows [A, B, No rebar, footer] keep only A and B.
            for (int count = 0; count < SectionData.Count; count++)
                       {
                miline = SectionData[count];
                if (miline.Trim().StartsWith(EndOfBlockString))
                           {
                    // Removes from the match to the end, so anything after the end token is
                    // dropped as well; the returned list is never null, only possibly empty.
                    SectionData.RemoveRange(count, SectionData.Count - count);
                    break;
                }
            }

            // Return
            return SectionData;
        }   // public List<string> ReadBlockData(string name, int nCommentLines, string EndOfBlockString, string FileName)

        /// <summary>
        /// Write required reinforcement for the top and bottom of the cross section
        /// </summary>
        public void WriteBlock91(List<string> TopSteel, List<string> BotSteel, string Title)
        {
            // Each required row must have at least nine tokens in PT mode 1 (indexes 0 to 8) or
            // seven otherwise; token 4 is never output in either layout.
            string[] delimiter = { " " }, items;
            string myBlockNumber;
            int i, j, k, m;

            // An empty pair prints nothing, not even the heading.
            if (TopSteel.Count + BotSteel.Count == 0)
                return;
            myBlockNumber = "";
            // Report number 10 or 11 mirrors BlockNumber in ProcessBlock.
            if (!IsRedistributed())
            {
                myBlockNumber = "10";
            }
            else
            {
                myBlockNumber = "11";
            }

            // Check under what section blocks to print
            if (myBlockNumber == "10")
            {
                // The first character of Title selects the flag: 1, 2 and 3 map to subsections
                // x.1.1, x.1.2 and x.1.3, and a title starting with anything else passes
                // unchecked.
                if (Title.StartsWith("1") && (!GetDocument().Sec_10_1_1)) return;
                if (Title.StartsWith("2") && (!GetDocument().Sec_10_1_2)) return;
                if (Title.StartsWith("3") && (!GetDocument().Sec_10_1_3)) return;
            }
            if (myBlockNumber == "11")
            {
                // Same mapping for the redistributed flag family.
                if (Title.StartsWith("1") && (!GetDocument().Sec_11_1_1)) return;
                if (Title.StartsWith("2") && (!GetDocument().Sec_11_1_2)) return;
                if (Title.StartsWith("3") && (!GetDocument().Sec_11_1_3)) return;
            }

            // Write block number
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
            TextLines.Clear();
            // Title 1 Total Strip Required Rebar under block 10 gives the heading 10.1.1 Total
            // Strip Required Rebar, so the title's leading digit doubles as the subsection number.
            TextLines.Add(myBlockNumber + ".1." + Title);
            GeneralDataBlock.WriteTextBlock(TextLines);

            // Write to Excel worksheet
            #region Write to Excel worksheet
            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsCol = 1;
                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
                GetDocument().xlsPutStr(3, 0, TextLines[0]);
            }
            #endregion //Write to Excel worksheet
            // Write extraction data - one panel
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);

            // Write data tab - with initial and UBC columns
            if (myDoc.PTMode == 1)
            {
                // Write data tab
                GetDocument().myWriter.WriteLine("~DATA_TAB");
                // ~DATA_TAB opens a report table, followed by a blank, a fixed 000 entry, the
                // column count, one width per column, the column names and a units row, and
                // ~END_DATA_TAB closes it; the count, widths, names, units and fields per data row
                // must all agree.
                GetDocument().myWriter.WriteLine(" ");
                GetDocument().myWriter.WriteLine("000");
                // Nine columns in PT mode 1: Span, Location, From, To, As Required, Ultimate,
                // Minimum, Initial and UBC.
                GetDocument().myWriter.WriteLine("9");
                // One width per column, nine in all, in the same order as the names.
                GetDocument().myWriter.WriteLine("7  9 11 11 11 11 11 11 11");
                // Fields are separated by spaces, so ^ takes the place of a space inside one
                // field, as in As^Required, which the Excel header writes on two text rows; a lone
                // ^ in the units row leaves that column's unit blank.
                GetDocument().myWriter.WriteLine("Span Location From To As^Required Ultimate Minimum Initial UBC");

                // US uses ft and in2, SI uses m and mm2, and every other Unit value, MKS included,
                // falls through to m and cm2.
                if (GetDocument().Unit == "US")
                {
                    GetDocument().myWriter.WriteLine("^ ^ ft ft in2 in2 in2 in2 in2");
                }
                else if (GetDocument().Unit == "SI")
                {
                    GetDocument().myWriter.WriteLine("^ ^ m m mm2 mm2 mm2 mm2 mm2");
                }
                else
                {
                    GetDocument().myWriter.WriteLine("^ ^ m m cm2 cm2 cm2 cm2 cm2");
                }

                // Write to Excel worksheet
                #region Write to Excel worksheet
                if (GetDocument().xlsBook != null)
                {
                    // The Excel header starts two rows below the heading with the column cursor
                    // reset to 0, one call per column in the same order as the report header,
                    // followed by a units row.
                    GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_CENTER;
                    GetDocument().xlsRow = GetDocument().xlsRow + 2;
                    GetDocument().xlsCol = 0;
                    GetDocument().xlsPutStr(0, 1, "Span");
                    GetDocument().xlsPutStr(0, 1, "Location");
                    GetDocument().xlsPutStr(0, 1, "From");
                    GetDocument().xlsPutStr(0, 1, "To");
                    GetDocument().xlsPutStr(0, 1, "As\nRequired");
                    GetDocument().xlsPutStr(0, 1, "Ultimate");
                    GetDocument().xlsPutStr(0, 1, "Minimum");
                    GetDocument().xlsPutStr(0, 1, "Initial");
                    GetDocument().xlsPutStr(0, 1, "UBC");

                    GetDocument().xlsRow = GetDocument().xlsRow + 1;
                    GetDocument().xlsCol = 0;
                    if (GetDocument().Unit == "US")
                    {
                        GetDocument().xlsPutStr(0, 1, " ");
                        GetDocument().xlsPutStr(0, 1, " ");
                        GetDocument().xlsPutStr(0, 1, "ft");
                        GetDocument().xlsPutStr(0, 1, "ft");
                        GetDocument().xlsPutStr(0, 1, "in2");
                        GetDocument().xlsPutStr(0, 1, "in2");
                        GetDocument().xlsPutStr(0, 1, "in2");
                        GetDocument().xlsPutStr(0, 1, "in2");
                        GetDocument().xlsPutStr(0, 1, "in2");
                    }
                    else if (GetDocument().Unit == "SI")
                    {
                        GetDocument().xlsPutStr(0, 1, " ");
                        GetDocument().xlsPutStr(0, 1, " ");
                        GetDocument().xlsPutStr(0, 1, "m");
                        GetDocument().xlsPutStr(0, 1, "m");
                        GetDocument().xlsPutStr(0, 1, "mm2");
                        GetDocument().xlsPutStr(0, 1, "mm2");
                        GetDocument().xlsPutStr(0, 1, "mm2");
                        GetDocument().xlsPutStr(0, 1, "mm2");
                        GetDocument().xlsPutStr(0, 1, "mm2");
                    }
                    else
                    {
                        GetDocument().xlsPutStr(0, 1, " ");
                        GetDocument().xlsPutStr(0, 1, " ");
                        GetDocument().xlsPutStr(0, 1, "m");
                        GetDocument().xlsPutStr(0, 1, "m");
                        GetDocument().xlsPutStr(0, 1, "cm2");
                        GetDocument().xlsPutStr(0, 1, "cm2");
                        GetDocument().xlsPutStr(0, 1, "cm2");
                        GetDocument().xlsPutStr(0, 1, "cm2");
                        GetDocument().xlsPutStr(0, 1, "cm2");
                    }
                }   // Write to Excel worksheet
                #endregion // Write to Excel worksheet

                // Each top row prints as the span, the literal TOP, then tokens 1, 2, 3, 5, 6, 7
                // and 8, nine fields to match the count; tokens [s, a, b, c, d, e, f, g, h] give s
                // TOP a b c e f g h.
                foreach (string TopLine in TopSteel)
                {
                    items = TopLine.Split(delimiter, StringSplitOptions.RemoveEmptyEntries);
                    GetDocument().myWriter.WriteLine(items[0].Trim() + " TOP " +
                        items[1].Trim().Replace(" ", "^") + " " +
                        items[2].Trim().Replace(" ", "^") + " " +
                        items[3].Trim().Replace(" ", "^") + " " +
                        items[5].Trim().Replace(" ", "^") + " " +
                        items[6].Trim().Replace(" ", "^") + " " +
                        items[7].Trim().Replace(" ", "^") + " " +
                        items[8].Trim().Replace(" ", "^"));

                    // Write to Excel worksheet
                    #region Write to Excel worksheet
                    if (GetDocument().xlsBook != null)
                    {
                        GetDocument().xlsRow = GetDocument().xlsRow + 1;
                        GetDocument().xlsCol = 0;
                        GetDocument().xlsPutStr(0, 1, items[0]); // Span
                        GetDocument().xlsPutStr(0, 1, "TOP");    // Top           
                        // Excel mirrors the report row: span, TOP, then tokens 1 to 8 except 4.
                        for (i = 1; i <= 8; i++)                    // Other columns
                            if (i != 4)
                                GetDocument().xlsPutStr(0, 1, items[i]);
                    }	// Write to Excel worksheet
                    #endregion // Write to Excel worksheet
                    // ------------------------------------------------

                }   // foreach (string TopLine in TopSteel)

                // Bottom rows follow all top rows and differ only by the BOT marker, so the table
                // lists every TOP row before any BOT row.
                foreach (string BotLine in BotSteel)
                {
                    items = BotLine.Split(delimiter, StringSplitOptions.RemoveEmptyEntries);
                    GetDocument().myWriter.WriteLine(items[0].Trim() + " BOT " +
                        items[1].Trim().Replace(" ", "^") + " " +
                        items[2].Trim().Replace(" ", "^") + " " +
                        items[3].Trim().Replace(" ", "^") + " " +
                        items[5].Trim().Replace(" ", "^") + " " +
                        items[6].Trim().Replace(" ", "^") + " " +
                        items[7].Trim().Replace(" ", "^") + " " +
                        items[8].Trim().Replace(" ", "^"));

                    // Write to Excel worksheet
                    #region Write to Excel worksheet
                    if (GetDocument().xlsBook != null)
                    {
                        GetDocument().xlsRow = GetDocument().xlsRow + 1;
                        GetDocument().xlsCol = 0;
                        GetDocument().xlsPutStr(0, 1, items[0]); // Span
                        GetDocument().xlsPutStr(0, 1, "BOT");    // Bot           
                        for (j = 1; j <= 8; j++)                    // Other columns
                            if (j != 4)
                                GetDocument().xlsPutStr(0, 1, items[j]);
                    }	// Write to Excel worksheet
                    #endregion // Write to Excel worksheet
                    // ------------------------------------------------

                }   // foreach (string BotLine in BotSteel)

                // Closes the table opened above; once past its gates, each call to this method
                // writes exactly one table.
                GetDocument().myWriter.WriteLine("~END_DATA_TAB");
            }   // if (Doc.PTMode == 1)

            // Write data tab - without initial and UBC columns
            else
            {
                // Write data tab
                GetDocument().myWriter.WriteLine("~DATA_TAB");
                GetDocument().myWriter.WriteLine(" ");
                GetDocument().myWriter.WriteLine("000");
                // Without PT mode 1 the Initial and UBC columns are dropped: seven columns, seven
                // widths, and rows stop at token 6.
                GetDocument().myWriter.WriteLine("7");
                GetDocument().myWriter.WriteLine("7  9 11 11 11 11 11");
                // The names, widths and units here must stay in step with the seven fields each
                // data row below produces.
                GetDocument().myWriter.WriteLine("Span Location From To As^Required Ultimate Minimum");
                if (GetDocument().Unit == "US")
                {
                    GetDocument().myWriter.WriteLine("^ ^ ft ft in2 in2 in2");
                }
                else if (GetDocument().Unit == "SI")
                {
                    GetDocument().myWriter.WriteLine("^ ^ m m mm2 mm2 mm2");
                }
                else
                {
                    GetDocument().myWriter.WriteLine("^ ^ m m cm2 cm2 cm2");
                }

                // Write to Excel worksheet
                #region Write to Excel worksheet
                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_CENTER;
                    GetDocument().xlsRow = GetDocument().xlsRow + 2;
                    GetDocument().xlsCol = 0;
                    GetDocument().xlsPutStr(0, 1, "Span");
                    GetDocument().xlsPutStr(0, 1, "Location");
                    GetDocument().xlsPutStr(0, 1, "From");
                    GetDocument().xlsPutStr(0, 1, "To");
                    GetDocument().xlsPutStr(0, 1, "As\nRequired");
                    GetDocument().xlsPutStr(0, 1, "Ultimate");
                    GetDocument().xlsPutStr(0, 1, "Minimum");

                    GetDocument().xlsRow = GetDocument().xlsRow + 1;
                    GetDocument().xlsCol = 0;
                    if (GetDocument().Unit == "US")
                    {
                        GetDocument().xlsPutStr(0, 1, " ");
                        GetDocument().xlsPutStr(0, 1, " ");
                        GetDocument().xlsPutStr(0, 1, "ft");
                        GetDocument().xlsPutStr(0, 1, "ft");
                        GetDocument().xlsPutStr(0, 1, "in2");
                        GetDocument().xlsPutStr(0, 1, "in2");
                        GetDocument().xlsPutStr(0, 1, "in2");
                    }
                    else if (GetDocument().Unit == "SI")
                    {
                        GetDocument().xlsPutStr(0, 1, " ");
                        GetDocument().xlsPutStr(0, 1, " ");
                        GetDocument().xlsPutStr(0, 1, "m");
                        GetDocument().xlsPutStr(0, 1, "m");
                        GetDocument().xlsPutStr(0, 1, "mm2");
                        GetDocument().xlsPutStr(0, 1, "mm2");
                        GetDocument().xlsPutStr(0, 1, "mm2");
                    }
                    else
                    {
                        GetDocument().xlsPutStr(0, 1, " ");
                        GetDocument().xlsPutStr(0, 1, " ");
                        GetDocument().xlsPutStr(0, 1, "m");
                        GetDocument().xlsPutStr(0, 1, "m");
                        GetDocument().xlsPutStr(0, 1, "cm2");
                        GetDocument().xlsPutStr(0, 1, "cm2");
                        GetDocument().xlsPutStr(0, 1, "cm2");
                    }
                }	// Write to Excel worksheet
                #endregion // Write to Excel worksheet

                foreach (string TopLine in TopSteel)
                {
                    items = TopLine.Split(delimiter, StringSplitOptions.RemoveEmptyEntries);
                    // Tokens [s, a, b, c, d, e, f] give s TOP a b c e f; tokens past index 6 are
                    // ignored.
                    GetDocument().myWriter.WriteLine(items[0].Trim() + " TOP " +
                        items[1].Trim().Replace(" ", "^") + " " +
                        items[2].Trim().Replace(" ", "^") + " " +
                        items[3].Trim().Replace(" ", "^") + " " +
                        items[5].Trim().Replace(" ", "^") + " " +
                        items[6].Trim().Replace(" ", "^"));

                    // Write to Excel worksheet
                    #region Write to Excel worksheet
                    if (GetDocument().xlsBook != null)
                    {
                        GetDocument().xlsRow = GetDocument().xlsRow + 1;
                        GetDocument().xlsCol = 0;
                        GetDocument().xlsPutStr(0, 1, items[0]); // Span
                        GetDocument().xlsPutStr(0, 1, "TOP");    // Top           
                        // Excel row: span, TOP, then tokens 1 to 6 except 4.
                        for (k = 1; k <= 6; k++)                    // Other columns
                            if (k != 4)
                                GetDocument().xlsPutStr(0, 1, items[k]);
                    }
                    #endregion // Write to Excel worksheet
                    // ------------------------------------------------

                }   // foreach (string TopLine in TopSteel)

                foreach (string BotLine in BotSteel)
                {
                    items = BotLine.Split(delimiter, StringSplitOptions.RemoveEmptyEntries);
                    GetDocument().myWriter.WriteLine(items[0].Trim() + " BOT " +
                        items[1].Trim().Replace(" ", "^") + " " +
                        items[2].Trim().Replace(" ", "^") + " " +
                        items[3].Trim().Replace(" ", "^") + " " +
                        items[5].Trim().Replace(" ", "^") + " " +
                        items[6].Trim().Replace(" ", "^"));

                    // Write to Excel worksheet
                    #region Write to Excel worksheet
                    if (GetDocument().xlsBook != null)
                    {
                        GetDocument().xlsRow = GetDocument().xlsRow + 1;
                        GetDocument().xlsCol = 0;
                        GetDocument().xlsPutStr(0, 1, items[0]); // Span
                        GetDocument().xlsPutStr(0, 1, "BOT");    // Bot           
                        for (m = 1; m <= 6; m++)                    // Other columns
                            if (m != 4)
                                GetDocument().xlsPutStr(0, 1, items[m]);
                    }
                    #endregion // Write to Excel worksheet
                    // ------------------------------------------------
                }   // foreach (string BotLine in BotSteel)

                GetDocument().myWriter.WriteLine("~END_DATA_TAB");
            }  // if (Doc.PTMode == 1) else

        }   // public void WriteBlock91(List<string> TopSteel, List<string> BotSteel, string Title)

        /// <summary>
        /// Write provided reinforcement
        /// </summary>
        public void WriteBlock92(List<string> Providedteel, string Title, bool concise)
        {
            // Provided bar rows need at least eight tokens; all eight are printed in order, with
            // two spaces after the span and no marker column added.
            string[] delimiter = { " " }, items;
            int i;
            string myBlockNumber = "";

            // Check under what section blocks to print
            if (ProvidedSteel.Count == 0)
                return;

            // Report number 10 or 11, as in ProcessBlock.
            if (!IsRedistributed())
            {
                myBlockNumber = "10";
            }
            else
            {
                myBlockNumber = "11";
            }
            if (myBlockNumber == "10")
            {
                // Digits 1 to 6 map to Sec_x_2_1 to Sec_x_2_6; ProcessBlock sends titles starting
                // 1, 3 and 5 here, and its concise title begins with a space, so no check applies
                // to that one.
                if (Title.StartsWith("1") && (!GetDocument().Sec_10_2_1)) return;
                if (Title.StartsWith("2") && (!GetDocument().Sec_10_2_2)) return;
                if (Title.StartsWith("3") && (!GetDocument().Sec_10_2_3)) return;
                if (Title.StartsWith("4") && (!GetDocument().Sec_10_2_4)) return;
                if (Title.StartsWith("5") && (!GetDocument().Sec_10_2_5)) return;
                if (Title.StartsWith("6") && (!GetDocument().Sec_10_2_6)) return;
            }
            if (myBlockNumber == "11")
            {
                // Same mapping for the redistributed flag family.
                if (Title.StartsWith("1") && (!GetDocument().Sec_11_2_1)) return;
                if (Title.StartsWith("2") && (!GetDocument().Sec_11_2_2)) return;
                if (Title.StartsWith("3") && (!GetDocument().Sec_11_2_3)) return;
                if (Title.StartsWith("4") && (!GetDocument().Sec_11_2_4)) return;
                if (Title.StartsWith("5") && (!GetDocument().Sec_11_2_5)) return;
                if (Title.StartsWith("6") && (!GetDocument().Sec_11_2_6)) return;
            }

            // Write block title
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
            TextLines.Clear();
            // Full mode gives 10.2.1 Total Strip Provided Rebar for block 10; concise mode uses
            // the title as passed, leading space included, with no number.
            if (!concise) TextLines.Add(myBlockNumber + ".2." + Title);
            if (concise) TextLines.Add(Title);
            GeneralDataBlock.WriteTextBlock(TextLines);

            // Write to Excel worksheet
            #region Write to Excel worksheet
            if (GetDocument().xlsBook != null && !concise)
            {
                // This and every other Excel step in this method is skipped in concise mode, so a
                // concise table goes to the report stream only.
                GetDocument().xlsCol = 1;
                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
                GetDocument().xlsPutStr(3, 0, TextLines[0]);
            }
            #endregion //Write to Excel worksheet
            
            // Write extraction data - one panel
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);

            // Write data tab
            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            // Eight columns: Span, ID, Location, From, Quantity, Size, Length and Area, with eight
            // matching widths on the next entry.
            GetDocument().myWriter.WriteLine("8");
            GetDocument().myWriter.WriteLine("7 4 9 11 11 11 11 11");
            GetDocument().myWriter.WriteLine("Span ID Location From Quantity Size Length Area");
            // Only From, Length and Area carry units: ft and in2 for US, m and mm2 for SI, m and
            // cm2 for anything else.
            if (GetDocument().Unit == "US")
            {
                GetDocument().myWriter.WriteLine("^ ^ ^ ft ^ ^ ft in2");
            }
            else if (GetDocument().Unit == "SI")
            {
                GetDocument().myWriter.WriteLine("^ ^ ^ m ^ ^ m mm2");
            }
            else
            {
                GetDocument().myWriter.WriteLine("^ ^ ^ m ^ ^ m cm2");
            }

            // Write to Excel worksheet
            #region Write to Excel worksheet
            if (GetDocument().xlsBook != null && !concise)
            {
                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_CENTER;
                GetDocument().xlsRow = GetDocument().xlsRow + 2;
                GetDocument().xlsCol = 0;
                GetDocument().xlsPutStr(0, 1, "Span");
                GetDocument().xlsPutStr(0, 1, "ID");
                GetDocument().xlsPutStr(0, 1, "Location");
                GetDocument().xlsPutStr(0, 1, "From");
                GetDocument().xlsPutStr(0, 1, "Quantity");
                GetDocument().xlsPutStr(0, 1, "Size");
                GetDocument().xlsPutStr(0, 1, "Length");
                GetDocument().xlsPutStr(0, 1, "Area");

                GetDocument().xlsRow = GetDocument().xlsRow + 1;
                GetDocument().xlsCol = 0;
                if (GetDocument().Unit == "US")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "ft");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "ft");
                    GetDocument().xlsPutStr(0, 1, "in2");
                }
                else if (GetDocument().Unit == "SI")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "m");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "m");
                    GetDocument().xlsPutStr(0, 1, "mm2");
                }
                else
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "m");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "m");
                    GetDocument().xlsPutStr(0, 1, "cm2");
                }
            }	// Write to Excel worksheet
            #endregion // Write to Excel worksheet

            // Iterates the ProvidedSteel field, which ProcessBlock fills from ReadBlockData just
            // before each call to this method.
            foreach (string ProvidedLine in ProvidedSteel)
            {
                items = ProvidedLine.Split(delimiter, StringSplitOptions.RemoveEmptyEntries);
                // Tokens [s, a, b, c, d, e, f, g] give s  a b c d e f g, one field per token in
                // the column order above; tokens past index 7 are ignored.
                GetDocument().myWriter.WriteLine(items[0].Trim() + "  " +
                    items[1].Trim().Replace(" ", "^") + " " +
                    items[2].Trim().Replace(" ", "^") + " " +
                    items[3].Trim().Replace(" ", "^") + " " +
                    items[4].Trim().Replace(" ", "^") + " " +
                    items[5].Trim().Replace(" ", "^") + " " +
                    items[6].Trim().Replace(" ", "^") + " " +
                    items[7].Trim().Replace(" ", "^"));

                // Write to Excel worksheet
                #region Write to Excel worksheet
                if (GetDocument().xlsBook != null && !concise)
                {
                    GetDocument().xlsRow = GetDocument().xlsRow + 1;
                    GetDocument().xlsCol = 0;
                    // Cells for tokens 0 to 7 in order, matching the eight report columns.
                    for (i = 0; i <= 7; i++)
                        GetDocument().xlsPutStr(0, 1, items[i]);
                }                           
                #endregion // Write to Excel worksheet
                // ------------------------------------------------

            }   // foreach (string ProvidedLine in ProvidedSteel)

            // Closes the provided-bar table; concise and full calls both end here.
            GetDocument().myWriter.WriteLine("~END_DATA_TAB");
        }   // public void WriteBlock92(List<string> Providedteel, string Title, bool concise)

        /// <summary>
        /// Write provided steel disposition for the top and bottom of the cross section
        /// </summary>
        public void WriteBlock93(List<string> TopSteel, List<string> BotSteel, string Title)
        {
            // Disposition rows need at least six tokens, span, ID and four values, with the TOP or
            // BOT marker inserted as the third field.
            string[] delimiter = { " " }, items;
            string myBlockNumber;
            int i, j;

            // Check under what section blocks to print
            if ((TopSteel.Count + BotSteel.Count) == 0)
                return;

            // Report number 10 or 11, as in ProcessBlock.
            myBlockNumber = "";
            if (!IsRedistributed())
            {
                myBlockNumber = "10";
            }
            else
            {
                myBlockNumber = "11";
            }
            if (myBlockNumber == "10")
            {
                // Only titles beginning 4, 5 or 6 are checked; ProcessBlock's total strip call,
                // titled 2, relies on its own Sec_x_2_2 test.
                if (Title.StartsWith("4") && (!GetDocument().Sec_10_2_4)) return;
                if (Title.StartsWith("5") && (!GetDocument().Sec_10_2_5)) return;
                if (Title.StartsWith("6") && (! GetDocument().Sec_10_2_6)) return;
            }
            if (myBlockNumber == "11")
            {
                if (Title.StartsWith("4") && (!GetDocument().Sec_11_2_4)) return;
                if (Title.StartsWith("5") && (!GetDocument().Sec_11_2_5)) return;
                if (Title.StartsWith("6") && (!GetDocument().Sec_11_2_6)) return;
            }

            // Write block number
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
            TextLines.Clear();
            // Column strip disposition under block 11 gives the heading 11.2.4 Column Strip Steel
            // Disposition.
            TextLines.Add(myBlockNumber + ".2." + Title);
            GeneralDataBlock.WriteTextBlock(TextLines);

            // Write to Excel worksheet
            #region Write to Excel worksheet
            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsCol = 1;
                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_LEFT;
                GetDocument().xlsPutStr(3, 0, TextLines[0]);
            }
            #endregion //Write to Excel worksheet
            // Write extraction data - one panel
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);

            // Write data tab
            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            // Seven columns with widths 7 4 9 11 9 9 11; there is no area column, so no area unit
            // appears.
            GetDocument().myWriter.WriteLine("7");
            GetDocument().myWriter.WriteLine("7 4 9 11 9 9 11");
            GetDocument().myWriter.WriteLine("Span ID Location From Quantity Size Length");
            if (GetDocument().Unit == "US")
            {
                GetDocument().myWriter.WriteLine("^ ^ ^ ft ^ ^ ft");
            }
            else if (GetDocument().Unit == "SI")
            {
                GetDocument().myWriter.WriteLine("^ ^ ^ m ^ ^ m");
            }
            else
            {
                // Only the US case differs; SI and every other Unit share the metre units.
                GetDocument().myWriter.WriteLine("^ ^ ^ m ^ ^ m");
            }


            // Write to Excel worksheet
            #region Write to Excel worksheet
            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_CENTER;
                GetDocument().xlsRow = GetDocument().xlsRow + 2;
                GetDocument().xlsCol = 0;
                GetDocument().xlsPutStr(0, 1, "Span");
                GetDocument().xlsPutStr(0, 1, "ID");
                GetDocument().xlsPutStr(0, 1, "Location");
                GetDocument().xlsPutStr(0, 1, "From");
                GetDocument().xlsPutStr(0, 1, "Quantity");
                GetDocument().xlsPutStr(0, 1, "Size");
                GetDocument().xlsPutStr(0, 1, "Length");

                GetDocument().xlsRow = GetDocument().xlsRow + 1;
                GetDocument().xlsCol = 0;
                if (GetDocument().Unit == "US")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "ft");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "ft");
                }
                else if (GetDocument().Unit == "SI")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "m");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "m");
                }
                else
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "m");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "m");
                }
            }	// Write to Excel worksheet
            #endregion // Write to Excel worksheet

            foreach (string TopLine in TopSteel)
            {
                items = TopLine.Split(delimiter, StringSplitOptions.RemoveEmptyEntries);
                // Tokens [s, i, a, b, c, d] give s i  TOP a b c d; tokens past index 5 are
                // ignored.
                GetDocument().myWriter.WriteLine(items[0].Trim() + " " +
                    items[1].Trim().Replace(" ", "^") + "  TOP " +
                    items[2].Trim().Replace(" ", "^") + " " +
                    items[3].Trim().Replace(" ", "^") + " " +
                    items[4].Trim().Replace(" ", "^") + " " +
                    items[5].Trim().Replace(" ", "^"));

                // Write to Excel worksheet
                #region Write to Excel worksheet
                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsRow = GetDocument().xlsRow + 1;
                    GetDocument().xlsCol = 0;
                    GetDocument().xlsPutStr(0, 1, items[0]); // Span
                    GetDocument().xlsPutStr(0, 1, items[1]); // ID
                    GetDocument().xlsPutStr(0, 1, "TOP");    // Top           
                    // Excel row: span, ID, TOP, then tokens 2 to 5.
                    for (i = 2; i <= 5; i++)                    // Other columns
                        GetDocument().xlsPutStr(0, 1, items[i]);
                }	// Write to Excel worksheet
                #endregion // Write to Excel worksheet
            }	// foreach (string TopLine in TopSteel)

            // BOT rows follow all TOP rows in the same layout.
            foreach (string BotLine in BotSteel)
            {
                items = BotLine.Split(delimiter, StringSplitOptions.RemoveEmptyEntries);
                GetDocument().myWriter.WriteLine(items[0].Trim() + " " +
                    items[1].Trim().Replace(" ", "^") + "  BOT " +
                    items[2].Trim().Replace(" ", "^") + " " +
                    items[3].Trim().Replace(" ", "^") + " " +
                    items[4].Trim().Replace(" ", "^") + " " +
                    items[5].Trim().Replace(" ", "^"));

                // Write to Excel worksheet
                #region Write to Excel worksheet
                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsRow = GetDocument().xlsRow + 1;
                    GetDocument().xlsCol = 0;
                    GetDocument().xlsPutStr(0, 1, items[0]);  // Span
                    GetDocument().xlsPutStr(0, 1, items[1]);  // ID
                    GetDocument().xlsPutStr(0, 1, "BOT");     // Bot           
                    for (j = 2; j <= 5; j++)                      // Other columns
                        GetDocument().xlsPutStr(0, 1, items[j]);
                }                          
                #endregion // Write to Excel worksheet
                // ------------------------------------------------

            }   // foreach (string BotLine in BotSteel)

            GetDocument().myWriter.WriteLine("~END_DATA_TAB");
        }   // public void WriteBlock93(List<string> TopSteel, List<string> BotSteel, string Title)

        /// <summary>
        /// Write provided steel disposition without the block title
        /// </summary>
        /// <param name="TopSteel"></param>
        /// <param name="BotSteel"></param>
        /// <param name="Title"></param>
        public void WriteBlock93Concise(List<string> TopSteel, List<string> BotSteel, string Title)
        {
            // Same gates, column layout and row format as WriteBlock93, but no numbered heading
            // goes to the report or to Excel; ProcessBlock calls it only for the total strip
            // disposition in concise mode.
            string[] delimiter = { " " }, items;
            string myBlockNumber;
            int i, j;

            // Check under what section blocks to print
            if ((TopSteel.Count + BotSteel.Count) == 0)
                return;

            myBlockNumber = "";
            if (!IsRedistributed())
            {
                myBlockNumber = "10";
            }
            else
            {
                myBlockNumber = "11";
            }
            if (myBlockNumber == "10")
            {
                // The title ProcessBlock passes starts with 2, so none of these checks match it
                // and the caller's Sec_x_2_2 test is the effective gate.
                if (Title.StartsWith("4") && (!GetDocument().Sec_10_2_4)) return;
                if (Title.StartsWith("5") && (!GetDocument().Sec_10_2_5)) return;
                if (Title.StartsWith("6") && (!GetDocument().Sec_10_2_6)) return;
            }
            if (myBlockNumber == "11")
            {
                if (Title.StartsWith("4") && (!GetDocument().Sec_11_2_4)) return;
                if (Title.StartsWith("5") && (!GetDocument().Sec_11_2_5)) return;
                if (Title.StartsWith("6") && (!GetDocument().Sec_11_2_6)) return;
            }

            // The font switch is still written and TextLines is cleared, but no text block
            // follows, so the report gets no heading for this table.
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
            TextLines.Clear();
            
            // Write extraction data - one panel
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);

            // Write data tab
            GetDocument().myWriter.WriteLine("~DATA_TAB");
            GetDocument().myWriter.WriteLine(" ");
            GetDocument().myWriter.WriteLine("000");
            // Column count and widths match WriteBlock93, so both versions produce the same table
            // body.
            GetDocument().myWriter.WriteLine("7");
            GetDocument().myWriter.WriteLine("7 4 9 11 9 9 11");
            GetDocument().myWriter.WriteLine("Span ID Location From Quantity Size Length");
            if (GetDocument().Unit == "US")
            {
                GetDocument().myWriter.WriteLine("^ ^ ^ ft ^ ^ ft");
            }
            else if (GetDocument().Unit == "SI")
            {
                GetDocument().myWriter.WriteLine("^ ^ ^ m ^ ^ m");
            }
            else
            {
                GetDocument().myWriter.WriteLine("^ ^ ^ m ^ ^ m");
            }


            // Write to Excel worksheet
            #region Write to Excel worksheet
            if (GetDocument().xlsBook != null)
            {
                // Unlike concise WriteBlock92, this still writes its column headings and rows to
                // Excel whenever a workbook is open.
                GetDocument().xlsAlignH = libxl.AlignH.ALIGNH_CENTER;
                GetDocument().xlsRow = GetDocument().xlsRow + 2;
                GetDocument().xlsCol = 0;
                GetDocument().xlsPutStr(0, 1, "Span");
                GetDocument().xlsPutStr(0, 1, "ID");
                GetDocument().xlsPutStr(0, 1, "Location");
                GetDocument().xlsPutStr(0, 1, "From");
                GetDocument().xlsPutStr(0, 1, "Quantity");
                GetDocument().xlsPutStr(0, 1, "Size");
                GetDocument().xlsPutStr(0, 1, "Length");

                GetDocument().xlsRow = GetDocument().xlsRow + 1;
                GetDocument().xlsCol = 0;
                if (GetDocument().Unit == "US")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "ft");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "ft");
                }
                else if (GetDocument().Unit == "SI")
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "m");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "m");
                }
                else
                {
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "m");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, " ");
                    GetDocument().xlsPutStr(0, 1, "m");
                }
            }	// Write to Excel worksheet
            #endregion // Write to Excel worksheet

            foreach (string TopLine in TopSteel)
            {
                items = TopLine.Split(delimiter, StringSplitOptions.RemoveEmptyEntries);
                // Top rows: span, ID, TOP, then tokens 2 to 5, as in WriteBlock93.
                GetDocument().myWriter.WriteLine(items[0].Trim() + " " +
                    items[1].Trim().Replace(" ", "^") + "  TOP " +
                    items[2].Trim().Replace(" ", "^") + " " +
                    items[3].Trim().Replace(" ", "^") + " " +
                    items[4].Trim().Replace(" ", "^") + " " +
                    items[5].Trim().Replace(" ", "^"));

                // Write to Excel worksheet
                #region Write to Excel worksheet
                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsRow = GetDocument().xlsRow + 1;
                    GetDocument().xlsCol = 0;
                    GetDocument().xlsPutStr(0, 1, items[0]); // Span
                    GetDocument().xlsPutStr(0, 1, items[1]); // ID
                    GetDocument().xlsPutStr(0, 1, "TOP");    // Top           
                    for (i = 2; i <= 5; i++)                    // Other columns
                        GetDocument().xlsPutStr(0, 1, items[i]);
                }	// Write to Excel worksheet
                #endregion // Write to Excel worksheet
            }	// foreach (string TopLine in TopSteel)

            // Bottom rows come after all top rows, marked BOT.
            foreach (string BotLine in BotSteel)
            {
                items = BotLine.Split(delimiter, StringSplitOptions.RemoveEmptyEntries);
                GetDocument().myWriter.WriteLine(items[0].Trim() + " " +
                    items[1].Trim().Replace(" ", "^") + "  BOT " +
                    items[2].Trim().Replace(" ", "^") + " " +
                    items[3].Trim().Replace(" ", "^") + " " +
                    items[4].Trim().Replace(" ", "^") + " " +
                    items[5].Trim().Replace(" ", "^"));

                // Write to Excel worksheet
                #region Write to Excel worksheet
                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsRow = GetDocument().xlsRow + 1;
                    GetDocument().xlsCol = 0;
                    GetDocument().xlsPutStr(0, 1, items[0]);  // Span
                    GetDocument().xlsPutStr(0, 1, items[1]);  // ID
                    GetDocument().xlsPutStr(0, 1, "BOT");     // Bot           
                    for (j = 2; j <= 5; j++)                      // Other columns
                        GetDocument().xlsPutStr(0, 1, items[j]);
                }                          
                #endregion // Write to Excel worksheet
                // ------------------------------------------------

            }   // foreach (string BotLine in BotSteel)

            // Closes the table; when both lists have rows it holds every TOP row followed by every
            // BOT row.
            GetDocument().myWriter.WriteLine("~END_DATA_TAB");
        }   // public void WriteBlock93Concise(List<string> TopSteel, List<string> BotSteel, string Title)

        #endregion Methods
    }
}
