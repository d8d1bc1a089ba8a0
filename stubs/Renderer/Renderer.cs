// Stand-in for the report renderer (not rebuilt): started on a .rpt script, it writes the .rtf beside
// it. ~DATA_TEXT lines become paragraphs in the ~DATA_FONTSTYLE in force, ~DATA_TAB tables become
// table rows (in a heading "^" breaks the line, elsewhere it stands for a space), ~PAGEBREAK a page
// break, the header and footer scripts the RTF header and footer, and each ~DATA_BITMAP its picture
// where RTF can hold it (metafiles, and bitmaps as PNG) or its file name otherwise.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;

namespace RendererStandIn
{
    public class Renderer
    {
        private readonly List<string> fonts = new List<string>();
        private readonly string scriptFolder;
        private string fontName = "Arial";
        private int fontSize = 10;
        private bool bold, italic, underline, centred;

        public Renderer(string scriptFolder)
        {
            this.scriptFolder = scriptFolder;
        }

        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: adptrgexe report.rpt");
                return 2;
            }
            string script = args[0].Replace('\\', '/');
            string rtf = Path.ChangeExtension(script, ".rtf");
            File.WriteAllText(rtf, new Renderer(Path.GetDirectoryName(Path.GetFullPath(script))).Render(File.ReadAllLines(script)), Encoding.ASCII);
            return 0;
        }

        public string Render(string[] lines)
        {
            Dictionary<string, string> parts = new Dictionary<string, string>();
            StringBuilder body = new StringBuilder();
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i].Trim();
                if (line.EndsWith("SCRIPT_BEGIN") && line != "~SCRIPT_BEGIN")
                {
                    string part = line.Substring(1, line.Length - "SCRIPT_BEGIN".Length - 1);
                    int end = Array.FindIndex(lines, i + 1, l => l.Trim() == "~" + part + "SCRIPT_END");
                    StringBuilder section = new StringBuilder();
                    Block(lines, i + 1, end, section);
                    parts[part] = section.ToString();
                    i = end;
                }
                else
                {
                    i = Statement(lines, i, body);
                }
            }
            StringBuilder rtf = new StringBuilder(@"{\rtf1\ansi\deff0{\fonttbl");
            for (int f = 0; f < fonts.Count; f++) rtf.Append(@"{\f" + f + " " + fonts[f] + ";}");
            rtf.Append("}\r\n\\paperw12240\\paperh15840\\margl1080\\margr1080\\margt1080\\margb1080");
            if (parts.ContainsKey("FIRST_HEADER") || parts.ContainsKey("FIRST_FOOTER")) rtf.Append(@"\titlepg");
            rtf.Append("\r\n");
            string[][] names = { new[] { "FIRST_HEADER", "headerf" }, new[] { "HEADER", "header" }, new[] { "FIRST_FOOTER", "footerf" }, new[] { "FOOTER", "footer" } };
            foreach (string[] name in names)
                if (parts.ContainsKey(name[0])) rtf.Append("{\\" + name[1] + " " + parts[name[0]] + "}\r\n");
            rtf.Append(body).Append("}\r\n");
            return rtf.ToString();
        }

        private void Block(string[] lines, int start, int end, StringBuilder output)
        {
            for (int i = start; i < end; i++) i = Statement(lines, i, output);
        }

        // Renders the statement starting at line i and returns the index of its last line.
        private int Statement(string[] lines, int i, StringBuilder output)
        {
            string keyword = lines[i].Trim();
            if (keyword == "~PAGEBREAK")
            {
                output.Append("\\page\r\n");
                return i;
            }
            if (!keyword.StartsWith("~DATA_")) return i;
            int end = Array.FindIndex(lines, i + 1, l => l.Trim() == "~END_" + keyword.Substring(1));
            if (end < 0) end = lines.Length;
            string[] data = lines.Skip(i + 1).Take(end - i - 1).ToArray();
            if (keyword == "~DATA_FONTSTYLE") FontStyle(data);
            else if (keyword == "~DATA_TEXT") foreach (string text in data) output.Append(Paragraph(Escape(text)));
            else if (keyword == "~DATA_TAB") Table(data, output);
            else if (keyword == "~DATA_BITMAP") Bitmap(data, output);
            return end;
        }

        private void FontStyle(string[] data)
        {
            fontName = data.Length > 0 && data[0].Trim() != "" ? data[0].Trim() : fontName;
            if (data.Length > 1) int.TryParse(data[1].Trim(), out fontSize);
            string[] flags = data.Length > 2 ? data[2].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries) : new string[0];
            bold = flags.Length > 0 && flags[0] == "1";
            italic = flags.Length > 1 && flags[1] == "1";
            underline = flags.Length > 2 && flags[2] == "1";
            centred = data.Length > 3 && data[3].Trim() == "1";
        }

        private string Font()
        {
            int index = fonts.IndexOf(fontName);
            if (index < 0) { fonts.Add(fontName); index = fonts.Count - 1; }
            return @"\f" + index + @"\fs" + fontSize * 2 + (bold ? @"\b" : "") + (italic ? @"\i" : "") + (underline ? @"\ul" : "") + " ";
        }

        private string Paragraph(string text)
        {
            return @"{\pard" + (centred ? @"\qc" : @"\ql") + Font() + text + "\\par}\r\n";
        }

        // Title, left indent, column count, column widths (characters), heading row, then rows.
        private void Table(string[] data, StringBuilder output)
        {
            if (data.Length < 4) return;
            if (data[0].Trim() != "") output.Append(Paragraph(Escape(data[0].Trim())));
            int indent, columns;
            int.TryParse(data[1].Trim(), out indent);
            int.TryParse(data[2].Trim(), out columns);
            int[] widths = data[3].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(w => { int v; int.TryParse(w, out v); return Math.Max(v, 1) * 110; }).ToArray();
            for (int r = 4; r < data.Length; r++)
            {
                string[] cells = data[r].Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (cells.Length == 0) continue;
                StringBuilder row = new StringBuilder(@"\trowd\trgaph60\trleft" + indent * 110);
                int right = indent * 110;
                int count = Math.Max(columns, cells.Length);
                for (int c = 0; c < count; c++)
                {
                    right += c < widths.Length ? widths[c] : 1000;
                    row.Append(@"\clbrdrt\brdrs\clbrdrb\brdrs\clbrdrl\brdrs\clbrdrr\brdrs\cellx" + right);
                }
                row.Append(@"\pard\intbl" + Font());
                for (int c = 0; c < count; c++)
                {
                    string cell = c < cells.Length ? Escape(cells[c]) : "";
                    cell = cell == "^" ? "" : cell.Replace("^", r == 4 ? @"\line " : " ");
                    row.Append(cell + @"\cell ");
                }
                output.Append(row).Append("\\row\r\n");
            }
            output.Append("\\pard\r\n");
        }

        private void Bitmap(string[] data, StringBuilder output)
        {
            string name = data.Select(l => l.Trim()).FirstOrDefault(l => l != "");
            if (name == null) return;
            string file = new[] { name, Path.Combine(scriptFolder, name) }.Select(f => f.Replace('\\', '/')).FirstOrDefault(File.Exists);
            string picture = file == null ? null : Picture(file);
            output.Append(picture != null ? @"{\pard\qc " + picture + "\\par}\r\n" : Paragraph("[" + Escape(name) + "]"));
        }

        private static string Picture(string file)
        {
            try
            {
                if (file.EndsWith(".wmf", StringComparison.OrdinalIgnoreCase))
                {
                    byte[] wmf = File.ReadAllBytes(file);
                    return @"{\pict\wmetafile8\picw15875\pich5292\picwgoal9000\pichgoal3000 " + Hex(wmf) + "}";
                }
                using (Image image = Image.FromFile(file))
                using (MemoryStream png = new MemoryStream())
                {
                    image.Save(png, ImageFormat.Png);
                    return @"{\pict\pngblip\picw" + image.Width + @"\pich" + image.Height + @"\picwgoal" + image.Width * 15 + @"\pichgoal" + image.Height * 15 + " " + Hex(png.ToArray()) + "}";
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static string Hex(byte[] bytes)
        {
            StringBuilder hex = new StringBuilder(bytes.Length * 2 + bytes.Length / 32);
            for (int i = 0; i < bytes.Length; i++)
            {
                hex.Append(bytes[i].ToString("x2"));
                if (i % 64 == 63) hex.Append("\r\n");
            }
            return hex.ToString();
        }

        private static string Escape(string text)
        {
            StringBuilder escaped = new StringBuilder();
            foreach (char c in text)
            {
                if (c == '\\' || c == '{' || c == '}') escaped.Append('\\').Append(c);
                else if (c > 127) escaped.Append(@"\u" + (short)c + "?");
                else escaped.Append(c);
            }
            return escaped.ToString();
        }
    }
}
