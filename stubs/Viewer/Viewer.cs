// Stand-in for Word (winword.EXE), which the report generator starts on a report: a window that
// shows the .rtf file read-only. Mono's RichTextBox cannot lay out pictures, so each picture is shown
// as "[picture]", and it ignores \cell, so each table cell ends in a tab.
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
            text.Rtf = System.Text.RegularExpressions.Regex.Replace(WithoutPictures(File.ReadAllText(args[0])), @"\\cell(?![a-z])", @"\tab");
            text.ReadOnly = true;
            window.Controls.Add(text);
            Application.Run(window);
            return 0;
        }

        private static string WithoutPictures(string rtf)
        {
            System.Text.StringBuilder shown = new System.Text.StringBuilder();
            for (int i = 0; i < rtf.Length; i++)
            {
                if (string.CompareOrdinal(rtf, i, @"{\pict", 0, 6) != 0)
                {
                    shown.Append(rtf[i]);
                    continue;
                }
                int depth = 0;
                for (; i < rtf.Length; i++)
                {
                    if (rtf[i] == '{') depth++;
                    else if (rtf[i] == '}' && --depth == 0) break;
                }
                shown.Append("[picture]");
            }
            return shown.ToString();
        }
    }
}
