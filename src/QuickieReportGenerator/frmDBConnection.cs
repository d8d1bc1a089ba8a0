/*
 * A dialog that shows a connect string in a multiline box for editing. Callers read Cancelled and
 * ConnectionString after it closes. Both derive from DialogResult, so they reflect the user's
 * choice only once the dialog has ended.
 */
using System;
using System.Windows.Forms;

namespace ReportGenerator
{
    /// <summary>
    /// Edits the connect string. Cancelled is true unless the dialog was closed with OK; the
    /// connect string is then the one it was opened with.
    /// </summary>
    public class frmDBConnection : Form
    {
        private TextBox txtConnectString;
        private string m_original;

        public frmDBConnection(string connectString)
        {
            // Kept so that ConnectionString can return the unedited value whenever DialogResult is
            // not OK, including while the dialog is still open and DialogResult is None.
            m_original = connectString;
            Label label = new Label();
            label.Text = "Connect string:";
            label.SetBounds(10, 10, 420, 20);
            txtConnectString = new TextBox();
            txtConnectString.Multiline = true;
            txtConnectString.SetBounds(10, 32, 420, 60);
            txtConnectString.Text = connectString;
            Button ok = new Button();
            ok.Text = "OK";
            ok.SetBounds(270, 102, 75, 26);
            ok.DialogResult = DialogResult.OK;
            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.SetBounds(355, 102, 75, 26);
            cancel.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { label, txtConnectString, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(440, 138);
            Text = "Connect to SQL Server";
        }

        public bool Cancelled
        {
            get { return DialogResult != DialogResult.OK; }
        }

        public string ConnectionString
        {
            // With OK the edited text is returned as typed, untrimmed and possibly spanning
            // several lines; any other ending returns the string the dialog was built with.
            get { return Cancelled ? m_original : txtConnectString.Text; }
        }
    }
}
