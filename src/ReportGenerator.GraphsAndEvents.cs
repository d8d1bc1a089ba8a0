/*
 * Writes graph images and their captions into the report through GeneralDataBlock, runs the full
 * report build when the generate button is clicked, and keeps named selection sets of the section
 * tree through mySettingsSaver. On generate, the code asks for an .rtf name, builds and runs the
 * builder sum step, copies the style file, writes the blocks into a matching .rpt file, runs the
 * external converter on that .rpt and then opens the .rtf. Graph file names are relative, so they
 * are looked up in the current directory, which the generate handler sets to the run folder. The
 * selection set handlers treat combo box index 0 as the default set. The Section 10 helpers move
 * twelve flags to and from a bool array in one fixed order.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics; 
using SIL.FieldWorks.Common.Controls;



namespace ReportGenerator
{        
	public partial class ReportGenerator :  Form
    {
        #region Private Variables

        /// <summary>
        /// Groups the identifiers of a bar, its span and its segment with the bar's start position,
        /// length, area, location, cover, size and spacing.
        /// </summary>
        private struct MeshbarArea
        {
            public int barId;
            public int spanId;
            public int segId;
            public double xstart;
            public double length;
            public double area;
            public int location;
            public double cover;
            public double size;
            public double spacing;
        };

        #endregion

        #region Graphs
        /// <summary>
        /// For each enabled shell graph whose file exists, this adds the image and then a bold
        /// Times 10 caption under it. After that it calls PrintLoadCaseGraphs once for each enabled
        /// load case, in a fixed order.
        /// </summary>
        private void AddShellGraphs()
        {
            string filename = "";
            List<string> mytext = new List<string>();
            int iGraphType = 0;
            int iTotalVisible = 0;

            // The four shell graph flags are checked together, so the page break test below is
            // only reached when at least one of them is on.
            if (GetDocument().PTForceGraph || GetDocument().PTHeightGraph ||
                GetDocument().DeflectionGraph || GetDocument().CrackWidthGraph)
            {
                if (GetDocument().PTForceGraph)
                {
                    filename = "PT - Fr.wmf";
                    if (File.Exists(filename) == true)
                    {
                        GeneralDataBlock.AddBitmap(filename);
                        iGraphType = 1 - iGraphType;

                        GeneralDataBlock.WriteFontStyleBlock("Times", 10, 1, 0, 0, 1);
                        mytext.Clear();
                        mytext.Add("POST-TENSIONING");
                        mytext.Add("REQUIRED AND PROVIDED");
                        GeneralDataBlock.WriteTextBlock(mytext);
                        iTotalVisible++;
                    }
                }
                if (GetDocument().PTHeightGraph)
                {
                    filename = "PT - Ht.wmf";
                    if (File.Exists(filename) == true)
                    {
                        GeneralDataBlock.AddBitmap(filename);
                        iGraphType = 1 - iGraphType;

                        GeneralDataBlock.WriteFontStyleBlock("Times", 10, 1, 0, 0, 1);
                        mytext.Clear();
                        mytext.Add("POST-TENSIONING");
                        mytext.Add("PROFILE");
                        GeneralDataBlock.WriteTextBlock(mytext);
                        iTotalVisible++;
                    }
                }

                if (GetDocument().DeflectionGraph)
                {
                    filename = "Df.wmf";
                    if (File.Exists(filename) == true)
                    {
                        GeneralDataBlock.AddBitmap(filename);

                        GeneralDataBlock.WriteFontStyleBlock("Times", 10, 1, 0, 0, 1);
                        mytext.Clear();
                        mytext.Add("DEFLECTION");
                        GeneralDataBlock.WriteTextBlock(mytext);
                        iTotalVisible++;
                    }
                }
                if (GetDocument().CrackWidthGraph)
                {
                    filename = "Crack_Width.wmf";
                    if (File.Exists(filename) == true)
                    {
                        GeneralDataBlock.AddBitmap(filename);
                        GeneralDataBlock.WriteFontStyleBlock("Times", 10, 1, 0, 0, 1);
                        mytext.Clear();
                        mytext.Add("CRACK WIDTH");
                        GeneralDataBlock.WriteTextBlock(mytext);
                        iTotalVisible++;
                    }
                }

                // A page break is added only when two or more graphs were written. With one or
                // none, the content that follows stays on the same page. For example, if only the
                // deflection graph is written, iTotalVisible is 1 and no break is added.
                if (iTotalVisible > 1)
                {
                    GeneralDataBlock.AddPageBreak();
                }
            }

            // Each prefix becomes part of the graph file names. For example, "LL" makes
            // PrintLoadCaseGraphs look for "Mn - LL.wmf", "Sh - LL.wmf", "St - LL.wmf" and "Df -
            // LL.wmf".
            if (GetDocument().SWGraph)
            {
                PrintLoadCaseGraphs("Selfweight", "SW");
            }
            if (GetDocument().SDLGraph)
            {
                PrintLoadCaseGraphs("Super Imposed Dead Load", "SDL");
            }
            if (GetDocument().LLGraph)
            {
                PrintLoadCaseGraphs("Live Load", "LL");
            }
            if (GetDocument().XLGraph)
            {
                PrintLoadCaseGraphs("Other Load", "X");
            }
            if (GetDocument().PTLGraph)
            {
                PrintLoadCaseGraphs("Prestressing Load", "PT");
            }
            if (GetDocument().HYPGraph)
            {
                PrintLoadCaseGraphs("Hyper Static Load", "HYP");
            }
        }



        /// <summary>
        /// Lays out one load case as an Arial 12 heading, then a row of moment and shear images
        /// with their captions, then a row of stress and deflection images with their captions, and
        /// finally a page break. iGraphType alternates between 0 and 1 for each image placed and is
        /// passed to AddBitmap. The value an image gets therefore depends on how many images came
        /// before it. For example, if the moment file is missing, the shear image gets 0.
        /// </summary>
        private void PrintLoadCaseGraphs(String loadcase, String filenameprefix)
        {
            int iGraphType = 0;

            List<String> mytext = new List<string>();
            String str;
            String filename = "";
            String filenamemn = "";
            String filenamesh = "";
            String filenamest = "";
            String filenamedf = "";

            str = "";
            // For the prefix "SW", the four names are "Mn - SW.wmf", "Sh - SW.wmf", "St - SW.wmf"
            // and "Df - SW.wmf".
            filenamemn = "Mn - " + filenameprefix + ".wmf";
            filenamesh = "Sh - " + filenameprefix + ".wmf";
            filenamest = "St - " + filenameprefix + ".wmf";
            filenamedf = "Df - " + filenameprefix + ".wmf";

            // When none of the four files exists, nothing is written at all: no heading, no
            // captions and no page break.
            if (File.Exists(filenamemn) == false && File.Exists(filenamesh) == false &&
                File.Exists(filenamest) == false && File.Exists(filenamedf) == false)
            {
                return;
            }

            GeneralDataBlock.WriteFontStyleBlock("Arial", 12, 1, 0, 0, 1);
            mytext.Clear();
            mytext.Add("LOAD CASE: " + loadcase);
            GeneralDataBlock.WriteTextBlock(mytext);
            GeneralDataBlock.WriteBlankLine(1);

            if (File.Exists(filenamemn) == true)
            {
                GeneralDataBlock.AddBitmap(filenamemn, iGraphType);
                iGraphType = 1 - iGraphType;
            }
            if (File.Exists(filenamesh) == true)
            {
                GeneralDataBlock.AddBitmap(filenamesh, iGraphType);
                iGraphType = 1 - iGraphType;
            }

            str = "";

            GeneralDataBlock.WriteBlankLine(1);
            GeneralDataBlock.WriteFontStyleBlock("Times", 10, 1, 0, 0, 1);
            mytext.Clear();
            // If the moment file is missing, the shear caption still starts with four tabs. The
            // caption line is written even when both files are missing, and it is then empty.
            if (File.Exists(filenamemn) == true)
            {
                str = "MOMENT";
            }
            if (File.Exists(filenamesh) == true)
            {
                str = str + "\t\t\t\tSHEAR";
            }

            mytext.Add(str);

            GeneralDataBlock.WriteTextBlock(mytext);
            GeneralDataBlock.WriteBlankLine(1);

            // The stress image is placed only when PTMode is 1. In any other mode, an existing
            // stress file is ignored.
            if (GetDocument().PTMode == 1)
            {
                if (File.Exists(filenamest) == true)
                {
                    GeneralDataBlock.AddBitmap(filenamest, iGraphType);
                    iGraphType = 1 - iGraphType;
                }
            }
            if (File.Exists(filenamedf) == true)
            {
                GeneralDataBlock.AddBitmap(filenamedf, iGraphType);
                iGraphType = 1 - iGraphType;
            }
            str = "";
            mytext.Clear();

            GeneralDataBlock.WriteBlankLine(1);
            // No new style block is written here unless PTMode is 1.
            if (GetDocument().PTMode == 1)
            {
                GeneralDataBlock.WriteFontStyleBlock("Times", 10, 1, 0, 0, 1);
                if (File.Exists(filenamest) == true)
                {
                    str = "STRESS";
                }
            }

            // In PTMode 1, the deflection caption follows four tabs, even when there is no stress
            // caption in front of it. In other modes, it starts the line.
            if (File.Exists(filenamedf) == true)
            {
                if (GetDocument().PTMode == 1)
                {
                    str = str + "\t\t\t\tDEFLECTION";
                }
                else
                {
                    str = str + "DEFLECTION";
                }
            }

            mytext.Add(str);
            GeneralDataBlock.WriteTextBlock(mytext);

            // Every load case that had at least one file ends with a page break.
            GeneralDataBlock.AddPageBreak();
        }

        #endregion



        private void myReportTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            
        }

        private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// First stores the section choices, then checks for a program folder and asks for an .rtf
        /// name. It then runs the builder sum step in the run folder, copies the style file, writes
        /// the .rpt and runs the external converter on it. Last, it opens the resulting .rtf.
        /// </summary>
        private void GenerateReport_Click_1(object sender, EventArgs e)
        {
            SetSectionValues();    
            mySaveDialog.Filter = "*.rtf | *.rtf";
            mySaveDialog.AddExtension = true;
            mySaveDialog.InitialDirectory = GetDocument().ArgumentList[0];
            // ArgumentList[0] is used both as the dialog start folder and, with a backslash
            // appended, as the run folder.
            string runFolder = GetDocument().ArgumentList[0].Trim() + "\\";
            // The style file and the converter paths are both built from ProgramFolder, so the
            // method stops before the dialog when it is empty.
            if (GetDocument().ProgramFolder == "")
            {
                MessageBox.Show("Report Generator Cannot find the location of ADAPT program.");
                return;
            }


            // After an earlier run, FileName holds the .rpt name, because it is set to that
            // further down. This changes it back, so the dialog offers the .rtf again. For
            // example, "job.rpt" becomes "job.rtf".
            if (mySaveDialog.FileName.EndsWith(".rpt") == true)
            {
                int endcharloc = mySaveDialog.FileName.Length;
                mySaveDialog.FileName = mySaveDialog.FileName.Substring(0, endcharloc - 4) + ".rtf";
            }


            if (mySaveDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // Setting the current directory here makes the relative graph file names and
                    // the builder sum step work in the run folder.
                    Directory.SetCurrentDirectory(runFolder);
                    CreateBuilderSumFile();
                    CallBuildersum();

                    // Adding the extension ensures that the Substring below removes exactly
                    // ".rtf". For example, "C:\run\job" becomes "C:\run\job.rtf", and the .rpt
                    // file is then "C:\run\job.rpt".
                    if (mySaveDialog.FileName.EndsWith(".rtf") == false)
                    {
                        mySaveDialog.FileName = mySaveDialog.FileName + ".rtf";
                    }

                    int iLength = mySaveDialog.FileName.Length;
                    string myrptfile = mySaveDialog.FileName.Substring(0, iLength - 4) + ".rpt";
                    string myrtffile = mySaveDialog.FileName;

                    // FileName is left holding the .rpt name. The .rpt check near the top of the
                    // method turns it back into .rtf on the next click.
                    mySaveDialog.FileName = myrptfile;

                    try
                    {
                        string sourcestylefile = GetDocument().ProgramFolder + @"Report\report.sty";
                        // myrptfile has the same length as the .rtf name, so removing its last
                        // four characters gives, for example, "C:\run\job.sty", next to the
                        // report.
                        string destinationstylefile = myrptfile.Substring(0, iLength - 4) + ".sty";
                        if (File.Exists(sourcestylefile) == true)
                        {
                            // File.Copy without the overwrite flag throws when the target exists,
                            // so any old style file is deleted first. A failure here only shows a
                            // message, and the build goes on.
                            File.Delete(destinationstylefile);
                            File.Copy(sourcestylefile, destinationstylefile);
                        }
                    }
                    catch { MessageBox.Show("Error copying style file."); }

                    // processed tells the two failure stages apart. It is false while
                    // ProcessBlocks runs and true afterwards.
                    bool processed = false;
                    try
                    {
                        Directory.SetCurrentDirectory(runFolder);
                        ProcessBlocks(true);
                        processed = true;

                        // The program path is not quoted: Mono does not find a quoted one.
                        myProcess = System.Diagnostics.Process.Start(GetDocument().ProgramFolder + @"Report\adptrgexe", "\"" + myrptfile + "\"");
                        // Waiting for the converter to exit ensures the .rtf is complete before
                        // ReportView opens it.
                        myProcess.WaitForExit();
                        myProcess.Close();

                        ReportView(myrtffile);

                    }
                    // A failure inside ProcessBlocks goes on to the handler below, which names
                    // the section.
                    catch when (processed)
                    {
                        // Any exception after ProcessBlocks succeeds ends up here, whether it
                        // comes from starting the converter, waiting for it or viewing the file.
                        MessageBox.Show("error locating adptrgexe");
                    }
                }
                catch
                {
                    // The report file is closed, so that it is not left open and locked.
                    if (GetDocument().myWriter != null)
                        GetDocument().myWriter.Close();
                    // This handler also catches failures from CreateBuilderSumFile and
                    // CallBuildersum. When err_process_begin is empty, the failure is reported as
                    // a file already open. Otherwise the message names the section, and the field
                    // is cleared so that a later failure does not repeat that name.
                    if (GetDocument().err_process_begin == "")
                    {
                        MessageBox.Show("Selected file is already open. Either close the file or choose another name.");
                    }
                    else
                    {
                        MessageBox.Show(GetDocument().err_process_begin + " was unsuccessful, disable this section, and retry ");
                        GetDocument().err_process_begin = "";
                    }
                }

            }
        }


        #region Menu Events



        private void CompanyInfo_Click(object sender, EventArgs e)
        {
            // XMLUpdateCompany is called only after the modal dialog has closed, so it saves
            // whatever the dialog left in the document.
            CompanyInformation CompInfo = new CompanyInformation(GetDocument());
            CompInfo.ShowDialog();
            mySettingsSaver.XMLUpdateCompany();            
        }

        private void ViewReport_Click_1(object sender, EventArgs e)
        {
            // Opens any chosen .rtf in the viewer without generating a new report.
            OpenFileDialog myOpenDialog = new OpenFileDialog();
            myOpenDialog.Filter = "*.rtf | *.rtf";
            myOpenDialog.AddExtension = true;
            myOpenDialog.InitialDirectory = GetDocument().ArgumentList[0];

            if (myOpenDialog.ShowDialog() == DialogResult.OK)
            {
                ReportView(myOpenDialog.FileName);
            }

        }

        #endregion


        private void ReportGenerator_MinimumSizeChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Deletes the selection set chosen in the combo box, refills the combo box from the
        /// saver's list, restores the default set into the tree and selects index 0. The default
        /// set at index 0 cannot be removed.
        /// </summary>
        private void button_RemoveSelections_Click(object sender, EventArgs e)
        {

         
            if (comboBoxSelectionSet.SelectedIndex == 0)
            {
                MessageBox.Show("You can only reassign the default setting. \n ");
                return;
            }

            int iIndex = comboBoxSelectionSet.SelectedIndex;
            mySourceTree.ExpandAll();
            if (mySettingsSaver.RemoveSetting(iIndex, myfrmEditLists.myNewName) == false)
            {
                MessageBox.Show("No settings werer removed");
                return;
            }


            //update the combobox   
            comboBoxSelectionSet.Items.Clear();
            
            // The combo box is rebuilt from UserSettingsList, so its indexes stay in line with the
            // indexes the saver uses.
            foreach (string setting in mySettingsSaver.UserSettingsList)
            {
                comboBoxSelectionSet.Items.AddRange(new object[] {
                setting});
            }

            //use default report setting
            if (mySettingsSaver.RestoreState(mySourceTree, 0) == false)
            {
                MessageBox.Show("No Default settings were restored");
                return;
            }
            mySourceTree.Refresh();
            UpdateReportTree();
            comboBoxSelectionSet.SelectedIndex = 0;



        }

        /// <summary>
        /// Saves the current tree state under the selected index. Whether or not that save
        /// succeeds, it then reloads the default set at index 0 and selects it.
        /// </summary>
        private void button_SaveDefault_Click(object sender, EventArgs e)
        {
         
            int iIndex = comboBoxSelectionSet.SelectedIndex;
            mySourceTree.ExpandAll();
            if (mySettingsSaver.SaveDefaultState(mySourceTree, iIndex, myfrmEditLists.myNewName) == false)
            {
                MessageBox.Show("No Default setting were saved");
            }
            //use default report setting
            if (mySettingsSaver.RestoreState(mySourceTree, 0) == false)
            {
                MessageBox.Show("No predefined report settings were restored");
                return;
            }
            mySourceTree.Refresh();
            UpdateReportTree();
            comboBoxSelectionSet.SelectedIndex = 0;            
        
        
        }

        /// <summary>
        /// An empty name after the dialog is treated as no new set, and nothing is saved.
        /// </summary>
        private void ButtonSaveSet_Click(object sender, EventArgs e)
        {
        
            myfrmEditLists.ShowDialog();
            if (myfrmEditLists.myNewName != "")
            {
                mySourceTree.ExpandAll();
                // The new set's index is the current item count, so it matches the position the
                // name takes when it is appended to the combo box below.
                int iIndex = comboBoxSelectionSet.Items.Count;
                if (mySettingsSaver.SaveState(mySourceTree, iIndex, myfrmEditLists.myNewName) == false)
                {
                    MessageBox.Show("No predefined report settings were found");
                    return;
                }

              
                comboBoxSelectionSet.Items.AddRange(new object[] {
                myfrmEditLists.myNewName});
                comboBoxSelectionSet.SelectedItem = myfrmEditLists.myNewName;
             
            }


        }
        
       

        /// <summary>
        /// Loads the selection set at the chosen index into the source tree and rebuilds the report
        /// tree from it. The tree is collapsed at the end whether or not the restore worked.
        /// </summary>
        private void comboBox_SelectedIndexChanged_1(object sender, EventArgs e)
        {
            mySourceTree.ExpandAll();
            if (mySettingsSaver.RestoreState(mySourceTree, comboBoxSelectionSet.SelectedIndex) == false)
            {
                MessageBox.Show("No settings were restored");
            }
            else
            {
                mySourceTree.Refresh();
                UpdateReportTree();
            }
            mySourceTree.CollapseAll();        
        }



        private string getUnitWeightPerArea()
        {
            string stem;
            // Any Unit value other than "US", including an empty one, gives the metric unit.
            if (GetDocument().Unit != "US")
            {
                stem = "kg/m2";
            }
            else
            {
                stem = "psf";
            }
            return stem;
        }

        private string getUnitWeightPerVol()
        {
            string stem;
            if (GetDocument().Unit != "US")
            {
                stem = "kg/m3";
            }
            else
            {
                stem = "pcf";
            }
            return stem;
        }

        /// <summary>
        /// Builds a readable load combination from the non-zero factors. first records whether a
        /// term has already been written. For factor {1.2, 0, 1.6} and loadcase {"SW", "X", "LL"},
        /// the result is " 1.2 SW  +  1.6 LL ". If the two array lengths differ, or every factor is
        /// zero, the result is "".
        /// </summary>
        private string getDetailCombi(double[] factor, string[] loadcase)
        {
            if (factor.Length != loadcase.Length) return "";
            string result = "";
            bool first = false;
            for (int i = 0; i < factor.Length; i++)
            {
                if (factor[i] != 0)
                {
                    if (first == true)
                    {
                        result = result + " + ";
                    }
                    // The factor is turned into text with the current culture, so the decimal
                    // separator follows the system settings.
                    result = result + " " + factor[i] + " " + loadcase[i] + " ";
                    first = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Turns all twelve Section 10 flags on or off together.
        /// </summary>
        public void ResetSection10(bool bSet)
        {
            GetDocument().Sec_10 = bSet;
            GetDocument().Sec_10_1 = bSet;
            GetDocument().Sec_10_2 = bSet;
            GetDocument().Sec_10_1_1 = bSet;
            GetDocument().Sec_10_1_2 = bSet;
            GetDocument().Sec_10_1_3 = bSet;
            GetDocument().Sec_10_2_1 = bSet;
            GetDocument().Sec_10_2_2 = bSet;
            GetDocument().Sec_10_2_3 = bSet;
            GetDocument().Sec_10_2_4 = bSet;
            GetDocument().Sec_10_2_5 = bSet;
            GetDocument().Sec_10_2_6 = bSet;          
        }
        /// <summary>
        /// aSet must hold at least twelve elements. The index order here must match
        /// RestoreSection10, so that a save followed by a restore gives back the same flags.
        /// </summary>
        public void SaveSection10(ref bool[] aSet)
        {
            aSet[0] = GetDocument().Sec_10;
            aSet[1] = GetDocument().Sec_10_1;
            aSet[2] = GetDocument().Sec_10_2;
            aSet[3] = GetDocument().Sec_10_1_1;
            aSet[4] = GetDocument().Sec_10_1_2;
            aSet[5] = GetDocument().Sec_10_1_3;
            aSet[6] = GetDocument().Sec_10_2_1;
            aSet[7] = GetDocument().Sec_10_2_2;
            aSet[8] = GetDocument().Sec_10_2_3;
            aSet[9] = GetDocument().Sec_10_2_4;
            aSet[10] = GetDocument().Sec_10_2_5;
            aSet[11] = GetDocument().Sec_10_2_6;
        }

        /// <summary>
        /// Reverses SaveSection10 using the same index order. The array must hold at least twelve
        /// elements.
        /// </summary>
        public void RestoreSection10(bool[] aSet)
        {
            GetDocument().Sec_10 = aSet[0] ;
            GetDocument().Sec_10_1 = aSet[1];
            GetDocument().Sec_10_2 = aSet[2];
            GetDocument().Sec_10_1_1 = aSet[3];
            GetDocument().Sec_10_1_2 = aSet[4];
            GetDocument().Sec_10_1_3 = aSet[5];
            GetDocument().Sec_10_2_1 = aSet[6];
            GetDocument().Sec_10_2_2 = aSet[7];
            GetDocument().Sec_10_2_3 = aSet[8];
            GetDocument().Sec_10_2_4 = aSet[9];
            GetDocument().Sec_10_2_5 = aSet[10];        
            GetDocument().Sec_10_2_6 = aSet[11];        
        }
    }
}
