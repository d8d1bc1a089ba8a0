using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NPOI.HSSF.UserModel;
using SIL.FieldWorks.Common.Controls;
using Xunit;

namespace ReportGenerator.Tests
{
    public class GenerateTests
    {
        /// <summary>
        /// Runs once before the first test of the class; the ':' separator is the Unix one,
        /// matching the /proc and /dev/shm paths used below.
        /// </summary>
        static GenerateTests()
        {
            // The start command puts the viewer stand-in first on PATH.
            Environment.SetEnvironmentVariable("PATH", Path.Combine(Ui.RepoRoot, "stubs", "Viewer") + ":" + Environment.GetEnvironmentVariable("PATH"));
        }

        /// <summary>Ticks the sections and runs what lies behind the Generate Report button.</summary>
        internal static System.Collections.Generic.List<string> Generate(ReportGenerator form, string file, params string[] sections)
        {
            var source = Ui.Get<TriStateTreeView>(form, "mySourceTree");
            // Only sections that GetChecked does not already report as Checked are passed to
            // ClickBox, so a section ticked in the loaded settings is not toggled back off.
            foreach (string section in sections)
                if (source.GetChecked(Ui.Node(source, section)) != TriStateTreeView.CheckState.Checked) Ui.ClickBox(source, Ui.Node(source, section));
            // The handler is private, so it is looked up by name with non-public instance flags;
            // if it is renamed, GetMethod returns null and the test fails at Invoke.
            var generate = typeof(ReportGenerator).GetMethod("GenerateReport_Click_1", BindingFlags.Instance | BindingFlags.NonPublic);
            // The handler gets a null sender and EventArgs.Empty; an exception it throws arrives
            // wrapped in a TargetInvocationException, as with any reflected call.
            return Ui.Answering(() => generate.Invoke(form, new object[] { null, EventArgs.Empty }), Ui.ChooseFile(file));
        }

        private static ReportGenerator OpenCopy(out string file)
        {
            string run = Ui.CopyExample("twospan");
            // Backslashes in the run path are turned into slashes first, since on Unix
            // Path.GetDirectoryName treats a backslash as part of a name; report.rtf is then
            // placed in the run file's folder.
            file = Path.Combine(Path.GetDirectoryName(run.Replace('\\', '/')), "report.rtf");
            var form = Ui.Open("twospan", runFolder: run);
            CDoc doc = Ui.Get<CDoc>(form, "myDoc");
            // These company lines are what the tests later look for in the report footer and on
            // the spreadsheet cover, where they appear joined by a comma.
            doc.CompanyInfo1 = "Acme Engineers";
            doc.CompanyInfo2 = "12 Main Street";
            return form;
        }

        [Fact]
        public void GenerateWritesRendersAndShowsTheReport()
        {
            string file;
            using (var form = OpenCopy(out file))
            {
                // The design code marker at the start of its line.
                string blk1 = Path.Combine(Path.GetDirectoryName(file), "results", "blk1.dat");
                // Replace changes every occurrence in the file, and the file edited is the copy's,
                // so the example project keeps its own text.
                File.WriteAllText(blk1, File.ReadAllText(blk1).Replace(" DESIGN CODE SELECTED", "DESIGN CODE SELECTED"));
                var messages = Generate(form, file, "Concise Report", "Tabular Reports - Compact");
                // Comparing with an empty array fails on any returned string at all and shows what
                // it was.
                Assert.Equal(new string[0], messages);

                // Path.ChangeExtension turns report.rtf into report.rpt, the script written beside
                // the chosen report.
                string rpt = File.ReadAllText(Path.ChangeExtension(file, ".rpt"));
                Assert.Contains("Two Span Post-Tensioned Slab", rpt);
                Assert.Contains("TABLE OF CONTENT:", rpt);
                Assert.Contains("1.  1.2 SW  +  1.6 LL  +  1.2 SDL  +  1 HYP", rpt);
                // The \n in the expected text means the script must use Unix line endings.
                Assert.Contains("Service load combinations\n    Sustained Load\n", rpt);
                Assert.Contains("Total volume of concrete = 1872.00ft3", rpt);
                Assert.Contains("Total weight of tendon = 1250.00 lbs", rpt);
                Assert.Contains("1 SW 0.00 62.40 -118.60 12.90 -20.30", rpt);
                Assert.Contains("8.1 Factored Design Moments (Not Redistributed)", rpt);
                Assert.Contains("Envelope_moment_twospan.wmf", rpt);
                // Only the text from the footer script marker on is searched, so the company name
                // has to be in the footer; if the marker is absent, IndexOf gives -1 and Substring
                // throws.
                Assert.Contains("Acme Engineers", rpt.Substring(rpt.IndexOf("~FOOTERSCRIPT_BEGIN")));

                string rtf = File.ReadAllText(file);
                Assert.Contains(@"{\footer", rtf);
                Assert.Contains("Acme Engineers", rtf.Substring(rtf.IndexOf(@"{\footer")));
                // \pngblip and \wmetafile8 show that both a PNG picture and a Windows metafile
                // picture were embedded in the RTF.
                Assert.Contains(@"\pngblip", rtf);
                Assert.Contains(@"\wmetafile8", rtf);
                Assert.Contains(@"62.40\cell", rtf);
                Assert.Equal(1, Ui.CloseViewers(file));
                // Each read of the host's shared memory closes its mapping again.
                Assert.Equal(0, OpenHandles("/dev/shm/ADAPTtwospan"));
            }
        }

        [DllImport("libc")]
        private static extern int readlink(string path, byte[] target, int size);

        /// <summary>How many of this process's file descriptors are open on the file.</summary>
        private static int OpenHandles(string file)
        {
            // One buffer serves every descriptor, as each target is decoded before the next
            // readlink; readlink writes no terminating zero, so its return value gives the length.
            byte[] target = new byte[4096];
            return Directory.GetFiles("/proc/self/fd").Count(fd =>
            {
                // A descriptor closed between the listing and this call makes readlink return -1,
                // which the length > 0 check counts as no match.
                int length = readlink(fd, target, target.Length);
                return length > 0 && System.Text.Encoding.UTF8.GetString(target, 0, length) == file;
            });
        }

        [Fact]
        public void LoadFactorsWrittenWithDotsAreReadInAnyCulture()
        {
            string file;
            // The thread's culture is saved first and restored in the finally, so a failing
            // Generate does not leave German formatting in force for later tests.
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            using (var form = OpenCopy(out file))
            {
                // de-DE writes decimals with a comma, while the load factors in the project are
                // written with dots; the expected report shows 1,2 and 1,6, so the factors must be
                // read independently of culture and printed in the current one.
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                try { Generate(form, file, "Concise Report"); }
                finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }
                Ui.CloseViewers(file);
                string rpt = File.ReadAllText(Path.ChangeExtension(file, ".rpt"));
                Assert.Contains("1.  1,2 SW  +  1,6 LL  +  1,2 SDL  +  1 HYP", rpt);
                Assert.Contains("1. U =  1,2 SW  +  1,6 LL  +  1 Sec  +  1 Lat", rpt);
            }
        }

        [Fact]
        public void AReportFileOpenElsewhereIsReportedAsSuch()
        {
            string file;
            // The .rpt is created and held with FileShare.None until the using ends, so the
            // generator cannot open the script for the whole run.
            using (var form = OpenCopy(out file))
            using (File.Open(Path.ChangeExtension(file, ".rpt"), FileMode.Create, FileAccess.ReadWrite, FileShare.None))
            {
                // The script beside the chosen report is open elsewhere.
                var messages = Generate(form, file, "Tabular Reports - Compact");
                // Exactly this one message is expected, so no other message may be shown before or
                // after it.
                Assert.Equal(new[] { "Selected file is already open. Either close the file or choose another name." }, messages);
            }
        }

        [Fact]
        public void ViewReportOpensTheChosenReportInTheViewer()
        {
            // The first eight hex digits of a new GUID give a fresh temporary name; the file holds
            // a minimal RTF document with one paragraph.
            string file = Path.Combine(Path.GetTempPath(), "rg-view-" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".rtf");
            File.WriteAllText(file, @"{\rtf1\ansi A report\par}");
            using (var form = Ui.Open("twospan"))
            {
                var view = typeof(ReportGenerator).GetMethod("ViewReport_Click_1", BindingFlags.Instance | BindingFlags.NonPublic);
                Ui.Answering(() => view.Invoke(form, new object[] { null, EventArgs.Empty }), Ui.ChooseFile(file));
                Assert.Equal(1, Ui.CloseViewers(file));
            }
        }

        [Fact]
        public void CreateExcelWritesASheetPerSection()
        {
            string file;
            using (var form = OpenCopy(out file))
            {
                Ui.Get<CheckBox>(form, "chkCreateExcel").Checked = true;
                var messages = Generate(form, file, "Tabular Reports - Compact");
                Ui.CloseViewers(file);
                // The saved workbook is then handed to the shell, which Mono cannot do.
                Assert.Equal(new[] { "Spreadsheet book object could not be saved.\nCreation of spreadsheet report abandoned." }, messages);

                HSSFWorkbook book;
                // NPOI's HSSF classes read the binary .xls format that the run wrote beside the
                // report.
                using (var xls = File.OpenRead(Path.ChangeExtension(file, ".xls"))) book = new HSSFWorkbook(xls);
                var names = Enumerable.Range(0, book.NumberOfSheets).Select(i => book.GetSheetName(i)).ToArray();
                Assert.Equal("Cover Page", names[0]);
                // Assert.Subset takes the superset first, so the sheet names must include "(1)"
                // through "(10)", and other sheets may exist too.
                Assert.Subset(new System.Collections.Generic.HashSet<string>(names), new System.Collections.Generic.HashSet<string>(Enumerable.Range(1, 10).Select(n => "(" + n + ")")));
                var cover = book.GetSheet("Cover Page");
                // GetRow(11).GetCell(3) is the zero-based address of row 12, column D of the cover
                // sheet.
                Assert.Equal("Acme Engineers, 12 Main Street", cover.GetRow(11).GetCell(3).StringCellValue);
                var moments = book.GetSheet("(5)");
                // Rows never written come back null from GetRow and are skipped; only numeric
                // cells are searched for -118.60, the value the .rpt line checked above also
                // holds.
                var values = Enumerable.Range(0, moments.LastRowNum + 1).Select(moments.GetRow).Where(r => r != null)
                    .SelectMany(r => r.Cells).Where(c => c.CellType == NPOI.SS.UserModel.CellType.Numeric).Select(c => c.NumericCellValue);
                Assert.Contains(-118.60, values);

                // The last, short row of a punching reinforcement line is on the sheet too.
                var punching = book.GetSheet("(13)");
                // The third cell, index 2, of some row on sheet (13) must be numeric and exactly
                // 46.50, compared as a double with no tolerance.
                Assert.Contains(Enumerable.Range(0, punching.LastRowNum + 1).Select(punching.GetRow), r => r != null && r.GetCell(2) != null
                    && r.GetCell(2).CellType == NPOI.SS.UserModel.CellType.Numeric && r.GetCell(2).NumericCellValue == 46.50);
            }
        }
    }
}
