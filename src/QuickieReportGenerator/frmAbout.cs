/*
 * A fixed-size about box with one descriptive label; its single OK button is both the accept and
 * the cancel button, so Enter and Escape both close it with DialogResult OK.
 */
using System;
using System.Windows.Forms;

namespace ReportGenerator
{
    /// <summary>The about box of the RDL generator.</summary>
    public class frmAbout : Form
    {
        public frmAbout()
        {
            Label label = new Label();
            label.Text = "Quickie Report Generator\r\n\r\nWrites an RDL report definition for a SQL Server table or view, "
                + "publishes it to a Report Server and shows the rendered page.";
            label.SetBounds(10, 10, 320, 80);
            Button ok = new Button();
            ok.Text = "OK";
            ok.SetBounds(255, 96, 75, 26);
            ok.DialogResult = DialogResult.OK;
            Controls.AddRange(new Control[] { label, ok });
            AcceptButton = ok;
            CancelButton = ok;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(340, 132);
            Text = "About Quickie Report Generator";
        }
    }
}
