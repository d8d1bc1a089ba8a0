/*
 * A small modal dialog that asks for the name of a new selection set; the name is read from the
 * public myNewName field once the dialog has closed.
 */
using System;
using System.Windows.Forms;

namespace ReportGenerator
{
    /// <summary>
    /// Asks the name of a new selection set. myNewName holds the name after OK and "" after Cancel.
    /// </summary>
    public class frmEditLists : Form
    {
        public string myNewName = "";
        private TextBox textName;

        public frmEditLists()
        {
            Label label = new Label();
            label.Text = "Name of the selection set:";
            label.SetBounds(10, 10, 260, 20);
            textName = new TextBox();
            textName.SetBounds(10, 32, 260, 24);
            Button ok = new Button();
            ok.Text = "OK";
            ok.SetBounds(110, 66, 75, 26);
            ok.DialogResult = DialogResult.OK;
            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.SetBounds(195, 66, 75, 26);
            cancel.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { label, textName, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new System.Drawing.Size(280, 102);
            Text = "Save selection set";
            // Shown fires only on a form instance's first display, so the box is emptied and
            // focused that first time only.
            Shown += delegate { textName.Text = ""; textName.Focus(); };
            // The name is trimmed, so an all-space entry gives "" just as Cancel does; from
            // myNewName alone a caller cannot tell the two apart.
            FormClosed += delegate { myNewName = DialogResult == DialogResult.OK ? textName.Text.Trim() : ""; };
        }
    }
}
