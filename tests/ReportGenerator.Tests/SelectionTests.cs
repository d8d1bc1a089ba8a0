/*
 * Checks how ticks in the tri-state section tree drive the tree of selected sections, and how
 * selection sets, the default set and company information are saved and read back. Each test opens
 * the twospan example and works the form through its control names. Where a second window is
 * opened with freshSettings: false, it is expected to show what the first one saved. The constants
 * hold the exact node texts the tests look up: the Compact group, section 1, the parent section 5
 * with its four children, and section 7.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SIL.FieldWorks.Common.Controls;
using Xunit;

namespace ReportGenerator.Tests
{
    public class SelectionTests
    {
        /// <summary>
        /// Compact turns GrayChecked when only part of it is ticked, and it appears in the selected
        /// tree above the ticked sections.
        /// </summary>
        const string Compact = "Tabular Reports - Compact";
        const string Section1 = "1 - User Specified General Analysis and Design Parameters";
        const string Section5 = "5 - Moments, Shears and Reactions";
        const string Section51 = "5.1 - Span Moments and Shears (Excluding Live Load)";
        const string Section52 = "5.2 - Reactions and Column Moments (Excluding Live Load)";
        const string Section53 = "5.3 - Span Moments and Shears (Live Load)";
        const string Section54 = "5.4 - Reactions and Column Moments (Live Load)";
        const string Section7 = "7 - Selected Post-Tensioning Forces and Tendon Profiles";

        [Fact]
        public void TickingSectionsChangesTheSelectedTree()
        {
            using (var form = Ui.Open("twospan"))
            {
                var source = Ui.Get<TriStateTreeView>(form, "mySourceTree");
                var target = Ui.Get<TreeView>(form, "myTargetTree");
                var parent = Ui.Node(source, Section5);
                Ui.ClickBox(source, parent);
                // Skip(2) passes over the cover and contents entries; ticking section 5 adds it
                // with all four children, under Compact.
                Assert.Equal(new[] { Compact, Section5, Section51, Section52, Section53, Section54 }, Ui.Names(target.Nodes).Skip(2));
                Assert.Equal(TriStateTreeView.CheckState.GrayChecked, source.GetChecked(Ui.Node(source, Compact)));

                Ui.ClickBox(source, Ui.Node(source, Section52));
                // Unticking one child grays the parent and removes only that child from the
                // selected tree.
                Assert.Equal(TriStateTreeView.CheckState.GrayChecked, source.GetChecked(parent));
                Assert.Equal(new[] { Compact, Section5, Section51, Section53, Section54 }, Ui.Names(target.Nodes).Skip(2));

                // Clicking a gray parent ticks all its children; a second click clears them,
                // unticks Compact and drops it from the selected tree.
                Ui.ClickBox(source, parent);
                Assert.Equal(TriStateTreeView.CheckState.Checked, source.GetChecked(Ui.Node(source, Section52)));
                Ui.ClickBox(source, parent);
                Assert.Equal(TriStateTreeView.CheckState.Unchecked, source.GetChecked(Ui.Node(source, Section54)));
                Assert.Equal(TriStateTreeView.CheckState.Unchecked, source.GetChecked(Ui.Node(source, Compact)));
                Assert.DoesNotContain(Compact, Ui.Names(target.Nodes));
            }
        }

        [Fact]
        public void ChoosingDefaultLeavesTheSelectedNodeItsEmptyBox()
        {
            using (var form = Ui.Open("twospan"))
            {
                var source = Ui.Get<TriStateTreeView>(form, "mySourceTree");
                Ui.ClickBox(source, Ui.Node(source, Section5));
                Ui.ClickBox(source, Ui.Node(source, Section7));
                Ui.Answering(() => Ui.Click(form, "ButtonSaveSet"), Ui.Fill("Probe"));
                // Index 0 is Default; choosing it must leave Compact as the selected node with its
                // box unticked.
                Ui.Get<ComboBox>(form, "comboBoxSelectionSet").SelectedIndex = 0;
                Application.DoEvents();

                TreeNode selected = source.SelectedNode;
                Assert.Equal(Compact, selected.Name);
                Assert.Equal(TriStateTreeView.CheckState.Unchecked, source.GetChecked(selected));
                // The tree is drawn to a bitmap to see that the empty box is actually painted for
                // the selected node.
                using (var shot = new Bitmap(source.Width, source.Height))
                {
                    source.DrawToBitmap(shot, new Rectangle(Point.Empty, source.Size));
                    // The box's side: a solid dark column just left of the node's text.
                    Assert.Contains(Enumerable.Range(selected.Bounds.Left - 20, 20), x =>
                        Enumerable.Range(selected.Bounds.Top, selected.Bounds.Height).Count(y => shot.GetPixel(x, y).GetBrightness() < 0.3f) >= 11);
                }
            }
        }

        [Fact]
        public void SaveSetAsAddsTheSetAndChoosingItRestoresItsTicks()
        {
            using (var form = Ui.Open("twospan"))
            {
                var source = Ui.Get<TriStateTreeView>(form, "mySourceTree");
                var combo = Ui.Get<ComboBox>(form, "comboBoxSelectionSet");
                Ui.ClickBox(source, Ui.Node(source, Section1));
                Ui.Answering(() => Ui.Click(form, "ButtonSaveSet"), Ui.Fill("Section 1"));
                Ui.ClickBox(source, Ui.Node(source, Section1));
                Ui.Answering(() => Ui.Click(form, "ButtonSaveSet"), Ui.Fill("Without 1"));

                // Sets are listed after Default in the order saved, and each set's name is written
                // to the settings file.
                Assert.Equal(new object[] { "Default", "Section 1", "Without 1" }, combo.Items.Cast<object>().ToArray());
                Assert.Contains("<REAL_NAME>Section 1</REAL_NAME>", File.ReadAllText(Ui.SettingsFile));

                // Choosing a set restores its ticks: Without 1 leaves section 1 unticked, and
                // Section 1 ticks it and puts it back in the selected tree.
                combo.SelectedIndex = 2;
                Assert.Equal(TriStateTreeView.CheckState.Unchecked, source.GetChecked(Ui.Node(source, Section1)));
                combo.SelectedIndex = 1;
                Assert.Equal(TriStateTreeView.CheckState.Checked, source.GetChecked(Ui.Node(source, Section1)));
                Assert.Contains(Section1, Ui.Names(Ui.Get<TreeView>(form, "myTargetTree").Nodes));
            }
        }

        [Fact]
        public void CancellingSaveSetAsSavesNothing()
        {
            using (var form = Ui.Open("twospan"))
            {
                Ui.Answering(() => Ui.Click(form, "ButtonSaveSet"), dialog => dialog.DialogResult = DialogResult.Cancel);
                // After Cancel the combo still holds only Default, and no set with index 1 is
                // written.
                Assert.Single(Ui.Get<ComboBox>(form, "comboBoxSelectionSet").Items);
                Assert.DoesNotContain("<INDEX>1</INDEX>", File.ReadAllText(Ui.SettingsFile));
            }
        }

        [Fact]
        public void SaveDefaultKeepsTheTicksForTheNextStart()
        {
            using (var form = Ui.Open("twospan"))
            {
                var source = Ui.Get<TriStateTreeView>(form, "mySourceTree");
                Ui.ClickBox(source, Ui.Node(source, Section1));
                // Save Default stores the current ticks as Default, so the next window starts with
                // section 1 ticked and no other sets listed.
                Ui.Click(form, "button_SaveDefault");
            }
            using (var form = Ui.Open("twospan", freshSettings: false))
            {
                var source = Ui.Get<TriStateTreeView>(form, "mySourceTree");
                Assert.Equal(TriStateTreeView.CheckState.Checked, source.GetChecked(Ui.Node(source, Section1)));
                Assert.Equal(new object[] { "Default" }, Ui.Get<ComboBox>(form, "comboBoxSelectionSet").Items.Cast<object>().ToArray());
            }
        }

        [Fact]
        public void RemoveDropsTheChosenSetButRefusesTheDefault()
        {
            using (var form = Ui.Open("twospan"))
            {
                var combo = Ui.Get<ComboBox>(form, "comboBoxSelectionSet");
                var refused = Ui.Answering(() => Ui.Click(form, "button_RemoveSelections"));
                // Removing Default is refused with this exact text, trailing spaces and newline
                // included, and Default stays listed.
                Assert.Equal(new[] { "You can only reassign the default setting. \n " }, refused);
                Assert.Single(combo.Items);

                Ui.Answering(() => Ui.Click(form, "ButtonSaveSet"), Ui.Fill("Spare"));
                combo.SelectedIndex = 1;
                // Removing a chosen set shows no message and drops it from both the list and the
                // settings file.
                Assert.Empty(Ui.Answering(() => Ui.Click(form, "button_RemoveSelections")));
                Assert.Equal(new object[] { "Default" }, combo.Items.Cast<object>().ToArray());
                Assert.DoesNotContain("Spare", File.ReadAllText(Ui.SettingsFile));

                // The three answers are the company name, the address and the logo; an empty logo
                // still lets the name be saved.
                Ui.Answering(() => Ui.Click(form, "CompanyInfo"), Ui.Fill("Acme Structural Ltd", "4 Harbour Road", ""));
                Assert.Contains("<COMPANYINFOA>Acme Structural Ltd</COMPANYINFOA>", File.ReadAllText(Ui.SettingsFile));
            }
        }

        [Fact]
        public void CompanyInformationIsSavedAndReadOnTheNextStart()
        {
            using (var form = Ui.Open("twospan"))
            {
                // The ampersand and angle brackets must be read back unchanged, even though the
                // settings file stores values between tags.
                Ui.Answering(() => Ui.Click(form, "CompanyInfo"), Ui.Fill("Smith & Jones <Engineers>", "12 Main Street", "logo.bmp"));
            }
            using (var form = Ui.Open("twospan", freshSettings: false))
            {
                CDoc doc = Ui.Get<CDoc>(form, "myDoc");
                Assert.Equal("Smith & Jones <Engineers>", doc.CompanyInfo1);
                Assert.Equal("12 Main Street", doc.CompanyInfo2);
                Assert.Equal("logo.bmp", doc.CompanyLogo);
            }
        }

        [Fact]
        public void ExitClosesTheWindow()
        {
            var form = Ui.Open("twospan");
            // Exit is expected to dispose the form, which is why it is not wrapped in a using
            // block.
            Ui.Click(form, "Exit");
            Assert.True(form.IsDisposed);
        }
    }
}
