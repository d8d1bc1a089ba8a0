// Replacement for SIL.FieldWorks.Common.Controls.TriStateTreeView (no registry serves it): a TreeView
// whose nodes carry a three-state check box. A node's state is its ImageIndex (and SelectedImageIndex),
// as the report generator's settings file stores it: -1 unchecked, 0 checked, 2 partly checked.
using System.Drawing;
using System.Windows.Forms;

namespace SIL.FieldWorks.Common.Controls
{
    public class TriStateTreeView : TreeView
    {
        public enum CheckState
        {
            Unchecked = -1,
            Checked = 0,
            GrayChecked = 2
        }

        private const int BoxSize = 16;
        private const string Unticked = "unticked";

        public TriStateTreeView()
        {
            ImageList = new ImageList();
            ImageList.ImageSize = new Size(BoxSize, BoxSize);
            ImageList.Images.Add(DrawBox(System.Windows.Forms.CheckState.Checked));
            ImageList.Images.Add(Unticked, DrawBox(System.Windows.Forms.CheckState.Unchecked));
            ImageList.Images.Add(DrawBox(System.Windows.Forms.CheckState.Indeterminate));
            // A node at -1 shows the tree's own image: the empty box. A selected node finds it by
            // its key, as Mono's SelectedImageIndex setter keeps no value.
            ImageIndex = 1;
            SelectedImageKey = Unticked;
        }

        private static Bitmap DrawBox(System.Windows.Forms.CheckState state)
        {
            Bitmap box = new Bitmap(BoxSize, BoxSize);
            using (Graphics g = Graphics.FromImage(box))
            {
                g.Clear(Color.White);
                g.DrawRectangle(Pens.Black, 2, 2, 11, 11);
                if (state == System.Windows.Forms.CheckState.Checked)
                {
                    g.DrawLines(new Pen(Color.Black, 2), new[] { new Point(4, 8), new Point(7, 11), new Point(12, 4) });
                }
                else if (state == System.Windows.Forms.CheckState.Indeterminate)
                {
                    g.FillRectangle(Brushes.Gray, 5, 5, 6, 6);
                }
            }
            return box;
        }

        public CheckState GetChecked(TreeNode node)
        {
            switch (node.ImageIndex)
            {
                case 0: return CheckState.Checked;
                case 2: return CheckState.GrayChecked;
                default: return CheckState.Unchecked;
            }
        }

        protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
        {
            base.OnNodeMouseClick(e);
            // The box is drawn just left of the node's text.
            if (e.Button == MouseButtons.Left && e.X < e.Node.Bounds.Left && e.X >= e.Node.Bounds.Left - BoxSize - 4)
            {
                Toggle(e.Node, TreeViewAction.ByMouse);
            }
        }

        private void Toggle(TreeNode node, TreeViewAction action)
        {
            CheckState state = GetChecked(node) == CheckState.Checked ? CheckState.Unchecked : CheckState.Checked;
            SetState(node, state);
            SetChildren(node, state);
            UpdateParents(node.Parent);
            OnAfterCheck(new TreeViewEventArgs(node, action));
        }

        private static void SetState(TreeNode node, CheckState state)
        {
            node.ImageIndex = (int)state;
            node.SelectedImageIndex = (int)state;
        }

        private static void SetChildren(TreeNode node, CheckState state)
        {
            foreach (TreeNode child in node.Nodes)
            {
                SetState(child, state);
                SetChildren(child, state);
            }
        }

        private void UpdateParents(TreeNode parent)
        {
            for (; parent != null; parent = parent.Parent)
            {
                bool anyChecked = false, anyUnchecked = false;
                foreach (TreeNode child in parent.Nodes)
                {
                    CheckState state = GetChecked(child);
                    anyChecked |= state != CheckState.Unchecked;
                    anyUnchecked |= state != CheckState.Checked;
                }
                SetState(parent, anyChecked && anyUnchecked ? CheckState.GrayChecked : anyChecked ? CheckState.Checked : CheckState.Unchecked);
            }
        }
    }
}
