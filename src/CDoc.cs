/*
 * Collects what the report generator needs about one model run. The constructor keeps the
 * command-line arguments, takes a handle from them and stores this instance in
 * GeneralDataBlock.myDoc. ReadModelGeneralData then reads text files from the folder in the first
 * argument: fixed lines of geometry.dat, blocks located by ReadDataBlock, the .bsm load
 * combinations and rcagen.inp. It fills the public fields that describe the model.
 * InitializeSections clears every report section and graph flag except Sec_Legend, then reads one
 * setting from shared memory. xlsPutStr writes cells through a moving row and column cursor and
 * needs xlsBook and xlsSheet to be assigned first.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using libxl;

namespace ReportGenerator
{
    public class CDoc
    {
        /// <summary>
        /// Stored as given by the constructor. Element 0 is the folder every data file is opened
        /// from, and element 1 is the base name of the optional .lat file.
        /// </summary>
        public string[] ArgumentList;
        /// <summary>
        /// Holds the last argument that contains "handle" in any letter case, minus its first six
        /// characters. It stays empty if no argument matches, and InitializeSections uses it as the
        /// key for the shared-memory lookup.
        /// </summary>
        public string gParentHandle = "";
        /// <summary>
        /// Set from the fourth line of geometry.dat and trimmed. ReadLoadCombinations joins it with
        /// PathName to build the .bsm path, so both must be read before that call.
        /// </summary>
        public string FileName = "";
        public string PathName = "";
        public string GeneralTitle = "";
        public string SpecificTitle = "";
        /// <summary>
        /// Becomes "US" when the third token of geometry.dat's fifth line is "1" and "SI" when it
        /// is "2". Any other token gives "MKS".
        /// </summary>
        public string Unit = "";

        //main modules
        public int nSpan;   //number of span
        /// <summary>
        /// Read from the second and third tokens of the first line of block 20 in geometry.dat.
        /// </summary>
        public int LeftCL, RightCL;

        /// <summary>
        /// First token of the first line of block 15 in geometry.dat.
        /// </summary>
        public int StructuralSystem;
        public uint ShearPlacementMethod;
        public double RebarSize_shear;
        public double Stud_Diameter;
        public double Rails_Per_Side_B;
        public double Rails_Per_Side_D;

        public int FOS = 1;
        public bool PrintStatus = true;

        public string ProgramFolder = "";
        public string err_process_begin = "";

        //Concise Version
        public bool CONCISEv_DesParam = false;
        public bool CONCISEv_DesLoad = false;
        public bool CONCISEv_DesPL = false;
        public bool CONCISEv_DesCrit = false;
        public bool CONCISEv_Report = false;

        public bool CONCISEv_Name = false;
        public bool CONCISEv_Geometry = false;
        public bool CONCISEv_Loads = false;
        public bool CONCISEv_Moments = false;
        public bool CONCISEv_Tendon = false;

        public bool CONCISEv_Stress = false;
        public bool CONCISEv_Rebar = false;
        public bool CONCISEv_Punching = false;
        public bool CONCISEv_Deflection = false;
        public bool CONCISEv_Quantities = false;

        /// <summary>
        /// Every section flag starts false and is only cleared here and in InitializeSections.
        /// </summary>
        public bool Sec_1 = false;
        public bool Sec_2 = false;
        public bool Sec_2_1 = false;
        public bool Sec_2_2 = false;
        public bool Sec_2_3 = false;
        public bool Sec_2_4 = false;
        public bool Sec_2_5 = false;
        public bool Sec_2_6 = false;
        public bool Sec_2_7 = false;

        public bool Sec_3 = false;
        public bool Sec_3_1 = false;
        public bool Sec_3_2 = false;

        public bool Sec_4 = false;
        public bool Sec_4_1 = false;
        public bool Sec_4_2 = false;

        public bool Sec_5 = false;
        public bool Sec_5_1 = false;
        public bool Sec_5_2 = false;
        public bool Sec_5_3 = false;
        public bool Sec_5_4 = false;

        public bool Sec_6 = false;
        public bool Sec_6_1 = false;
        public bool Sec_6_2 = false;

        public bool Sec_7 = false;
        public bool Sec_7_1 = false;
        public bool Sec_7_2 = false;
        public bool Sec_7_3 = false;
        public bool Sec_7_4 = false;
        public bool Sec_7_5 = false;
        public bool Sec_7_6 = false;

        public bool Sec_8 = false;
        public bool Sec_8_1 = false;
        public bool Sec_8_2 = false;
        public bool Sec_8_3 = false;
        public bool Sec_8_4 = false;

        public bool Sec_9 = false;
        public bool Sec_9_1 = false;
        public bool Sec_9_2 = false;
        public bool Sec_9_3 = false;

        public bool Sec_10 = false;
        public bool Sec_10_1 = false;
        public bool Sec_10_1_1 = false;
        public bool Sec_10_1_2 = false;
        public bool Sec_10_1_3 = false;
        public bool Sec_10_2 = false;
        public bool Sec_10_2_1 = false;
        public bool Sec_10_2_2 = false;
        public bool Sec_10_2_3 = false;
        public bool Sec_10_2_4 = false;
        public bool Sec_10_2_5 = false;
        public bool Sec_10_2_6 = false;
        public bool Sec_10_3 = false;
        public bool Sec_10_3_1 = false;
        public bool Sec_10_3_2 = false;

        public bool Sec_11 = false;
        public bool Sec_11_1 = false;
        public bool Sec_11_1_1 = false;
        public bool Sec_11_1_2 = false;
        public bool Sec_11_1_3 = false;
        public bool Sec_11_2 = false;
        public bool Sec_11_2_1 = false;
        public bool Sec_11_2_2 = false;
        public bool Sec_11_2_3 = false;
        public bool Sec_11_2_4 = false;
        public bool Sec_11_2_5 = false;
        public bool Sec_11_2_6 = false;

        public bool Sec_12 = false;
        public bool Sec_12_1 = false;

        public bool Sec_13 = false;
        public bool Sec_13_1 = false;
        public bool Sec_13_2 = false;
        public bool Sec_13_3 = false;

        public bool Sec_14 = false;
        /// <summary>
        /// Fixed at four entries; InitializeSections clears indexes 0 to 3 one by one, so code
        /// using these arrays must keep to that range.
        /// </summary>
        public bool[] Sec_14_n = new bool[4] { false, false, false, false };

        public bool Sec_15 = false;
        public bool Sec_15_1 = false;
        public bool Sec_15_2 = false;
        public bool Sec_15_3 = false;
        public bool Sec_15_4 = false;
        public bool Sec_15_5 = false;
        public bool Sec_15_6 = false;

        public bool Sec_16 = false;
        public bool Sec_16_1 = false;
        public bool Sec_16_2 = false;

        public bool Sec_17 = false;
        public bool Sec_21 = false;
        public bool Sec_22 = false;
        public bool Sec_23 = false;
        public bool Sec_24 = false;
        public bool Sec_25 = false;
        public bool Sec_26 = false;
        public bool Sec_27 = false;
        public bool Sec_28 = false;
        public bool Sec_29 = false;
        public bool Sec_30 = false;
        public bool Sec_31 = false;
        public bool Sec_32 = false;
        public bool Sec_32_1 = false;
        public bool Sec_32_2 = false;

        public bool Sec_33 = false;
        public bool Sec_33_1 = false;
        public bool Sec_33_2 = false;
        public bool Sec_33_3 = false;

        public bool Sec_34 = false;
        public bool Sec_34_1 = false;
        public bool Sec_34_2 = false;

        public bool Sec_35 = false;
        public bool[] Sec_35_n = new bool[4] { false, false, false, false };

        public bool Sec_36 = false;
        public bool[] Sec_36_n = new bool[4] { false, false, false, false };

        public bool Sec_Load_Combo = false;
        public bool Sec_Report = false;
        public bool Sec_TOC = false;
        /// <summary>
        /// Sec_Legend is not among the flags InitializeSections resets, so it keeps whatever value
        /// it had before that call.
        /// </summary>
        public bool Sec_Legend = false;

        public bool Sec_Tabular_Compact = false;
        public bool Sec_Tabular_Detailed = false;

        public bool PTForceGraph = false;
        public bool PTHeightGraph = false;
        public bool DeflectionGraph = false;
        public bool SWGraph = false;
        public bool SDLGraph = false;
        public bool LLGraph = false;
        public bool XLGraph = false;
        public bool PTLGraph = false;
        public bool HYPGraph = false;
        public bool CrackWidthGraph = false;

        /// <summary>
        /// Read from block 325 of criteria.dat only when PTMode is 1. Otherwise it keeps its
        /// previous value, which is 0 on a new instance.
        /// </summary>
        public int EffectiveForce;
        /// <summary>
        /// Fourth token of the third line of block 20 in geometry.dat, read after the load-related
        /// files.
        /// </summary>
        public int EffectiveWidth;
        /// <summary>
        /// Third token of the raw first line of criteria.dat, not of a numbered block.
        /// ReadModelGeneralData uses the value 1 to read EffectiveForce and ModeRC, and
        /// ReadInvestigationMode uses it to skip rcagen.inp.
        /// </summary>
        public int PTMode;
        /// <summary>
        /// First token of block 200 in loading.dat.
        /// </summary>
        public int SkipLiveLoad;
        /// <summary>
        /// Second token of the first line of recycle.int, read only when PTMode is 1.
        /// </summary>
        public int ModeRC;
        /// <summary>
        /// Second token of block 100 in the .lat file. It is left unchanged when that file does not
        /// exist.
        /// </summary>
        public int IncludeLateral;

        /// <summary>
        /// Fourth token of the second line of block 15 in geometry.dat.
        /// </summary>
        public int Redistributed;

        //user specified text 
        /// <summary>
        /// Page header 
        /// </summary>
        public string CompanyInfo1 = "";
        public string CompanyInfo2 = "";
        /// <summary>
        /// Company Logo
        /// </summary>
        public string CompanyLogo = "";
        //user specified text, defined by user 

        public double BaseRWeight;

        /// <summary>
        /// Reset to 0 by InitializeSections and replaced when shared memory returns a non-empty
        /// value. That value goes through Convert.ToInt16, so text that is not a number throws from
        /// InitializeSections.
        /// </summary>
        public int IncBaseReinforcement;

        public StreamWriter myWriter;
        public int InvestigationMode;    //must recheck pt force bounds
        /// <summary>
        /// Eighth token of the first line of block 360 in criteria.dat.
        /// </summary>
        public int MomentCapacityMode;   //calc method for moment capacity

        /// <summary>
        /// Filled by ReadLoadCombinations, which appends an "Envelope" entry last. The list is not
        /// cleared before reading, so every call adds to what is already there.
        /// </summary>
        public List<CLoadCombination> LoadCombinations = new List<CLoadCombination>();
        public string FontName = "";
        #region Exel Section
        //excel specific
public Book	xlsBook;
        public Sheet xlsSheet;
        public AlignH xlsAlignH;
        public string xlsFile;
        /// <summary>
        /// Together with xlsRow this is an absolute cell cursor. xlsPutStr adds its offsets to it
        /// before each write and leaves it on the written cell.
        /// </summary>
        public int xlsCol;
        public int xlsRow;
        #endregion

        #region Constructor
        /// <summary>
        /// The scan runs from the last argument to the first, so the last matching argument wins.
        /// Substring(6) drops the first six characters wherever "handle" appears in it; for
        /// example, "handle1234" gives "1234" and "handle" alone gives "".
        /// </summary>
        public CDoc(string[] ArgList)
        {
            FontName = "Arial";
            ArgumentList = ArgList;
            for (int i = ArgList.Length - 1; i >= 0; i--)
            {
                if (ArgList[i].ToLower().Contains("handle"))
                {
                    gParentHandle = ArgList[i].Substring(6);
                    break;
                }
            }
            // Makes this instance reachable through GeneralDataBlock.myDoc; constructing another
            // CDoc replaces it there.
            GeneralDataBlock.myDoc = this;
        }
        #endregion

        #region Read Model General Data
        /// <summary>
        /// Reads in a fixed order because later steps depend on earlier fields. PathName and
        /// FileName must exist before ReadLoadCombinations runs, and PTMode must be set before
        /// ReadInvestigationMode runs. Returns true only if every step succeeded.
        /// </summary>
        public bool ReadModelGeneralData()
        {            
            StreamReader sr1 = null;
            try            
            {
                List<string> lst = new List<string>();
                lst.Clear();

                // Sets ProgramFolder before any data file is opened.
                ReadProgramFolder();

                //read geometry.dat
                sr1 = new StreamReader(ArgumentList[0] + "\\geometry.dat");

                sr1.ReadLine();
                GeneralTitle = sr1.ReadLine().Trim();
                SpecificTitle = sr1.ReadLine().Trim();
                FileName = sr1.ReadLine().Trim();
                PathName = ArgumentList[0].Trim();

                string line = sr1.ReadLine();
                // Splitting with RemoveEmptyEntries treats runs of spaces as one separator, so the
                // tokens do not depend on column alignment.
                string[] strArr = line.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                if (strArr[2].Trim() == "1")
                {
                    Unit = "US";
                }
                else if (strArr[2].Trim() == "2")
                {
                    Unit = "SI";
                }
                else
                {
                    Unit = "MKS";
                }

                line = sr1.ReadLine();
                line = sr1.ReadLine();
                line = sr1.ReadLine();
                line = sr1.ReadLine();
                line = sr1.ReadLine();
                line = sr1.ReadLine();
                string[] strArr2 = line.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                FOS = int.Parse(strArr2[2].ToString());

                // Closed here because each ReadDataBlock call opens the file again by itself.
                sr1.Close();

                //read data from geometry.dat
                //the order of the reading is sensitive to the data block way contents are stored
                //especially left and right Cl may cause problems
                lst = ReadDataBlock("geometry.dat", 20);

                string[] strArr1 = { " " };
                string[] Items = lst[0].Split(strArr1, StringSplitOptions.RemoveEmptyEntries);

                // For example, a first block line "3 1 0" gives nSpan 3, LeftCL 1 and RightCL 0.
                // An empty block leaves lst without element 0, which throws into the catch.
                nSpan = int.Parse(Items[0]);
                LeftCL = int.Parse(Items[1]);
                RightCL = int.Parse(Items[2]);

                lst = ReadDataBlock("geometry.dat", 15);
                Items = lst[0].Split(strArr1, StringSplitOptions.RemoveEmptyEntries);
                StructuralSystem = int.Parse(Items[0]);
                Items = lst[1].Split(strArr1, StringSplitOptions.RemoveEmptyEntries);
                Redistributed = int.Parse(Items[3]);

                //read criteria.dat
                lst = ReadDataBlock("criteria.dat", 360);
                Items = lst[0].Split(strArr1, StringSplitOptions.RemoveEmptyEntries);
                MomentCapacityMode = int.Parse(Items[7]);

                #region PT Mode
                // A separate reader is used because PTMode comes from the file's first line, not
                // from a numbered block.
                StreamReader sr3 = new StreamReader(ArgumentList[0] + "\\criteria.dat");
                string str = sr3.ReadLine();
                string[] strArr3 = str.Split(strArr1, StringSplitOptions.RemoveEmptyEntries);
                PTMode = int.Parse(strArr3[2]);
                sr3.Close();
                if (PTMode == 1)
                {
                    lst = ReadDataBlock("criteria.dat", 325);
                    Items = lst[0].Split(strArr1, StringSplitOptions.RemoveEmptyEntries);
                    EffectiveForce = int.Parse(Items[0]);
                }
                if (PTMode == 1)
                {
                    // recycle.int is opened only when PTMode is 1, so it need not exist for other
                    // modes.
                    StreamReader sr4 = new StreamReader(ArgumentList[0] + "\\recycle.int");
                    str = sr4.ReadLine();
                    string[] strArr4 = str.Split(strArr1, StringSplitOptions.RemoveEmptyEntries);
                    ModeRC = int.Parse(strArr4[1]);
                    sr4.Close();
                }
                #endregion

                //read loading.dat
                lst = ReadDataBlock("loading.dat", 200);
                Items = lst[0].Split(strArr1, StringSplitOptions.RemoveEmptyEntries);
                SkipLiveLoad = int.Parse(Items[0]);

                //read lat data
                if (File.Exists(ArgumentList[0] + "\\" + ArgumentList[1] + ".lat"))
                {
                    // The .lat path is the data folder plus ArgumentList[1] plus ".lat", the same
                    // path the File.Exists check tests.
                    lst = ReadDataBlock(ArgumentList[1] + ".lat", 100);
                    Items = lst[0].Split(strArr1, StringSplitOptions.RemoveEmptyEntries);
                    IncludeLateral = int.Parse(Items[1]);
                }
                //read shear increment
                lst = ReadDataBlock("geometry.dat", 20);
                // Block 20 is read a second time to take its third line; fewer than three lines in
                // that block throws into the catch.
                Items = lst[2].Split(strArr1, StringSplitOptions.RemoveEmptyEntries);

                EffectiveWidth = int.Parse(Items[3]);

                // Both calls may throw, for example on a missing .bsm file. The exception then
                // reaches the catch below and the method returns false.
                ReadLoadCombinations();
                ReadInvestigationMode();
                return true;
            }
            catch (Exception exc)
            {
                // Any exception from a missing file, a short line or a bad number ends up here
                // with the same message, and the method returns false. Fields already assigned
                // before the failure keep their new values; the geometry file is closed.
                if (sr1 != null)
                    sr1.Close();
                Console.Beep();
                MessageBox.Show("No results available. You must execute analysis first.");
                return false;
            }
        }
        #endregion

        #region Data Block
        /// <summary>
        /// Reads Data Block Out of Text File and returns List of strings pertinent to the request
        /// </summary>
        /// <param name="FileName">File Name</param>
        /// <param name="BlockNumber">Data Block Number</param>
        /// <returns>List of strings</returns>
        public List<string> ReadDataBlock(string FileName, int BlockNumber)
        {
            // Searches from the top of the file for a header line that starts with "888" and ends
            // with the block number. It returns the trimmed, non-empty lines after that header, up
            // to the next "888" line or the end of the file. If no header matches, it returns an
            // empty list. A missing file throws to the caller.
            string sLine = "";
            List<string> lst = new List<string>();
            StreamReader sr = new StreamReader(ArgumentList[0] + "\\" + FileName);
            lst.Clear();

            while (!sr.EndOfStream)
            {
                sLine = sr.ReadLine().Trim();
                // EndsWith compares text, so a search for block 15 also accepts a header such as
                // "888 115"; the first matching header in the file is the one used.
                if (sLine.StartsWith("888") && sLine.EndsWith(BlockNumber.ToString()))
                {
                    while (!sr.EndOfStream)
                    {
                        sLine = sr.ReadLine().Trim();
                        // Blank lines inside a block are skipped rather than ending it.
                        if (sLine != "")
                        {
                            if (sLine.StartsWith("888"))
                                break;
                            else
                                lst.Add(sLine);
                        }
                    }
                    // Stops after the first matching block, so later blocks with the same number
                    // are never read.
                    break;
                }
            }
            sr.Close();
            return lst;
        }
        #endregion

        #region Initialize Sections
        /// <summary>
        /// Must run before flags are set for a new report, because it forces them to false. The
        /// shared-memory read at the end depends on gParentHandle having been set in the
        /// constructor.
        /// </summary>
        public void InitializeSections()
        { 
            //Concise Version Sections
            CONCISEv_DesCrit = false;
            CONCISEv_DesPL = false;
            CONCISEv_DesParam = false;
            CONCISEv_DesLoad = false;
            CONCISEv_Report = false;

            CONCISEv_Name = false;
            CONCISEv_Geometry = false;
            CONCISEv_Loads = false;
            CONCISEv_Moments = false;
            CONCISEv_Tendon = false;

            CONCISEv_Stress = false;
            CONCISEv_Rebar = false;
            CONCISEv_Punching = false;
            CONCISEv_Deflection = false;
            CONCISEv_Quantities = false;

            Sec_1 = false;
            Sec_2 = false;
            Sec_2_1 = false;
            Sec_2_2 = false;
            Sec_2_3 = false;
            Sec_2_4 = false;
            Sec_2_5 = false;
            Sec_2_6 = false;
            Sec_2_7 = false;

            Sec_3 = false;
            Sec_3_1 = false;
            Sec_3_2 = false;

            Sec_4 = false;
            Sec_4_1 = false;
            Sec_4_2 = false;

            Sec_5 = false;
            Sec_5_1 = false;
            Sec_5_2 = false;
            Sec_5_3 = false;
            Sec_5_4 = false;

            Sec_6 = false;
            Sec_6_1 = false;
            Sec_6_2 = false;

            Sec_7 = false;
            Sec_7_1 = false;
            Sec_7_2 = false;
            Sec_7_3 = false;
            Sec_7_4 = false;
            Sec_7_5 = false;
            Sec_7_6 = false;

            Sec_8 = false;
            Sec_8_1 = false;
            Sec_8_2 = false;
            Sec_8_3 = false;
            Sec_8_4 = false;

            Sec_9 = false;
            Sec_9_1 = false;
            Sec_9_2 = false;
            Sec_9_3 = false;

            Sec_10 = false;
            Sec_10_1 = false;
            Sec_10_1_1 = false;
            Sec_10_1_2 = false;
            Sec_10_1_3 = false;
            Sec_10_2 = false;
            Sec_10_2_1 = false;
            Sec_10_2_2 = false;
            Sec_10_2_3 = false;
            Sec_10_2_4 = false;
            Sec_10_2_5 = false;
            Sec_10_2_6 = false;
            Sec_10_3 = false;
            Sec_10_3_1 = false;
            Sec_10_3_2 = false;

            Sec_11 = false;
            Sec_11_1 = false;
            Sec_11_1_1 = false;
            Sec_11_1_2 = false;
            Sec_11_1_3 = false;
            Sec_11_2 = false;
            Sec_11_2_1 = false;
            Sec_11_2_2 = false;
            Sec_11_2_3 = false;
            Sec_11_2_4 = false;
            Sec_11_2_5 = false;
            Sec_11_2_6 = false;

            Sec_12 = false;
            Sec_12_1 = false;

            Sec_13 = false;
            Sec_13_1 = false;
            Sec_13_2 = false;
            Sec_13_3 = false;

            Sec_14 = false;
            Sec_14_n[0] = false;
            Sec_14_n[1] = false;
            Sec_14_n[2] = false;
            Sec_14_n[3] = false;

            Sec_15 = false;
            Sec_15_1 = false;
            Sec_15_2 = false;
            Sec_15_3 = false;
            Sec_15_4 = false;
            Sec_15_5 = false;
            Sec_15_6 = false;

            Sec_16 = false;
            Sec_16_1 = false;
            Sec_16_2 = false;

            Sec_17 = false;
            Sec_21 = false;
            Sec_22 = false;
            Sec_23 = false;
            Sec_24 = false;
            Sec_25 = false;
            Sec_26 = false;
            Sec_27 = false;
            Sec_28 = false;
            Sec_29 = false;
            Sec_30 = false;
            Sec_31 = false;
            Sec_32 = false;
            Sec_32_1 = false;
            Sec_32_2 = false;
            Sec_33 = false;
            Sec_33_1 = false;
            Sec_33_2 = false;
            Sec_33_3 = false;
            Sec_34 = false;
            Sec_34_1 = false;
            Sec_34_2 = false;
            Sec_35 = false;
            Sec_36 = false;
            Sec_35_n[0] = false;
            Sec_35_n[1] = false;
            Sec_35_n[2] = false;
            Sec_35_n[3] = false;
            Sec_36_n[0] = false;
            Sec_36_n[1] = false;
            Sec_36_n[2] = false;
            Sec_36_n[3] = false;
            
            Sec_Load_Combo = false;
                Sec_Report = false;
                Sec_TOC = false;
                Sec_Tabular_Compact = false;
                Sec_Tabular_Detailed = false;
                
                PTForceGraph = false;
                PTHeightGraph = false;
                DeflectionGraph = false;
                SWGraph = false;
                SDLGraph = false;
                LLGraph = false;
                XLGraph = false;
                PTLGraph = false;
                HYPGraph = false;
                CrackWidthGraph = false;

            IncBaseReinforcement = 0;
            string val;
            // Looks up the item under the parent handle. An empty string means nothing was found,
            // and the value then stays at 0.
            val = SharedMemory.getMemItem(gParentHandle, "Inc Base Reinforcement");
            if (val != "")
            {
                IncBaseReinforcement = Convert.ToInt16(val);
            }
        }
        #endregion

        #region Program Folder
        /// <summary>
        /// Assembly.Location is the full path of the running executable. Removing the executable
        /// name, in either of the two spellings handled, leaves its folder with a trailing
        /// separator.
        /// </summary>
        private void ReadProgramFolder()
        {
            ProgramFolder = this.GetType().Assembly.Location;
            ProgramFolder = ProgramFolder.Replace("ReportGenerator.exe", "");
            ProgramFolder = ProgramFolder.Replace("ReportGenerator.EXE", "");

            // When the path contains both "bin" and "VisualCSharp", the current working directory
            // plus a backslash is used instead.
            if (ProgramFolder.Contains("bin") && ProgramFolder.Contains("VisualCSharp"))
            {
                ProgramFolder = Environment.CurrentDirectory + "\\";
            }
        }
        #endregion

        #region Load Combinations
        /// <summary>
        /// Each .bsm line gives a combination name in the first token and a category in the second.
        /// Reading stops at the first name already in the list; for example, names A, B, A, C give
        /// A, B and then Envelope. A line with fewer than two tokens throws to
        /// ReadModelGeneralData.
        /// </summary>
        private void ReadLoadCombinations()
        {
            string path;

            string str = "";
            string[] strArr;
            bool bIsExt;

            StreamReader myReader;
            CLoadCombination combination;
            CLoadCombination combination1;

            strArr = new string[] { " " };
            bIsExt = false;
            // open bsm file
            path = PathName + "\\" + FileName + ".bsm";

            myReader = new StreamReader(path);

            while (!myReader.EndOfStream)
            {
                str = myReader.ReadLine();
                string[] args = str.Split(strArr, StringSplitOptions.RemoveEmptyEntries);

                combination = new CLoadCombination();
                combination.Name = args[0].Trim();
                combination.Category = args[1].Trim();

                // The name is compared in upper case, so SECTION_CAPACITY in any letter case is
                // skipped. The line still has to have two tokens, because both are read before
                // this check.
                if (combination.Name.ToUpper() == "SECTION_CAPACITY")
                {
                    continue;
                }

                foreach (CLoadCombination combin in LoadCombinations)
                {
                    if (combin.Name == combination.Name)
                    {
                        bIsExt = true;
                        break;
                    }
                }
                // bIsExt is never reset, so once a repeated name is found the loop ends and the
                // rest of the file is ignored.
                if (bIsExt)
                {
                    break;
                }

                LoadCombinations.Add(combination);
            }

            myReader.Close();
            // now, load combination list has been completed.

            combination1 = new CLoadCombination();
            combination1.Name = "Envelope";
            combination1.Category = "Envelope";

            // Envelope is always added last, after whatever was read from the file.
            LoadCombinations.Add(combination1);

            return;
        }
        #endregion 

        #region Investigation Mode
        private void ReadInvestigationMode()
        {
            string str;
            string path;

            string[] strArr;

            StreamReader myReader;

            strArr = new string[] { " " };
            // For PT mode the method returns without reading rcagen.inp, so InvestigationMode
            // keeps its previous value.
            if (PTMode == 1)
            {
                return;
            }

            path = PathName + "\\rcagen.inp";

            if (!File.Exists(path))
            {
                InvestigationMode = 0;
                return;
            }
            myReader = new StreamReader(path);

            int i;
            for (i = 0; i < 10; i++)
            {
                myReader.ReadLine();
            }

            str = myReader.ReadLine();
            myReader.Close();
            string[] args1 = str.Split(strArr, StringSplitOptions.RemoveEmptyEntries);

            InvestigationMode = int.Parse(args1[4]);

            return;
        }
        #endregion

        #region Write To Excel
        /// <summary>
        /// iRow and iCol are offsets added to the stored cursor, not absolute positions. With
        /// xlsRow 5 and xlsCol 2, a call with (1, 0, "x") writes at row 6, column 2 and leaves the
        /// cursor there. Text that Double.TryParse accepts is written as a number, and all other
        /// text is written as a string.
        /// </summary>
        public void xlsPutStr(int iRow, int iCol, string myStr)
        {
            xlsRow += iRow;
            xlsCol += iCol;
            double argOut;
            bool bIsNum = Double.TryParse(myStr, out argOut);

            if (bIsNum)
            {
                // Every call adds a new format to the book. For numbers, the format is applied to
                // the cell before writeNum, which is given no format of its own.
                libxl.Format myFormat = xlsBook.addFormat();
                myFormat.alignH = xlsAlignH;
                xlsSheet.setCellFormat(xlsRow, xlsCol, myFormat);
                xlsSheet.writeNum(xlsRow, xlsCol, argOut);
            }
            else
            {
                libxl.Format myFormat = xlsBook.addFormat();
                // Wrapping is turned on only for text that contains a line break, so multi-line
                // text shows on several lines in one cell.
                myFormat.wrap = myStr.Contains("\n");
                myFormat.alignH = xlsAlignH;
                xlsSheet.writeStr(xlsRow, xlsCol, myStr, myFormat);
            }
        }
        #endregion
    }
}
