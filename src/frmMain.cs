/*
 * Connects to SQL Server, lists the catalog's tables and views, and builds an RDL report that
 * shows every column of the selected one. It then publishes that report to the report server and
 * shows a JPEG rendering of it. The connection string, the query text, the column list and the RDL
 * text are kept in fields between steps. The steps must run in order: connect, select a node,
 * Generate RDL (which enables Publish & Preview), then Publish & Preview. Publishing sends the
 * text box contents, so edits made on the RDL tab are what gets published.
 */
namespace ReportGenerator
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data;
	using System.Data.SqlClient;
	using System.Xml;
	using System.IO;
	using System.Text;
	using ReportGenerator.SQLRS;

	public class frmMain : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ImageList imlIcons;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TreeView tvwTables;
		private System.Windows.Forms.TabControl tabMain;
		private System.Windows.Forms.TabPage tabMainRDL;
		private System.Windows.Forms.MainMenu mnuMain;
		private System.Windows.Forms.MenuItem mnuMainFile;
		private System.Windows.Forms.MenuItem mnuMainFileConnect;
		private System.Windows.Forms.MenuItem mnuMainBreak01;
		private System.Windows.Forms.MenuItem mnuMainFileExit;
		private System.Windows.Forms.Splitter spltMain;
		private System.Windows.Forms.MenuItem mnuMainGenerateRDL;
		private System.Windows.Forms.MenuItem mnuMainHelp;
		private System.Windows.Forms.MenuItem mnuMainHelpAbout;
		private System.Windows.Forms.TextBox txtRDL;
		/// <summary>
		/// Replaced by whatever the connection dialog returns, and written unchanged into the RDL's
		/// ConnectString element.
		/// </summary>
		private string m_connectString = "data source=localhost;initial catalog=Northwind;integrated security=SSPI;";
		/// <summary>
		/// Replaced by a new connection on every OpenConnection call; each caller closes the
		/// connection it opened.
		/// </summary>
		private System.Data.SqlClient.SqlConnection m_connection;
		/// <summary>
		/// Set by GenerateFieldsList and copied into the DataSet's CommandText, so the report runs
		/// the same query that supplied the column list.
		/// </summary>
		private string			m_commandText = "";
		/// <summary>
		/// Column names in result order. GenerateRdl walks this list three times, for columns,
		/// header cells and detail cells, so the three stay aligned one-to-one.
		/// </summary>
		private ArrayList		m_fields;
		private System.Windows.Forms.TabPage tabMainPublish;
		private System.Windows.Forms.PictureBox picPreview;
		private System.Windows.Forms.MenuItem mnuMainPublishAndPreview;

		/// <summary>
		/// Holds the most recent generated RDL, which the RDL text box displays.
		/// </summary>
		private string	m_sRDL = "";

		public frmMain()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmMain));
			this.imlIcons = new System.Windows.Forms.ImageList(this.components);
			this.tvwTables = new System.Windows.Forms.TreeView();
			this.tabMain = new System.Windows.Forms.TabControl();
			this.tabMainRDL = new System.Windows.Forms.TabPage();
			this.txtRDL = new System.Windows.Forms.TextBox();
			this.tabMainPublish = new System.Windows.Forms.TabPage();
			this.picPreview = new System.Windows.Forms.PictureBox();
			this.mnuMain = new System.Windows.Forms.MainMenu();
			this.mnuMainFile = new System.Windows.Forms.MenuItem();
			this.mnuMainFileConnect = new System.Windows.Forms.MenuItem();
			this.mnuMainBreak01 = new System.Windows.Forms.MenuItem();
			this.mnuMainFileExit = new System.Windows.Forms.MenuItem();
			this.mnuMainGenerateRDL = new System.Windows.Forms.MenuItem();
			this.mnuMainPublishAndPreview = new System.Windows.Forms.MenuItem();
			this.mnuMainHelp = new System.Windows.Forms.MenuItem();
			this.mnuMainHelpAbout = new System.Windows.Forms.MenuItem();
			this.spltMain = new System.Windows.Forms.Splitter();
			this.tabMain.SuspendLayout();
			this.tabMainRDL.SuspendLayout();
			this.tabMainPublish.SuspendLayout();
			this.SuspendLayout();
			// 
			// imlIcons
			// 
			this.imlIcons.ImageSize = new System.Drawing.Size(16, 16);
			this.imlIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlIcons.ImageStream")));
			this.imlIcons.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// tvwTables
			// 
			this.tvwTables.Dock = System.Windows.Forms.DockStyle.Left;
			this.tvwTables.ImageList = this.imlIcons;
			this.tvwTables.Location = new System.Drawing.Point(0, 0);
			this.tvwTables.Name = "tvwTables";
			this.tvwTables.Size = new System.Drawing.Size(336, 433);
			this.tvwTables.TabIndex = 0;
			this.tvwTables.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvwTables_AfterSelect);
			// 
			// tabMain
			// 
			this.tabMain.Controls.Add(this.tabMainRDL);
			this.tabMain.Controls.Add(this.tabMainPublish);
			this.tabMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabMain.Location = new System.Drawing.Point(336, 0);
			this.tabMain.Name = "tabMain";
			this.tabMain.SelectedIndex = 0;
			this.tabMain.Size = new System.Drawing.Size(352, 433);
			this.tabMain.TabIndex = 2;
			// 
			// tabMainRDL
			// 
			this.tabMainRDL.Controls.Add(this.txtRDL);
			this.tabMainRDL.Location = new System.Drawing.Point(4, 22);
			this.tabMainRDL.Name = "tabMainRDL";
			this.tabMainRDL.Size = new System.Drawing.Size(344, 407);
			this.tabMainRDL.TabIndex = 0;
			this.tabMainRDL.Text = "RDL";
			// 
			// txtRDL
			// 
			this.txtRDL.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtRDL.Location = new System.Drawing.Point(0, 0);
			this.txtRDL.Multiline = true;
			this.txtRDL.Name = "txtRDL";
			this.txtRDL.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.txtRDL.Size = new System.Drawing.Size(344, 407);
			this.txtRDL.TabIndex = 0;
			this.txtRDL.Text = "";
			// 
			// tabMainPublish
			// 
			this.tabMainPublish.AutoScroll = true;
			this.tabMainPublish.Controls.Add(this.picPreview);
			this.tabMainPublish.Location = new System.Drawing.Point(4, 22);
			this.tabMainPublish.Name = "tabMainPublish";
			this.tabMainPublish.Size = new System.Drawing.Size(344, 407);
			this.tabMainPublish.TabIndex = 1;
			this.tabMainPublish.Text = "Publish & Preview";
			// 
			// picPreview
			// 
			this.picPreview.BackColor = System.Drawing.SystemColors.Window;
			this.picPreview.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.picPreview.Location = new System.Drawing.Point(0, 0);
			this.picPreview.Name = "picPreview";
			this.picPreview.Size = new System.Drawing.Size(344, 407);
			this.picPreview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picPreview.TabIndex = 0;
			this.picPreview.TabStop = false;
			// 
			// mnuMain
			// 
			this.mnuMain.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.mnuMainFile,
																					this.mnuMainGenerateRDL,
																					this.mnuMainPublishAndPreview,
																					this.mnuMainHelp});
			// 
			// mnuMainFile
			// 
			this.mnuMainFile.Index = 0;
			this.mnuMainFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.mnuMainFileConnect,
																						this.mnuMainBreak01,
																						this.mnuMainFileExit});
			this.mnuMainFile.Text = "&File";
			// 
			// mnuMainFileConnect
			// 
			this.mnuMainFileConnect.Index = 0;
			this.mnuMainFileConnect.Text = "&Connect...";
			this.mnuMainFileConnect.Click += new System.EventHandler(this.mnuMainFileConnect_Click);
			// 
			// mnuMainBreak01
			// 
			this.mnuMainBreak01.Index = 1;
			this.mnuMainBreak01.Text = "-";
			// 
			// mnuMainFileExit
			// 
			this.mnuMainFileExit.Index = 2;
			this.mnuMainFileExit.Text = "E&xit";
			this.mnuMainFileExit.Click += new System.EventHandler(this.mnuMainFileExit_Click);
			// 
			// mnuMainGenerateRDL
			// 
			this.mnuMainGenerateRDL.Enabled = false;
			this.mnuMainGenerateRDL.Index = 1;
			this.mnuMainGenerateRDL.Text = "&Generate RDL";
			this.mnuMainGenerateRDL.Click += new System.EventHandler(this.mnuMainGenerateRDL_Click);
			// 
			// mnuMainPublishAndPreview
			// 
			this.mnuMainPublishAndPreview.Enabled = false;
			this.mnuMainPublishAndPreview.Index = 2;
			this.mnuMainPublishAndPreview.Text = "Publish && Preview";
			this.mnuMainPublishAndPreview.Click += new System.EventHandler(this.mnuMainPublishAndPreview_Click);
			// 
			// mnuMainHelp
			// 
			this.mnuMainHelp.Index = 3;
			this.mnuMainHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.mnuMainHelpAbout});
			this.mnuMainHelp.Text = "&Help";
			this.mnuMainHelp.Click += new System.EventHandler(this.mnuMainHelp_Click);
			// 
			// mnuMainHelpAbout
			// 
			this.mnuMainHelpAbout.Index = 0;
			this.mnuMainHelpAbout.Text = "&About";
			this.mnuMainHelpAbout.Click += new System.EventHandler(this.mnuMainHelpAbout_Click);
			// 
			// spltMain
			// 
			this.spltMain.Location = new System.Drawing.Point(336, 0);
			this.spltMain.Name = "spltMain";
			this.spltMain.Size = new System.Drawing.Size(3, 433);
			this.spltMain.TabIndex = 3;
			this.spltMain.TabStop = false;
			// 
			// frmMain
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(688, 433);
			this.Controls.Add(this.spltMain);
			this.Controls.Add(this.tabMain);
			this.Controls.Add(this.tvwTables);
			this.Menu = this.mnuMain;
			this.Name = "frmMain";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Quickie Report Generator";
			this.Load += new System.EventHandler(this.frmMain_Load);
			this.tabMain.ResumeLayout(false);
			this.tabMainRDL.ResumeLayout(false);
			this.tabMainPublish.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new frmMain());
		}

		/// <summary>
		/// Refills the tree from INFORMATION_SCHEMA.TABLES, one node per table or view, and closes
		/// the connection whether or not the query succeeds.
		/// </summary>
		private void ShowTables()
		{
			tvwTables.Nodes.Clear();
			// Clearing the list leaves no table selected and no RDL generated for one.
			mnuMainGenerateRDL.Enabled = false;
			mnuMainPublishAndPreview.Enabled = false;
			string		sTableName = "";
			int			iImageIndex = 0;
			
			try
			{
				this.OpenConnection();
				SqlCommand cmdTablesView = m_connection.CreateCommand();
				cmdTablesView.CommandText = "SELECT TABLE_CATALOG, TABLE_SCHEMA, TABLE_NAME, TABLE_TYPE FROM INFORMATION_SCHEMA.TABLES";

				SqlDataReader r = cmdTablesView.ExecuteReader();
				while (r.Read())
				{
					// Each part is bracket-quoted with "]" doubled, so a schema "a]b" becomes
					// "[a]]b]". This text later becomes the FROM clause, the report name and the
					// report path.
					sTableName = string.Format("[{0}].[{1}].[{2}]", r.GetString(0).Trim().Replace("]", "]]"), r.GetString(1).Trim().Replace("]", "]]"), r.GetString(2).Trim().Replace("]", "]]"));
					// Icon 0 marks base tables; every other TABLE_TYPE, such as views, gets icon
					// 1.
					if (r.GetString(3).Trim().ToUpper() == "BASE TABLE")
						iImageIndex = 0;
					else
						iImageIndex = 1;

					tvwTables.Nodes.Add(new TreeNode(sTableName, iImageIndex, iImageIndex));
				}
			}
			catch(Exception exc)
			{
				MessageBox.Show(string.Format("There was a problem listing the tables!\r\nError: {0}", exc.Message));
			}
			finally
			{
				// OpenConnection assigns m_connection before calling Open, so this check sees the
				// new connection even when opening it failed.
				if (m_connection.State == ConnectionState.Open)
					m_connection.Close();
			}
		}

		/// <summary>
		/// Each call builds a new connection from m_connectString and leaves it open; the caller
		/// must close it.
		/// </summary>
		public void OpenConnection()
		{
			m_connection = new SqlConnection();
			m_connection.ConnectionString = m_connectString;
			m_connection.Open();
		}

		/// <summary>
		/// Requires an open m_connection and a selected tree node.
		/// </summary>
		public void GenerateFieldsList()
		{
			SqlCommand objCommand = m_connection.CreateCommand();
			m_commandText = string.Format("SELECT * FROM {0}", tvwTables.SelectedNode.Text);
			objCommand.CommandText = m_commandText;

			// SchemaOnly returns column metadata without reading any rows, so even a large table
			// costs one round trip.
			SqlDataReader r = objCommand.ExecuteReader(CommandBehavior.SchemaOnly);
			m_fields = new ArrayList();
			for (int i = 0; i <= r.FieldCount-1; i++)
				m_fields.Add(r.GetName(i));
			r.Close();
		}

		private void frmMain_Load(object sender, System.EventArgs e)
		{
			// Cancelling the first connection dialog ends the application.
			// The close is posted: closing inside Load leaves Mono showing a disposed form.
			if (!GetConnectionProperties())
				this.BeginInvoke(new MethodInvoker(this.Close));
		}

		/// <summary>
		/// Returns false only when the dialog was cancelled. The dialog's ConnectionString is
		/// stored even on cancel, but the table list is refreshed only when the dialog was not
		/// cancelled and the string is not blank.
		/// </summary>
		private bool GetConnectionProperties()
		{
			bool		bRetVal = true;
			frmDBConnection frmConnection = new frmDBConnection(m_connectString);
			frmConnection.ShowDialog();
			m_connectString = frmConnection.ConnectionString;
			bRetVal = !frmConnection.Cancelled;
			frmConnection.Dispose();
			frmConnection = null;

			if (m_connectString.Trim() != "")
			{
				if (bRetVal)
					ShowTables();
			}

			return bRetVal;
		}

		private void mnuMainFileConnect_Click(object sender, System.EventArgs e)
		{
			GetConnectionProperties();
		}

		private void mnuMainFileExit_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void tvwTables_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// Generate RDL stays disabled until a node is selected.
			mnuMainGenerateRDL.Enabled = (tvwTables.SelectedNode != null);
		}

		private void mnuMainHelp_Click(object sender, System.EventArgs e)
		{
		}

		private void mnuMainHelpAbout_Click(object sender, System.EventArgs e)
		{
			frmAbout frmAbout = new frmAbout();
			frmAbout.ShowDialog();
		}

		private void mnuMainGenerateRDL_Click(object sender, System.EventArgs e)
		{
			// The connection is closed before the RDL is built, because GenerateRdl uses only the
			// stored command text and field list.
			tabMain.SelectedIndex = 0;
			OpenConnection();
			GenerateFieldsList();
			m_connection.Close();
			GenerateRdl();
			txtRDL.Text = m_sRDL;
		}
		
		/// <summary>
		/// Writes the report in memory with an indented XmlTextWriter. Each WriteEndElement closes
		/// the most recently opened element, so every start/end pair must stay balanced, or the
		/// nesting below silently shifts.
		/// </summary>
		private void GenerateRdl()
		{
			// Setup an XmlTextWrite to contain the RDL in memory
			StringWriter StrWrtr = new StringWriter();
			XmlTextWriter xmlRDL = new XmlTextWriter(StrWrtr);
			xmlRDL.Formatting = System.Xml.Formatting.Indented;

			xmlRDL.WriteProcessingInstruction("xml", "version=\"1.0\" encoding=\"utf-8\"");
			xmlRDL.WriteStartElement("Report");
			xmlRDL.WriteAttributeString("xmlns", null, "http://schemas.microsoft.com/sqlserver/reporting/2003/10/reportdefinition");

			xmlRDL.WriteElementString("Width", "6in");
			xmlRDL.WriteStartElement("DataSources");
			xmlRDL.WriteStartElement("DataSource");
			xmlRDL.WriteAttributeString("Name", null, "DataSource1");
			xmlRDL.WriteStartElement("ConnectionProperties");
			xmlRDL.WriteElementString("DataProvider", "SQL");
			// The connect string from the dialog is embedded as is, so the published report
			// queries the same server and catalog.
			xmlRDL.WriteElementString("ConnectString", m_connectString);
			xmlRDL.WriteElementString("IntegratedSecurity", "true");
			xmlRDL.WriteEndElement();
			xmlRDL.WriteEndElement();
			xmlRDL.WriteEndElement();

			xmlRDL.WriteStartElement("DataSets");
			xmlRDL.WriteStartElement("DataSet");
			xmlRDL.WriteAttributeString("Name", null, "DataSet1");
			xmlRDL.WriteStartElement("Query");
			xmlRDL.WriteElementString("DataSourceName", "DataSource1");
			xmlRDL.WriteElementString("CommandType", "Text");
			xmlRDL.WriteElementString("CommandText", m_commandText);
			xmlRDL.WriteElementString("Timeout", "30");
			xmlRDL.WriteEndElement();

			xmlRDL.WriteStartElement("Fields");
			// Field Name must be an identifier, so it is passed through RdlName, while DataField
			// keeps the exact column name that the query returns.
			foreach (string r in m_fields)
			{
				xmlRDL.WriteStartElement("Field");
				xmlRDL.WriteAttributeString("Name", null, RdlName(r));
				xmlRDL.WriteElementString("DataField", null, r);
				xmlRDL.WriteEndElement();
			}
			xmlRDL.WriteEndElement();
			xmlRDL.WriteEndElement();
			xmlRDL.WriteEndElement();


			// Generate the report body.
			xmlRDL.WriteStartElement("Body");
			xmlRDL.WriteElementString("Height", "5in");
			xmlRDL.WriteStartElement("ReportItems");
			xmlRDL.WriteStartElement("Table");
			xmlRDL.WriteAttributeString("Name", null, "Table1");
			xmlRDL.WriteElementString("DataSetName", "DataSet1");
			xmlRDL.WriteElementString("Top", ".5in");
			xmlRDL.WriteElementString("Left", ".5in");
			xmlRDL.WriteElementString("Height", ".5in");
			// The table width is the column count times 1.5in, to match the per-column width
			// below. For example, 4 fields give "6in", and 3 give "4.5in" in any culture.
			xmlRDL.WriteElementString("Width", (m_fields.Count * 1.5).ToString(System.Globalization.CultureInfo.InvariantCulture) + "in");

			// Generate the table columns
			xmlRDL.WriteStartElement("TableColumns");
			for (int i = 0; i < m_fields.Count; i++)
			{
				xmlRDL.WriteStartElement("TableColumn");
				xmlRDL.WriteElementString("Width", "1.5in");
				xmlRDL.WriteEndElement();
			}
			xmlRDL.WriteEndElement(); //TableColumns

			// Generate the header, pretty simple, just show the field name.
			xmlRDL.WriteStartElement("Header");
			xmlRDL.WriteStartElement("TableRows");
			xmlRDL.WriteStartElement("TableRow");
			xmlRDL.WriteElementString("Height", ".25in");
			xmlRDL.WriteStartElement("TableCells");
			foreach (string r in m_fields)
			{
				xmlRDL.WriteStartElement("TableCell");
				xmlRDL.WriteStartElement("ReportItems");
				xmlRDL.WriteStartElement("Textbox");
				// The "Header" prefix keeps header textbox names distinct from detail textbox
				// names: the column "Order Date" yields HeaderOrder_Date here and Order_Date in
				// the details.
				xmlRDL.WriteAttributeString("Name", null, "Header"+RdlName(r));
				xmlRDL.WriteStartElement("Style");
				xmlRDL.WriteElementString("TextDecoration", "Underline");
				xmlRDL.WriteEndElement();
				xmlRDL.WriteElementString("Top", "0in");
				xmlRDL.WriteElementString("Left", "0in");
				xmlRDL.WriteElementString("Height", ".5in");
				xmlRDL.WriteElementString("Width", "1.5in");
				xmlRDL.WriteElementString("Value", r);
				xmlRDL.WriteEndElement();
				xmlRDL.WriteEndElement();
				xmlRDL.WriteEndElement();
			}
			xmlRDL.WriteEndElement(); //TableCells
			xmlRDL.WriteEndElement(); //TableRow
			xmlRDL.WriteEndElement(); //TableRows
			xmlRDL.WriteEndElement(); //Header

			xmlRDL.WriteStartElement("Details");
			xmlRDL.WriteStartElement("TableRows");
			xmlRDL.WriteStartElement("TableRow");
			xmlRDL.WriteElementString("Height", ".25in");
			xmlRDL.WriteStartElement("TableCells");
			foreach (string r in m_fields)
			{
				xmlRDL.WriteStartElement("TableCell");
				xmlRDL.WriteStartElement("ReportItems");
				xmlRDL.WriteStartElement("Textbox");
				xmlRDL.WriteAttributeString("Name", null, RdlName(r));
				xmlRDL.WriteStartElement("Style");
				xmlRDL.WriteEndElement();
				xmlRDL.WriteElementString("Top", "0in");
				xmlRDL.WriteElementString("Left", "0in");
				xmlRDL.WriteElementString("Height", ".5in");
				xmlRDL.WriteElementString("Width", "1.5in");
				// Binds the cell to the sanitized field name, for example
				// "=Fields!Unit_Price.Value" for the column "Unit-Price".
				xmlRDL.WriteElementString("Value", "=Fields!" + RdlName(r) + ".Value");
				xmlRDL.WriteElementString("HideDuplicates", "DataSet1");
				xmlRDL.WriteEndElement();
				xmlRDL.WriteEndElement();
				xmlRDL.WriteEndElement();
			}
			xmlRDL.WriteEndElement(); //TableCells
			xmlRDL.WriteEndElement(); //TableRow
			xmlRDL.WriteEndElement(); //TableRows
			xmlRDL.WriteEndElement(); //Details

			xmlRDL.WriteEndElement(); //Table
			xmlRDL.WriteEndElement(); //ReportItems
			xmlRDL.WriteEndElement(); // Body

			xmlRDL.WriteEndElement();

			xmlRDL.Flush();

			// Flush must come before this, or the last buffered output may be missing from the
			// string.
			m_sRDL = StrWrtr.ToString();
			StrWrtr.Close();
			// Publishing needs RDL text, so the menu item is enabled only once RDL has been
			// generated.
			this.mnuMainPublishAndPreview.Enabled = true;
		}

		// Report item and field names are identifiers: a column such as "Unit-Price" or
		// "Order Date" is named Unit_Price or Order_Date, while DataField keeps the column name.
		private static string RdlName(string column)
		{
			return System.Text.RegularExpressions.Regex.Replace(column, @"\W", "_");
		}

		private void mnuMainPublishAndPreview_Click(object sender, System.EventArgs e)
		{
			tabMain.SelectedIndex = 1;
			// The title shows progress because publishing and rendering run synchronously on the
			// UI thread.
			this.Text = "Quickie Report Generator - Publishing " + tvwTables.SelectedNode.Text + " ...";
			PublishReport();
			this.Text = "Quickie Report Generator - Rendering " + tvwTables.SelectedNode.Text + " ...";
			RenderReport();
			this.Text = "Quickie Report Generator";
		}

		private void PublishReport()
		{
			// The web service call uses the current Windows user's credentials.
			ReportingService rs = new ReportingService();
			rs.Credentials = System.Net.CredentialCache.DefaultCredentials;

			// Publishes the RDL tab's text rather than m_sRDL, so any manual edits are included.
			Byte[]		definition = new UTF8Encoding().GetBytes(txtRDL.Text);
			Warning[]	warnings = null;
			string		reportName = tvwTables.SelectedNode.Text;
			StringBuilder	sbWarnings = new StringBuilder("");

			try
			{
				// The report is created in the root folder "/" under the bracketed table name,
				// which is the same path RenderReport builds.
				warnings = rs.CreateReport(reportName, "/" , true, definition, null);
				// All warnings are joined, one per line, into a single message box.
				if (warnings != null)
				{
					foreach (Warning objWarning in warnings)
					{
						sbWarnings.Append(objWarning.Message);
						sbWarnings.Append("\r\n");
					}
				
					MessageBox.Show(sbWarnings.ToString());
				}
			}
			catch(System.Web.Services.Protocols.SoapException exc)
			{
				// SOAP faults are reported by showing their detail XML instead of propagating.
				MessageBox.Show(exc.Detail.InnerXml);
			}
		}

		private void RenderReport()
		{
			ReportingService rs = new ReportingService();
			rs.Credentials = System.Net.CredentialCache.DefaultCredentials;

			byte[] result = null;
			// Must match the name and parent folder used by PublishReport.
			string reportPath = "/" + tvwTables.SelectedNode.Text;
			// The IMAGE format with a JPEG OutputFormat returns bytes that Image.FromStream can
			// decode.
			string format = "IMAGE";
			string historyID = null;
			string deviceInfo = "<DeviceInfo>" +
				"<OutputFormat>JPEG</OutputFormat>" +
				"</DeviceInfo>";
			ParameterValue[] parameters = null;
			DataSourceCredentials[] credentials = null;
			string showHideToggle = null;
			string encoding;
			string mimeType;
			Warning[] warnings = null;
			ParameterValue[] reportHistoryParameters = null;
			string[] streamIDs = null;

			// An empty session header is attached to the request before Render is called.
			rs.SessionHeaderValue = new SessionHeader();

			try
			{
				result = rs.Render(reportPath, format, historyID, deviceInfo, parameters, credentials, showHideToggle, out encoding, out mimeType, out reportHistoryParameters, out warnings, out streamIDs);
				// The previous preview image is disposed before it is replaced, which frees its
				// GDI+ resources.
				if (picPreview.Image != null)
					picPreview.Image.Dispose();
				// The MemoryStream is left open because an Image created by Image.FromStream needs
				// its stream for as long as the image exists.
				picPreview.Image = Image.FromStream(new MemoryStream(result));
				// With AutoSize set, the picture box grows to the image's size, and the tab's
				// scroll bars expose any part outside the view.
				tabMainPublish.AutoScroll = true;
				tabMainPublish.Invalidate();
			}
			catch (System.Web.Services.Protocols.SoapException exc)
			{
				MessageBox.Show(exc.Detail.OuterXml);
			}
		}
	}
}
