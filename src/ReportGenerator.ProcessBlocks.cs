/*
 * Builds a design report in one pass. It writes a marked text stream to the path chosen in the
 * save dialog and, when the option is checked, also builds an .xls workbook with a cover sheet and
 * later sheets. ProcessBlocks first opens the writer and workbook and writes the begin marker and
 * header. It then writes optional front matter and concise summary items, runs a fixed sequence of
 * analysis blocks built on the shared document, writes the closing markers, closes the writer, and
 * saves and opens the workbook. All steps share state through GetDocument(): section flags, the
 * writer, the workbook, the current sheet and row and column, and the err_process_begin step
 * label. The form handlers restore saved selections on load and build the table of contents from
 * the target tree.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Diagnostics;

using SIL.FieldWorks.Common.Controls;
using libxl;

#endregion
namespace ReportGenerator
{
    public partial class ReportGenerator : Form
    {
        #region ReportGeneratorCL
        /// <summary>
        /// Lines of the table of contents, rebuilt on each CreateTOC call. It must be non-null
        /// before CreateTOC runs, because CreateTOC clears it without a check.
        /// </summary>
        System.Collections.Generic.List<string> TOC;

        /// <summary>
        /// When status is true the report file is opened and concise sections may be written. When
        /// false no writer is opened here and every concise section is skipped, but the cover page,
        /// table of contents, section 1 heading and all analysis blocks still run against the
        /// shared document. An exception that is not caught below leaves the method with
        /// err_process_begin naming the step that was running.
        /// </summary>
        public void ProcessBlocks(Boolean status)
        {
            // err_process_begin is overwritten before each step and cleared only at the very end,
            // so its value after an escaped exception identifies the step in progress.
            GetDocument().err_process_begin = "Error reported! Init Process Block";

            // Storing status on the shared document lets the closing step at the end test the same
            // choice that opened the writer here.
            GetDocument().PrintStatus = status;

            if (GetDocument().PrintStatus)
            {
                GetDocument().err_process_begin = "Error reported! Init RTF writer";

                try
                {
                    // A StreamWriter built from a path alone creates the file or overwrites an
                    // existing one. The path comes from the save dialog, so that dialog must
                    // already have been confirmed.
                    GetDocument().myWriter = new StreamWriter(this.mySaveDialog.FileName);
                }
                catch (System.IO.IOException)
                {
                    // An empty step name tells the caller that the chosen file could not be
                    // opened, for example because it is open elsewhere.
                    GetDocument().err_process_begin = "";
                    // Rethrowing with a bare throw keeps the original IOException and its stack.
                    // Nothing has been written at this point.
                    throw;
                }

                // CREATE THE SPREADSHEET OBJECT AND POPULATE THE COVER PAGE
                try
                {
                    // The spreadsheet is optional. Any exception in this block, such as a failed
                    // delete, a short file name or a library failure, is caught below and only
                    // turns off spreadsheet output, never the text report.
                    if (this.chkCreateExcel.Checked)
                    {
                        int fnLen = mySaveDialog.FileName.Length;
                        // The workbook path drops the last four characters of the report path,
                        // taken to be a dot and a three-letter extension, so report.rtf becomes
                        // report.xls. A name shorter than four characters makes Substring throw,
                        // which lands in the catch below.
                        GetDocument().xlsFile = mySaveDialog.FileName.Substring(0, fnLen - 4) + ".xls";

                        // An existing workbook of the same name is removed first, so if the save
                        // at the end fails, no older file with that name remains.
                        if (File.Exists(GetDocument().xlsFile))
                        {
                            File.Delete(GetDocument().xlsFile);
                        }

                        GetDocument().xlsBook = new BinBook();
                        GetDocument().xlsBook.setKey("YOUR_LIBXL_LICENSE_NAME", "YOUR_LIBXL_LICENSE_KEY");

                        // The cover sheet becomes the current sheet. CreateCoverPage writes into
                        // it, and section 1 later adds a new sheet and makes that one current.
                        GetDocument().xlsSheet = GetDocument().xlsBook.addSheet("Cover Page");

                        // Row and column start at 1 on each new sheet; section 1 resets them the
                        // same way when it adds its sheet.
                        GetDocument().xlsRow = 1;
                        GetDocument().xlsCol = 1;
                    }
                    else
                    {
                        // With the option off the book is null. Every later spreadsheet step
                        // checks for a null book and skips itself.
                        GetDocument().xlsFile = "";
                        GetDocument().xlsBook = null;
                        GetDocument().xlsSheet = null;
                    }
                }
                catch
                {
                    // Nulling the book makes every later xlsBook != null test skip spreadsheet
                    // work, so the text report still completes. xlsFile and xlsSheet keep whatever
                    // was set before the failure.
                    GetDocument().xlsBook = null;

                    string msg = "Spreadsheet book object could not be created.\nCreation of spreadsheet report abandoned.";
                    MessageBox.Show(msg);
                }

                // This begin marker pairs with the end and end-of-file markers written just before
                // the writer is closed, bracketing everything the steps in between write.
                GetDocument().myWriter.WriteLine("~SCRIPT_BEGIN");

                // The header follows the begin marker directly and precedes every section.
                GeneralDataBlock.WriteHeader(); 
            }

            // The cover page and table of contents are gated only by their own section flags, not
            // by status.
            if (GetDocument().Sec_Report == true )
            {
                GetDocument().err_process_begin = "Error reported! Cover Page";
                CreateCoverPage();
            }


            // End Cover Page

            if (GetDocument().Sec_TOC == true)
            {
                GetDocument().err_process_begin = "Error reported! Table Of Contents";
                CreateTOC();
            }
            //End TOC

            // CONCISE
            if (status && GetDocument().CONCISEv_DesCrit)
            {
                // Each concise item below needs both status and its own CONCISEv flag. The items
                // run in this fixed order, A, A.1, A.2 and onward, whatever order the flags were
                // set in.
                GetDocument().err_process_begin = "Error reported! Insert Design Criteria";
                InsertDesignCriteria();
            } // id = A - Design Criteria

            if (status && GetDocument().CONCISEv_DesPL)
            {
                GetDocument().err_process_begin = "Error reported! Insert Design PL";
                InsertDesignPL();
            } // id = A - Design Parameters and Load Combinations

            if (status && GetDocument().CONCISEv_DesParam)
            {
                GetDocument().err_process_begin = "Error reported! Insert Design Param.";
                InsertDesignParam();

                // Sec_1 is forced on only while this extra BlockParameters instance runs, so it
                // writes its output inside the concise summary. It is then put back, so the full
                // section 1 further down follows the user's own setting.
                Boolean Sec_1_save = GetDocument().Sec_1;
                GetDocument().Sec_1 = true;
                GetDocument().err_process_begin = "Error reported! Block Concise Param.";
                BlockParameters myBlockP2 = new BlockParameters(GetDocument());
                myBlockP2.ProcessBlock();
                GetDocument().Sec_1 = Sec_1_save;
            } // id = A.1 - Project Design Parameters

            if (status && GetDocument().CONCISEv_DesLoad)
            {
                GetDocument().err_process_begin = "Error reported! Concise Des. Load";

                // Here the restore comes after the try/catch, so Sec_1 returns to the saved value
                // even when section A.2 fails and only a message is shown.
                Boolean Sec_1_save = GetDocument().Sec_1;
                
                GetDocument().Sec_1 = true;
                try
                {
                    BlockParameters myBlockP5 = default(BlockParameters);
                    GetDocument().err_process_begin = "Error reported! Block Concise Building Code";
                    myBlockP5 = new BlockParameters(GetDocument());


                    // The result of the building-code pass of BlockParameters goes straight into
                    // InsertDesignLoad, which writes section A.2 from it.
                    InsertDesignLoad(myBlockP5.ProcessBlockForBuildingCode());
                }
                catch
                {
                    MessageBox.Show("Error reported! Section A.2 could not be generated");
                }
                GetDocument().Sec_1 = Sec_1_save;
            } // id = A.2 - Design Loads

            if (status && GetDocument().CONCISEv_Geometry)
            {
                GetDocument().err_process_begin = "Error reported! Concise Geometry Images";
                // A false return means at least one render could not be placed. The report
                // continues, and the user is only told to open the design once in the input
                // module.
                if (InsertGeometryRenders() == false)
                {
                    string msg = " Some portion of your design strip could not be included as an image.\n"
                               + " Prior to generating a report, examine your design (at least once) \n using the input design module.";
                    MessageBox.Show(msg);
                }
            } // id = A.3 - Image of 3D Frame

            if (status && GetDocument().CONCISEv_Loads)
            {
                GetDocument().err_process_begin = "Error reported! Concise Loads Images";
                if (InsertLoadRenders() == false)
                {
                    string msg = " Some portion of your design strip could not be included as an image.\n"
                               + " Prior to generating a report, examine your design (at least once) \n using the input design module.";
                    MessageBox.Show(msg);
                }
            } // id = A.4 - Image of Applied Loads

            if (status && GetDocument().CONCISEv_Moments)
            {
                GetDocument().err_process_begin = "Error reported! Concise Moments";
                InsertMoment();
                AddBuildersumGraphicsMoment();
            } // id = A.5 - Design Moment Envelope Graphs
            
            // The label is set whenever PTMode is 1, even when status or the tendon flag then
            // skips the tendon item.
            if (GetDocument().PTMode == 1)
            {
                GetDocument().err_process_begin = "Error reported! Concise Tendons";
                if (status && GetDocument().CONCISEv_Tendon)
                {
                    InsertTendonHeight();

                    // id = A.6 - Tendon Profile

                    Boolean PTHeightGraph_save = GetDocument().PTHeightGraph;
                    // PTHeightGraph is held true only while the tendon profile is added, then
                    // returned to its saved value.
                    GetDocument().PTHeightGraph = true;

                    List<string> myList = new List<string>();
                    string myString = "";
                    myString = "PT - Ht" + ".wmf";

                    // The profile file name has no folder, so File.Exists and AddBitmap resolve it
                    // against the current working directory. If the file is absent, both the image
                    // and its caption are left out without a message.
                    if (File.Exists( myString ))
                    {
                        GeneralDataBlock.AddBitmap(myString);
                        GeneralDataBlock.WriteFontStyleBlock("Times", 10, 1, 0, 0, 1);

                        myList.Clear();
                        myList.Add("POST-TENSIONING");
                        myList.Add("PROFILE");
                        GeneralDataBlock.WriteTextBlock(myList);
                    }

                    GetDocument().PTHeightGraph = PTHeightGraph_save;
                }
            }

            if (status && GetDocument().CONCISEv_Stress)
            {
                GetDocument().err_process_begin = "Error reported! Concise Stresses";
                InsertStressCheck();

                List<string> myList = new List<string>();
                string myString = "";

                GeneralDataBlock.WriteFontStyleBlock("Arial", 10, 1, 0, 0, 1);
                myList.Clear();
                myList.Add("LOAD COMBINATION: Envelope");
                GeneralDataBlock.WriteTextBlock(myList);

                // Both envelope image names carry the project file name. For example, FileName
                // slab1 gives Envelope_stress_top_slab1.wmf and Envelope_stress_bottom_slab1.wmf.
                myString = "Envelope_stress_top_" + GetDocument().FileName + ".wmf";
                GeneralDataBlock.AddBitmap(myString, 0);

                myString = "Envelope_stress_bottom_" + GetDocument().FileName + ".wmf";
                GeneralDataBlock.AddBitmap(myString, 300);
                GeneralDataBlock.WriteBlankLine(1);

                // The section heading and the sign note are written after the two images, so they
                // follow them in the report.
                GeneralDataBlock.WriteFontStyleBlock("Times", 12, 1, 0, 0, 1);
                myList.Clear();
                myList.Add("Service Combination Stresses".ToUpper());
                GeneralDataBlock.WriteTextBlock(myList);

                GeneralDataBlock.WriteFontStyleBlock("Times", 10, 1, 0, 0, 1);
                myList.Clear();
                myList.Add("(Tension stress positive)");
                GeneralDataBlock.WriteTextBlock(myList);

            } // id = A.7 - Stress Checks

            if (status && GetDocument().CONCISEv_Rebar)
            {
                GetDocument().err_process_begin = "Error reported! Concise Rebar";
                InsertRebar();

                // id = ' 13 - Flexural Strength Requirements
                    bool[] Sec_10_save = new bool[20];
                    // All section 10 flags are saved into the array and cleared. Only the five
                    // needed here are then turned on, so this BlockRebar pass writes just those
                    // parts. RestoreSection10 afterwards puts every saved flag back for the full
                    // rebar pass further down.
                    SaveSection10(ref Sec_10_save);
                    ResetSection10(false);
                    GetDocument().Sec_10 = true;
                    GetDocument().Sec_10_1 = true;
                    GetDocument().Sec_10_2 = true;
                    GetDocument().Sec_10_1_1 = true;
                    GetDocument().Sec_10_2_1 = true;

                    // The first constructor argument is false here, as in the non-redistributed
                    // passes below; the redistributed passes pass true. ProcessBlock gets true in
                    // the concise passes and false in the full passes.
                    BlockRebar myBlockR = new BlockRebar(GetDocument(), false, true, true);
                    myBlockR.ProcessBlock(true);
                    RestoreSection10(Sec_10_save);

            } // id = A.8 - Strength Load Combinations and Rebar Design

            // Punching output applies only when StructuralSystem is 2. The same value later
            // chooses punching shear over one-way shear and enables the unbalanced moment blocks.
            if (status && GetDocument().CONCISEv_Punching && GetDocument().StructuralSystem == 2)
            {
                GetDocument().err_process_begin = "Error reported! Concise Punching";
                InsertPunching();

                // id = ' 17 - Punching Strength
                Boolean Sec_13_save = GetDocument().Sec_13;
                // The three section 13 flags are saved, forced on for this concise pass, and then
                // restored, in the same pattern as the section 1 and section 10 flags above.
                Boolean Sec_13_2_save = GetDocument().Sec_13_2;
                Boolean Sec_13_3_save = GetDocument().Sec_13_3;

                GetDocument().Sec_13 = true;
                GetDocument().Sec_13_2 = true;
                GetDocument().Sec_13_3 = true;

                BlockPunchingShear myBlockPunch = new BlockPunchingShear(GetDocument());
                myBlockPunch.ProcessBlock(true);

                GetDocument().Sec_13 = Sec_13_save;
                GetDocument().Sec_13_2 = Sec_13_2_save;
                GetDocument().Sec_13_3 = Sec_13_3_save;
            } // id = A.13.4 or A.13.5 - Punching Efficiency or Punching Capacity

            if (status && GetDocument().CONCISEv_Deflection)
            {
                GetDocument().err_process_begin = "Error reported! Concise Deflection";
                InsertDeflection();

                List<string> myList = new List<string>();
                string myString = "";

                myString = "Df" + ".wmf";
                // As with the tendon profile, a missing deflection image skips both the image and
                // its caption without a message.
                if (File.Exists( myString ))
                {
                    GeneralDataBlock.AddBitmap(myString);

                    GeneralDataBlock.WriteFontStyleBlock("Times", 10, 1, 0, 0, 1);
                    myList.Clear();
                    myList.Add("DEFLECTION");
                    GeneralDataBlock.WriteTextBlock(myList);
                }
            } // id = A.11 - Deflection 

            // QUANTITIES
            if (status && GetDocument().CONCISEv_Quantities)
            {
                // Both figures start at zero. If InsertConcreteVolume throws before setting them,
                // they stay zero, and the averages below are skipped by the tol test.
                double concVolTotal = 0.0;
                
                double concArea = 0.0;

                try
                {
                    GetDocument().err_process_begin = "Error reported! Concise Quantities (conc. vol.)";
                    InsertConcreteVolume(ref concVolTotal, ref concArea);
                }
                catch
                {
                    string msg = " The concrete volume has not been calculated. \n Save the model from the input screen to calculate volume. \n ";
                    MessageBox.Show(msg);
                }

                double rbarWeightTotal = 0.0;

                // tol keeps the averages from dividing by zero or by a value too small to give a
                // meaningful ratio.
                double tol = 0.00001;

                // InsertRebarQuantity is outside the try, so an exception from it is not turned
                // into a message here and leaves the method.
                InsertRebarQuantity();
                try
                {
                    GetDocument().err_process_begin = "Error reported! Concise Rebar Block Quantities";

                    // Positive
                    BlockRebar myBlockR = new BlockRebar(GetDocument(), false, true, true);
                    rbarWeightTotal = myBlockR.ProcessBlockQuantities();

                    if (GetDocument().Redistributed == 1)
                    {
                        // Negative
                        rbarWeightTotal = 0.0;
                        // When Redistributed is 1 the total is reset and taken from the
                        // redistributed pass alone, so the first pass's value is not added to it.
                        BlockRebar myBlockRR = new BlockRebar(GetDocument(), true, true, true);
                        rbarWeightTotal += myBlockRR.ProcessBlockQuantities();
                    }

                    List<string> val = new List<string>();

                    // The returned quantity is scaled by a factor chosen by Unit, and then
                    // BaseRWeight is added. For example, a return of 2.0 under US gives 2.0 ×
                    // 490.67 = 981.34, plus BaseRWeight. SI and every other value of Unit use the
                    // same factor and the kg label. InsertUpdatedBaseWeight is called before
                    // BaseRWeight is read in each branch.
                    if (GetDocument().Unit == "US")  // US Customary
                    {
                        rbarWeightTotal = rbarWeightTotal * 490.67;
                        InsertUpdatedBaseWeight();
                        rbarWeightTotal += GetDocument().BaseRWeight;
                        // The format .00 has no required leading digit, so 0.5 prints as .50. The
                        // averages below use 0.00 and print 0.50.
                        val.Add(" Total weight of rebar = " + rbarWeightTotal.ToString(".00") + " lbs");
                    }
                    else if (GetDocument().Unit == "SI")  // SI Metric with a strange area unit
                    {
                        rbarWeightTotal = rbarWeightTotal * 7860.0;
                        InsertUpdatedBaseWeight();
                        rbarWeightTotal += GetDocument().BaseRWeight;
                        val.Add(" Total weight of rebar = " + rbarWeightTotal.ToString(".00") + " kg");
                    }
                    else   // MKS Metric engineering standard
                    {
                        rbarWeightTotal = rbarWeightTotal * 7860.0;
                        InsertUpdatedBaseWeight();
                        rbarWeightTotal += GetDocument().BaseRWeight;
                        val.Add(" Total weight of rebar = " + rbarWeightTotal.ToString(".00") + " kg");
                    }

                    string unitAreaWeight = getUnitWeightPerArea();
                    string unitVol = getUnitWeightPerVol();

                    // ' Create the strings describing the averages.


                    string valString = " Average rebar usage = ";
                    // Worked example: 1000 kg of rebar with concVolTotal 200 gives 5.00 in the
                    // per-area unit, and with concArea 40 gives 25.00 in the per-volume unit. Each
                    // part is added only when its divisor exceeds tol.
                    if (concVolTotal > tol)
                    {
                        // InsertConcreteVolume takes the area first, so concVolTotal holds the
                        // area and concArea the volume: weight over area is labelled with
                        // getUnitWeightPerArea, and weight over volume with getUnitWeightPerVol.
                        valString = valString + (rbarWeightTotal / concVolTotal).ToString("0.00") + " "
                                  + unitAreaWeight + ", ";
                    }

                    if (concArea > tol)
                    {
                        valString = valString + (rbarWeightTotal / concArea).ToString("0.00") + " " + unitVol;
                    }
                    // The average line is written only when at least one divisor passed, so with
                    // no concrete figures only the total weight appears.
                    if (concVolTotal > tol || concArea > tol)
                    {
                        val.Add(valString);
                    }

                    GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 10, 0, 0, 0, 0);
                    GeneralDataBlock.WriteTextBlock(val);
                    GeneralDataBlock.WriteBlankLine(1);
                }
                catch
                {
                    // Any failure from the quantity passes through to the text output lands here.
                    // The user sees one message, and the tendon weight step below still runs.
                    string msg = " Not all quantities could be determined.  ";
                    MessageBox.Show(msg);
                }

                // ' Tendon Weight

                try
                {
                    GetDocument().err_process_begin = "Error reported! Concise Tendon Weight";
                    // Both concrete figures are passed in the order InsertConcreteVolume filled
                    // them, so the swapped meaning noted above carries over.
                    InsertTendonWeight(concVolTotal, concArea);
                }
                catch
                {
                    string msg = " Not all quantities could be determined.  ";
                    MessageBox.Show(msg);
                }
            }


            // When a book exists, section 1 opens a new sheet named (1) and restarts row and
            // column at 1 before writing its title, and that sheet stays current for the steps
            // that follow.
            if (GetDocument().Sec_1 == true)
            {
                GetDocument().err_process_begin = "Error reported! 1 - User Specified General...";

                // (1) USER SPECIFIED GENERAL ANALYSIS AND DESIGN PARAMETERS
                List<string> myList = new List<string>();

                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 10, 1, 0, 1, 0);
                GeneralDataBlock.WriteBlankLine(1);
                myList.Add("1 - USER SPECIFIED GENERAL ANALYSIS AND DESIGN PARAMETERS");
                GeneralDataBlock.WriteTextBlock(myList);
                GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);
                GeneralDataBlock.WriteBlankLine(1);

                if (GetDocument().xlsBook != null)
                {
                    GetDocument().xlsSheet = GetDocument().xlsBook.addSheet("(1)");
                    GetDocument().xlsRow = 1;
                    GetDocument().xlsCol = 1;
                    GetDocument().xlsAlignH = AlignH.ALIGNH_LEFT;
                    GetDocument().xlsPutStr(0, 0, "1 - USER SPECIFIED GENERAL ANALYSIS AND DESIGN PARAMETERS");
                }
            }

            // RUN BLOCK PARAMETERS
            GetDocument().err_process_begin = "Error reported! Block Parameters";
            // From here the analysis blocks run in a fixed order whatever status is. Each is built
            // on the same shared document, so it sees the flags, writer and spreadsheet state set
            // above. Blocks tied to PTMode, IncludeLateral, Redistributed, StructuralSystem,
            // EffectiveForce or SkipLiveLoad run only for the value tested just before them.
            BlockParameters myBlockP = new BlockParameters(GetDocument());
            myBlockP.ProcessBlock();
            // RUN BLOCK GEOMETRY
            GetDocument().err_process_begin = "Error reported! Block Geometry";
            BlockGeometry myBlockG = new BlockGeometry(GetDocument());
            myBlockG.ProcessBlock();
            // RUN BLOCK LOADING
            GetDocument().err_process_begin = "Error reported! Block Loading";
            BlockLoading myBlockL = new BlockLoading(GetDocument());
            myBlockL.ProcessBlock();
            // RUN BLOCK SECTION
            GetDocument().err_process_begin = "Error reported! Block Section";
            BlockSectionProperties myBlockS = new BlockSectionProperties(GetDocument());
            myBlockS.ProcessBlock();
            // RUN BLOCK MOMENT SHEARS
            GetDocument().err_process_begin = "Error reported! Block Moment Shears";
            BlockMomentsShears myBlockMSh = new BlockMomentsShears(GetDocument());
            myBlockMSh.ProcessBlock();
            // RUN BLOCK MOMENT FOS
            GetDocument().err_process_begin = "Error reported! Block Moment FOS";
            BlockMomentsFOS myBlockMF = new BlockMomentsFOS(GetDocument());
            myBlockMF.ProcessBlock();

            // RUN BLOCK PT (only if PT is used)
            if (GetDocument().PTMode == 1)
            {
                GetDocument().err_process_begin = "Error reported! Block PT";
                BlockPT myBlockPT = new BlockPT(GetDocument());
                myBlockPT.ProcessBlock();
            }
            // RUN BLOCK FACTORED MOMENTS
            GetDocument().err_process_begin = "Error reported! Block Factored Mom.";
            BlockFactoredMoments myBlockFM = new BlockFactoredMoments(GetDocument());
            myBlockFM.ProcessBlock();
            // RUN BLOCK FACTORED LATERAL MOMENTS
            if (GetDocument().IncludeLateral == 1)
            {
                GetDocument().err_process_begin = "Error reported! Factored Lat. Mom.";
                BlockFactoredLateralMoment myBlockFLM = new BlockFactoredLateralMoment(GetDocument());
                myBlockFLM.ProcessBlock();
            }
            // RUN BLOCK REBAR
            GetDocument().err_process_begin = "Error reported! Block Rebar";
            // The full rebar block runs once with false as its first argument and, when
            // Redistributed is 1, a second time with true, matching the two quantity passes above.
            BlockRebar myBlockREBAR = new BlockRebar(GetDocument() , false, true, true);
            myBlockREBAR.ProcessBlock(false);
            if (GetDocument().Redistributed == 1)
            {
                GetDocument().err_process_begin = "Error reported! Block RDS Rebar";
                BlockRebar myBlockREBARR = new BlockRebar(GetDocument(),true, true, true);
                myBlockREBARR.ProcessBlock(false);
            }
            if (GetDocument().Sec_10_3 == true)
            {
                GetDocument().err_process_begin = "Error reported! Inserting Section 10.3";
                InsertSection10_3(false);
            }
            // RUN BLOCK ONE WAY SHEAR
            if (GetDocument().StructuralSystem != 2)
            {
                GetDocument().err_process_begin = "Error reported! Block One Way Shear";
                BlockOneWayShear myBlockOSH = new BlockOneWayShear(GetDocument());
                myBlockOSH.ProcessBlock();
            }
            else
            {  // Punching Shear
                GetDocument().err_process_begin = "Error reported! Block Punching Shear";
                BlockPunchingShear myBlockPUC = new BlockPunchingShear(GetDocument());
                myBlockPUC.ProcessBlock(false);
            }
            // RUN BLOCK DEFLECTION
            GetDocument().err_process_begin = "Error reported! Block Deflection";
            BlockDeflection myBlockDEFLECTION = new BlockDeflection(GetDocument());
            myBlockDEFLECTION.ProcessBlock();
            // RUN BLOCK FRICTION
            if (GetDocument().EffectiveForce == 2)
            {
                GetDocument().err_process_begin = "Error reported! Block Friction";
                BlockFriction myBlockFriction = new BlockFriction(GetDocument());
                myBlockFriction.ProcessBlock();
            }
            // RUN BLOCK UNABLANCED MOMENT
            if (GetDocument().StructuralSystem == 2)
            {
                GetDocument().err_process_begin = "Error reported! Block Unbalanced Mom.";
                BlockUnablancedMoment myBlockUM = new BlockUnablancedMoment(GetDocument());
                myBlockUM.ProcessBlock();
            }
            // RUN BLOCK CRACK WITH
            GetDocument().err_process_begin = "Error reported! Block Crack Width Summary";
            BlockCrackWidth myBlockCW = new BlockCrackWidth(GetDocument());
            myBlockCW.ProcessBlock();
            
            // TABULAR COMPACT
            if (status && GetDocument().Sec_Tabular_Compact == true)
            {
                GetDocument().err_process_begin = "Error reported! Block Tabular Compact";
                // Only a page break is written here, between the blocks above and the detailed
                // blocks that follow.
                GeneralDataBlock.AddPageBreak();
            }   // Sec_Tabular_Compact

            // RUN BLOCK DETAILED PTCGS
            if (GetDocument().PTMode == 1)
            {
                GetDocument().err_process_begin = "Error reported! Block Detailed PTCGS";
                BlockDetailedPTCGS myBlockDPTCGS = new BlockDetailedPTCGS(GetDocument());
                myBlockDPTCGS.ProcessBlock();
                // RUN BLOCK BALANCE LOADING
                GetDocument().err_process_begin = "Error reported! Block Balance Loading";
                BlockDetailedBalancedLoading myBlockDBL = new BlockDetailedBalancedLoading(GetDocument());
                myBlockDBL.ProcessBlock();
            }
            // RUN BLOCK DETAILED MOMENTS
            GetDocument().err_process_begin = "Error reported! Block Detailed Moments";
            BlockDetailedMoments myBlockDM = new BlockDetailedMoments(GetDocument());
            myBlockDM.ProcessBlock();
            // RUN BLOCK DETAILED SHEARS
            GetDocument().err_process_begin = "Error reported! Block Detailed Shears";
            BlockDetailedShears myBlockDSH = new BlockDetailedShears(GetDocument());
            myBlockDSH.ProcessBlock();
            // RUN BLOCK DETAILED FACTORED MOMENT
            GetDocument().err_process_begin = "Error reported! Block Detailed Factor Moment";
            BlockDetailedFactoredMoment myBlockDFM = new BlockDetailedFactoredMoment(GetDocument());
            myBlockDFM.ProcessBlock();
            // RUN BLOCK DETAILED FACTORED LATERAL MOMENT
            if (GetDocument().IncludeLateral == 1)
            {
                GetDocument().err_process_begin = "Error reported! Block Detailed Fact. Lat. Mom.";
                BlockDetailedFactoredLateralMoment myBlockDFLM = new BlockDetailedFactoredLateralMoment(GetDocument());
                myBlockDFLM.ProcessBlock();
            }
            // The detailed stress and required-PT blocks, like the PTCGS and balanced loading
            // blocks above, run only when PTMode is 1.
            if (GetDocument().PTMode == 1)
            {
                // RUN BLOCK DETAILED STRESSES
                GetDocument().err_process_begin = "Error reported! Block Detailed Stresses";
                BlockDetailedStresses myBlockDS = new BlockDetailedStresses(GetDocument());
                myBlockDS.ProcessBlock();
                // RUN BLOCK DETAILED PTREQ
                GetDocument().err_process_begin = "Error reported! Block Detailed PT Req.";
                BlockDetailedPTREQ myBlockDPTEQ = new BlockDetailedPTREQ(GetDocument());
                myBlockDPTEQ.ProcessBlock();
            }
            // RUN BLOCK DETAILED REBAR
            GetDocument().err_process_begin = "Error reported! Block Detailed Rebar";
            BlockDetailedRebar myBlockDR = new BlockDetailedRebar(GetDocument());
            myBlockDR.ProcessBlock();

            // RUN BLOCK DETAILED PUNCHING SHEAR
            if (GetDocument().StructuralSystem == 2)
            {  // Punching Shear
                GetDocument().err_process_begin = "Error reported! Block Detailed Pun. Shear";
                BlockDetailedPunchingShear myBlockDPH = new BlockDetailedPunchingShear(GetDocument());
                myBlockDPH.ProcessBlock();
            }
            // RUN BLOCK DETAILED FRICTION
            if (GetDocument().EffectiveForce == 2)
            {
                GetDocument().err_process_begin = "Error reported! Block Detailed Friction";
                BlockDetailedFriction myBlockDFO = new BlockDetailedFriction(GetDocument());
                myBlockDFO.ProcessBlock();
            }
            // RUN BLOCK DETAILED UNABLANCED MOMENT
            if (GetDocument().StructuralSystem == 2)
            {
                GetDocument().err_process_begin = "Error reported! Block Detailed Unbal. Mom.";
                BlockDetailedUnbalancedMoment myBlockDUB = new BlockDetailedUnbalancedMoment(GetDocument());
                myBlockDUB.ProcessBlock();
            }
            // MOMENT CAPACITY
            GetDocument().err_process_begin = "Error reported! Block Moment Capacity";
            BlockMomentCapacity myBlockMC = new BlockMomentCapacity(GetDocument());
            myBlockMC.ProcessBlock();
            // RUN BLOCK DETAILED DEFLECTIONS
            GetDocument().err_process_begin = "Error reported! Block Detailed Deflections";
            BlockDetailedDeflections myBlockDDEF = new BlockDetailedDeflections(GetDocument());
            myBlockDDEF.ProcessBlock();

            if (GetDocument().SkipLiveLoad == 1)
            {
                // RUN BLOCK DETAILED DEFLECTIONS LIVE LOAD
                GetDocument().err_process_begin = "Error reported! Block Detailed Deflections Live Load";
                // The live load deflection detail runs only when SkipLiveLoad equals 1.
                BlockDetailedDeflectionsLiveLoad myBlockDDLL = new BlockDetailedDeflectionsLiveLoad(GetDocument());
                myBlockDDLL.ProcessBlock();
            }

            // TABULAR DETAILED
            GetDocument().err_process_begin = "Error reported! Block Tabular Detailed";
            if (status && GetDocument().Sec_Tabular_Detailed == true)
            {
                // WRITE PAGEBREAKS
                GeneralDataBlock.AddPageBreak();
            }  // Sec_Tabular_Detailed


            if (status == true)
            {
                // APPEND SHELL GRAPHS
                GetDocument().err_process_begin = "Error reported! Block Shell Graphs";
                // Shell graphs depend on status alone. The builder graphics also need
                // Sec_Load_Combo, and the legend needs both status and Sec_Legend.
                AddShellGraphs();
            }
            // 
            if (status && GetDocument().Sec_Load_Combo == true)
            {
                // APPEND BUILDERSUM GRAPHICS
                GetDocument().err_process_begin = "Error reported! Block Sum Graphs";
                AddBuildersumGraphics();
            }
            
            // RUN BLOCK LEGEND
            GetDocument().err_process_begin = "Error reported! Block Legend";

            if (GetDocument().Sec_Legend == true)
            {
                if (status == true)
                {
                    CreateLegend();
                }
            }

            // The closing steps test PrintStatus, which equals status, so the writer is closed
            // only when it was opened above.
            if (GetDocument().PrintStatus)
            {
                GetDocument().err_process_begin = "Error reported! Footer";

                // Write the footer
                GeneralDataBlock.WriteFooter();

                // The end markers come after the footer and before Close, which flushes the writer
                // and releases the file.
                GetDocument().myWriter.WriteLine("~SCRIPT_END");
                GetDocument().myWriter.WriteLine("@@@EOF@@@");

                GetDocument().myWriter.Close();

                try
                {
                    // The writer is already closed, so a failed save or launch loses only the
                    // spreadsheet, and the text report is complete on disk.
                    if (GetDocument().xlsBook != null)
                    {
                        GetDocument().xlsBook.save(GetDocument().xlsFile);

                        // Starting a process with a file path opens the file in the program
                        // registered for its extension.
                        Process.Start(GetDocument().xlsFile);
                    }
                }
                catch
                {
                    string msg = "Spreadsheet book object could not be saved.\nCreation of spreadsheet report abandoned.";
                    MessageBox.Show(this, msg);
                }

                GetDocument().err_process_begin = ""; 
            }

            GetDocument().err_process_begin = "";
        }
        #endregion

        /// <summary>
        /// Checkable tree of available sections; SettingsSaver is built on it and restores its
        /// state when the form loads.
        /// </summary>
        private TriStateTreeView mySourceTree;
        /// <summary>
        /// Tree of chosen sections that AddToTOC walks to build the contents list.
        /// </summary>
        private TreeView myTargetTree;
        private ComboBox comboBoxSelectionSet;
        /// <summary>
        /// Read at the start of ProcessBlocks to decide whether a workbook is built at all.
        /// </summary>
        private CheckBox chkCreateExcel;

        public CDoc myDoc;
        public Process myProcess;
        private SettingsSaver mySettingsSaver;
        /// <summary>
        /// Its FileName is the report path opened by ProcessBlocks and the base the workbook name
        /// is derived from.
        /// </summary>
        public SaveFileDialog mySaveDialog;

        #region GUI Functions and Windows Create code

        private void Exit_Click(Object sender, EventArgs e)
        {
            Close(); //close the application
        }

        private void generateReportToolStripMenuItem_Click(Object sender, EventArgs e)
        {
            // The menu items forward to the button handlers, so both routes share one
            // implementation.
            this.GenerateReport_Click_1(sender, e);
        }

        private void viewReportToolStripMenuItem_Click(Object sender, EventArgs e)
        {
            this.ViewReport_Click_1(sender, e);
        }

        private void exitToolStripMenuItem_Click(Object sender, EventArgs e)
        {
            Close();
        }

        private void openExistingReportToolStripMenuItem_Click(Object sender, EventArgs e)
        {
            // Opens a chosen report in the program registered for .rtf files and blocks this
            // form's thread until that program exits.
            OpenFileDialog myDialog = new OpenFileDialog();
            myDialog.Filter = "*.rtf|*.rtf";
            if (myDialog.ShowDialog() == DialogResult.OK)
            {
                myProcess = System.Diagnostics.Process.Start(myDialog.FileName);
                myProcess.WaitForExit();
                myProcess.Close();
            }
        }

        /// <summary>
        /// Restores state in this order: read the saved selection set names, read company info,
        /// fill the combo box, restore the first set into the source tree, then refresh and rebuild
        /// the report tree. If the names cannot be read, it returns before filling the combo box.
        /// If the restore fails, the combo box is filled but the tree is not refreshed and no entry
        /// is selected.
        /// </summary>
        private void ReportGenerator_Load(Object sender, EventArgs e)
        {
            // Restore the last settings on opening the menu
            mySettingsSaver = new SettingsSaver(mySourceTree, myDoc);
            if (mySettingsSaver.XMLGetNamesFromFile() == false)
            {
                MessageBox.Show("No Default settings were found");
                return;
            }

            ReadCompanyInfo();

            // Populate comoboBoxSelectionSet with list of selectionSet
            comboBoxSelectionSet.Items.Clear();
            foreach (string selectionSet in mySettingsSaver.UserSettingsList)
            {
                comboBoxSelectionSet.Items.AddRange(new Object[] { selectionSet });
            }

            if (mySettingsSaver.RestoreState(mySourceTree, 0) == false)
            {
                MessageBox.Show("No Default settings were restored");
                return;
            }
            mySourceTree.Refresh();
            UpdateReportTree();
            // Setting SelectedIndex raises the combo box's selection change event, so any handler
            // attached to it runs once here with index 0.
            comboBoxSelectionSet.SelectedIndex = 0;
        }

        /// <summary>
        /// The list is rebuilt from the target tree's nodes on every call, so the tree must already
        /// hold the chosen sections. It ends with a page break so the sections begin on a new page.
        /// </summary>
        private void CreateTOC()
        {
            TOC.Clear();
            TreeNodeCollection myNodeCollection = myTargetTree.Nodes;

            AddToTOC(myNodeCollection);

            List<string> myList = new List<string>();
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 10, 1, 0, 1, 0);
            myList.Clear();
            myList.Add("\nTABLE OF CONTENT:\n");
            GeneralDataBlock.WriteTextBlock(myList);
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 10, 0, 0, 0, 0);
            GeneralDataBlock.WriteTextBlock(TOC);

            GeneralDataBlock.AddPageBreak();
        }


        /// <summary>
        /// Walks the tree depth first, writing each parent before its children. Nodes labelled
        /// Report Cover or Table of Contents are left out, but their children are still visited. A
        /// node at Level n gets n+1 groups of seven spaces, and levels 0 and 1 also get a leading
        /// newline. So Level 0 gives a newline and 7 spaces, while Level 2 gives 21 spaces and no
        /// newline.
        /// </summary>
        private void AddToTOC(TreeNodeCollection myNodeCollection)
        {
            string indentation;

            foreach (TreeNode myNode in myNodeCollection)
            {
                if (myNode.Text != "Report Cover" && myNode.Text != "Table of Contents")
                {
                    indentation = "";
                    if (myNode.Level <= 1) indentation = "\n";
                    for (int i = 0; i <= myNode.Level; i++)
                    {
                        indentation += "       ";
                    }
                    TOC.Add(indentation + myNode.Text);
                }
                if (myNode.Nodes != null) AddToTOC(myNode.Nodes);

            }
        }

        private void ReadCompanyInfo()
        {
            mySettingsSaver.XMLGetCompInfo();
        }

        /// <summary>
        /// Writes the cover to the report and, when a book exists, to the current sheet. The logo
        /// is the company logo if one is set, otherwise a default bitmap under ProgramFolder.
        /// ProgramFolder must end with a path separator, because the relative path is appended
        /// directly. A missing image file is skipped without a message.
        /// </summary>
        private void CreateCoverPage()
        {
            // GENERAL PARAMETERS PAGE
            string logo;
            if (GetDocument().CompanyLogo == "")
            {
                logo = GetDocument().ProgramFolder.Trim() + "report\\adapt.bmp";
            }
            else
            {
                logo = GetDocument().CompanyLogo;
            }
            if (File.Exists(logo))
            {
                GeneralDataBlock.AddBitmap(logo);
            }
            GeneralDataBlock.WriteBlankLine(2);

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 20, 1, 0, 0, 1);
            List<string> myList = new List<string>();
            myList.Add(GetDocument().GeneralTitle);
            myList.Add(GetDocument().SpecificTitle);
            GeneralDataBlock.WriteTextBlock(myList);

            int addpictureResult;

            if (GetDocument().xlsBook != null)
            {
                GetDocument().xlsRow = 1;
                GetDocument().xlsCol = 1;

                if (File.Exists(logo))
                {
                    try
                    {
                        // addPicture signals failure with -1, and then no picture is placed. Any
                        // exception is swallowed, so a bad image never stops the cover page.
                        addpictureResult = GetDocument().xlsBook.addPicture(logo);
                        if (addpictureResult != -1)
                        {
                            GetDocument().xlsSheet.setPicture(1, 1, addpictureResult);
                        }
                    }
                    catch
                    {
                    }
                }

                // Row trace: the title goes in row 10 and the company line in row 11 when
                // CompanyInfo1 is not blank. Project name follows at 12, specific title at 13,
                // file name at 14 and date at 15, because the row advances whether or not the
                // company line is written.
                GetDocument().xlsRow = 10;
                GetDocument().xlsCol = 1;

                GetDocument().xlsAlignH = AlignH.ALIGNH_LEFT;
                
                GetDocument().xlsAlignH = AlignH.ALIGNH_LEFT;
                GetDocument().xlsPutStr(0,0, "Acme-PTRC - Spreadsheet Report");
                GetDocument().xlsRow = GetDocument().xlsRow + 1;

                if (GetDocument().CompanyInfo1.Trim() != "")
                {
                    GetDocument().xlsPutStr(0,0, "Company: ");
                    GetDocument().xlsPutStr(0,2, GetDocument().CompanyInfo1.Trim() + ", " + GetDocument().CompanyInfo2.Trim());
                }

                GetDocument().xlsRow = GetDocument().xlsRow + 1;
                GetDocument().xlsCol = 1;
                GetDocument().xlsPutStr(0,0, "Project Name: ");
                GetDocument().xlsPutStr(0,2, GetDocument().GeneralTitle.Trim());


                GetDocument().xlsRow = GetDocument().xlsRow + 1;
                GetDocument().xlsCol = 1;
                GetDocument().xlsPutStr(0,0, "Specific Title: ");
                GetDocument().xlsPutStr(0, 2, GetDocument().SpecificTitle.Trim());

                GetDocument().xlsRow = GetDocument().xlsRow + 1;
                GetDocument().xlsCol = 1;
                GetDocument().xlsPutStr(0,0, "Project File Name: ");
                GetDocument().xlsPutStr(0,2, GetDocument().FileName.Trim());

                GetDocument().xlsRow = GetDocument().xlsRow + 1;
                GetDocument().xlsCol = 1;
                GetDocument().xlsPutStr(0,0, "Date of Generation: ");
                GetDocument().xlsPutStr(0, 2, DateTime.Now.Date.ToLongDateString().ToString());
            }


            // VIEW PAGE
            string sfile = "";
            // The view image path is ArgumentList[0], a backslash, ArgumentList[1] and .bmp, so
            // entries dir and slab give dir\slab.bmp. ArgumentList must hold at least two entries
            // or this line throws.
            sfile = GetDocument().ArgumentList[0] + "\\" + GetDocument().ArgumentList[1] + ".bmp";
            if (File.Exists(sfile))
            {
                GeneralDataBlock.AddBitmap(sfile);
            }

            if (GetDocument().xlsBook != null)
            {
                // The view image is placed at row 17, below the text rows that end at 15.
                GetDocument().xlsRow = 17;
                GetDocument().xlsCol = 1;

                if (File.Exists(sfile))
                {
                    try
                    {
                        addpictureResult = GetDocument().xlsBook.addPicture(sfile );
                        if (addpictureResult != -1)
                        {
                            GetDocument().xlsSheet.setPicture(17 , 1, addpictureResult);
                        }
                    }
                    catch
                    {
                    }
                }
            }


            GeneralDataBlock.WriteBlankLine(2);

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 10, 0, 0, 0, 1);
            GeneralDataBlock.WriteBlankLine(1);
            myList.Clear();
            // The printed date and time come from the clock when the cover is written, the same
            // day the spreadsheet's generation date records.
            myList.Add(DateTime.Today.ToLongDateString().ToString());
            myList.Add(DateTime.Now.ToShortTimeString());
            GeneralDataBlock.WriteTextBlock(myList);

            // ALL OTHER SECTIONS
            GeneralDataBlock.AddPageBreak();
        }

        /// <summary>
        /// These heading helpers all return true. The design criteria and project parameters
        /// headings end with a page break. The parameters-and-loads heading does not, so the
        /// content after it continues on the same page.
        /// </summary>
        Boolean InsertDesignCriteria()
        {
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 12, 1, 0, 0, 0);
            GeneralDataBlock.WriteBlankLine(1);

            List<string> myList = new List<string>();
            myList.Clear();
            myList.Add("A. Design Criteria ");
            GeneralDataBlock.WriteTextBlock(myList);
            myList.Clear();

            GeneralDataBlock.AddPageBreak();
            return true;
        }

        Boolean InsertDesignPL()
        {
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 12, 1, 0, 0, 0);
            GeneralDataBlock.WriteBlankLine(1);
            List<string> myList = new List<string>();
            myList.Clear();
            myList.Add("A. Design Parameters and Load Combinations ");
            GeneralDataBlock.WriteTextBlock(myList);
            myList.Clear();
            return true;
        }

        Boolean InsertDesignParam()
        {
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 12, 1, 0, 0, 0);
            GeneralDataBlock.WriteBlankLine(1);
            List<string> myList = new List<string>();
            myList.Clear();
            myList.Add("A.1 Project Design Parameters ");
            GeneralDataBlock.WriteTextBlock(myList);
            myList.Clear();

            GeneralDataBlock.AddPageBreak();
            return true;
        }
        #endregion
    }
}
