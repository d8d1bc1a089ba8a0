using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SIL.FieldWorks.Common.Controls;
using Xunit;

namespace ReportGenerator.Tests
{
    public class GenerateTests
    {
        static GenerateTests()
        {
            // The start command puts the viewer stand-in first on PATH.
            Environment.SetEnvironmentVariable("PATH", Path.Combine(Ui.RepoRoot, "stubs", "Viewer") + ":" + Environment.GetEnvironmentVariable("PATH"));
        }

        /// <summary>Ticks the sections and runs what lies behind the Generate Report button.</summary>
        internal static System.Collections.Generic.List<string> Generate(ReportGenerator form, string file, params string[] sections)
        {
            var source = Ui.Get<TriStateTreeView>(form, "mySourceTree");
            foreach (string section in sections)
                if (source.GetChecked(Ui.Node(source, section)) != TriStateTreeView.CheckState.Checked) Ui.ClickBox(source, Ui.Node(source, section));
            var generate = typeof(ReportGenerator).GetMethod("GenerateReport_Click_1", BindingFlags.Instance | BindingFlags.NonPublic);
            return Ui.Answering(() => generate.Invoke(form, new object[] { null, EventArgs.Empty }), Ui.SaveAs(Ui.Get<SaveFileDialog>(form, "mySaveDialog"), file));
        }

        [Fact]
        public void GenerateWritesRendersAndShowsTheReport()
        {
            string run = Ui.CopyExample("twospan");
            string file = Path.Combine(Path.GetDirectoryName(run.Replace('\\', '/')), "report.rtf");
            using (var form = Ui.Open("twospan", runFolder: run))
            {
                var messages = Generate(form, file, "Tabular Reports - Compact");
                Assert.Equal(new string[0], messages);
                string rpt = File.ReadAllText(Path.ChangeExtension(file, ".rpt"));
                Assert.Contains("1 - USER SPECIFIED GENERAL ANALYSIS AND DESIGN PARAMETERS", rpt);
                Assert.True(File.Exists(file));
                Assert.Equal(1, Ui.CloseViewers(file));
            }
        }
    }
}
