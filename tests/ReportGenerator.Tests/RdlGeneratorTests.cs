/*
 * Drives the main window's RDL generator against a TdsServer started once per test class on port
 * 14330, serving the examples' northwind.catalog. Connect creates a frmMain and shows it inside
 * Ui.Answering, passing Ui.Fill of the connect string. The tests then select a node in tvwTables
 * and click menu items by name. They cover the table listing and its icons, the cancel and
 * failed-connection paths, and the generated fields, columns, query and culture-independent
 * widths. They also cover identifier naming for odd column names and the About and Exit commands.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Windows.Forms;
using SqlServerStandIn;
using Xunit;

namespace ReportGenerator.Tests
{
    /// <summary>The SQL Server stand-in on a port of its own, serving the example catalog.</summary>
    public class SqlServerFixture : IDisposable
    {
        /// <summary>
        /// The port in the data source matches server.Start(14330); the identifier test swaps it
        /// for 14331 to reach a server of its own.
        /// </summary>
        public const string ConnectString = "data source=localhost,14330;initial catalog=Northwind;user id=sa;password=report;Connect Timeout=5";
        private readonly TdsServer server;

        public SqlServerFixture()
        {
            server = new TdsServer(Path.Combine(Ui.RepoRoot, "examples", "northwind.catalog"));
            server.Start(14330);
        }

        public void Dispose()
        {
            server.Stop();
        }
    }

    public class RdlGeneratorTests : IClassFixture<SqlServerFixture>
    {
        private static frmMain Connect(string connectString)
        {
            var form = new frmMain();
            Ui.Answering(() => { form.Show(); Application.DoEvents(); }, Ui.Fill(connectString));
            return form;
        }

        private static TreeView Tables(frmMain form)
        {
            return Ui.Get<TreeView>(form, "tvwTables");
        }

        [Fact]
        public void ConnectListsTablesAndViewsWithTheirIcons()
        {
            using (var form = Connect(SqlServerFixture.ConnectString))
            {
                var nodes = Tables(form).Nodes.Cast<TreeNode>().ToArray();
                Assert.Equal(new[] { "[Northwind].[dbo].[Customers]", "[Northwind].[dbo].[Orders]", "[Northwind].[dbo].[Shippers]", "[Northwind].[dbo].[Customer and Suppliers by City]" },
                    nodes.Select(n => n.Text));
                // Image index 0 marks the three tables and 1 the view listed after them, and the
                // image list holds exactly these two icons.
                Assert.Equal(new[] { 0, 0, 0, 1 }, nodes.Select(n => n.ImageIndex));
                Assert.Equal(2, Ui.Get<ImageList>(form, "imlIcons").Images.Count);
            }
        }

        [Fact]
        public void CancellingTheConnectionDialogEndsTheProgram()
        {
            var form = new frmMain();
            // Answering the connection dialog with Cancel is expected to dispose the main window
            // instead of leaving it open without a connection.
            Ui.Answering(() => { form.Show(); Application.DoEvents(); }, dialog => dialog.DialogResult = DialogResult.Cancel);
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void ConnectingAgainToABadServerShowsTheProblem()
        {
            using (var form = Connect(SqlServerFixture.ConnectString))
            {
                var messages = Ui.Answering(() => Ui.Get<MenuItem>(form, "mnuMainFileConnect").PerformClick(),
                    Ui.Fill("data source=localhost,1;initial catalog=Northwind;user id=sa;password=report;Connect Timeout=2"));
                Assert.StartsWith("There was a problem listing the tables!", Assert.Single(messages));
                Assert.Empty(Tables(form).Nodes);
            }
        }

        [Fact]
        public void IntegratedSecurityCannotLogInAndShowsTheProblem()
        {
            // With integrated security instead of a user id and password, the listing is expected
            // to fail with a single message; the window is disposed inside the same call.
            var messages = Ui.Answering(() => Connect("data source=localhost,14330;initial catalog=Northwind;integrated security=SSPI;Connect Timeout=5").Dispose());
            Assert.StartsWith("There was a problem listing the tables!", Assert.Single(messages));
        }

        [Fact]
        public void GenerateRdlWritesTheSelectedTablesColumns()
        {
            using (var form = Connect(SqlServerFixture.ConnectString))
            {
                var generate = Ui.Get<MenuItem>(form, "mnuMainGenerateRDL");
                // Index 2 is Shippers, given the listing order checked in the first test.
                Tables(form).SelectedNode = Tables(form).Nodes[2];
                Assert.True(generate.Enabled);
                generate.PerformClick();

                var rdl = XDocument.Parse(Ui.Get<TextBox>(form, "txtRDL").Text);
                XNamespace ns = "http://schemas.microsoft.com/sqlserver/reporting/2003/10/reportdefinition";
                Assert.Equal(new[] { "ShipperID", "CompanyName", "Phone" }, rdl.Descendants(ns + "Field").Select(f => (string)f.Attribute("Name")));
                Assert.Equal(3, rdl.Descendants(ns + "TableColumn").Count());
                Assert.Equal(new[] { "=Fields!ShipperID.Value", "=Fields!CompanyName.Value", "=Fields!Phone.Value" },
                    rdl.Descendants(ns + "Details").Descendants(ns + "Value").Select(v => v.Value));
                Assert.Equal("SELECT * FROM [Northwind].[dbo].[Shippers]", rdl.Descendants(ns + "CommandText").Single().Value);
                Assert.True(Ui.Get<MenuItem>(form, "mnuMainPublishAndPreview").Enabled);

                // Widths are written with a dot whatever the machine's culture.
                var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
                // German culture writes decimals with a comma, so a width formatted with the
                // current culture would read 4,5in and fail the check below.
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                // The finally restores the thread's culture even if generation throws, so later
                // steps and tests do not run under German formatting.
                try { generate.PerformClick(); }
                finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }
                rdl = XDocument.Parse(Ui.Get<TextBox>(form, "txtRDL").Text);
                Assert.Equal("4.5in", rdl.Descendants(ns + "Table").Single().Element(ns + "Width").Value);

                // Reconnecting lists the tables anew: nothing is selected, so neither is offered.
                Ui.Answering(() => Ui.Get<MenuItem>(form, "mnuMainFileConnect").PerformClick(), Ui.Fill(SqlServerFixture.ConnectString));
                Assert.Null(Tables(form).SelectedNode);
                Assert.False(generate.Enabled);
                Assert.False(Ui.Get<MenuItem>(form, "mnuMainPublishAndPreview").Enabled);
            }
        }

        [Fact]
        public void GenerateRdlNamesFieldsAndTextboxesWithIdentifiers()
        {
            string catalog = Path.Combine(Path.GetTempPath(), "rg-prices.catalog");
            // The catalog declares one table with a hyphenated column, which cannot be used as a
            // field or textbox name as it stands, and one plain column.
            File.WriteAllText(catalog, "TABLE Shop.dbo.Prices: Unit-Price money, Qty int\n");
            var server = new TdsServer(catalog);
            // A second server on 14331 keeps this catalog apart from the shared fixture; the
            // finally stops it even when an assertion fails.
            server.Start(14331);
            try
            {
                using (var form = Connect(SqlServerFixture.ConnectString.Replace("14330", "14331")))
                {
                    Tables(form).SelectedNode = Tables(form).Nodes[0];
                    Ui.Get<MenuItem>(form, "mnuMainGenerateRDL").PerformClick();
                    var rdl = XDocument.Parse(Ui.Get<TextBox>(form, "txtRDL").Text);
                    XNamespace ns = rdl.Root.Name.Namespace;
                    var field = rdl.Descendants(ns + "Field").First();
                    // The hyphen becomes an underscore in the field name, while DataField keeps
                    // the real column name the query returns.
                    Assert.Equal("Unit_Price", (string)field.Attribute("Name"));
                    Assert.Equal("Unit-Price", field.Element(ns + "DataField").Value);
                    // Header textboxes get a Header prefix on the converted name; header values
                    // show the raw column name, and detail values refer to the converted field.
                    Assert.Equal(new[] { "HeaderUnit_Price", "HeaderQty", "Unit_Price", "Qty" }, rdl.Descendants(ns + "Textbox").Select(t => (string)t.Attribute("Name")));
                    Assert.Equal(new[] { "Unit-Price", "Qty", "=Fields!Unit_Price.Value", "=Fields!Qty.Value" }, rdl.Descendants(ns + "Textbox").Select(t => t.Element(ns + "Value").Value));
                }
            }
            finally { server.Stop(); }
        }

        [Fact]
        public void AboutOpensTheAboutBox()
        {
            using (var form = Connect(SqlServerFixture.ConnectString))
            {
                Form shown = null;
                // The form passed in during the click is recorded and closed, and only its type is
                // checked.
                Ui.Answering(() => Ui.Get<MenuItem>(form, "mnuMainHelpAbout").PerformClick(), dialog => { shown = dialog; dialog.Close(); });
                Assert.IsType<frmAbout>(shown);
            }
        }

        [Fact]
        public void ExitClosesTheWindow()
        {
            var form = Connect(SqlServerFixture.ConnectString);
            Ui.Get<MenuItem>(form, "mnuMainFileExit").PerformClick();
            Assert.True(form.IsDisposed);
        }
    }
}
