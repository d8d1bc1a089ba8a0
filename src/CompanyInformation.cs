/*
 * Shows a fixed-size dialog with three text boxes filled from a CDoc's CompanyInfo1, CompanyInfo2
 * and CompanyLogo. When the form closes with DialogResult OK, it writes the three texts back to
 * that same CDoc. AddField builds each caption-and-box pair, and the constructor stacks the pairs
 * 50 pixels apart above the OK and Cancel buttons.
 */
using System;
using System.Windows.Forms;

namespace ReportGenerator
{
    /// <summary>
    /// Edits the company lines and logo file of the document; OK keeps the edits, Cancel drops them.
    /// </summary>
    public class CompanyInformation : Form
    {
        private CDoc myDoc;
        private TextBox textInfo1, textInfo2, textLogo;

        public CompanyInformation(CDoc doc)
        {
            // The document is kept for the FormClosed handler, which is the only place it is
            // changed; any close whose DialogResult is not OK leaves it as it was.
            myDoc = doc;
            textInfo1 = AddField("Company information (line 1):", 10, doc.CompanyInfo1);
            textInfo2 = AddField("Company information (line 2):", 60, doc.CompanyInfo2);
            textLogo = AddField("Company logo (bitmap file):", 110, doc.CompanyLogo);
            Button ok = new Button();
            ok.Text = "OK";
            ok.SetBounds(230, 166, 75, 26);
            ok.DialogResult = DialogResult.OK;
            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.SetBounds(315, 166, 75, 26);
            cancel.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new System.Drawing.Size(400, 202);
            Text = "Company Information";
            FormClosed += delegate
            {
                if (DialogResult == DialogResult.OK)
                {
                    myDoc.CompanyInfo1 = textInfo1.Text;
                    myDoc.CompanyInfo2 = textInfo2.Text;
                    myDoc.CompanyLogo = textLogo.Text;
                }
            };
        }

        /// <summary>
        /// Puts the caption at top and a 380-pixel-wide box 22 pixels below it, holding value, and
        /// returns the box so its Text can be read at close; with top 110 the box spans 132 to 156,
        /// just above the buttons at 166.
        /// </summary>
        private TextBox AddField(string caption, int top, string value)
        {
            Label label = new Label();
            label.Text = caption;
            label.SetBounds(10, top, 380, 20);
            TextBox box = new TextBox();
            box.SetBounds(10, top + 22, 380, 24);
            box.Text = value;
            Controls.AddRange(new Control[] { label, box });
            return box;
        }
    }
}
