/*
 * Fills a Windows Forms tree with the report sections that can be picked for one CDoc, choosing
 * each node from boolean section flags and mode fields on that document. The constructor stores
 * the document, builds the form's controls, calls ProcessBlocks(false) and then PopulateTree.
 * PopulateTree adds the root groups in a fixed order and attaches each child by looking up its
 * parent through the parent's label string. Because of that lookup, a parent must already be in
 * the tree, under exactly the same text, before any child names it. PopulateTree also decides
 * whether the Generate Report button is enabled.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.IO;
using System.Drawing.Printing;

using Graphics = System.Drawing.Graphics;
using Image = System.Drawing.Image;


using System.Security;

namespace ReportGenerator
{
    public partial class ReportGenerator : Form
    {
        // The passkey pair that PopulateTree checks before it enables Generate Report.
        private int mypasskey;
        /// <summary>
        /// Second value of the pair. PopulateTree compares it against a different constant than
        /// mypasskey, so the two fields cannot be swapped.
        /// </summary>
        private int mypasskeykey;
        private bool makePng = true;
        /// <summary>
        /// Created once in the constructor, before InitializeComponent runs, and kept in this field
        /// for as long as the form object exists.
        /// </summary>
        private frmEditLists myfrmEditLists;

        /// <summary>
        /// The order of steps matters. The document and the TOC list are set up before
        /// ProcessBlocks can use them. InitializeComponent is the designer method that builds the
        /// form's controls. PopulateTree runs last because it writes to mySourceTree and
        /// GenerateReport, which must already exist. ProcessBlocks receives false; what that
        /// argument selects is decided inside that method.
        /// </summary>
        public ReportGenerator(CDoc doc)
        {
            myDoc = doc;
            // Each new form starts with an empty TOC list of strings, which is not shared with
            // other instances.
            TOC = new System.Collections.Generic.List<string>();
            myfrmEditLists = new frmEditLists();
            InitializeComponent();
            ProcessBlocks(false);
            PopulateTree();
        }

        /// <summary>
        /// Builds the whole tree in one pass: the roots first, and each child inside the if-block
        /// that directly follows its parent's. Children are attached through TreeNodeCollection's
        /// string indexer, which matches a node's Name and returns null when nothing matches. So
        /// the label given to SetName for a parent must equal every later lookup string for it, or
        /// the following .Nodes access throws NullReferenceException. Nothing here clears
        /// mySourceTree. A second call would append another copy of each root, and later lookups
        /// would then find the first copy.
        /// </summary>
        public void PopulateTree()
        {
            // Recomputed on every call from the two key fields. The button is enabled only when
            // mypasskey is 16000 and mypasskeykey is 32000 at the same time. Any other
            // combination, such as 16000 with 32001, disables it.
            GenerateReport.Enabled= (mypasskey == 16000 && mypasskeykey == 32000) ? true : false;
            // Report Cover, Table of Contents and Concise Report are added with no condition, so
            // these three always head the tree in that order.
            TreeNode trRC = new TreeNode();
            SetName(trRC, "Report Cover");
            mySourceTree.Nodes.Add(trRC);

            TreeNode trTOC = new TreeNode();
            SetName(trTOC, "Table of Contents");
            mySourceTree.Nodes.Add(trTOC);

            TreeNode trCR = new TreeNode();
            SetName(trCR, "Concise Report");
            mySourceTree.Nodes.Add(trCR);

            // The document is fetched once here, and this single reference is used for every flag
            // test in the rest of the method.
            CDoc doc = GetDocument();
            // A concise item appears when its own CONCISEv flag is set or when PrintStatus is
            // false. With PrintStatus false, every concise item is forced on whatever its flag
            // says, except the two items that also require PTMode 1. For example, PrintStatus
            // false with CONCISEv_DesPL false still adds the A. node.
            if (doc.CONCISEv_DesPL || doc.PrintStatus == false)
            {
                TreeNode trCR_PPD = new TreeNode();
                SetName(trCR_PPD, "A. - Project Design Parameters and Load Combinations ");
                // This key ends with a trailing space, and the A.1 and A.2 lookups below repeat
                // the exact same string. Editing the space on one side only would make those
                // lookups return null.
                mySourceTree.Nodes["Concise Report"].Nodes.Add(trCR_PPD);
            }
            if (doc.CONCISEv_DesParam || doc.PrintStatus == false)
            {
                TreeNode trCR_PPD0 = new TreeNode();
                SetName(trCR_PPD0, "A.1 - Project Design Parameters ");
                // This depends on the A. node having been added. If PrintStatus is true,
                // CONCISEv_DesPL is false and CONCISEv_DesParam is true, the parent lookup yields
                // null and this line throws. The A.2 block below has the same dependency.
                mySourceTree.Nodes["Concise Report"].Nodes["A. - Project Design Parameters and Load Combinations "].Nodes.Add(trCR_PPD0);
            }
            if (doc.CONCISEv_DesLoad || doc.PrintStatus == false)
            {
                TreeNode trCR_PPD1 = new TreeNode();
                SetName(trCR_PPD1, "A.2 - Load Combinations ");
                mySourceTree.Nodes["Concise Report"].Nodes["A. - Project Design Parameters and Load Combinations "].Nodes.Add(trCR_PPD1);
            }
            if (doc.CONCISEv_Name || doc.PrintStatus == false)
            {
                TreeNode trCR_DS = new TreeNode();
                // The B. key is the fixed prefix plus doc.SpecificTitle, and every B.x lookup
                // below rebuilds the same concatenation. For example, a SpecificTitle of "Strip 1"
                // gives the key "B. - Design Strip Report Strip 1". The lookups find the node only
                // while SpecificTitle returns the same text it returned here.
                SetName(trCR_DS, "B. - Design Strip Report " + doc.SpecificTitle);
                mySourceTree.Nodes["Concise Report"].Nodes.Add(trCR_DS);
            }
            if (doc.CONCISEv_Geometry || doc.PrintStatus == false)
            {
                TreeNode trCR_DS0 = new TreeNode();
                SetName(trCR_DS0, "B.1 - Geometry");
                // Every B.x item needs the B. node. With PrintStatus true and CONCISEv_Name false,
                // any B.x flag that is set makes its parent lookup return null and the Add throw.
                mySourceTree.Nodes["Concise Report"].Nodes["B. - Design Strip Report " + doc.SpecificTitle].Nodes.Add(trCR_DS0);
            }
            if (doc.CONCISEv_Loads || doc.PrintStatus == false)
            {
                TreeNode trCR_DS1 = new TreeNode();
                SetName(trCR_DS1, "B.2 - Applied Loads");
                mySourceTree.Nodes["Concise Report"].Nodes["B. - Design Strip Report " + doc.SpecificTitle].Nodes.Add(trCR_DS1);
            }
            if (doc.CONCISEv_Moments || doc.PrintStatus == false)
            {
                TreeNode trCR_DS2 = new TreeNode();
                SetName(trCR_DS2, "B.3 - Design Moments");
                mySourceTree.Nodes["Concise Report"].Nodes["B. - Design Strip Report " + doc.SpecificTitle].Nodes.Add(trCR_DS2);
                // Only combinations whose Name equals "Envelope" exactly (an ordinal,
                // case-sensitive comparison) get a child under B.3. A list with two such entries
                // yields two identical children, and a list with none leaves B.3 without children.
                foreach (CLoadCombination ldc in doc.LoadCombinations)
                {
                    if (ldc.Name == "Envelope")
                    {
                        TreeNode tr = new TreeNode();
                        SetName(tr, ldc.Name);
                        mySourceTree.Nodes["Concise Report"].Nodes["B. - Design Strip Report " + doc.SpecificTitle].
                            Nodes["B.3 - Design Moments"].Nodes.Add(tr);
                    }
                }
            }
            if (doc.CONCISEv_Tendon || doc.PrintStatus == false)
            {
                // B.4 also requires PTMode to be exactly 1, so PrintStatus false is not enough on
                // its own. With PTMode 0, the Tendon Profile node is left out even when every
                // other concise item is forced on.
                if (doc.PTMode == 1)
                {
                    TreeNode trCR_DS3 = new TreeNode();
                    SetName(trCR_DS3, "B.4 - Tendon Profile");
                    mySourceTree.Nodes["Concise Report"].Nodes["B. - Design Strip Report " + doc.SpecificTitle].Nodes.Add(trCR_DS3);
                }
            }
            if (doc.CONCISEv_Stress || doc.PrintStatus == false)
            {
                // B.5 has the same PTMode 1 condition as B.4. Its Envelope children are added only
                // inside this branch, so without PTMode 1 no stress-check Envelope entry appears.
                if (doc.PTMode == 1)
                {
                    TreeNode trCR_DS4 = new TreeNode();
                    SetName(trCR_DS4, "B.5 - Stress check / Code check");
                    mySourceTree.Nodes["Concise Report"].Nodes["B. - Design Strip Report " + doc.SpecificTitle].Nodes.Add(trCR_DS4);
                    // This is the same Envelope filter as under B.3. Each matching combination is
                    // found again by a fresh scan of doc.LoadCombinations, so both scans follow
                    // the same enumeration order.
                    foreach (CLoadCombination ldc in doc.LoadCombinations)
                    {
                        if (ldc.Name == "Envelope")
                        {
                            TreeNode tr = new TreeNode();
                            SetName(tr, ldc.Name);
                            mySourceTree.Nodes["Concise Report"].Nodes["B. - Design Strip Report " + doc.SpecificTitle].
                                Nodes["B.5 - Stress check / Code check"].Nodes.Add(tr);
                        }
                    }
                }
            }
            // B.6 through B.9 have no PTMode condition. When B.4 and B.5 are left out, the labels
            // jump from B.3 to B.6; the numbers are fixed text and are not recomputed.
            if (doc.CONCISEv_Rebar || doc.PrintStatus == false)
            {
                TreeNode trCR_DS5 = new TreeNode();
                SetName(trCR_DS5, "B.6 - Rebar Report");
                mySourceTree.Nodes["Concise Report"].Nodes["B. - Design Strip Report " + doc.SpecificTitle].Nodes.Add(trCR_DS5);
            }
            if (doc.CONCISEv_Punching || doc.PrintStatus == false)
            {
                TreeNode trCR_DS6 = new TreeNode();
                SetName(trCR_DS6, "B.7 - Punching Shear");
                mySourceTree.Nodes["Concise Report"].Nodes["B. - Design Strip Report " + doc.SpecificTitle].Nodes.Add(trCR_DS6);
            }
            if (doc.CONCISEv_Deflection || doc.PrintStatus == false)
            {
                TreeNode trCR_DS7 = new TreeNode();
                SetName(trCR_DS7, "B.8 - Deflection");
                mySourceTree.Nodes["Concise Report"].Nodes["B. - Design Strip Report " + doc.SpecificTitle].Nodes.Add(trCR_DS7);
            }
            if (doc.CONCISEv_Quantities || doc.PrintStatus == false)
            {
                TreeNode trCR_DS8 = new TreeNode();
                SetName(trCR_DS8, "B.9 - Quantities");
                mySourceTree.Nodes["Concise Report"].Nodes["B. - Design Strip Report " + doc.SpecificTitle].Nodes.Add(trCR_DS8);
            }
            // The compact tabular root is always added. Its sections depend only on their Sec_
            // flags; unlike the concise items, PrintStatus does not force any of them on.
            TreeNode trCTR = new TreeNode();
            SetName(trCTR, "Tabular Reports - Compact");
            mySourceTree.Nodes.Add(trCTR);

            // A top-level section is added straight under the compact root, so it does not depend
            // on any other flag.
            if (doc.Sec_1)
            {
                TreeNode trCTR_1 = new TreeNode();
                SetName(trCTR_1, "1 - User Specified General Analysis and Design Parameters");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes.Add(trCTR_1);
            }
            if (doc.Sec_2)
            {
                TreeNode trCTR_2 = new TreeNode();
                SetName(trCTR_2, "2 - Input Geometry");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes.Add(trCTR_2);
            }
            // Subsections look up their parent by its full label, so each Sec_2_x flag assumes
            // Sec_2 is also set. For example, Sec_2 false with Sec_2_1 true gives a null parent
            // and a NullReferenceException at the Add. The same parent rule applies to every
            // numbered subsection in both tabular groups.
            if (doc.Sec_2_1)
            {
                TreeNode trCTR_2_1 = new TreeNode();
                SetName(trCTR_2_1, "2.1 - Principal Span Data of Uniform Spans");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["2 - Input Geometry"].Nodes.Add(trCTR_2_1);
            }
            if (doc.Sec_2_2)
            {
                TreeNode trCTR_2_2 = new TreeNode();
                SetName(trCTR_2_2, "2.2 - Detailed Data for Nonuniform Spans");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["2 - Input Geometry"].Nodes.Add(trCTR_2_2);
            }
            if (doc.Sec_2_3)
            {
                TreeNode trCTR_2_3 = new TreeNode();
                SetName(trCTR_2_3, "2.3 - Effective Width Data of Uniform Spans");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["2 - Input Geometry"].Nodes.Add(trCTR_2_3);
            }
            if (doc.Sec_2_4)
            {
                TreeNode trCTR_2_4 = new TreeNode();
                SetName(trCTR_2_4, "2.4 - Effective Width Data for Non-Uniform Spans");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["2 - Input Geometry"].Nodes.Add(trCTR_2_4);
            }
            if (doc.Sec_2_5)
            {
                TreeNode trCTR_2_5 = new TreeNode();
                SetName(trCTR_2_5, "2.5 - Drop Cap and Drop Panel Data");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["2 - Input Geometry"].Nodes.Add(trCTR_2_5);
            }
            if (doc.Sec_2_6)
            {
                TreeNode trCTR_2_6 = new TreeNode();
                SetName(trCTR_2_6, "2.6 - Transverse Beam Data");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["2 - Input Geometry"].Nodes.Add(trCTR_2_6);
            }
            if (doc.Sec_2_7)
            {
                TreeNode trCTR_2_7 = new TreeNode();
                SetName(trCTR_2_7, "2.7 - Support Width and Column Data");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["2 - Input Geometry"].Nodes.Add(trCTR_2_7);
            }
            if (doc.Sec_3)
            {
                TreeNode trCTR_3 = new TreeNode();
                SetName(trCTR_3, "3 - Input Applied Loading");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes.Add(trCTR_3);
            }
            // Both 3.x items hang under "3 - Input Applied Loading". The hyphen and spacing in
            // that label must match the string passed to SetName above exactly.
            if (doc.Sec_3_1)
            {
                TreeNode trCTR_3_1 = new TreeNode();
                SetName(trCTR_3_1, "3.1 - Loading As Appears in User's Input Screen");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["3 - Input Applied Loading"].Nodes.Add(trCTR_3_1);
            }
            if (doc.Sec_3_2)
            {
                TreeNode trCTR_3_2 = new TreeNode();
                SetName(trCTR_3_2, "3.2 - Compiled Loads");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["3 - Input Applied Loading"].Nodes.Add(trCTR_3_2);
            }
            if (doc.Sec_4)
            {
                TreeNode trCTR_4 = new TreeNode();
                SetName(trCTR_4, "4 - Calculated Section Properties");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes.Add(trCTR_4);
            }
            if (doc.Sec_4_1)
            {
                TreeNode trCTR_4_1 = new TreeNode();
                SetName(trCTR_4_1, "4.1 - Section Properties of Uniform Spans and Cantilevers");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["4 - Calculated Section Properties"].Nodes.Add(trCTR_4_1);
            }
            if (doc.Sec_4_2)
            {
                TreeNode trCTR_4_2 = new TreeNode();
                SetName(trCTR_4_2, "4.2 - Section Properties for Non-Uniform Spans");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["4 - Calculated Section Properties"].Nodes.Add(trCTR_4_2);
            }
            if (doc.Sec_5)
            {
                TreeNode trCTR_5 = new TreeNode();
                SetName(trCTR_5, "5 - Moments, Shears and Reactions");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes.Add(trCTR_5);
            }
            // Sections 5.1 to 5.4 alternate between the excluding-live-load and live-load versions
            // of spans and reactions, and each one needs Sec_5.
            if (doc.Sec_5_1)
            {
                TreeNode trCTR_5_1 = new TreeNode();
                SetName(trCTR_5_1, "5.1 - Span Moments and Shears (Excluding Live Load)");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["5 - Moments, Shears and Reactions"].Nodes.Add(trCTR_5_1);
            }
            if (doc.Sec_5_2)
            {
                TreeNode trCTR_5_2 = new TreeNode();
                SetName(trCTR_5_2, "5.2 - Reactions and Column Moments (Excluding Live Load)");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["5 - Moments, Shears and Reactions"].Nodes.Add(trCTR_5_2);
            }
            if (doc.Sec_5_3)
            {
                TreeNode trCTR_5_3 = new TreeNode();
                SetName(trCTR_5_3, "5.3 - Span Moments and Shears (Live Load)");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["5 - Moments, Shears and Reactions"].Nodes.Add(trCTR_5_3);
            }
            if (doc.Sec_5_4)
            {
                TreeNode trCTR_5_4 = new TreeNode();
                SetName(trCTR_5_4, "5.4 - Reactions and Column Moments (Live Load)");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["5 - Moments, Shears and Reactions"].Nodes.Add(trCTR_5_4);
            }
            if (doc.Sec_6)
            {
                TreeNode trCTR_6 = new TreeNode();
                SetName(trCTR_6, "6 - Moments Reduced to Face of Support");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes.Add(trCTR_6);
            }
            if (doc.Sec_6_1)
            {
                TreeNode trCTR_6_1 = new TreeNode();
                SetName(trCTR_6_1, "6.1 - Reduced Moments at Face of Support (Excluding Live Load)");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["6 - Moments Reduced to Face of Support"].Nodes.Add(trCTR_6_1);
            }
            if (doc.Sec_6_2)
            {
                TreeNode trCTR_6_2 = new TreeNode();
                SetName(trCTR_6_2, "6.2 - Reduced Moments at Face of Support (Live Load)");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["6 - Moments Reduced to Face of Support"].Nodes.Add(trCTR_6_2);
            }
            if (doc.Sec_7)
            {
                TreeNode trCTR_7 = new TreeNode();
                SetName(trCTR_7, "7 - Selected Post-Tensioning Forces and Tendon Profiles");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes.Add(trCTR_7);
            }
            // Section 7 has six children, 7.1 to 7.6, and none of them is gated by PTMode. Only
            // Sec_7 and each Sec_7_x flag decide whether they appear.
            if (doc.Sec_7_1)
            {
                TreeNode trCTR_7_1 = new TreeNode();
                SetName(trCTR_7_1, "7.1 - Tendon Profile");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["7 - Selected Post-Tensioning Forces and Tendon Profiles"].Nodes.Add(trCTR_7_1);
            }
            if (doc.Sec_7_2)
            {
                TreeNode trCTR_7_2 = new TreeNode();
                SetName(trCTR_7_2, "7.2 - Selected Post-Tensioning Forces and Tendon Drape");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["7 - Selected Post-Tensioning Forces and Tendon Profiles"].Nodes.Add(trCTR_7_2);
            }
            if (doc.Sec_7_3)
            {
                TreeNode trCTR_7_3 = new TreeNode();
                SetName(trCTR_7_3, "7.3 - Tendon Extents and Stressing Conditions");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["7 - Selected Post-Tensioning Forces and Tendon Profiles"].Nodes.Add(trCTR_7_3);
            }
            if (doc.Sec_7_4)
            {
                TreeNode trCTR_7_4 = new TreeNode();
                SetName(trCTR_7_4, "7.4 - Required Minimum Post-Tensioning Forces");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["7 - Selected Post-Tensioning Forces and Tendon Profiles"].Nodes.Add(trCTR_7_4);
            }
            if (doc.Sec_7_5)
            {
                TreeNode trCTR_7_5 = new TreeNode();
                SetName(trCTR_7_5, "7.5 - Service Stresses");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["7 - Selected Post-Tensioning Forces and Tendon Profiles"].Nodes.Add(trCTR_7_5);
            }
            if (doc.Sec_7_6)
            {
                TreeNode trCTR_7_6 = new TreeNode();
                SetName(trCTR_7_6, "7.6 - Post-Tensioning Balance Moments, Shears and Reactions");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["7 - Selected Post-Tensioning Forces and Tendon Profiles"].Nodes.Add(trCTR_7_6);
            }
            if (doc.Sec_8)
            {
                TreeNode trCTR_8 = new TreeNode();
                SetName(trCTR_8, "8 - Factored Moments and Reactions Envelope");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes.Add(trCTR_8);
            }
            if (doc.Sec_8_1)
            {
                TreeNode trCTR_8_1 = new TreeNode();
                SetName(trCTR_8_1, "8.1 - Factored Design Moments (Not Redistributed)");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["8 - Factored Moments and Reactions Envelope"].Nodes.Add(trCTR_8_1);
            }
            if (doc.Sec_8_2)
            {
                TreeNode trCTR_8_2 = new TreeNode();
                SetName(trCTR_8_2, "8.2 - Reactions and Column Moments");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["8 - Factored Moments and Reactions Envelope"].Nodes.Add(trCTR_8_2);
            }
            if (doc.Sec_8_3)
            {
                TreeNode trCTR_8_3 = new TreeNode();
                SetName(trCTR_8_3, "8.3 - Secondary Moments");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["8 - Factored Moments and Reactions Envelope"].Nodes.Add(trCTR_8_3);
            }
            if (doc.Sec_8_4)
            {
                TreeNode trCTR_8_4 = new TreeNode();
                SetName(trCTR_8_4, "8.4 - Factored Design Moments (Redistributed)");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["8 - Factored Moments and Reactions Envelope"].Nodes.Add(trCTR_8_4);
            }
            if (doc.Sec_9)
            {
                TreeNode trCTR_9 = new TreeNode();
                SetName(trCTR_9, "9 - Factored Lateral Moments Envelope");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes.Add(trCTR_9);
            }
            if (doc.Sec_9_1)
            {
                TreeNode trCTR_9_1 = new TreeNode();
                SetName(trCTR_9_1, "9.1 - Input Lateral Moments");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["9 - Factored Lateral Moments Envelope"].Nodes.Add(trCTR_9_1);
            }
            if (doc.Sec_9_2)
            {
                TreeNode trCTR_9_2 = new TreeNode();
                SetName(trCTR_9_2, "9.2 - Factored Lateral Moments (Not Redistributed)");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["9 - Factored Lateral Moments Envelope"].Nodes.Add(trCTR_9_2);
            }
            if (doc.Sec_9_3)
            {
                TreeNode trCTR_9_3 = new TreeNode();
                SetName(trCTR_9_3, "9.3 - Factored Lateral Moments (Redistributed)");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["9 - Factored Lateral Moments Envelope"].Nodes.Add(trCTR_9_3);
            }
            if (doc.Sec_10)
            {
                TreeNode trCTR_10 = new TreeNode();
                SetName(trCTR_10, "10 - Mild Steel (No Redistribution)");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes.Add(trCTR_10);
            }
            if (doc.Sec_10_1)
            {
                TreeNode trCTR_10_1 = new TreeNode();
                SetName(trCTR_10_1, "10.1 - Required Rebar");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["10 - Mild Steel (No Redistribution)"].Nodes.Add(trCTR_10_1);
            }
            // The 10.1.x items sit three levels deep. Each lookup goes through both "10 - Mild
            // Steel (No Redistribution)" and "10.1 - Required Rebar", so it needs Sec_10 and
            // Sec_10_1 to have added those nodes.
            if (doc.Sec_10_1_1)
            {
                TreeNode trCTR_10_1_1 = new TreeNode();
                SetName(trCTR_10_1_1, "10.1.1 - Total Strip Required Rebar");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["10 - Mild Steel (No Redistribution)"].Nodes["10.1 - Required Rebar"].Nodes.Add(trCTR_10_1_1);
            }
            if (doc.Sec_10_1_2)
            {
                TreeNode trCTR_10_1_1 = new TreeNode();
                SetName(trCTR_10_1_1, "10.1.2 - Column Strip Required Rebar");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["10 - Mild Steel (No Redistribution)"].Nodes["10.1 - Required Rebar"].Nodes.Add(trCTR_10_1_1);
            }
            if (doc.Sec_10_1_3)
            {
                TreeNode trCTR_10_1_1 = new TreeNode();
                SetName(trCTR_10_1_1, "10.1.3 - Middle Strip Required Rebar");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["10 - Mild Steel (No Redistribution)"].Nodes["10.1 - Required Rebar"].Nodes.Add(trCTR_10_1_1);
            }
            if (doc.Sec_10_2)
            {
                TreeNode trCTR_10_2 = new TreeNode();
                SetName(trCTR_10_2, "10.2 - Provided Rebar");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["10 - Mild Steel (No Redistribution)"].Nodes.Add(trCTR_10_2);
            }
            // The 10.2.x items alternate between provided rebar and steel disposition for the
            // total, column and middle strips. All six need both Sec_10 and Sec_10_2.
            if (doc.Sec_10_2_1)
            {
                TreeNode trCTR_10_2_1 = new TreeNode();
                SetName(trCTR_10_2_1, "10.2.1 - Total Strip Provided Rebar");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["10 - Mild Steel (No Redistribution)"].Nodes["10.2 - Provided Rebar"].Nodes.Add(trCTR_10_2_1);
            }
            if (doc.Sec_10_2_2)
            {
                TreeNode trCTR_10_2_2 = new TreeNode();
                SetName(trCTR_10_2_2, "10.2.2 - Total Strip Steel Disposition");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["10 - Mild Steel (No Redistribution)"].Nodes["10.2 - Provided Rebar"].Nodes.Add(trCTR_10_2_2);
            }
            if (doc.Sec_10_2_3)
            {
                TreeNode trCTR_10_2_3 = new TreeNode();
                SetName(trCTR_10_2_3, "10.2.3 - Column Strip Provided Rebar");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["10 - Mild Steel (No Redistribution)"].Nodes["10.2 - Provided Rebar"].Nodes.Add(trCTR_10_2_3);
            }
            if (doc.Sec_10_2_4)
            {
                TreeNode trCTR_10_2_4 = new TreeNode();
                SetName(trCTR_10_2_4, "10.2.4 - Column Strip Steel Disposition");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["10 - Mild Steel (No Redistribution)"].Nodes["10.2 - Provided Rebar"].Nodes.Add(trCTR_10_2_4);
            }
            if (doc.Sec_10_2_5)
            {
                TreeNode trCTR_10_2_5 = new TreeNode();
                SetName(trCTR_10_2_5, "10.2.5 - Middle Strip Provided Rebar");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["10 - Mild Steel (No Redistribution)"].Nodes["10.2 - Provided Rebar"].Nodes.Add(trCTR_10_2_5);
            }
            if (doc.Sec_10_2_6)
            {
                TreeNode trCTR_10_2_6 = new TreeNode();
                SetName(trCTR_10_2_6, "10.2.6 - Middle Strip Steel Disposition");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["10 - Mild Steel (No Redistribution)"].Nodes["10.2 - Provided Rebar"].Nodes.Add(trCTR_10_2_6);
            }
            // Base reinforcement also appears when IncBaseReinforcement is 1, whatever Sec_10_3
            // holds. Even then, the lookup passes through the "10 - Mild Steel" node, which only
            // Sec_10 adds.
            if (doc.Sec_10_3 || doc.IncBaseReinforcement == 1)
            {
                TreeNode trCTR_10_3 = new TreeNode();
                SetName(trCTR_10_3, "10.3 - Base Reinforcement");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["10 - Mild Steel (No Redistribution)"].Nodes.Add(trCTR_10_3);
            }
            // The two 10.3.x children use the same IncBaseReinforcement override, so a value of 1
            // adds 10.3 together with both of its children.
            if (doc.Sec_10_3_1 || doc.IncBaseReinforcement == 1)
            {
                TreeNode trCTR_10_3_1 = new TreeNode();
                SetName(trCTR_10_3_1, "10.3.1 - Isolated bars");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["10 - Mild Steel (No Redistribution)"].Nodes["10.3 - Base Reinforcement"].Nodes.Add(trCTR_10_3_1);
            }
            if (doc.Sec_10_3_2 || doc.IncBaseReinforcement == 1)
            {
                TreeNode trCTR_10_3_2 = new TreeNode();
                SetName(trCTR_10_3_2, "10.3.2 - Mesh Reinforcement");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["10 - Mild Steel (No Redistribution)"].Nodes["10.3 - Base Reinforcement"].Nodes.Add(trCTR_10_3_2);
            }
            // Section 11 repeats section 10's required and provided rebar layout under its own
            // parent. It has no base reinforcement branch and no IncBaseReinforcement override.
            if (doc.Sec_11)
            {
                TreeNode trCTR_11 = new TreeNode();
                SetName(trCTR_11, "11 - Mild Steel (Redistributed)");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes.Add(trCTR_11);
            }
            if (doc.Sec_11_1)
            {
                TreeNode trCTR_11_1 = new TreeNode();
                SetName(trCTR_11_1, "11.1 - Required Rebar");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["11 - Mild Steel (Redistributed)"].Nodes.Add(trCTR_11_1);
            }
            if (doc.Sec_11_1_1)
            {
                TreeNode trCTR_11_1_1 = new TreeNode();
                SetName(trCTR_11_1_1, "11.1.1 - Total Strip Required Rebar");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["11 - Mild Steel (Redistributed)"].Nodes["11.1 - Required Rebar"].Nodes.Add(trCTR_11_1_1);
            }
            if (doc.Sec_11_1_2)
            {
                TreeNode trCTR_11_1_2 = new TreeNode();
                SetName(trCTR_11_1_2, "11.1.2 - Column Strip Required Rebar");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["11 - Mild Steel (Redistributed)"].Nodes["11.1 - Required Rebar"].Nodes.Add(trCTR_11_1_2);
            }
            if (doc.Sec_11_1_3)
            {
                TreeNode trCTR_11_1_3 = new TreeNode();
                SetName(trCTR_11_1_3, "11.1.3 - Middle Strip Required Rebar");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["11 - Mild Steel (Redistributed)"].Nodes["11.1 - Required Rebar"].Nodes.Add(trCTR_11_1_3);
            }
            if (doc.Sec_11_2)
            {
                TreeNode trCTR_11_2 = new TreeNode();
                SetName(trCTR_11_2, "11.2 - Provided Rebar");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["11 - Mild Steel (Redistributed)"].Nodes.Add(trCTR_11_2);
            }
            if (doc.Sec_11_2_1)
            {
                TreeNode trCTR_11_2_1 = new TreeNode();
                SetName(trCTR_11_2_1, "11.2.1 - Total Strip Provided Rebar");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["11 - Mild Steel (Redistributed)"].Nodes["11.2 - Provided Rebar"].Nodes.Add(trCTR_11_2_1);
            }
            if (doc.Sec_11_2_2)
            {
                TreeNode trCTR_11_2_2 = new TreeNode();
                SetName(trCTR_11_2_2, "11.2.2 - Total Strip Steel Disposition");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["11 - Mild Steel (Redistributed)"].Nodes["11.2 - Provided Rebar"].Nodes.Add(trCTR_11_2_2);
            }
            if (doc.Sec_11_2_3)
            {
                TreeNode trCTR_11_2_3 = new TreeNode();
                SetName(trCTR_11_2_3, "11.2.3 - Column Strip Provided Rebar");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["11 - Mild Steel (Redistributed)"].Nodes["11.2 - Provided Rebar"].Nodes.Add(trCTR_11_2_3);
            }
            if (doc.Sec_11_2_4)
            {
                TreeNode trCTR_11_2_4 = new TreeNode();
                SetName(trCTR_11_2_4, "11.2.4 - Column Strip Steel Disposition");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["11 - Mild Steel (Redistributed)"].Nodes["11.2 - Provided Rebar"].Nodes.Add(trCTR_11_2_4);
            }
            if (doc.Sec_11_2_5)
            {
                TreeNode trCTR_11_2_5 = new TreeNode();
                SetName(trCTR_11_2_5, "11.2.5 - Middle Strip Provided Rebar");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["11 - Mild Steel (Redistributed)"].Nodes["11.2 - Provided Rebar"].Nodes.Add(trCTR_11_2_5);
            }
            if (doc.Sec_11_2_6)
            {
                TreeNode trCTR_11_2_6 = new TreeNode();
                SetName(trCTR_11_2_6, "11.2.6 - Middle Strip Steel Disposition");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["11 - Mild Steel (Redistributed)"].Nodes["11.2 - Provided Rebar"].Nodes.Add(trCTR_11_2_6);
            }
            // Section 12 has a single child, 12.1, which needs Sec_12 to be set.
            if (doc.Sec_12)
            {
                TreeNode trCTR_12 = new TreeNode();
                SetName(trCTR_12, "12 - Shear Reinforcement");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes.Add(trCTR_12);
            }
            if (doc.Sec_12_1)
            {
                TreeNode trCTR_12_1 = new TreeNode();
                SetName(trCTR_12_1, "12.1 - Shear Calculation Envelope");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["12 - Shear Reinforcement"].Nodes.Add(trCTR_12_1);
            }
            if (doc.Sec_13)
            {
                TreeNode trCTR_13 = new TreeNode();
                SetName(trCTR_13, "13 - Punching Shear Reinforcement");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes.Add(trCTR_13);
            }
            if (doc.Sec_13_1)
            {
                TreeNode trCTR_13_1 = new TreeNode();
                SetName(trCTR_13_1, "13.1 - Critical Section Geometry");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["13 - Punching Shear Reinforcement"].Nodes.Add(trCTR_13_1);
            }
            if (doc.Sec_13_2)
            {
                TreeNode trCTR_13_2 = new TreeNode();
                SetName(trCTR_13_2, "13.2 - Critical Section Stresses");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["13 - Punching Shear Reinforcement"].Nodes.Add(trCTR_13_2);
            }
            if (doc.Sec_13_3)
            {
                TreeNode trCTR_13_3 = new TreeNode();
                SetName(trCTR_13_3, "13.3 - Punching Shear Reinforcement");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["13 - Punching Shear Reinforcement"].Nodes.Add(trCTR_13_3);
            }
            // The 14 parent must exist before the loop below, because each entry in that loop
            // looks it up by this label.
            if (doc.Sec_14)
            {
                TreeNode trCTR_14 = new TreeNode();
                SetName(trCTR_14, "14 - Deflections");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes.Add(trCTR_14);
            }
            // Sec_14_n is read at indices 0 to 3, so it must hold at least four entries. Index i
            // produces label 14.(i+1); for example, i = 2 gives "14.3 - Maximum Span Deflections".
            // Entries whose flag is false are skipped, which can leave gaps in the numbers.
            for (int i = 0; i < 4; i++)
            {
                if (doc.Sec_14_n[i])
                {
                    TreeNode trCTR_14_n = new TreeNode();
                    string s = "14." + (i + 1).ToString() + " - Maximum Span Deflections";
                    SetName(trCTR_14_n, s);
                    mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["14 - Deflections"].Nodes.Add(trCTR_14_n);
                }
            }
            if (doc.Sec_15)
            {
                TreeNode trCTR_15 = new TreeNode();
                SetName(trCTR_15, "15 - Friction, Elongation and Longterm Losses");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes.Add(trCTR_15);
            }
            if (doc.Sec_15_1)
            {
                TreeNode trCTR_15_1 = new TreeNode();
                SetName(trCTR_15_1, "15.1 - Input Parameters");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["15 - Friction, Elongation and Longterm Losses"].Nodes.Add(trCTR_15_1);
            }
            if (doc.Sec_15_2)
            {
                TreeNode trCTR_15_2 = new TreeNode();
                SetName(trCTR_15_2, "15.2 - Longterm Losses");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["15 - Friction, Elongation and Longterm Losses"].Nodes.Add(trCTR_15_2);
            }
            if (doc.Sec_15_3)
            {
                TreeNode trCTR_15_3 = new TreeNode();
                SetName(trCTR_15_3, "15.3 - Friction and Longterm Loss Calculation");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["15 - Friction, Elongation and Longterm Losses"].Nodes.Add(trCTR_15_3);
            }
            if (doc.Sec_15_4)
            {
                TreeNode trCTR_15_4 = new TreeNode();
                // Both 15.4 and 15.6 are titled Summary, but their number prefixes differ, so
                // their keys stay distinct and a lookup by either full label finds the intended
                // node.
                SetName(trCTR_15_4, "15.4 - Summary");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["15 - Friction, Elongation and Longterm Losses"].Nodes.Add(trCTR_15_4);
            }
            if (doc.Sec_15_5)
            {
                TreeNode trCTR_15_5 = new TreeNode();
                SetName(trCTR_15_5, "15.5 - Critical Stress Ratios");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["15 - Friction, Elongation and Longterm Losses"].Nodes.Add(trCTR_15_5);
            }
            if (doc.Sec_15_6)
            {
                TreeNode trCTR_15_6 = new TreeNode();
                SetName(trCTR_15_6, "15.6 - Summary");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["15 - Friction, Elongation and Longterm Losses"].Nodes.Add(trCTR_15_6);
            }
            // Section 16's two children split the unbalanced moment results into not redistributed
            // and redistributed, and both need Sec_16.
            if (doc.Sec_16)
            {
                TreeNode trCTR_16 = new TreeNode();
                SetName(trCTR_16, "16 - Unbalanced Moment Reinforcement");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes.Add(trCTR_16);
            }
            if (doc.Sec_16_1)
            {
                TreeNode trCTR_16_1 = new TreeNode();
                SetName(trCTR_16_1, "16.1 - No Redistribution");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["16 - Unbalanced Moment Reinforcement"].Nodes.Add(trCTR_16_1);
            }
            if (doc.Sec_16_2)
            {
                TreeNode trCTR_16_2 = new TreeNode();
                SetName(trCTR_16_2, "16.2 - Redistributed");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes["16 - Unbalanced Moment Reinforcement"].Nodes.Add(trCTR_16_2);
            }
            // Section 17 is added without children.
            if (doc.Sec_17)
            {
                TreeNode trCTR_17 = new TreeNode();
                SetName(trCTR_17, "17 - Crack Width Summary");
                mySourceTree.Nodes["Tabular Reports - Compact"].Nodes.Add(trCTR_17);
            }

            // The detailed root is always added. The numbering here jumps from 32 to 34, and the
            // 32, 34, 35 and 36 groups are the only ones in this group with children.
            TreeNode trDTR = new TreeNode();
            SetName(trDTR, "Tabular Reports - Detailed");
            mySourceTree.Nodes.Add(trDTR);

            // Sections 21 to 31 are flat: each goes straight under the detailed root, so none of
            // them depends on another flag.
            if (doc.Sec_21)
            {
                TreeNode trDTR_21 = new TreeNode();
                SetName(trDTR_21, "21 - Tendon Heights");
                mySourceTree.Nodes["Tabular Reports - Detailed"].Nodes.Add(trDTR_21);
            }
            if (doc.Sec_22)
            {
                TreeNode trDTR_22 = new TreeNode();
                SetName(trDTR_22, "22 - Post-Tensioning Balanced Loading");
                mySourceTree.Nodes["Tabular Reports - Detailed"].Nodes.Add(trDTR_22);
            }
            if (doc.Sec_23)
            {
                TreeNode trDTR_23 = new TreeNode();
                SetName(trDTR_23, "23 - Detailed Moments");
                mySourceTree.Nodes["Tabular Reports - Detailed"].Nodes.Add(trDTR_23);
            }
            if (doc.Sec_24)
            {
                TreeNode trDTR_24 = new TreeNode();
                SetName(trDTR_24, "24 - Detailed Shears");
                mySourceTree.Nodes["Tabular Reports - Detailed"].Nodes.Add(trDTR_24);
            }
            if (doc.Sec_25)
            {
                TreeNode trDTR_25 = new TreeNode();
                SetName(trDTR_25, "25 - Factored Moments and Reactions");
                mySourceTree.Nodes["Tabular Reports - Detailed"].Nodes.Add(trDTR_25);
            }
            if (doc.Sec_26)
            {
                TreeNode trDTR_26 = new TreeNode();
                SetName(trDTR_26, "26 - Factored Lateral Moments");
                mySourceTree.Nodes["Tabular Reports - Detailed"].Nodes.Add(trDTR_26);
            }
            if (doc.Sec_27)
            {
                TreeNode trDTR_27 = new TreeNode();
                SetName(trDTR_27, "27 - Detailed Stresses");
                mySourceTree.Nodes["Tabular Reports - Detailed"].Nodes.Add(trDTR_27);
            }
            if (doc.Sec_28)
            {
                TreeNode trDTR_28 = new TreeNode();
                SetName(trDTR_28, "28 - Required Post-Tensioning");
                mySourceTree.Nodes["Tabular Reports - Detailed"].Nodes.Add(trDTR_28);
            }
            if (doc.Sec_29)
            {
                TreeNode trDTR_29 = new TreeNode();
                SetName(trDTR_29, "29 - Detailed Rebar");
                mySourceTree.Nodes["Tabular Reports - Detailed"].Nodes.Add(trDTR_29);
            }
            if (doc.Sec_30)
            {
                TreeNode trDTR_30 = new TreeNode();
                SetName(trDTR_30, "30 - Punching Shear Reinforcement");
                mySourceTree.Nodes["Tabular Reports - Detailed"].Nodes.Add(trDTR_30);
            }
            if (doc.Sec_31)
            {
                TreeNode trDTR_31 = new TreeNode();
                SetName(trDTR_31, "31 - Detailed Friction and Longterm Stress Losses");
                mySourceTree.Nodes["Tabular Reports - Detailed"].Nodes.Add(trDTR_31);
            }
             if (doc.Sec_32)
            {
                TreeNode trDTR_32 = new TreeNode();
                SetName(trDTR_32, "32 - Unbalanced Moment Reinforcement");
                mySourceTree.Nodes["Tabular Reports - Detailed"].Nodes.Add(trDTR_32);
            }
            // Same parent rule as the compact section 16: 32.1 and 32.2 need Sec_32 to have added
            // its node.
            if (doc.Sec_32_1)
            {
                TreeNode trDTR_32_1 = new TreeNode();
                SetName(trDTR_32_1, "32.1 - No Redistribution");
                mySourceTree.Nodes["Tabular Reports - Detailed"].Nodes["32 - Unbalanced Moment Reinforcement"].Nodes.Add(trDTR_32_1);
            }
            if (doc.Sec_32_2)
            {
                TreeNode trDTR_32_2 = new TreeNode();
                SetName(trDTR_32_2, "32.2 - Redistributed");
                mySourceTree.Nodes["Tabular Reports - Detailed"].Nodes["32 - Unbalanced Moment Reinforcement"].Nodes.Add(trDTR_32_2);
            }
            if (doc.Sec_34)
            {
                TreeNode trDTR_34 = new TreeNode();
                SetName(trDTR_34, "34 - Demand Moment and Moment Capacity");
                mySourceTree.Nodes["Tabular Reports - Detailed"].Nodes.Add(trDTR_34);
            }
            // 34.1 and 34.2 are split by whether the values were entered by the user or come from
            // the design, and both need Sec_34.
            if (doc.Sec_34_1)
            {
                TreeNode trDTR_34_1 = new TreeNode();
                SetName(trDTR_34_1, "34.1 - Based on User Entered Values");
                mySourceTree.Nodes["Tabular Reports - Detailed"].Nodes["34 - Demand Moment and Moment Capacity"].Nodes.Add(trDTR_34_1);
            }
            if (doc.Sec_34_2)
            {
                TreeNode trDTR_34_2 = new TreeNode();
                SetName(trDTR_34_2, "34.2 - Based on Designed Values");
                mySourceTree.Nodes["Tabular Reports - Detailed"].Nodes["34 - Demand Moment and Moment Capacity"].Nodes.Add(trDTR_34_2);
            }
            if (doc.Sec_35)
            {
                TreeNode trDTR_35 = new TreeNode();
                SetName(trDTR_35, "35 - Detailed Deflections");
                mySourceTree.Nodes["Tabular Reports - Detailed"].Nodes.Add(trDTR_35);
            }
            // This works like the section 14 loop. Sec_35_n must hold at least four entries, index
            // k produces label 35.(k+1), and every true entry needs the 35 parent.
            for (int k = 0; k < 4; k++)
            {
                if (doc.Sec_35_n[k])
                {
                    TreeNode trDTR_35_n = new TreeNode();
                    string s = "35." + (k + 1).ToString() + " - Detailed Deflections";
                    SetName(trDTR_35_n, s);
                    mySourceTree.Nodes["Tabular Reports - Detailed"].Nodes["35 - Detailed Deflections"].Nodes.Add(trDTR_35_n);
                }
            }
            // The 36 parent is added only when SkipLiveLoad is exactly 1 and Sec_36 is set. Both
            // conditions have to hold.
            if (doc.SkipLiveLoad == 1)
            {
                if (doc.Sec_36)
                {
                    TreeNode trDTR_36 = new TreeNode();
                    SetName(trDTR_36, "36 - Detailed Deflections Live Load");
                    mySourceTree.Nodes["Tabular Reports - Detailed"].Nodes.Add(trDTR_36);
                }
            }

            // This loop runs whatever SkipLiveLoad holds. Every true Sec_36_n entry looks up the
            // 36 node, so those entries require SkipLiveLoad 1 and Sec_36 true; otherwise the
            // lookup returns null and the Add throws.
            for (int k = 0; k < 4; k++)
            {
                if (doc.Sec_36_n[k])
                {
                    TreeNode trDTR_36_n = new TreeNode();
                    // For example, k = 0 gives "36.1 - Detailed Deflections Live Load".
                    string s = "36." + (k + 1).ToString() + " - Detailed Deflections Live Load";
                    SetName(trDTR_36_n, s);
                    mySourceTree.Nodes["Tabular Reports - Detailed"].Nodes["36 - Detailed Deflections Live Load"].Nodes.Add(trDTR_36_n);
                }
            }

            // The graphical root is always added after the two tabular groups, so it is the fifth
            // group under the three fixed leading roots.
            TreeNode trGR = new TreeNode();
            SetName(trGR, "Graphical Reports");
            mySourceTree.Nodes.Add(trGR);

            // PT-Force and PT-Profile appear only with PTMode 1, and they come before Deflection
            // in the list.
            if (doc.PTMode == 1)
            {
                TreeNode trGR_PTF = new TreeNode();
                SetName(trGR_PTF, "PT-Force");
                mySourceTree.Nodes["Graphical Reports"].Nodes.Add(trGR_PTF);
                TreeNode trGR_PTP = new TreeNode();
                SetName(trGR_PTP, "PT-Profile");
                mySourceTree.Nodes["Graphical Reports"].Nodes.Add(trGR_PTP);
            }
            {
                // Deflection is added in every case. The bare braces around this block only limit
                // the scope of its local variables and add no condition.
                TreeNode trGR_DEF = new TreeNode();
                SetName(trGR_DEF, "Deflection");
                mySourceTree.Nodes["Graphical Reports"].Nodes.Add(trGR_DEF);
                {
                    // File.Exists resolves this relative name against the process's current
                    // working directory. Whether the Crack Width node appears therefore depends on
                    // the directory the program runs in. File.Exists returns false instead of
                    // throwing when the file is absent or cannot be checked.
                    string path = @"Crack_Width.wmf";
                    if (System.IO.File.Exists(path))
                    {
                        TreeNode trGR_CrackWidth = new TreeNode();
                        SetName(trGR_CrackWidth, "Crack Width Graph");
                        mySourceTree.Nodes["Graphical Reports"].Nodes.Add(trGR_CrackWidth);
                    }
                }
                {
                    // The Load Cases parent is added unconditionally in its own block. The six
                    // child lookups below use this same label.
                    TreeNode trLC = new TreeNode();
                    SetName(trLC, "Load Cases");
                    mySourceTree.Nodes["Graphical Reports"].Nodes.Add(trLC);
                }
                // The four base load cases are always listed. Prestressing and Hyper-Static are
                // appended after them, in that order, only when PTMode is 1.
                TreeNode trLC_P1 = new TreeNode();
                SetName(trLC_P1, "Selfweight");
                mySourceTree.Nodes["Graphical Reports"].Nodes["Load Cases"].Nodes.Add(trLC_P1);
                TreeNode trLC_P2 = new TreeNode();
                SetName(trLC_P2, "Super Imposed Dead");
                mySourceTree.Nodes["Graphical Reports"].Nodes["Load Cases"].Nodes.Add(trLC_P2);
                TreeNode trLC_P3 = new TreeNode();
                SetName(trLC_P3, "Live");
                mySourceTree.Nodes["Graphical Reports"].Nodes["Load Cases"].Nodes.Add(trLC_P3);
                TreeNode trLC_P4 = new TreeNode();
                SetName(trLC_P4, "Other");
                mySourceTree.Nodes["Graphical Reports"].Nodes["Load Cases"].Nodes.Add(trLC_P4);

                if (doc.PTMode == 1)
                {
                    TreeNode trLC_P5 = new TreeNode();
                    SetName(trLC_P5, "Prestressing");
                    mySourceTree.Nodes["Graphical Reports"].Nodes["Load Cases"].Nodes.Add(trLC_P5);
                    TreeNode trLC_P6 = new TreeNode();
                    SetName(trLC_P6, "Hyper-Static");
                    mySourceTree.Nodes["Graphical Reports"].Nodes["Load Cases"].Nodes.Add(trLC_P6);
                }
                // Load Combinations follows the concise rule: it appears when its own flag is set
                // or when PrintStatus is false. It sits directly under Graphical Reports, next to
                // Load Cases rather than inside it.
                if (doc.Sec_Load_Combo || doc.PrintStatus == false)
                {
                    TreeNode trLC_P7 = new TreeNode();
                    SetName(trLC_P7, "Load Combinations");
                    mySourceTree.Nodes["Graphical Reports"].Nodes.Add(trLC_P7);
                    // Every combination is listed, not only those named Envelope, in the order
                    // doc.LoadCombinations enumerates them. An empty collection leaves Load
                    // Combinations with no children.
                    foreach (CLoadCombination ldc in doc.LoadCombinations)
                    {
                        TreeNode trLC_L7 = new TreeNode();
                        // Combination names become node labels. Two combinations with the same
                        // name each get a node, but a lookup by that name would reach only the
                        // first.
                        SetName(trLC_L7, ldc.Name);
                        mySourceTree.Nodes["Graphical Reports"].Nodes["Load Combinations"].Nodes.Add(trLC_L7);
                    }
                    // Legend is added at the root of the tree, after Graphical Reports, and only
                    // inside this branch. It is therefore missing whenever the Load Combinations
                    // node is missing.
                    TreeNode trLeg = new TreeNode();
                    SetName(trLeg, "Legend");
                    mySourceTree.Nodes.Add(trLeg);
                }
            }
        }
    }
}
