/*
 * Checks the numbered sections of the report script that ProcessBlocks writes from an example's
 * result files. Process takes a run folder from Ui.CopyExample and lets prepare edit or delete
 * result files there. It then hands the folder to Ui.Open, points mySaveDialog at sections.rpt
 * beside the folder and makes the folder the current directory. Finally it calls
 * ProcessBlocks(true) and reads the script back. Section cuts the text from one heading to the
 * next, so each assertion looks only inside its own section. The unedited twospan script is built
 * once through a Lazy and shared by the tests that only read it.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace ReportGenerator.Tests
{
    /// <summary>The numbered sections, written by ProcessBlocks from the example's result files.</summary>
    public class SectionTests
    {
        /// <summary>The script of the two-span example, written once for the tests that read it.</summary>
        private static readonly Lazy<string> TwoSpan = new Lazy<string>(() => Process("twospan"));

        /// <summary>
        /// Opens a copy of the example (prepare may change its run folder first), lets the first pass
        /// find the sections, and writes the report script; returns its text.
        /// </summary>
        private static string Process(string example, Action<string> prepare = null)
        {
            string run = Ui.CopyExample(example);
            // Slashes are turned forward before the path goes to prepare, GetDirectoryName and
            // SetCurrentDirectory; Ui.Open gets the run path unchanged.
            if (prepare != null) prepare(run.Replace('\\', '/'));
            // The script is written to the run folder's parent, next to the copy rather than among
            // the result files being read.
            string script = Path.Combine(Path.GetDirectoryName(run.Replace('\\', '/')), "sections.rpt");
            using (var form = Ui.Open(example, runFolder: run))
            {
                Ui.Get<SaveFileDialog>(form, "mySaveDialog").FileName = script;
                Directory.SetCurrentDirectory(run.Replace('\\', '/'));
                Ui.Answering(() => form.ProcessBlocks(true));
            }
            return File.ReadAllText(script);
        }

        /// <summary>The script from the heading to the next heading.</summary>
        private static string Section(string rpt, string heading, string next)
        {
            int start = rpt.IndexOf(heading);
            Assert.True(start >= 0, heading + " is missing");
            // The next heading is searched for only after the heading itself, and a missing next
            // heading runs the section to the end. Example: a 25-character heading at 100 with its
            // next heading at 400 gives the 300 characters starting at 100.
            int end = rpt.IndexOf(next, start + heading.Length);
            return rpt.Substring(start, (end < 0 ? rpt.Length : end) - start);
        }

        [Fact]
        public void LateralMomentsAndRedistributedSteel()
        {
            string rpt = TwoSpan.Value;
            // The newlines around the expected text make it match a complete row of the section,
            // not part of a longer one.
            Assert.Contains("\n1 11.50 13.00\n", Section(rpt, "9.1 Input Lateral Moments", "9.2 "));
            Assert.Contains("\n1 11.50 13.00 14.50 16.00 17.50 19.00 20.50 22.00\n", Section(rpt, "9.3 Factored Lateral Moments (Redistributed)", "10 - "));
            Assert.Contains("\n2 TOP 0.00 6.00 0.30 2.40 9.60 0.31 0.44\n", Section(rpt, "11.1.1 Total Strip Required Rebar", "11.2 "));
            // The redistributed design moments heading only has to appear somewhere in the script.
            Assert.Contains("8.4 Factored Design Moments (Redistributed)", rpt);
        }

        [Fact]
        public void SlabChecksPunchingDeflectionFrictionUnbalancedAndCracks()
        {
            string rpt = TwoSpan.Value;
            // The space before the closing newline is part of the expected row.
            Assert.Contains("\n3 31.50 33.00 34.50 36.00 37.50 39.00 \n", Section(rpt, "13.1 Critical Section Geometry", "13.2 "));
            Assert.Contains("\n1 11.50 13.00 14.50 16.00(17.50)", Section(rpt, "14.4 Maximum Span Deflections", "15 - "));
            Assert.Contains("Angular^coefficient^of^friction 0.07", Section(rpt, "15.1 Input Parameters", "15.2 "));
            Assert.Contains("\n2 21.50 23.00 24.50 26.00 27.50", Section(rpt, "16.2 Unbalanced Moment Reinforcement - Redistributed", "17 - "));
            Assert.Contains("\n2 21.50 23.00 24.50 26.00 \n", Section(rpt, "17.1 Maximum Span Crack Widths", "21 - "));
        }

        [Fact]
        public void DetailedTendonMomentAndStressTables()
        {
            string rpt = TwoSpan.Value;
            Assert.Contains("\n0.05 2.50 4.00 5.50 7.00\n", Section(rpt, "21 - TENDON HEIGHTS", "22 - "));
            Assert.Contains("\n4 43.00 ", Section(rpt, "22 - POST-TENSIONING BALANCED LOADING", "23 - "));
            Assert.Contains("Load Combination: STRENGTH_2", Section(rpt, "25 - FACTORED MOMENTS AND REACTIONS", "26 - "));
            Assert.Contains("Load Combination: LATERAL_1", Section(rpt, "26 - FACTORED LATERAL MOMENTS", "27 - "));
            Assert.Contains("\n0.05 ", Section(rpt, "27 - DETAILED STRESSES", "28 - "));
            Assert.Contains("\n0.05 6.50 8.00 9.50 11.00 12.50 14.00 15.50\n", Section(rpt, "29 - DETAILED REBAR", "30 - "));
        }

        [Fact]
        public void DetailedPunchingFrictionCapacityAndDeflectionTables()
        {
            string rpt = TwoSpan.Value;
            Assert.Contains("Column - 3", Section(rpt, "30 - PUNCHING SHEAR REINFORCEMENT", "31 - "));
            Assert.Contains("\n0.05 1.20 188.00 12.10 175.90 1.40 188.00 12.10 175.90\n", Section(rpt, "31 - DETAILED FRICTION", "32 - "));
            Assert.Contains("UNBALANCED MOMENT AT SUPPORT 3", Section(rpt, "32.1 Unbalanced Moment Reinforcement", "32.2 "));
            Assert.Contains("SPAN 2", Section(rpt, "34.1 - Based on User Entered Values", "35 - "));
            Assert.Contains("\n0.10 3.00 4.50 6.00 7.50 9.00 10.50 12.00 13.50 15.00\n", Section(rpt, "35.2 - Detailed Deflections", "36 - "));
            Assert.Contains("\n0.00 2.00 3.50 5.00 6.50 8.00 9.50 11.00 12.50 14.00 15.50 17.00\n", Section(rpt, "36.1 - Detailed Deflections Live Load", "36.2 "));
        }

        [Fact]
        public void BeamStripHasOneWayShear()
        {
            // The beam example is processed on its own, as its script differs from the shared
            // twospan one.
            string rpt = Process("beam");
            Assert.Contains("\n0.50 7.50 9.00 10.50 12.00 13.50 15.00 16.50 18.00\n", Section(rpt, "12.1 Shear Calculation Envelope", "14 - "));
            // A beam strip gets the one-way shear envelope under 12.1, and the punching section 13
            // must be absent.
            Assert.DoesNotContain("13 - PUNCHING", rpt);
        }

        [Fact]
        public void BritishOneWayShearTableHasItsUnits()
        {
            // Design code 2 is British; the beam is post-tensioned and in US units.
            string rpt = Process("beam", run => Edit(run, "criteria.dat", "888 910\n1", "888 910\n2"));
            // Both header rows, names and then units, must come directly before the first data row
            // starting at 0.00.
            Assert.Contains("X/L X d Vu Mu Vc Vco vcr Ratio Req. Spacing Base\n^ ft in k kft k k k ^ in2/ft in ^\n0.00 ",
                Section(rpt, "12.1 Shear Calculation Envelope", "~END_DATA_TAB"));
        }

        [Fact]
        public void AMissingResultFileLeavesItsSectionOut()
        {
            string rpt = Process("twospan", run =>
            {
                // Without friction.dat the whole section 15 is left out while section 14 stays;
                // without compiled_load.int only 3.2 goes and 3.1 remains.
                File.Delete(Path.Combine(run, "friction.dat"));
                File.Delete(Path.Combine(run, "compiled_load.int"));
            });
            Assert.DoesNotContain("15 - FRICTION", rpt);
            Assert.Contains("14 - DEFLECTIONS", rpt);
            Assert.Contains("3.1 Loading As Appears in User's Input Screen", rpt);
            Assert.DoesNotContain("3.2 Compiled loads", rpt);
        }

        /// <summary>Replaces the first (or, with last, the last) occurrence of a text in a result file.</summary>
        private static void Edit(string run, string file, string text, string with, bool last = false)
        {
            string path = Path.Combine(run, file);
            string all = File.ReadAllText(path);
            // Only one occurrence is changed; with last the search runs from the end, for texts
            // that appear more than once in a file.
            int at = last ? all.LastIndexOf(text) : all.IndexOf(text);
            // A text missing from the file fails the test here, so an edit can never go silently
            // without effect.
            Assert.True(at >= 0, text + " is not in " + file);
            File.WriteAllText(path, all.Substring(0, at) + with + all.Substring(at + text.Length));
        }

        [Fact]
        public void RowsLikeMarkersOrShortOfValuesKeepTheirPlace()
        {
            string rpt = Process("twospan", run =>
            {
                // Joint 32 in a 32.n block, and a value ending in 1 before a negative stress.
                Edit(run, "twospan_unb.und", "   1   11.50", "   32   11.50");
                // The edited stress row has one space before the minus sign, so the two values
                // nearly run together; the row must still sit in the 27 table.
                Edit(run, "stress.dat", "   0.05   21.50   23.00", "   0.05   21.51 -23.00");
                // A support with an upper column only, and punching rows of an unchecked column
                // and of a bare label.
                Edit(run, "blk2.dat", "   2   18.00   10.00   18.00   18.00   12.00   18.00   18.00   1   1   0   0",
                    "   2   18.00   0.00   0   0   0   0   12.00   20.00   24.00   1   1");
                Edit(run, "punout_compact.dat", "   3   31.50   33.00   34.50   36.00   37.50   39.00   40.50   42.00   43.50   45.00   46.50   48.00   49.50   51.00   52.50",
                    "   3   Not checked\n   4", last: true);
                // The last reactions table holds its header lines only.
                string blk10 = Path.Combine(run, "blk10.dat");
                string[] lines = File.ReadAllLines(blk10);
                // The last four lines of blk10.dat are cut, and section 25 must still name its
                // STRENGTH_2 combination.
                File.WriteAllLines(blk10, lines.Take(lines.Length - 4));
            });
            // The row starting with 32 stays a data row of 32.1, next to the row of joint 2.
            Assert.Contains("\n32 11.50 13.00 ", Section(rpt, "32.1 Unbalanced Moment Reinforcement", "32.2 "));
            Assert.Contains("\n2 21.50 23.00 ", Section(rpt, "32.1 Unbalanced Moment Reinforcement", "32.2 "));
            Assert.Contains("\n0.10 31.50 33.00 ", Section(rpt, "27 - DETAILED STRESSES", "Env-1"));
            // The zeros of the missing lower column come out as five ^ cells, while the upper
            // column values and the last two values keep their places.
            Assert.Contains("\n2 18.00 ^ ^ ^ ^ ^ 12.00 20.00 24.00 1 1\n", Section(rpt, "2.7 Support Width and Column Data", "~END_DATA_TAB"));
            string punching = Section(rpt, "Col. Dist N_Legs", "~END_DATA_TAB");
            // The unchecked column 3 shows --- in two cells and ^ in the other eight, and label 4
            // gets ten ^, so both rows keep ten cells after the label.
            Assert.Contains("\n3 --- --- ^ ^ ^ ^ ^ ^ ^ ^\n", punching);
            Assert.Contains("\n4 ^ ^ ^ ^ ^ ^ ^ ^ ^ ^\n", punching);
            Assert.Contains("Load Combination: STRENGTH_2", Section(rpt, "25 - FACTORED MOMENTS AND REACTIONS", "26 - "));
        }

        [Fact]
        public void CapacitySpansAfterALeftCantileverKeepTheirNumbers()
        {
            string rpt = Process("twospan", run =>
            {
                // One span after a left cantilever: the capacity file counts it as span 2. Moments
                // at centerline and no tendon files, as those files have no cantilever.
                string geometry = Path.Combine(run, "geometry.dat");
                string[] lines = File.ReadAllLines(geometry);
                lines[10] = "1 1 2";
                lines[15] = "1 1 0";
                File.WriteAllLines(geometry, lines);
                foreach (string file in new[] { "ptcgs.dat", "ptreq.dat" }) File.Delete(Path.Combine(run, file));
            });
            // The span that the capacity file numbers 2 must be printed as SPAN 1, with no SPAN 2
            // before section 35.
            Assert.Contains("\nSPAN 1\n", Section(rpt, "34.1 - Based on User Entered Values", "35."));
            Assert.DoesNotContain("SPAN 2", Section(rpt, "34.1 - Based on User Entered Values", "35."));
        }

        [Fact]
        public void RedistributedDispositionFollowsItsOwnSection()
        {
            // Only the redistributed rebar has a total strip disposition.
            string rpt = Process("twospan", run => File.AppendAllText(Path.Combine(run, "rebarlen_rds.dat"),
                "12.4.2 - TOTAL STRIP TOP DISPOSITION\n   (1)\n   (2)\n   (3)\n   (4)\n   1   7   0.00   4   5   8.00\nNo rebar\n" +
                "12.4.3 - TOTAL STRIP BOTTOM DISPOSITION\n   (1)\n   (2)\n   (3)\n   (4)\n   2   8   2.40   6   5   19.20\nNo rebar\n"));
            // Nothing is written under 10.2.2; the rows appear only under 11.2.2.
            Assert.DoesNotContain("10.2.2 Total Strip Steel Disposition", rpt);
            string disposition = Section(rpt, "11.2.2 Total Strip Steel Disposition", "~END_DATA_TAB");
            Assert.Contains("\n1 7  TOP 0.00 4 5 8.00\n", disposition);
            Assert.Contains("\n2 8  BOT 2.40 6 5 19.20\n", disposition);
        }

        [Fact]
        public void UnitLabelsFollowTheUnitSystem()
        {
            Func<string, string> units = rpt => Section(rpt, "9.1 Input Lateral Moments", "9.2 ");
            Assert.Contains("^ k-ft k-ft", units(TwoSpan.Value));
            string si = Process("twospan", run =>
            {
                string geometry = Path.Combine(run, "geometry.dat");
                string[] lines = File.ReadAllLines(geometry);
                // Setting the fifth line of geometry.dat to 1 1 2 makes the lateral moment units
                // read kN-m instead of k-ft.
                lines[4] = "1 1 2";
                File.WriteAllLines(geometry, lines);
            });
            Assert.Contains("^ kN-m kN-m", units(si));
        }
    }
}
