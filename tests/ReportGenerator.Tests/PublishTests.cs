/*
 * Generates an RDL definition for a Northwind table, publishes it to a report server and checks
 * the preview. ServersFixture starts a TdsServer on port 14330 and a ReportServer under
 * localhost:8088 once for the test class, and stops both on disposal. Generate shows a new frmMain
 * inside Ui.Answering with Ui.Fill of the connect string, selects one table by its text and clicks
 * Generate RDL. Publish clicks Publish and Preview inside Ui.Answering and returns that call's
 * list. The tests expect the list to be empty on success, and to hold the server's warnings or
 * faults otherwise.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using ReportServerStandIn;
using Xunit;

namespace ReportGenerator.Tests
{
    /// <summary>The SQL Server and Report Server stand-ins on ports of their own.</summary>
    public class ServersFixture : IDisposable
    {
        private readonly SqlServerFixture sql = new SqlServerFixture();
        private readonly ReportServer reports = new ReportServer();

        public ServersFixture()
        {
            reports.Start("http://localhost:8088/ReportServer/");
        }

        public void Dispose()
        {
            // The report server is stopped before the SQL fixture is disposed, the reverse of the
            // order they were created in.
            reports.Stop();
            sql.Dispose();
        }
    }

    public class PublishTests : IClassFixture<ServersFixture>
    {
        private static frmMain Generate(string table)
        {
            var form = new frmMain();
            Ui.Answering(() => { form.Show(); Application.DoEvents(); }, Ui.Fill(SqlServerFixture.ConnectString));
            var tables = Ui.Get<TreeView>(form, "tvwTables");
            // Single throws if no node, or more than one, has this text, so a mistyped table name
            // fails here rather than later.
            tables.SelectedNode = tables.Nodes.Cast<TreeNode>().Single(n => n.Text == table);
            Ui.Get<MenuItem>(form, "mnuMainGenerateRDL").PerformClick();
            return form;
        }

        private static System.Collections.Generic.List<string> Publish(frmMain form)
        {
            return Ui.Answering(() => Ui.Get<MenuItem>(form, "mnuMainPublishAndPreview").PerformClick());
        }

        [Fact]
        public void PublishAndPreviewShowsTheReportRenderedFromTheRdlText()
        {
            using (var shippers = Generate("[Northwind].[dbo].[Shippers]"))
            using (var orders = Generate("[Northwind].[dbo].[Orders]"))
            {
                Assert.Empty(Publish(shippers));
                Assert.Empty(Publish(orders));
                int shippersWidth = Ui.Get<PictureBox>(shippers, "picPreview").Image.Width;
                int ordersWidth = Ui.Get<PictureBox>(orders, "picPreview").Image.Width;
                Assert.Equal(1, Ui.Get<TabControl>(shippers, "tabMain").SelectedIndex);
                // The rendered image width follows the table: the Orders report must come out
                // wider than the Shippers one, and publishing it must not change which tab
                // Shippers shows.
                Assert.True(ordersWidth > shippersWidth);

                // The edited text is what gets published: one header cell less, and a detail cell
                // that names an undeclared field, which the server warns of.
                var text = Ui.Get<TextBox>(shippers, "txtRDL");
                var rdl = XDocument.Parse(text.Text);
                XNamespace ns = rdl.Root.Name.Namespace;
                rdl.Descendants(ns + "Header").Descendants(ns + "TableCell").Last().Remove();
                rdl.Descendants(ns + "Details").Descendants(ns + "Value").Last().Value = "=Fields!Fax.Value";
                text.Text = rdl.ToString();
                var warnings = Publish(shippers);
                // Exactly one warning is expected, and it must quote the undeclared field name in
                // single quotes.
                Assert.Contains("'Fax'", Assert.Single(warnings));
                Assert.True(Ui.Get<PictureBox>(shippers, "picPreview").Image.Width < shippersWidth);
            }
        }

        [Fact]
        public void PublishingAnEmptyDefinitionShowsTheFaults()
        {
            using (var form = Generate("[Northwind].[dbo].[Customers]"))
            {
                Ui.Get<TextBox>(form, "txtRDL").Text = "";
                var faults = Publish(form);
                // An empty definition gives two faults in this order, invalid definition first and
                // item not found second, and no preview image is set.
                Assert.Equal(2, faults.Count);
                Assert.Contains("rsInvalidReportDefinition", faults[0]);
                Assert.Contains("rsItemNotFound", faults[1]);
                Assert.Null(Ui.Get<PictureBox>(form, "picPreview").Image);
            }
        }
    }
}
