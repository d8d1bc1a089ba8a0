/*
 * Turns the check state of the source tree into a pruned copy in the target tree, then into
 * boolean section and graph flags on the report document. It also opens a finished report file.
 * Each check change rebuilds the target tree from scratch, copying every node that is not
 * unchecked along with its own not-unchecked descendants. SetSectionValues then looks up fixed
 * node names anywhere in that copy and turns on the matching document flag, so source node names
 * must equal those strings character for character. The flags are only as current as the last
 * rebuild of the target tree, which is why rebuild comes before flag setting. ReportView stands
 * apart from the trees and only launches an external program on a file path.
 */
using System;

using System.Windows.Forms;
using System.IO;
using SIL.FieldWorks.Common.Controls;

using System.Windows.Forms.VisualStyles;

namespace ReportGenerator
{
    public partial class ReportGenerator : Form
    {
        /// <summary>
        /// Every flag write in SetSectionValues goes through this accessor, so they all land on the
        /// single myDoc instance. myDoc must be set before SetSectionValues runs, since its results
        /// are dereferenced directly.
        /// </summary>
        private CDoc GetDocument()
        {
            return myDoc;
        }


        /// <summary>
        /// Name and Text get the same string. The label the user sees in the target tree is
        /// therefore the Name key, which is the property Nodes.Find matches in SetSectionValues.
        /// </summary>
        private void SetName(TreeNode myNode, String name)
        {
            myNode.Name = name;
            myNode.Text = name;            
        }

        // Tree Events
        private void myTree_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Any check change on any node rebuilds the whole target tree instead of patching the
            // one node that changed. The cost grows with the size of the source tree.
            UpdateReportTree();
        }

        /// <summary>
        /// Used to update the selected reports tree.
        /// </summary>
        private void UpdateReportTree()
        {
            // Layout is suspended while the target tree is cleared and refilled, so the form is
            // not laid out again for each node added.
            this.SuspendLayout();

            // Clearing first means a rebuild with the same checks always gives the same tree, with
            // nothing left over from nodes that were deselected since the last rebuild.
            myTargetTree.Nodes.Clear();
            for (int i = 0; i < mySourceTree.Nodes.Count; i++)
            {
                // A copy is made for every root, selected or not, but it is only attached when the
                // root is selected. An unattached copy is simply dropped.
                TreeNode dupNode = Duplicate((TreeNode)mySourceTree.Nodes[i]);
                // Any state other than Unchecked counts as selected, so a partly checked parent
                // still appears. Example: a root with child A checked and child B unchecked is not
                // Unchecked, so the root and A are copied and B is left out.
                if (mySourceTree.GetChecked((TreeNode)mySourceTree.Nodes[i]) != TriStateTreeView.CheckState.Unchecked)
                {
                    // The copy is attached before its children are added. The recursion then fills
                    // it in place, so the order of these two calls does not change the result.
                    myTargetTree.Nodes.Add(dupNode);
                    // Children are read from the source node, because the copy starts with none.
                    AddNodestoThisNode(dupNode, (TreeNode)mySourceTree.Nodes[i]);
                }
            }
            // Passing false resumes without forcing an immediate layout pass.
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Walks BaseNode's children depth first and mirrors each one that is not Unchecked under
        /// node, keeping the source order. An unchecked child is skipped together with its whole
        /// subtree, even if some of its descendants are checked. A copied child therefore always
        /// sits under the copy of its source parent, never higher up.
        /// </summary>
        private void AddNodestoThisNode(TreeNode node, TreeNode BaseNode)
        {
            for (int i = 0; i < BaseNode.Nodes.Count; i++)
            {
                if (mySourceTree.GetChecked((TreeNode)BaseNode.Nodes[i]) != TriStateTreeView.CheckState.Unchecked)
                {
                    // The copy is made only for selected children, unlike the root loop in
                    // UpdateReportTree.
                    TreeNode dupNode = Duplicate(BaseNode.Nodes[i]);
                    node.Nodes.Add(dupNode);
                    // The Count test only saves a call; recursing into a leaf would run its loop
                    // zero times anyway.
                    if (BaseNode.Nodes[i].Nodes.Count > 0)
                    {
                        AddNodestoThisNode(dupNode, BaseNode.Nodes[i]);
                    }
                }
            }
        }
      
        /// <summary>
        /// Builds a fresh node that carries only the source Name, used for both Name and Text. The
        /// source Text, check state, children and every other property are left behind. The target
        /// tree is thus a tree of plain labels keyed by name, and the recursion adds the children
        /// separately.
        /// </summary>
        private TreeNode Duplicate(TreeNode node)
        {
            TreeNode dupeNode = new TreeNode();


            SetName(dupeNode, node.Name);
            return dupeNode;
        }

        /// <summary>
        /// Opens the desired view of the report. If no format is present it will start a new word document.
        /// </summary>
        /// <param name="FileName">Full Path And Filename</param>
        private void ReportView(String FileName)
        {

            // A blank or whitespace-only path counts as no report. The message is shown and
            // nothing is launched.
            if (FileName.Trim() == "")
            {
                MessageBox.Show("No report has been generated");
                return;
            }
            // A path that does not exist gives no message and launches nothing.
            if (File.Exists(FileName))
            {
                // A process of an earlier call, or of the renderer, must not stand for this one.
                myProcess = null;
                try
                {
                    // Word is tried first, with the path wrapped in quotes so a path containing
                    // spaces reaches it as one argument.
                    myProcess = System.Diagnostics.Process.Start("winword.EXE", "\"" + FileName + "\"");
                   
                }
                catch
                {
                    try
                    {
                        // WordPad is the second choice and is tried only when starting Word threw.
                        myProcess = System.Diagnostics.Process.Start("wordpad.EXE", "\"" + FileName + "\"");
                        
                    }
                    catch
                    {
                        // This message appears when both starts threw. The shell fallback below
                        // still runs afterwards, so the file may open even after the message.
                        MessageBox.Show("Could not locate WORD or WORDPAD on your computer");
                    }
                }           
                 
                // myProcess is still null when neither start above succeeded. The fallback opens
                // the file with its associated program through the shell.
                if (myProcess == null)
                {
                    // Process.Start with a bare path uses shell execution, which opens the file
                    // with the program registered for its type. It may return null when no new
                    // process is created.
                    myProcess = System.Diagnostics.Process.Start("\"" + FileName + "\"");

                }
                // This null check covers a shell start that returned no process.
                if (myProcess != null)
                {
                    // Close only releases this Process object's resources. The program that was
                    // opened keeps running.
                    myProcess.Close();
                }
                
            }
        }

        /// <summary>
        /// Method that is used to turn on section print commands from each of the selected reports and graphs
        /// </summary>
        private void SetSectionValues()
        {

            // InitializeSections runs before any lookup. Apart from the Draw values, every
            // statement below only sets flags to true, so none of them turns a flag off.
            GetDocument().InitializeSections();
            // Nodes.Find with true searches every level of the target tree by Name, so position
            // does not matter: a node with this exact name under any parent turns the flag on.
            // UpdateReportTree copies only selected nodes, so presence in the target tree means
            // selected in the source tree.
            if (myTargetTree.Nodes.Find("Report Cover", true).Length > 0)
            {
                GetDocument().Sec_Report = true;
            }
            if (myTargetTree.Nodes.Find("Table of Contents", true).Length > 0)
            {
                GetDocument().Sec_TOC = true;
            }

            //Concise Section Reports
            if (myTargetTree.Nodes.Find("Concise Report", true).Length > 0)
            {
                GetDocument().CONCISEv_Report = true;
            }
            // Several keys, this one among them, end in a space. A key must match the source
            // node's Name exactly, trailing space included, or the flag never turns on.
            if (myTargetTree.Nodes.Find("A. - Design Criteria ", true).Length > 0)
            {
                GetDocument().CONCISEv_DesCrit = true;
            }
            if (myTargetTree.Nodes.Find("A. - Project Design Parameters and Load Combinations ", true).Length > 0)
            {
                GetDocument().CONCISEv_DesPL = true;
            }
            if (myTargetTree.Nodes.Find("A.1 - Project Design Parameters ", true).Length > 0)
            {
                GetDocument().CONCISEv_DesParam = true;
            }
            if (myTargetTree.Nodes.Find("A.2 - Load Combinations ", true).Length > 0)
            {
                GetDocument().CONCISEv_DesLoad = true;
            }
            // This key is built from SpecificTitle at call time. It matches only if the source
            // node was named with the same title. Example: with a title of X, the node must be
            // named "B. - Design Strip Report X".
            if (myTargetTree.Nodes.Find("B. - Design Strip Report " + GetDocument().SpecificTitle, true).Length > 0)
            {
                GetDocument().CONCISEv_Name = true;
            }
            if (myTargetTree.Nodes.Find("B.1 - Geometry", true).Length > 0)
            {
                GetDocument().CONCISEv_Geometry = true;
            }
            if (myTargetTree.Nodes.Find("B.2 - Applied Loads", true).Length > 0)
            {
                GetDocument().CONCISEv_Loads = true;
            }
            // Selecting B.3 also decides which load combinations are drawn. Each combination's
            // Draw is set to true or false here.
            if (myTargetTree.Nodes.Find("B.3 - Design Moments", true).Length > 0)
            {
                GetDocument().CONCISEv_Moments = true;

                //check to see if the Labeled load combinations are visable

                for (int i = 0; i < GetDocument().LoadCombinations.Count; i++)
                {
                    CLoadCombination L = (CLoadCombination)GetDocument().LoadCombinations[i];
                    // A combination counts as shown when a node with its exact Name exists
                    // anywhere in the target tree, not only under B.3. A combination whose Name
                    // equals any other node's key would match that node too.
                    if (myTargetTree.Nodes.Find(L.Name, true).Length > 0)
                    {
                        L.Draw = true;
                    }
                    else
                    {
                        L.Draw = false;
                    }
                }
            }
            if (myTargetTree.Nodes.Find("B.4 - Tendon Profile", true).Length > 0)
            {
                GetDocument().CONCISEv_Tendon = true;
            }
            if (myTargetTree.Nodes.Find("B.5 - Stress check / Code check", true).Length > 0)
            {
                // This repeats the B.3 loop against the same tree. When both B.3 and B.5 are
                // selected, each Draw ends with the same value either way.
                GetDocument().CONCISEv_Stress = true;
                //check to see if the Labeled load combinations are visable

                for (int i = 0; i < GetDocument().LoadCombinations.Count; i++)
                {
                    CLoadCombination L = (CLoadCombination)GetDocument().LoadCombinations[i];
                    // Same whole-tree lookup by combination Name as in the B.3 loop.
                    if (myTargetTree.Nodes.Find(L.Name, true).Length > 0)
                    {
                        L.Draw = true;
                    }
                    else
                    {
                        L.Draw = false;
                    }
                }
            }

            if (myTargetTree.Nodes.Find("B.6 - Rebar Report", true).Length > 0)
            {
                GetDocument().CONCISEv_Rebar = true;
            }
            if (myTargetTree.Nodes.Find("B.7 - Punching Shear", true).Length > 0)
            {
                GetDocument().CONCISEv_Punching = true;
            }
            if (myTargetTree.Nodes.Find("B.8 - Deflection", true).Length > 0)
            {
                GetDocument().CONCISEv_Deflection = true;
            }
            if (myTargetTree.Nodes.Find("B.9 - Quantities", true).Length > 0)
            {
                GetDocument().CONCISEv_Quantities = true;
            }


            // Parent headings such as this one have their own flag, set independently of their
            // children. A child is copied only under its copied parent, so in the target tree a
            // child's node never appears without its parent's node.
            if (myTargetTree.Nodes.Find("Tabular Reports - Compact", true).Length > 0)
            {
                GetDocument().Sec_Tabular_Compact = true;
            }
            // From here each numbered section and subsection maps to one flag. Numbering is
            // carried only by the key text; no flag is derived from another, apart from the 10.1.2
            // rule below.
            if (myTargetTree.Nodes.Find("1 - User Specified General Analysis and Design Parameters", true).Length > 0)
            {
                GetDocument().Sec_1 = true;
            }
            if (myTargetTree.Nodes.Find("2 - Input Geometry", true).Length > 0)
            {
                GetDocument().Sec_2 = true;
            }
            if (myTargetTree.Nodes.Find("2.1 - Principal Span Data of Uniform Spans", true).Length > 0)
            {
                GetDocument().Sec_2_1 = true;
            }
            if (myTargetTree.Nodes.Find("2.2 - Detailed Data for Nonuniform Spans", true).Length > 0)
            {
                GetDocument().Sec_2_2 = true;
            }
            if (myTargetTree.Nodes.Find("2.3 - Effective Width Data of Uniform Spans", true).Length > 0)
            {
                GetDocument().Sec_2_3 = true;
            }
            if (myTargetTree.Nodes.Find("2.4 - Effective Width Data for Non-Uniform Spans", true).Length > 0)
            {
                GetDocument().Sec_2_4 = true;
            }
            if (myTargetTree.Nodes.Find("2.5 - Drop Cap and Drop Panel Data", true).Length > 0)
            {
                GetDocument().Sec_2_5 = true;
            }
            if (myTargetTree.Nodes.Find("2.6 - Transverse Beam Data", true).Length > 0)
            {
                GetDocument().Sec_2_6 = true;
            }
            if (myTargetTree.Nodes.Find("2.7 - Support Width and Column Data", true).Length > 0)
            {
                GetDocument().Sec_2_7 = true;
            }
            if (myTargetTree.Nodes.Find("3 - Input Applied Loading", true).Length > 0)
            {
                GetDocument().Sec_3 = true;
            }
            if (myTargetTree.Nodes.Find("3.1 - Loading As Appears in User's Input Screen", true).Length > 0)
            {
                GetDocument().Sec_3_1 = true;
            }
            if (myTargetTree.Nodes.Find("3.2 - Compiled Loads", true).Length > 0)
            {
                GetDocument().Sec_3_2 = true;
            }
            if (myTargetTree.Nodes.Find("4 - Calculated Section Properties", true).Length > 0)
            {
                GetDocument().Sec_4 = true;
            }
            if (myTargetTree.Nodes.Find("4.1 - Section Properties of Uniform Spans and Cantilevers", true).Length > 0)
            {
                GetDocument().Sec_4_1 = true;
            }
            if (myTargetTree.Nodes.Find("4.2 - Section Properties for Non-Uniform Spans", true).Length > 0)
            {
                GetDocument().Sec_4_2 = true;
            }
            if (myTargetTree.Nodes.Find("5 - Moments, Shears and Reactions", true).Length > 0)
            {
                GetDocument().Sec_5 = true;
            }
            if (myTargetTree.Nodes.Find("5.1 - Span Moments and Shears (Excluding Live Load)", true).Length > 0)
            {
                GetDocument().Sec_5_1 = true;
            }
            if (myTargetTree.Nodes.Find("5.2 - Reactions and Column Moments (Excluding Live Load)", true).Length > 0)
            {
                GetDocument().Sec_5_2 = true;
            }
            if (myTargetTree.Nodes.Find("5.3 - Span Moments and Shears (Live Load)", true).Length > 0)
            {
                GetDocument().Sec_5_3 = true;
            }
            if (myTargetTree.Nodes.Find("5.4 - Reactions and Column Moments (Live Load)", true).Length > 0)
            {
                GetDocument().Sec_5_4 = true;
            }
            if (myTargetTree.Nodes.Find("6 - Moments Reduced to Face of Support", true).Length > 0)
            {
                GetDocument().Sec_6 = true;
            }
            if (myTargetTree.Nodes.Find("6.1 - Reduced Moments at Face of Support (Excluding Live Load)", true).Length > 0)
            {
                GetDocument().Sec_6_1 = true;
            }
            if (myTargetTree.Nodes.Find("6.2 - Reduced Moments at Face of Support (Live Load)", true).Length > 0)
            {
                GetDocument().Sec_6_2 = true;
            }
            if (myTargetTree.Nodes.Find("7 - Selected Post-Tensioning Forces and Tendon Profiles", true).Length > 0)
            {
                GetDocument().Sec_7 = true;
            }
            if (myTargetTree.Nodes.Find("7.1 - Tendon Profile", true).Length > 0)
            {
                GetDocument().Sec_7_1 = true;
            }
            if (myTargetTree.Nodes.Find("7.2 - Selected Post-Tensioning Forces and Tendon Drape", true).Length > 0)
            {
                GetDocument().Sec_7_2 = true;
            }
            if (myTargetTree.Nodes.Find("7.3 - Tendon Extents and Stressing Conditions", true).Length > 0)
            {
                GetDocument().Sec_7_3 = true;
            }
            if (myTargetTree.Nodes.Find("7.4 - Required Minimum Post-Tensioning Forces", true).Length > 0)
            {
                GetDocument().Sec_7_4 = true;
            }
            if (myTargetTree.Nodes.Find("7.5 - Service Stresses", true).Length > 0)
            {
                GetDocument().Sec_7_5 = true;
            }
            if (myTargetTree.Nodes.Find("7.6 - Post-Tensioning Balance Moments, Shears and Reactions", true).Length > 0)
            {
                GetDocument().Sec_7_6 = true;
            }
            if (myTargetTree.Nodes.Find("8 - Factored Moments and Reactions Envelope", true).Length > 0)
            {
                GetDocument().Sec_8 = true;
            }
            if (myTargetTree.Nodes.Find("8.1 - Factored Design Moments (Not Redistributed)", true).Length > 0)
            {
                GetDocument().Sec_8_1 = true;
            }
            if (myTargetTree.Nodes.Find("8.2 - Reactions and Column Moments", true).Length > 0)
            {
                GetDocument().Sec_8_2 = true;
            }
            if (myTargetTree.Nodes.Find("8.3 - Secondary Moments", true).Length > 0)
            {
                GetDocument().Sec_8_3 = true;
            }
            if (myTargetTree.Nodes.Find("8.4 - Factored Design Moments (Redistributed)", true).Length > 0)
            {
                GetDocument().Sec_8_4 = true;
            }
            if (myTargetTree.Nodes.Find("9 - Factored Lateral Moments Envelope", true).Length > 0)
            {
                GetDocument().Sec_9 = true;
            }
            if (myTargetTree.Nodes.Find("9.1 - Input Lateral Moments", true).Length > 0)
            {
                GetDocument().Sec_9_1 = true;
            }
            if (myTargetTree.Nodes.Find("9.2 - Factored Lateral Moments (Not Redistributed)", true).Length > 0)
            {
                GetDocument().Sec_9_2 = true;
            }
            if (myTargetTree.Nodes.Find("9.3 - Factored Lateral Moments (Redistributed)", true).Length > 0)
            {
                GetDocument().Sec_9_3 = true;
            }
            if (myTargetTree.Nodes.Find("10 - Mild Steel (No Redistribution)", true).Length > 0)
            {
                GetDocument().Sec_10 = true;
            }
            if (myTargetTree.Nodes.Find("10.1 - Required Rebar", true).Length > 0)
            {
                GetDocument().Sec_10_1 = true;
            }
            if (myTargetTree.Nodes.Find("10.1.1 - Total Strip Required Rebar", true).Length > 0)
            {
                GetDocument().Sec_10_1_1 = true;
            }
            if (myTargetTree.Nodes.Find("10.1.2 - Column Strip Required Rebar)", true).Length > 0)
            {
                GetDocument().Sec_10_1_2 = true;
            }
            if (myTargetTree.Nodes.Find("10.1.3 - Middle Strip Required Rebar", true).Length > 0)
            {
                GetDocument().Sec_10_1_3 = true;
            }
            //This is a special condition, if the user checks one then both column and middle strip will be forced 
            if (GetDocument().Sec_10_1_3)
            {
                // This must follow the 10.1.3 lookup so that it sees that flag's final value. Only
                // one direction is forced: 10.1.3 turns 10.1.2 on, while 10.1.2 alone leaves
                // 10.1.3 as its lookup left it. The section 11 set below has no such rule.
                GetDocument().Sec_10_1_2 = true;
            }

            if (myTargetTree.Nodes.Find("10.2 - Provided Rebar", true).Length > 0)
            {
                GetDocument().Sec_10_2 = true;
            }
            if (myTargetTree.Nodes.Find("10.2.1 - Total Strip Provided Rebar", true).Length > 0)
            {
                GetDocument().Sec_10_2_1 = true;
            }
            if (myTargetTree.Nodes.Find("10.2.2 - Total Strip Steel Disposition", true).Length > 0)
            {
                GetDocument().Sec_10_2_2 = true;
            }
            if (myTargetTree.Nodes.Find("10.2.3 - Column Strip Provided Rebar", true).Length > 0)
            {
                GetDocument().Sec_10_2_3 = true;
            }
            if (myTargetTree.Nodes.Find("10.2.4 - Column Strip Steel Disposition", true).Length > 0)
            {
                GetDocument().Sec_10_2_4 = true;
            }
            if (myTargetTree.Nodes.Find("10.2.5 - Middle Strip Provided Rebar", true).Length > 0)
            {
                GetDocument().Sec_10_2_5 = true;
            }
            if (myTargetTree.Nodes.Find("10.2.6 - Middle Strip Steel Disposition", true).Length > 0)
            {
                GetDocument().Sec_10_2_6 = true;
            }
            if (myTargetTree.Nodes.Find("10.3 - Base Reinforcement", true).Length > 0)
            {
                GetDocument().Sec_10_3 = true;
            }
            if (myTargetTree.Nodes.Find("10.3.1 - Isolated bars", true).Length > 0)
            {
                GetDocument().Sec_10_3_1 = true;
            }
            if (myTargetTree.Nodes.Find("10.3.2 - Mesh Reinforcement", true).Length > 0)
            {
                GetDocument().Sec_10_3_2 = true;
            }
            if (myTargetTree.Nodes.Find("11 - Mild Steel (Redistributed)", true).Length > 0)
            {
                GetDocument().Sec_11 = true;
            }
            if (myTargetTree.Nodes.Find("11.1 - Required Rebar", true).Length > 0)
            {
                GetDocument().Sec_11_1 = true;
            }
            if (myTargetTree.Nodes.Find("11.1.1 - Total Strip Required Rebar", true).Length > 0)
            {
                GetDocument().Sec_11_1_1 = true;
            }
            if (myTargetTree.Nodes.Find("11.1.2 - Column Strip Required Rebar)", true).Length > 0)
            {
                GetDocument().Sec_11_1_2 = true;
            }
            if (myTargetTree.Nodes.Find("11.1.3 - Middle Strip Required Rebar", true).Length > 0)
            {
                GetDocument().Sec_11_1_3 = true;
            }
            if (myTargetTree.Nodes.Find("11.2 - Provided Rebar", true).Length > 0)
            {
                GetDocument().Sec_11_2 = true;
            }
            if (myTargetTree.Nodes.Find("11.2.1 - Total Strip Provided Rebar", true).Length > 0)
            {
                GetDocument().Sec_11_2_1 = true;
            }
            if (myTargetTree.Nodes.Find("11.2.2 - Total Strip Steel Disposition", true).Length > 0)
            {
                GetDocument().Sec_11_2_2 = true;
            }
            if (myTargetTree.Nodes.Find("11.2.3 - Column Strip Provided Rebar", true).Length > 0)
            {
                GetDocument().Sec_11_2_3 = true;
            }
            if (myTargetTree.Nodes.Find("11.2.4 - Column Strip Steel Disposition", true).Length > 0)
            {
                GetDocument().Sec_11_2_4 = true;
            }
            if (myTargetTree.Nodes.Find("11.2.5 - Middle Strip Provided Rebar", true).Length > 0)
            {
                GetDocument().Sec_11_2_5 = true;
            }
            if (myTargetTree.Nodes.Find("11.2.6 - Middle Strip Steel Disposition", true).Length > 0)
            {
                GetDocument().Sec_11_2_6 = true;
            }
            if (myTargetTree.Nodes.Find("12 - Shear Reinforcement", true).Length > 0)
            {
                GetDocument().Sec_12 = true;
            }
            if (myTargetTree.Nodes.Find("12.1 - Shear Calculation Envelope", true).Length > 0)
            {
                GetDocument().Sec_12_1 = true;
            }
            if (myTargetTree.Nodes.Find("13 - Punching Shear Reinforcement", true).Length > 0)
            {
                GetDocument().Sec_13 = true;
            }
             if (myTargetTree.Nodes.Find("13.1 - Critical Section Geometry", true).Length > 0)
            {
                GetDocument().Sec_13_1 = true;
            }
             if (myTargetTree.Nodes.Find("13.2 - Critical Section Stresses", true).Length > 0)
            {
                GetDocument().Sec_13_2 = true;
            }
             if (myTargetTree.Nodes.Find("13.3 - Punching Shear Reinforcement", true).Length > 0)
            {
                GetDocument().Sec_13_3 = true;
            }
             if (myTargetTree.Nodes.Find("14 - Deflections", true).Length > 0)
            {
                GetDocument().Sec_14 = true;
            }
             // The four numbered deflection subsections share one text pattern and fill Sec_14_n
             // by index. Example: i = 2 builds "14.3 - Maximum Span Deflections" and sets
             // Sec_14_n[2]. Sec_14_n therefore needs at least four slots.
             for (int i = 0; i < 4; i++)
             {
                 String LookFor = "14." + (i + 1).ToString() + " - Maximum Span Deflections";
                 if (myTargetTree.Nodes.Find(LookFor, true).Length > 0)
                 {
                     // Only matching indexes are set. Slots whose subsection is not selected are
                     // not written here.
                     GetDocument().Sec_14_n[i] = true;
                 }
             }
             if (myTargetTree.Nodes.Find("15 - Friction, Elongation and Longterm Losses", true).Length > 0)
             {
                 GetDocument().Sec_15 = true;
             }
             if (myTargetTree.Nodes.Find("15.1 - Input Parameters", true).Length > 0)
             {
                 GetDocument().Sec_15_1 = true;
             }
             if (myTargetTree.Nodes.Find("15.2 - Longterm Losses", true).Length > 0)
             {
                 GetDocument().Sec_15_2 = true;
             }
             if (myTargetTree.Nodes.Find("15.3 - Friction and Longterm Loss Calculation", true).Length > 0)
             {
                 GetDocument().Sec_15_3 = true;
             }
             if (myTargetTree.Nodes.Find("15.4 - Summary", true).Length > 0)
             {
                 GetDocument().Sec_15_4 = true;
             }
             if (myTargetTree.Nodes.Find("15.5 - Critical Stress Ratios", true).Length > 0)
             {
                 GetDocument().Sec_15_5 = true;
             }
             // The key text "Summary" appears in both 15.4 and 15.6, but the full keys differ by
             // their number, so each maps only to its own flag.
             if (myTargetTree.Nodes.Find("15.6 - Summary", true).Length > 0)
             {
                 GetDocument().Sec_15_6 = true;
             }
             if (myTargetTree.Nodes.Find("16 - Unbalanced Moment Reinforcement", true).Length > 0)
             {
                 GetDocument().Sec_16 = true;
             }
             if (myTargetTree.Nodes.Find("16.1 - No Redistribution", true).Length > 0)
             {
                 GetDocument().Sec_16_1 = true;
             }
             if (myTargetTree.Nodes.Find("16.2 - Redistributed", true).Length > 0)
             {
                 GetDocument().Sec_16_2 = true;
             }
             if (myTargetTree.Nodes.Find("17 - Crack Width Summary", true).Length > 0)
             {
                 GetDocument().Sec_17 = true;
             }
            // Section numbers are part of each key. For example, the 32.x keys never match the
            // 16.x nodes, although their texts after the number are the same.
            if (myTargetTree.Nodes.Find("Tabular Reports - Detailed", true).Length > 0)
            {
                GetDocument().Sec_Tabular_Detailed = true;
            }
            if (myTargetTree.Nodes.Find("21 - Tendon Heights", true).Length > 0)
            {
                GetDocument().Sec_21 = true;
            }

            if (myTargetTree.Nodes.Find("22 - Post-Tensioning Balanced Loading", true).Length > 0)
            {
                GetDocument().Sec_22 = true;
            }
            if (myTargetTree.Nodes.Find("23 - Detailed Moments", true).Length > 0)
            {
                GetDocument().Sec_23 = true;
            }
            if (myTargetTree.Nodes.Find("24 - Detailed Shears", true).Length > 0)
            {
                GetDocument().Sec_24 = true;
            }
            if (myTargetTree.Nodes.Find("25 - Factored Moments and Reactions", true).Length > 0)
            {
                GetDocument().Sec_25 = true;
            }
            if (myTargetTree.Nodes.Find("26 - Factored Lateral Moments", true).Length > 0)
            {
                GetDocument().Sec_26 = true;
            }
            if (myTargetTree.Nodes.Find("27 - Detailed Stresses", true).Length > 0)
            {
                GetDocument().Sec_27 = true;
            }
            if (myTargetTree.Nodes.Find("28 - Required Post-Tensioning", true).Length > 0)
            {
                GetDocument().Sec_28 = true;
            }
            if (myTargetTree.Nodes.Find("29 - Detailed Rebar", true).Length > 0)
            {
                GetDocument().Sec_29 = true;
            }
            if (myTargetTree.Nodes.Find("30 - Punching Shear Reinforcement", true).Length > 0)
            {
                GetDocument().Sec_30 = true;
            }

            if (myTargetTree.Nodes.Find("31 - Detailed Friction and Longterm Stress Losses", true).Length > 0)
            {
                GetDocument().Sec_31 = true;
            }
            if (myTargetTree.Nodes.Find("32 - Unbalanced Moment Reinforcement", true).Length > 0)
            {
                GetDocument().Sec_32 = true;
            }
            if (myTargetTree.Nodes.Find("32.1 - No Redistribution", true).Length > 0)
            {
                GetDocument().Sec_32_1 = true;
            }
            if (myTargetTree.Nodes.Find("32.2 - Redistributed", true).Length > 0)
            {
                GetDocument().Sec_32_2 = true;
            }
            if (myTargetTree.Nodes.Find("34 - Demand Moment and Moment Capacity", true).Length > 0)
            {
                GetDocument().Sec_34 = true;
            }
            if (myTargetTree.Nodes.Find("34.1 - Based on User Entered Values", true).Length > 0)
            {
                GetDocument().Sec_34_1 = true;
            }

            if (myTargetTree.Nodes.Find("34.2 - Based on Designed Values", true).Length > 0)
            {
                GetDocument().Sec_34_2 = true;
            }
            if (myTargetTree.Nodes.Find("35 - Detailed Deflections", true).Length > 0)
            {
                GetDocument().Sec_35 = true;
            }

            // Same pattern as the 14.n loop: i from 0 to 3 builds "35.1" through "35.4" and sets
            // Sec_35_n[i].
            for (int i = 0; i < 4; i++)
            {
                String LookFor = "35." + (i + 1).ToString() + " - Detailed Deflections";
                if (myTargetTree.Nodes.Find(LookFor, true).Length > 0)
                {
                    GetDocument().Sec_35_n[i] = true;
                }
            }

            // Section 36 and its four subsections are looked up only when SkipLiveLoad equals 1.
            // For any other value their flags are not set here, even if matching nodes are
            // selected.
            if (GetDocument().SkipLiveLoad == 1)
            {
                if (myTargetTree.Nodes.Find("36 - Detailed Deflections Live Load", true).Length > 0)
                {
                    GetDocument().Sec_36 = true;
                }
                for (int i = 0; i < 4; i++)
                {
                    // Same index scheme as above: i = 0 builds "36.1 - Detailed Deflections Live
                    // Load" and sets Sec_36_n[0].
                    String LookFor = "36." + (i + 1).ToString() + " - Detailed Deflections Live Load";
                    if (myTargetTree.Nodes.Find(LookFor, true).Length > 0)
                    {
                        GetDocument().Sec_36_n[i] = true;
                    }
                }


            }

            // Sec_Load_Combo is set here and again by the later check on the same key, which also
            // marks the combinations to draw.
            if (myTargetTree.Nodes.Find("Load Combinations", true).Length > 0)
            {
                GetDocument().Sec_Load_Combo = true;
            }



            // Graph flags follow. Short keys such as Live or Deflection match only a node named
            // exactly that, not one whose name merely contains the word, such as "B.8 -
            // Deflection".
            if (myTargetTree.Nodes.Find("Selfweight", true).Length > 0)
            {
                GetDocument().SWGraph = true;
            }
            if (myTargetTree.Nodes.Find("Super Imposed Dead", true).Length > 0)
            {
                GetDocument().SDLGraph = true;
            }
            if (myTargetTree.Nodes.Find("Live", true).Length > 0)
            {
                GetDocument().LLGraph = true;
            }
            if (myTargetTree.Nodes.Find("Other", true).Length > 0)
            {
                GetDocument().XLGraph = true;
            }
            if (myTargetTree.Nodes.Find("Prestressing", true).Length > 0)
            {
                GetDocument().PTLGraph = true;
            }
            if (myTargetTree.Nodes.Find("Hyper-Static", true).Length > 0)
            {
                GetDocument().HYPGraph = true;
            }
            if (myTargetTree.Nodes.Find("PT-Force", true).Length > 0)
            {
                GetDocument().PTForceGraph = true;
            }
            if (myTargetTree.Nodes.Find("PT-Profile", true).Length > 0)
            {
                GetDocument().PTHeightGraph = true;
            }
            if (myTargetTree.Nodes.Find("Deflection", true).Length > 0)
            {
                GetDocument().DeflectionGraph = true;
            }
            if (myTargetTree.Nodes.Find("Crack Width Graph", true).Length > 0)
            {
                GetDocument().CrackWidthGraph = true;
            }


            // Unlike the B.3 and B.5 loops, this one only sets Draw to true. A combination that is
            // not found keeps whatever Draw value it already had, including false from those
            // loops.
            if (myTargetTree.Nodes.Find("Load Combinations", true).Length > 0)
            {
                GetDocument().Sec_Load_Combo = true;
                for (int i = 0; i < GetDocument().LoadCombinations.Count; i++)
                {
                    CLoadCombination L = (CLoadCombination)GetDocument().LoadCombinations[i];
                    // This is the same exact-Name search as before, so a selected combination
                    // found here was already set true above if B.3 or B.5 was selected.
                    if (myTargetTree.Nodes.Find(L.Name, true).Length > 0)
                    {
                        L.Draw = true;
                    }
                }


            }

            // After this lookup every flag has been set from the target tree as last rebuilt by
            // UpdateReportTree. This method must therefore run after the final check change to
            // reflect the user's current selection.
            if (myTargetTree.Nodes.Find("Legend", true).Length > 0)
            {
                GetDocument().Sec_Legend = true;
            }
        }
    }
}
