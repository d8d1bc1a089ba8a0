/*
 * Builds the quantities part of the report: the concrete volume and area, the strand weight with
 * average tendon usage, and the base reinforcement tables. Concrete volume and isolated bar rows
 * come from the .ADB file in the parent of the folder named by ArgumentList[0]. Strand weight
 * comes from ptfrc3.dat inside that folder, and area, mesh bars and base bar quantity come from
 * shared memory items. InsertConcreteVolume returns area and volume through its ref parameters,
 * which are the two values InsertTendonWeight divides the strand weight by. Headings and text go
 * through GeneralDataBlock, and tables go straight to GetDocument().myWriter as lines framed by
 * "~DATA_TAB" and "~END_DATA_TAB".
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;
using System.Globalization;
using System.Resources;
using libxl;

namespace ReportGenerator
{
    public partial class ReportGenerator : System.Windows.Forms.Form
    {
        /// <summary>
        /// Returns false without writing anything when ptfrc3.dat is absent. Otherwise it scans
        /// every line, so the last line holding the label sets both the number used in the ratios
        /// and the text shown as the total weight.
        /// </summary>
        private bool InsertTendonWeight(double dfConcArea, double dfConcVol)
        {
            List<string> strList = new List<string>(0);
            strList.Clear();

            String strFromFile = "";
            strFromFile = GetDocument().ArgumentList[0] + "\\ptfrc3.dat";
            if (!System.IO.File.Exists(strFromFile))
            {
                return false;
            }

            StreamReader myReader = new StreamReader(strFromFile);
            List<string> myList = new List<string>();
            string StringToRead = "";
            string StringToCompare = "";
            string tendonTotalWeight = "";
            double usedStrand = 0.0;
            while (!myReader.EndOfStream)
            {
                StringToRead = myReader.ReadLine();
                if (StringToRead.Trim() == "")
                    continue;

                StringToCompare = "Approximate weight of strand:";
                if (StringToRead.Contains(StringToCompare))
                {

                    // TrimStart takes the label as a set of characters, not as a prefix, so it
                    // strips every leading character found in the label (spaces and colon
                    // included) and stops at the first one outside it, such as a digit. For
                    // example, "Approximate weight of strand: 1234.5 kg" leaves "1234.5 kg",
                    // giving usedStrand 1234.5 and a total weight text of "1234.5 kg".
                    string strand = StringToRead.TrimStart(StringToCompare.ToCharArray());
                    string[] columns = strand.Split(new char[] { ' ' },
                      StringSplitOptions.RemoveEmptyEntries);
                    // The invariant culture makes a dot the decimal separator whatever the
                    // machine's regional settings.
                    usedStrand = Convert.ToDouble(columns[0], CultureInfo.InvariantCulture);
                    tendonTotalWeight = strand.ToLower();

                }
            }//end while

            myReader.Close();


            string unitWeightPerArea = getUnitWeightPerArea();
            string unitWeightPerVol = getUnitWeightPerVol();

            // Each ratio is added only when its divisor exceeds eps, which keeps near-zero area or
            // volume out of the division. For example, 1200 of strand over an area of 400 appends
            // "3.00" followed by the area unit.
            double eps = 0.00001;
            string AveTendonUsage = "Average tendon usage = ";
            if (dfConcArea > eps)
            {
                AveTendonUsage += (usedStrand / dfConcArea).ToString("0.00") + " " + unitWeightPerArea + ", ";
            }
            if (dfConcVol > eps)
            {
                AveTendonUsage += (usedStrand / dfConcVol).ToString("0.00") + " " + unitWeightPerVol;
            }
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 10, 1, 0, 0, 0);
            strList.Add("PRESTRESSING MATERIAL");
            GeneralDataBlock.WriteTextBlock(strList);
            strList.Clear();
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 10, 0, 0, 0, 0);
            strList.Add("Total weight of tendon = " + tendonTotalWeight);
            // The usage line is written only if at least one of the two ratios was appended above.
            if (dfConcArea > eps || dfConcVol > eps)
            {
                strList.Add(AveTendonUsage);
            }
            GeneralDataBlock.WriteTextBlock(strList);
            strList.Clear();
            GeneralDataBlock.WriteBlankLine(1);

            return true;

        }

        /// <summary>
        /// Appends to both lists without clearing them, so calling it twice with the same lists
        /// duplicates the records. BarIds keeps each bar id once, in the order it is first seen.
        /// Numbers are parsed with the current culture, unlike the file readers in this class,
        /// which use the invariant culture.
        /// </summary>
        private void getMeshbarAreaList(ref List<MeshbarArea> MeshbarAreaList, ref List<int> BarIds)
        {
            string strMeshbarAreaTab = SharedMemory.getMemItem(GetDocument().gParentHandle, "MeshbarAreaTab");

            char[] items1 = { ',' };
            string[] strArray1;
            char[] items2 = { 'M', 'S', 'G', 'F', 'L', 'A', 'O', 'C', 'Z', 'P' };
            string[] strArray2;
            MeshbarArea meshbarI;

            // Records are comma separated, and inside a record every listed letter acts as a field
            // separator. For example, "M3S1G0F2.5L4A0.8O1C1.5Z12P0.3" splits into the ten fields
            // 3, 1, 0, 2.5, 4, 0.8, 1, 1.5, 12 and 0.3.
            strArray1 = strMeshbarAreaTab.Split(items1,
                StringSplitOptions.RemoveEmptyEntries);

            foreach (string i in strArray1)
            {
                strArray2 = i.Split(items2,
                    StringSplitOptions.RemoveEmptyEntries);
                // Records with fewer than ten fields are skipped silently, and any fields beyond
                // the tenth are ignored.
                if (strArray2.GetLength(0) >= 10)
                {
                    meshbarI = new MeshbarArea();
                    meshbarI.barId = Convert.ToInt32(strArray2[0]);
                    meshbarI.spanId = Convert.ToInt32(strArray2[1]);
                    meshbarI.segId = Convert.ToInt32(strArray2[2]);
                    meshbarI.xstart = Convert.ToDouble(strArray2[3]);
                    meshbarI.length = Convert.ToDouble(strArray2[4]);
                    meshbarI.area = Convert.ToDouble(strArray2[5]);
                    meshbarI.location = Convert.ToInt32(strArray2[6]);
                    meshbarI.cover = Convert.ToDouble(strArray2[7]);
                    meshbarI.size = Convert.ToDouble(strArray2[8]);
                    meshbarI.spacing = Convert.ToDouble(strArray2[9]);
                    MeshbarAreaList.Add(meshbarI);
                    if (BarIds.IndexOf(meshbarI.barId) < 0)
                    {
                        BarIds.Add(meshbarI.barId);
                    }
                }
            }//end foreach	
        }

        /// <summary>
        /// Linear filter that keeps the input order and returns an empty list when no record has
        /// the id.
        /// </summary>
        private List<MeshbarArea> findMeshbarArea(List<MeshbarArea> MeshbarAreaList, int barId)
        {
            List<MeshbarArea> results = new List<MeshbarArea>(0);
            foreach (MeshbarArea i in MeshbarAreaList)
            {
                if (i.barId == barId)
                {
                    results.Add(i);
                }
            }
            return results;
        }

        /// <summary>
        /// With concise set, the section numbers are dropped and both subsections are written
        /// regardless of the Sec_10_3_1 and Sec_10_3_2 flags. The font change and blank line are
        /// written before the file check, so a false return still leaves them in the output.
        /// </summary>
        private bool InsertSection10_3(bool concise)
        {
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 10, 1, 0, 0, 0);
            GeneralDataBlock.WriteBlankLine(1);            
            List<string> strList = new List<string>(0);

            List<MeshbarArea> MeshbarAreaList = new List<MeshbarArea>(0);
            List<int> BarIds = new List<int>(0);
            getMeshbarAreaList(ref MeshbarAreaList, ref BarIds);

            strList.Clear();

            string strFromFile = "";
            string currentDirectory = GetDocument().ArgumentList[0];

            // ArgumentList[0] must contain a backslash, because it is cut at the last one to get
            // its parent folder. For example, "C:\job\run" with ArgumentList[1] "slab" gives
            // "C:\job\slab.ADB".
            int pos = currentDirectory.LastIndexOf('\\');
            currentDirectory = currentDirectory.Substring(0, pos);
            strFromFile = currentDirectory + "\\" + GetDocument().ArgumentList[1] + ".ADB";
            if (!System.IO.File.Exists(strFromFile))
            {
                return false;
            }

            StreamReader myReader = new StreamReader(strFromFile);
            List<string> myList = new List<string>();
            string StringToRead = "";
            string StringToCompare = "";
            List<string> isolatedList = new List<string>(0);
            List<string> meshList = new List<string>(0);
            bool isolatedBar = false;
            bool meshBar = false;

            while (!myReader.EndOfStream)
            {
                StringToRead = myReader.ReadLine();
                if (StringToRead.Trim() == "")
                    continue;

                StringToCompare = "Conc-V*D";
                if (StringToRead.Contains(StringToCompare))
                {
                    // we have jumped to the lines that we want.

                    StringToCompare = "RSPAN_";
                    string ISOtoCompare = "ISO_";
                    // The two lines after the marker are skipped, and the row block starts on the
                    // third. Rows are read for as long as consecutive lines contain "RSPAN_", and
                    // the first line without it ends the block.
                    StringToRead = myReader.ReadLine();
                    StringToRead = myReader.ReadLine();

                    while (StringToRead.Contains(StringToCompare))
                    {
                        // The split on single spaces keeps the empty strings between repeated
                        // spaces, so the fixed indexes 7 to 34 depend on the file's exact spacing.
                        string[] columns = StringToRead.Split(' ');

                        string datatextcolumn = "";

                        // Any value other than "RLOC_TOP" is shown as BOT, and the padding spaces
                        // separate the location from the columns on either side.
                        if (columns[10] == "RLOC_TOP")
                            columns[10] = " TOP ";
                        else
                            columns[10] = " BOT ";


                        // Only rows containing "ISO_" go into the isolated table, and other
                        // "RSPAN_" rows are read and dropped.
                        if (StringToRead.Contains(ISOtoCompare))
                        {
                            // The table header is built when the first isolated row arrives. It
                            // holds the marker, a blank line, "000", the column count 8, the
                            // column widths, the titles and a unit row. No unit row is added if
                            // Unit is none of SI, US or MKS.
                            if (isolatedList.Count == 0)
                            {
                                isolatedList.Add("~DATA_TAB");
                                isolatedList.Add(" ");
                                isolatedList.Add("000");
                                isolatedList.Add("8");
                                isolatedList.Add("7  9 11 11 11 11 11 11");
                                isolatedList.Add("Span Location From Quantity Size Cover Length Area");
                                if (GetDocument().Unit == "SI")
                                {
                                    isolatedList.Add("-- -- m -- -- mm m mm2");
                                }
                                if (GetDocument().Unit == "US")
                                {
                                    isolatedList.Add("-- -- ft -- -- in ft in2");
                                }
                                if (GetDocument().Unit == "MKS")
                                {
                                    isolatedList.Add("-- -- m -- -- cm m cm2");
                                }
                            }

                            // The total area is column 34 multiplied by the quantity in column 18,
                            // which is the same value printed under Quantity. For example, 0.31
                            // times 4 gives 1.24.
                            double dfTotalBarArea = (Convert.ToDouble(columns[34], CultureInfo.InvariantCulture) * Convert.ToDouble(columns[18], CultureInfo.InvariantCulture));
                            int ssid = (int)Convert.ToDouble(columns[7], CultureInfo.InvariantCulture);
                            string ss = Convert.ToString(ssid);
                            // Span ids -2 and -1 are printed as CL and CR, and any other id is
                            // printed as its number.
                            if (ssid == -2)
                            {
                                ss = "CL";
                            }
                            else if (ssid == -1)
                            {
                                ss = "CR";
                            }

                            datatextcolumn = ss;
                            datatextcolumn += columns[10];
                            // The ".00" format drops the leading zero, so 0.5 prints as ".50". The
                            // "##.#" format prints 12.0 as "12" and 9.5 as "9.5".
                            datatextcolumn += Convert.ToDouble(columns[14], CultureInfo.InvariantCulture).ToString(".00");
                            datatextcolumn += " ";
                            datatextcolumn += Convert.ToDouble(columns[18], CultureInfo.InvariantCulture).ToString("0");
                            datatextcolumn += " ";
                            datatextcolumn += Convert.ToDouble(columns[22], CultureInfo.InvariantCulture).ToString("##.#");
                            datatextcolumn += " ";
                            datatextcolumn += Convert.ToDouble(columns[26], CultureInfo.InvariantCulture).ToString(".00");
                            datatextcolumn += " ";
                            datatextcolumn += Convert.ToDouble(columns[30], CultureInfo.InvariantCulture).ToString(".00");
                            datatextcolumn += " ";
                            datatextcolumn += dfTotalBarArea.ToString(".00");
                            isolatedList.Add(datatextcolumn);

                            isolatedBar = true;
                        }

                        StringToRead = myReader.ReadLine();
                    }//while (StringToRead.Contains(StringToCompare))
                }//if (StringToRead.Contains(StringToCompare))
            }//end while

            myReader.Close();

            // The value stays 1 unless bar ids exist and "Conventional" holds a number. A value of
            // 1 selects the nine-column layout without segments, and any other value selects the
            // ten-column layout with a Seg. column.
            int IsMesh = 1;
            if (BarIds.Count > 0)
            {
                string strConventional = SharedMemory.getMemItem(GetDocument().gParentHandle, "Conventional");
                if (strConventional.Length > 0)
                {
                    IsMesh = Convert.ToInt32(strConventional);
                }
            }

            foreach (int i in BarIds)
            {
                //header
                if (meshList.Count == 0)
                {
                    meshList.Add("~DATA_TAB");
                    meshList.Add(" ");
                    meshList.Add("000");
                    if (IsMesh != 1)
                    {
                        meshList.Add("10");
                        meshList.Add("7 7 9 9 11 11 11 11 11 11");
                        meshList.Add("# Span Seg. Location From Spacing Size Cover Length Area");
                        if (GetDocument().Unit == "SI")
                        {
                            meshList.Add("-- -- -- -- m mm -- mm m mm2");
                        }
                        if (GetDocument().Unit == "US")
                        {
                            meshList.Add("-- -- -- -- ft in -- in ft in2");
                        }
                        if (GetDocument().Unit == "MKS")
                        {
                            meshList.Add("-- -- -- -- m cm -- cm m cm2");
                        }
                    }
                    else
                    {
                        meshList.Add("9");
                        meshList.Add("7 7 9 11 11 11 11 11 11");
                        meshList.Add("# Span Location From Spacing Size Cover Length Area");
                        if (GetDocument().Unit == "SI")
                        {
                            meshList.Add("-- -- -- m mm -- mm m mm2");
                        }
                        if (GetDocument().Unit == "US")
                        {
                            meshList.Add("-- -- -- ft in -- in ft in2");
                        }
                        if (GetDocument().Unit == "MKS")
                        {
                            meshList.Add("-- -- -- m cm -- cm m cm2");
                        }
                    }
                }
                //end header
                List<MeshbarArea> list = findMeshbarArea(MeshbarAreaList, i);
                // The first row for a bar id starts with that id, and the rows after it start with
                // "^ " in its place.
                for (int j = 0; j < list.Count; j++)
                {
                    string datatextcolumn = "^ ";
                    if (j == 0)
                    {
                        datatextcolumn = Convert.ToString(i);
                        datatextcolumn += " ";
                    }

                    //sid
                    string sid = Convert.ToString(list[j].spanId);
                    if (list[j].spanId == -2)
                    {
                        sid = "CL";
                    }
                    else if (list[j].spanId == -1)
                    {
                        sid = "CR";
                    }

                    datatextcolumn += sid;
                    datatextcolumn += " ";
                    if (IsMesh != 1)
                    {
                        // The segment is printed one based, so a segId of 0 appears as 1.
                        datatextcolumn += Convert.ToString(list[j].segId + 1);
                    }
                    datatextcolumn += " ";
                    // A location of 1 is printed as TOP, and any other value as BOT.
                    datatextcolumn += list[j].location == 1 ? "TOP " : "BOT ";
                    datatextcolumn += Convert.ToDouble(list[j].xstart).ToString(".00");
                    datatextcolumn += " ";
                    datatextcolumn += Convert.ToDouble(list[j].spacing).ToString(".00");
                    datatextcolumn += " ";
                    datatextcolumn += Convert.ToDouble(list[j].size).ToString("##.#");
                    datatextcolumn += " ";
                    datatextcolumn += Convert.ToDouble(list[j].cover).ToString(".00");
                    datatextcolumn += " ";
                    datatextcolumn += Convert.ToDouble(list[j].length).ToString(".00");
                    datatextcolumn += " ";
                    datatextcolumn += Convert.ToDouble(list[j].area).ToString(".00");
                    datatextcolumn += " ";
                    meshList.Add(datatextcolumn);
                }
            }
            // The mesh table is written whenever any bar id was parsed, since each id in BarIds
            // has at least one record.
            meshBar = BarIds.Count > 0;

            // The section title is inserted ahead of the subsection title so both go out in the
            // same text block. If the isolated subsection is not written, the title waits in
            // strList and is written with the mesh subsection heading instead.
            if (isolatedBar || meshBar)
            {
                if (concise)
                {
                    strList.Insert(0, "Base Reinforcement ");
                }
                else
                {
                    strList.Insert(0, "10.3 - Base Reinforcement ");
                }
            }

            if (isolatedBar)
            {
                if (GetDocument().Sec_10_3_1 || concise)
                {
                    GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
                    if (concise)
                    {
                        strList.Add("Isolated bars ");
                    }
                    else
                    {
                        strList.Add("10.3.1 Isolated bars ");
                    }
                    GeneralDataBlock.WriteTextBlock(strList);
                    strList.Clear();
                    GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);

                    // The table rows are written raw to the document writer, and the end marker
                    // closes the table.
                    foreach (string matchLine in isolatedList)
                    {
                        GetDocument().myWriter.WriteLine(matchLine);
                    }		
                    GetDocument().myWriter.WriteLine("~END_DATA_TAB");
                }
            }

            if (meshBar)
            {
                if (GetDocument().Sec_10_3_2 || concise )
                {
                    GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 1, 0, 0, 0);
                    if (concise)
                    {
                        strList.Add("Mesh Reinforcement ");
                    }
                    else
                    {
                        strList.Add("10.3.2 Mesh Reinforcement ");
                    }
                    GeneralDataBlock.WriteTextBlock(strList);
                    strList.Clear();
                    GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 9, 0, 0, 0, 0);

                    foreach (string matchLine in meshList)
                    {
                        GetDocument().myWriter.WriteLine(matchLine);
                    }

                    GetDocument().myWriter.WriteLine("~END_DATA_TAB");
                }
            }

            return true;
        }

        /// <summary>
        /// Resets BaseRWeight to zero and then replaces it with the "BaseBarQuantity" shared item
        /// when that item is non-empty, parsed with the current culture. It always returns true.
        /// </summary>
        private bool InsertUpdatedBaseWeight()
        {
            GetDocument().BaseRWeight = 0.0;
            string bqty = SharedMemory.getMemItem(GetDocument().gParentHandle, "BaseBarQuantity");
            if (bqty.Length > 0)
            {
                GetDocument().BaseRWeight = Convert.ToDouble(bqty);
            }
            return true;
        }

        /// <summary>
        /// dfConcArea is set only when the "concrete area" item is non-empty, and otherwise keeps
        /// the caller's value. dfConcVol is zeroed first, so a false return leaves it at zero. The
        /// "B.9 Quantities" heading is written before the file check, so it appears even when the
        /// method returns false.
        /// </summary>
        private bool InsertConcreteVolume(ref double dfConcArea, ref double dfConcVol)
        {
            string strArea = SharedMemory.getMemItem(GetDocument().gParentHandle, "concrete area");
            if (strArea != "")
            {
                dfConcArea = Convert.ToDouble(strArea);
            }

            dfConcVol = 0.0;

            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 12, 1, 0, 0, 0);
            GeneralDataBlock.WriteBlankLine(1);
            List<string> strList = new List<string>(0);

            strList.Clear();
            strList.Add("B.9 Quantities ");
            GeneralDataBlock.WriteTextBlock(strList);
            strList.Clear();

            string strFromFile = "";
            string currentDirectory = GetDocument().ArgumentList[0];

            int pos = currentDirectory.LastIndexOf('\\');
            currentDirectory = currentDirectory.Substring(0, pos);
            strFromFile = currentDirectory + "\\" + GetDocument().ArgumentList[1] + ".ADB";
            if (!System.IO.File.Exists(strFromFile))
            {
                return false;
            }

            StreamReader myReader = new StreamReader(strFromFile);
            List<string> myList = new List<string>();
            string StringToRead = "";
            string StringToCompare = "";
            string Volume = "";
            while (!myReader.EndOfStream)
            {
                StringToRead = myReader.ReadLine();
                if (StringToRead.Trim() == "")
                    continue;

                StringToCompare = "Conc-V*D";
                // The volume is the second whitespace-separated token on the line right after the
                // marker, and a later marker in the file overwrites an earlier one.
                if (StringToRead.Contains(StringToCompare))
                {
                    StringToRead = myReader.ReadLine();

                    string[] columns = StringToRead.Split(new char[] { ' ' },
                      StringSplitOptions.RemoveEmptyEntries);
                    Volume = columns[1];
                }
            }//end while

            myReader.Close();


            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 10, 1, 0, 0, 0);
            GeneralDataBlock.WriteBlankLine(1);
            strList.Add("CONCRETE");
            GeneralDataBlock.WriteTextBlock(strList);
            strList.Clear();
            GeneralDataBlock.WriteFontStyleBlock(GetDocument().FontName, 10, 0, 0, 0, 0);

            // The file must contain the marker, because otherwise Volume is still empty and the
            // conversion throws.
            dfConcVol = Convert.ToDouble(Volume, CultureInfo.InvariantCulture);
            if (GetDocument().Unit == "SI")
            {
                Volume = dfConcVol.ToString(".00");
                strList.Add(" Total volume of concrete = " + Volume + " m3");

                // SI formats the area with "0.00", while MKS and US use ".00", so an area of 0.5
                // prints as "0.50" in SI and ".50" in the other two.
                string strConcArea = dfConcArea.ToString("0.00");
                strList.Add(" Area covered = " + strConcArea + " m2");

            }
            if (GetDocument().Unit == "MKS")
            {
                Volume = dfConcVol.ToString(".00");
                strList.Add(" Total volume of concrete = " + Volume + " m3");

                string strConcArea = dfConcArea.ToString(".00");
                strList.Add(" Area covered = " + strConcArea + " m2");

            }
            if (GetDocument().Unit == "US")
            {
                // Cubic feet are divided by 27 to get cubic yards, so 54 ft3 also prints as 2.00
                // yd3.
                strList.Add(" Total volume of concrete = " + dfConcVol.ToString(".00") + "ft3" + " (" + (dfConcVol / 27.0).ToString(".00") + " yd3)");

                string strConcArea = dfConcArea.ToString(".00");
                strList.Add(" Area covered = " + strConcArea + " ft2");
            }
            // When Unit is none of SI, MKS or US, no lines are added, and an empty list is passed
            // to WriteTextBlock.
            GeneralDataBlock.WriteTextBlock(strList);
            strList.Clear();

            return true;

        }
    }
}
