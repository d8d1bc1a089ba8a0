/*
 * Checks the main window's start-up state and the no-results case. With the twospan example open,
 * section 1 is expected in the source tree, the selected tree holds only its two fixed entries,
 * and both report commands are disabled. A CDoc pointed at an empty folder is expected to fail to
 * read the general model data and to report one message.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SIL.FieldWorks.Common.Controls;
using Xunit;

namespace ReportGenerator.Tests
{
    public class MainWindowTests
    {
        [Fact]
        public void StartShowsTheSectionsFoundInTheResults()
        {
            using (var form = Ui.Open("twospan"))
            {
                var source = Ui.Get<TriStateTreeView>(form, "mySourceTree");
                var target = Ui.Get<TreeView>(form, "myTargetTree");
                Assert.Contains("1 - User Specified General Analysis and Design Parameters", Ui.Names(source.Nodes));
                // Before anything is ticked, only the cover and contents entries are in the
                // selected tree, so there is nothing yet to generate.
                Assert.Equal(new[] { "Report Cover", "Table of Contents" }, Ui.Names(target.Nodes));
                Assert.False(Ui.Get<Button>(form, "GenerateReport").Enabled);
                Assert.False(Ui.Get<ToolStripMenuItem>(form, "generateReportToolStripMenuItem").Enabled);
            }
        }

        [Fact]
        public void StartWithoutResultsShowsTheMessage()
        {
            string empty = Path.Combine(Path.GetTempPath(), "rg-empty");
            Directory.CreateDirectory(empty);
            // The folder exists but is empty, so the read below is expected to return false rather
            // than throw.
            var doc = new CDoc(new[] { empty.Replace('/', '\\'), "none", "handle0" });
            bool ok = true;
            var messages = Ui.Answering(() => ok = doc.ReadModelGeneralData());
            Assert.False(ok);
            Assert.Equal(new[] { "No results available. You must execute analysis first." }, messages);
        }
    }
}
