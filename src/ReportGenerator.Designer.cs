using System.Windows.Forms;
using SIL.FieldWorks.Common.Controls;

namespace ReportGenerator
{
    public partial class ReportGenerator
    {
        private MenuStrip menuStrip1;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem generateReportToolStripMenuItem;
        private ToolStripMenuItem viewReportToolStripMenuItem;
        private ToolStripMenuItem openExistingReportToolStripMenuItem;
        private ToolStripMenuItem exitToolStripMenuItem;
        private SplitContainer splitContainer2;
        private Label labelSource;
        private Label labelTarget;
        private Panel panelButtons;
        private Label labelSelectionSet;
        private Button ButtonSaveSet;
        private Button button_SaveDefault;
        private Button button_RemoveSelections;
        private Button CompanyInfo;
        private Button GenerateReport;
        private Button ViewReport;
        private Button Exit;

        private void InitializeComponent()
        {
            this.menuStrip1 = new MenuStrip();
            this.fileToolStripMenuItem = new ToolStripMenuItem();
            this.generateReportToolStripMenuItem = new ToolStripMenuItem();
            this.viewReportToolStripMenuItem = new ToolStripMenuItem();
            this.openExistingReportToolStripMenuItem = new ToolStripMenuItem();
            this.exitToolStripMenuItem = new ToolStripMenuItem();
            this.splitContainer2 = new SplitContainer();
            this.labelSource = new Label();
            this.labelTarget = new Label();
            this.mySourceTree = new TriStateTreeView();
            this.myTargetTree = new TreeView();
            this.panelButtons = new Panel();
            this.labelSelectionSet = new Label();
            this.comboBoxSelectionSet = new ComboBox();
            this.ButtonSaveSet = new Button();
            this.button_SaveDefault = new Button();
            this.button_RemoveSelections = new Button();
            this.chkCreateExcel = new CheckBox();
            this.CompanyInfo = new Button();
            this.GenerateReport = new Button();
            this.ViewReport = new Button();
            this.Exit = new Button();
            this.mySaveDialog = new SaveFileDialog();
            this.SuspendLayout();

            this.fileToolStripMenuItem.Text = "&File";
            this.fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.generateReportToolStripMenuItem, this.viewReportToolStripMenuItem,
                this.openExistingReportToolStripMenuItem, this.exitToolStripMenuItem });
            this.generateReportToolStripMenuItem.Text = "&Generate Report";
            this.generateReportToolStripMenuItem.Enabled = false;
            this.generateReportToolStripMenuItem.Click += new System.EventHandler(this.generateReportToolStripMenuItem_Click);
            this.viewReportToolStripMenuItem.Text = "&View Report";
            this.viewReportToolStripMenuItem.Click += new System.EventHandler(this.viewReportToolStripMenuItem_Click);
            this.openExistingReportToolStripMenuItem.Text = "&Open Existing Report";
            this.openExistingReportToolStripMenuItem.Click += new System.EventHandler(this.openExistingReportToolStripMenuItem_Click);
            this.exitToolStripMenuItem.Text = "E&xit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            this.menuStrip1.Items.Add(this.fileToolStripMenuItem);

            this.labelSource.Text = "Available sections";
            this.labelSource.Dock = DockStyle.Top;
            this.mySourceTree.Dock = DockStyle.Fill;
            this.mySourceTree.AfterCheck += new TreeViewEventHandler(this.myTree_AfterCheck);
            this.labelTarget.Text = "Selected sections";
            this.labelTarget.Dock = DockStyle.Top;
            this.myTargetTree.Dock = DockStyle.Fill;
            this.splitContainer2.Dock = DockStyle.Fill;
            this.splitContainer2.Panel1.Controls.Add(this.mySourceTree);
            this.splitContainer2.Panel1.Controls.Add(this.labelSource);
            this.splitContainer2.Panel2.Controls.Add(this.myTargetTree);
            this.splitContainer2.Panel2.Controls.Add(this.labelTarget);

            this.labelSelectionSet.Text = "Selection set";
            this.labelSelectionSet.SetBounds(10, 10, 160, 20);
            this.comboBoxSelectionSet.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxSelectionSet.SetBounds(10, 32, 160, 24);
            this.comboBoxSelectionSet.SelectedIndexChanged += new System.EventHandler(this.comboBox_SelectedIndexChanged_1);
            this.ButtonSaveSet.Text = "Save set as...";
            this.ButtonSaveSet.SetBounds(10, 62, 160, 26);
            this.ButtonSaveSet.Click += new System.EventHandler(this.ButtonSaveSet_Click);
            this.button_SaveDefault.Text = "Save default";
            this.button_SaveDefault.SetBounds(10, 92, 160, 26);
            this.button_SaveDefault.Click += new System.EventHandler(this.button_SaveDefault_Click);
            this.button_RemoveSelections.Text = "Remove set";
            this.button_RemoveSelections.SetBounds(10, 122, 160, 26);
            this.button_RemoveSelections.Click += new System.EventHandler(this.button_RemoveSelections_Click);
            this.chkCreateExcel.Text = "Create Excel";
            this.chkCreateExcel.SetBounds(10, 166, 160, 24);
            this.CompanyInfo.Text = "Company Information";
            this.CompanyInfo.SetBounds(10, 200, 160, 26);
            this.CompanyInfo.Click += new System.EventHandler(this.CompanyInfo_Click);
            this.GenerateReport.Text = "Generate Report";
            this.GenerateReport.SetBounds(10, 240, 160, 26);
            this.GenerateReport.Click += new System.EventHandler(this.GenerateReport_Click_1);
            // The menu item is enabled exactly when the button is.
            this.GenerateReport.EnabledChanged += delegate { this.generateReportToolStripMenuItem.Enabled = this.GenerateReport.Enabled; };
            this.ViewReport.Text = "View Report";
            this.ViewReport.SetBounds(10, 270, 160, 26);
            this.ViewReport.Click += new System.EventHandler(this.ViewReport_Click_1);
            this.Exit.Text = "Exit";
            this.Exit.SetBounds(10, 310, 160, 26);
            this.Exit.Click += new System.EventHandler(this.Exit_Click);
            this.panelButtons.Dock = DockStyle.Right;
            this.panelButtons.Width = 180;
            this.panelButtons.Controls.AddRange(new Control[] {
                this.labelSelectionSet, this.comboBoxSelectionSet, this.ButtonSaveSet, this.button_SaveDefault,
                this.button_RemoveSelections, this.chkCreateExcel, this.CompanyInfo, this.GenerateReport,
                this.ViewReport, this.Exit });

            this.ClientSize = new System.Drawing.Size(900, 600);
            this.Controls.Add(this.splitContainer2);
            this.Controls.Add(this.panelButtons);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Text = "Report Generator";
            this.Load += new System.EventHandler(this.ReportGenerator_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
