using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ReportGenerator;
using Xunit;

namespace ReportGenerator.Tests
{
    /// <summary>Starts the report generator the way its host does and drives its form.</summary>
    internal static class Ui
    {
        public static readonly string RepoRoot = FindRoot();

        private static string FindRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "ReportGenerator.slnx"))) dir = Path.GetDirectoryName(dir);
            return dir;
        }

        public static string ProgramFolder
        {
            get { return Path.GetDirectoryName(typeof(CDoc).Assembly.Location); }
        }

        public static string SettingsFile
        {
            get { return Path.Combine(ProgramFolder, "ReportSettings.xml"); }
        }

        /// <summary>The run folder of an example, absolute with backslashes, as the host passes it.</summary>
        public static string RunFolder(string example)
        {
            return Path.Combine(RepoRoot, "examples", example, "results").Replace('/', '\\');
        }

        public static CDoc Document(string example, string runFolder = null)
        {
            CDoc doc = new CDoc(new[] { runFolder ?? RunFolder(example), example, "handle" + example });
            Assert.True(doc.ReadModelGeneralData());
            return doc;
        }

        /// <summary>Shows the main form on a fresh copy of the shipped settings.</summary>
        public static ReportGenerator Open(string example, bool freshSettings = true, string runFolder = null)
        {
            if (freshSettings) File.Copy(Path.Combine(RepoRoot, "src", "ReportSettings.xml"), SettingsFile, true);
            ReportGenerator form = new ReportGenerator(Document(example, runFolder));
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// A copy of the example's project folder to write into, and the shared memory its host
        /// leaves (see stubs/host); returns the run folder, absolute with backslashes.
        /// </summary>
        public static string CopyExample(string example)
        {
            string project = Path.Combine(Path.GetTempPath(), "rg-" + Guid.NewGuid().ToString("N").Substring(0, 8), example);
            foreach (string file in Directory.GetFiles(Path.Combine(RepoRoot, "examples", example), "*", SearchOption.AllDirectories))
            {
                string target = project + file.Substring(Path.Combine(RepoRoot, "examples", example).Length);
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            string memory = Path.Combine(project, "results", "shared-memory.txt");
            string data = File.Exists(memory) ? string.Join("", File.ReadAllLines(memory).Where(l => l.Trim() != "" && !l.StartsWith("#")).Select(l => l + "%")) : "";
            byte[] bytes = System.Text.Encoding.ASCII.GetBytes(data);
            File.WriteAllBytes("/dev/shm/ADAPT" + example, BitConverter.GetBytes(bytes.Length).Concat(bytes).ToArray());
            return Path.Combine(project, "results").Replace('/', '\\');
        }

        /// <summary>Answers a file dialog (Mono's open or save window) with the given file.</summary>
        public static Action<Form> ChooseFile(string file)
        {
            return form =>
            {
                Control[] controls = All(form).ToArray();
                controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
                controls.OfType<Button>().First(b => b.Text.Replace("&", "") == "Open" || b.Text.Replace("&", "") == "Save").PerformClick();
            };
        }

        private static System.Collections.Generic.IEnumerable<Control> All(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandchild in All(child)) yield return grandchild;
            }
        }

        /// <summary>
        /// Ends the viewer windows open on the file and tells how many there were: Viewer.exe
        /// processes still running two seconds after the first shows, as one that cannot open the
        /// report has ended by then.
        /// </summary>
        public static int CloseViewers(string file)
        {
            // The viewer starts through a shell script, so it may still be on its way.
            for (int wait = 0; wait < 50 && Viewers(file, false) == 0; wait++) System.Threading.Thread.Sleep(100);
            System.Threading.Thread.Sleep(2000);
            return Viewers(file, true);
        }

        private static int Viewers(string file, bool end)
        {
            int count = 0;
            foreach (string dir in Directory.GetDirectories("/proc"))
            {
                string cmdline;
                try { cmdline = File.ReadAllText(Path.Combine(dir, "cmdline")); } catch (Exception) { continue; }
                if (cmdline.Contains("Viewer.exe") && cmdline.Contains(file))
                {
                    if (end) try { System.Diagnostics.Process.GetProcessById(int.Parse(Path.GetFileName(dir))).Kill(); } catch (Exception) { }
                    count++;
                }
            }
            return count;
        }

        public static T Get<T>(object owner, string field)
        {
            for (Type type = owner.GetType(); ; type = type.BaseType)
            {
                FieldInfo info = type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (info != null) return (T)info.GetValue(owner);
            }
        }

        public static void Click(Form form, string button)
        {
            Get<Button>(form, button).PerformClick();
        }

        /// <summary>Ticks or unticks a node through a mouse click on its box, which also selects it.</summary>
        public static void ClickBox(TreeView tree, TreeNode node)
        {
            if (node.Parent != null) node.Parent.Expand();
            Application.DoEvents();
            tree.SelectedNode = node;
            var click = new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, node.Bounds.Left - 8, node.Bounds.Top + 4);
            typeof(TreeView).GetMethod("OnNodeMouseClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tree, new object[] { click });
        }

        /// <summary>
        /// Runs the action while every modal window it opens is answered: message boxes are closed
        /// and their text returned, any other dialog goes to answer.
        /// </summary>
        public static List<string> Answering(Action action, Action<Form> answer = null)
        {
            List<string> messages = new List<string>();
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    if (dialog.GetType().Name == "MessageBoxForm")
                    {
                        FieldInfo text = dialog.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                        messages.Add((string)text.GetValue(dialog));
                        dialog.Close();
                    }
                    else if (answer != null)
                    {
                        answer(dialog);
                    }
                }
            };
            timer.Start();
            try { action(); }
            finally { timer.Stop(); timer.Dispose(); }
            return messages;
        }

        /// <summary>Fills the dialog's text boxes in order and presses OK.</summary>
        public static Action<Form> Fill(params string[] values)
        {
            return dialog =>
            {
                TextBox[] boxes = dialog.Controls.OfType<TextBox>().ToArray();
                for (int i = 0; i < values.Length; i++) boxes[i].Text = values[i];
                dialog.DialogResult = DialogResult.OK;
            };
        }

        public static TreeNode Node(TreeView tree, string name)
        {
            return tree.Nodes.Find(name, true).Single();
        }

        public static string[] Names(TreeNodeCollection nodes)
        {
            return nodes.Cast<TreeNode>().SelectMany(n => new[] { n.Name }.Concat(Names(n.Nodes))).ToArray();
        }
    }
}
