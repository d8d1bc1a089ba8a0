// Stand-in for Word (winword.EXE), which the report generator starts on a report: a window that
// shows the .rtf file read-only.
using System;
using System.IO;
using System.Windows.Forms;

namespace ViewerStandIn
{
    public static class Viewer
    {
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length < 1 || !File.Exists(args[0]))
            {
                Console.Error.WriteLine("usage: winword.EXE report.rtf");
                return 2;
            }
            Form window = new Form();
            window.Text = Path.GetFileName(args[0]) + " (read-only)";
            window.ClientSize = new System.Drawing.Size(800, 600);
            RichTextBox text = new RichTextBox();
            text.Dock = DockStyle.Fill;
            text.LoadFile(args[0], RichTextBoxStreamType.RichText);
            text.ReadOnly = true;
            window.Controls.Add(text);
            Application.Run(window);
            return 0;
        }
    }
}
