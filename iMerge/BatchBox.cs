using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace iMerge
{
    public sealed partial class BatchBox : Form
    {
        public delegate void DIsRunning(bool isRunning);

        public delegate void DAddRoot(TreeNode mainNode);

        public delegate void DAddChild(TreeNode rootNode, TreeNode childNode);

        private static readonly NLog.Logger _nlogger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// The root of the merge being logged in this window; null until its first Begin item.
        /// </summary>
        private TreeNode _currentRootNode;

        public BatchBox()
        {
            InitializeComponent();
            pictureBox1.Visible = false;
            DoubleBuffered = true;
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        }


        private void button1_Click(object sender, EventArgs e)
        {
            Close();
        }


        public void IsRunning(bool isRunning)
        {
            // Invoke marshals the call onto the tree view's UI thread and blocks until it
            // completes.
            treeView1.Invoke(new DIsRunning(ShowRunning), isRunning);
        }


        /// <summary>
        /// Updates the current log messages display
        /// </summary>
        /// <param name="item">The current log message</param>
        public void UpdateLog(LogItem item)
        {
            // Get the current root node...
            var root = _currentRootNode;
            // Dialog, Error and Status items with no Begin item logged yet have a null root; they
            // then become top-level nodes.
            var node = new TreeNode();
            switch (item.type)
            {
                case LogItem.ItemType.Begin:
                    root =
                        new TreeNode
                        {
                            Name = item.text + @"+" + item.text2,
                            Text = @"Merge " + item.text + @" into " + item.text2
                        };
                    treeView1.Invoke(new DAddRoot(AddRootNode), root);
                    _currentRootNode = root;
                    break;
                case LogItem.ItemType.Dialog:
                    node = new TreeNode {Name = @"Dialog", Text = @"You answered " + item.text2 + @" to the question '" + item.text + @"'"};
                    treeView1.Invoke(new DAddChild(AddChildNode), root, node);
                    break;
                case LogItem.ItemType.Error:
                    node = new TreeNode
                           {
                               Name = "Error",
                               Text = "ERROR: " + item.text,
                               ForeColor = Color.Red
                           };
                    // If the tree view is hidden, then we don't
                    // know where to put the node...just drop this ball
                    if (treeView1.Visible)
                    {
                        treeView1.Invoke(new DAddChild(AddChildNode), root, node);    
                    }
                    break;
                case LogItem.ItemType.Status:
                    node = new TreeNode {Name = @"Status", Text = item.text};
                    // A status mentioning "failed" or "error", in any case, turns both the node
                    // and its merge root red.
                    if (item.text.ToLower().Contains(@"failed") || item.text.ToLower().Contains(@"error"))
                    {
                        node.ForeColor = Color.Red;
                        if (root != null)
                            root.ForeColor = Color.Red;
                    }
                    if (root == null) treeView1.Invoke(new DAddRoot(AddRootNode), node);
                    else treeView1.Invoke(new DAddChild(AddChildNode), root, node);
                    break;
            }
            // The refresh, message pump and short sleep keep the tree repainting while the merge
            // loop holds the UI thread.
            Refresh();
            Application.DoEvents();
            Thread.Sleep(10);
        }


        /// <summary>
        /// Updates the close button and the loading indicator to reflect
        /// whether the batch is running.
        /// </summary>
        /// <param name="isRunning"></param>
        public void ShowRunning(bool isRunning)
        {
            if (isRunning)
            {
                button1.Text = @"Please wait...";
                button1.Enabled = false;
                pictureBox1.Visible = true;
            }
            else
            {
                button1.Text = @"Close";
                button1.Enabled = true;
                pictureBox1.Visible = false;
            }
        }


        public void AddRootNode(TreeNode mainNode)
        {
            treeView1.Nodes.Add(mainNode);
        }


        public void AddChildNode(TreeNode rootNode, TreeNode childNode)
        {
            // rootNode is the merge's own root, even where an earlier merge of the same pair
            // added a root of the same name; with no root yet the node is a root itself.
            if (rootNode == null)
            {
                AddRootNode(childNode);
                return;
            }
            rootNode.Nodes.Add(childNode);
            rootNode.Expand();
        }

        private void btnExportResults_Click(object sender, EventArgs e)
        {
            if (saveFileDialogMergeResults.ShowDialog(this) == DialogResult.OK)
            {
                try
                {
                    // AppendText adds to an existing file, so repeated exports to one file pile
                    // up, each run under its own timestamped header.
                    using (StreamWriter writer = File.AppendText(saveFileDialogMergeResults.FileName))
                    {
                        writer.WriteLine("******************* Merge Results ({0}): ***********************", DateTime.Now);
                        foreach (TreeNode node in treeView1.Nodes)
                        {
                            WriteNode(node, 0, writer);
                        }
                        writer.WriteLine();
                    }
                    // Disabled after a successful export so the same results are not appended a
                    // second time.
                    btnExportResults.Enabled = false;
                }
                catch (Exception ex)
                {
                    // Log any errors that are not SQL exceptions.
                    if (!(ex is System.Data.SqlClient.SqlException))
                    {
                        _nlogger.Error(ex.Message);
                    }

                    MessageBox.Show(ex.Message, "iMerge", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void WriteNode(TreeNode node, int indent, StreamWriter writer)
        {
            string line = "";
            // Each nesting level indents two more spaces: a child line gets 2 spaces and a
            // grandchild 4.
            for (int i = 0; i < indent; i++)
            {
                line += " ";
            }

            line += node.Text;

            writer.WriteLine(line);

            foreach (TreeNode childNode in node.Nodes)
            {
                WriteNode(childNode, indent + 2, writer);
            }
        }
    }
}
