// STAND-IN for the Microsoft Management Console: a window that plays MMC's part for the snap-ins that
// installutil registered (SnapInInstaller): the scope tree with the snap-in's images, the selected
// node's form view, the node's actions, a status line, and OnShutdown when the window closes.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Microsoft.ManagementConsole.Host
{
    public class ConsoleWindow : Form
    {
        private List<SnapIn> snapIns = new List<SnapIn>();
        private TreeView tree;
        private Panel viewPanel;
        private FlowLayoutPanel actionsPanel;
        private ToolStripStatusLabel statusText;
        private readonly Dictionary<ScopeNode, Control> views = new Dictionary<ScopeNode, Control>();
        private bool syncing;

        public ConsoleWindow()
        {
            InitializeComponent();
        }

        // The console's window (and its thread's message queue) exists first, then it loads the snap-ins, as MMC does.
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Every snap-in registered under an FX: key is loaded as the window opens, unlike MMC,
            // which opens only the snap-ins a user adds or a console file names.
            snapIns = LoadRegisteredSnapIns();
            if (snapIns.Count == 0)
            {
                MessageBox.Show(this, "No snap-in is registered: register one with installutil.", "Console");
                Close();
                return;
            }
            foreach (SnapIn snapIn in snapIns)
            {
                snapIn.Console = this;
                snapIn.StatusLine = ShowStatus;
                snapIn.NodeChanged += OnNodeChanged;
                if (tree.ImageList == null)
                    tree.ImageList = snapIn.SmallImages.Images;
                tree.Nodes.Add(NewTreeNode(snapIn.RootNode));
            }
            tree.ExpandAll();
            tree.SelectedNode = tree.Nodes[0];
            Text = "Console Root - " + tree.Nodes[0].Text;
        }

        /// <summary>Creates the snap-ins that installutil registered.</summary>
        private static List<SnapIn> LoadRegisteredSnapIns()
        {
            List<SnapIn> loaded = new List<SnapIn>();
            using (RegistryKey registered = Registry.LocalMachine.OpenSubKey(SnapInInstaller.SnapInsKey))
            {
                if (registered == null)
                    return loaded;
                foreach (string name in registered.GetSubKeyNames())
                {
                    using (RegistryKey key = registered.OpenSubKey(name))
                    {
                        if (!name.StartsWith("FX:", StringComparison.OrdinalIgnoreCase) || key.GetValue("Type") == null)
                            continue;
                        Assembly assembly = Assembly.LoadFrom(Path.Combine((string)key.GetValue("ApplicationBase"), (string)key.GetValue("ModuleName")));
                        string typeName = ((string)key.GetValue("Type")).Split(',')[0];
                        SnapIn snapIn = (SnapIn)Activator.CreateInstance(assembly.GetType(typeName, true));
                        if (snapIn.RootNode != null)
                            loaded.Add(snapIn);
                    }
                }
            }
            return loaded;
        }

        private TreeNode NewTreeNode(ScopeNode node)
        {
            TreeNode treeNode = new TreeNode(node.DisplayName, node.ImageIndex, node.SelectedImageIndex);
            treeNode.Tag = node;
            foreach (ScopeNode child in node.Children)
                treeNode.Nodes.Add(NewTreeNode(child));
            return treeNode;
        }

        private TreeNode FindTreeNode(TreeNodeCollection nodes, ScopeNode node)
        {
            foreach (TreeNode treeNode in nodes)
            {
                if (treeNode.Tag == node)
                    return treeNode;
                TreeNode found = FindTreeNode(treeNode.Nodes, node);
                if (found != null)
                    return found;
            }
            return null;
        }

        // A node's children or actions changed: show them again, keeping the selection where it can stay.
        private void OnNodeChanged(ScopeNode node)
        {
            if (InvokeRequired)
            {
                BeginInvoke((System.Action<ScopeNode>)OnNodeChanged, node);
                return;
            }
            TreeNode treeNode = FindTreeNode(tree.Nodes, node);
            if (treeNode == null)
                return;
            ScopeNode selected = tree.SelectedNode == null ? null : (ScopeNode)tree.SelectedNode.Tag;
            syncing = true;
            treeNode.Nodes.Clear();
            foreach (ScopeNode child in node.Children)
                treeNode.Nodes.Add(NewTreeNode(child));
            treeNode.ExpandAll();
            TreeNode stillThere = selected == null ? null : FindTreeNode(tree.Nodes, selected);
            tree.SelectedNode = stillThere ?? treeNode;
            syncing = false;
            BeginInvoke((MethodInvoker)ForgetRemovedViews);
            if (stillThere == null)
                BeginInvoke((System.Action<ScopeNode>)ShowNode, node);
            else if (selected == node)
                ShowActions(node);
        }

        private void OnAfterSelect(object sender, TreeViewEventArgs e)
        {
            if (!syncing && e.Node != null)
                ShowNode((ScopeNode)e.Node.Tag);
        }

        private void ShowNode(ScopeNode node)
        {
            ShowView(node);
            ShowActions(node);
        }

        // Shows the node's default form view; the first time, creates it: the view, its control, then both
        // are initialized. A view stays while its node does (the snap-in keeps its control to refresh it).
        private void ShowView(ScopeNode node)
        {
            foreach (Control shown in viewPanel.Controls)
                shown.Visible = false;
            Control viewControl;
            if (views.TryGetValue(node, out viewControl))
            {
                viewControl.Visible = true;
                return;
            }
            if (node.ViewDescriptions.Count == 0)
                return;
            // Only the default view is shown, and only when it is a form view; a list, HTML or
            // message view description leaves the pane empty here, whereas MMC shows those views.
            FormViewDescription description = node.ViewDescriptions[node.ViewDescriptions.DefaultIndex] as FormViewDescription;
            if (description == null)
                return;
            FormView view = (FormView)Activator.CreateInstance(description.ViewType);
            viewControl = (Control)Activator.CreateInstance(description.ControlType);
            view.Control = viewControl;
            view.ScopeNode = node;
            viewControl.Dock = DockStyle.Fill;
            views[node] = viewControl;
            viewPanel.Controls.Add(viewControl);
            IFormViewControl formViewControl = viewControl as IFormViewControl;
            if (formViewControl != null)
                formViewControl.Initialize(view);
            view.Initialize(NewStatus());
        }

        // The views of nodes that left the tree go with them.
        private void ForgetRemovedViews()
        {
            foreach (ScopeNode node in new List<ScopeNode>(views.Keys))
            {
                if (FindTreeNode(tree.Nodes, node) == null)
                {
                    viewPanel.Controls.Remove(views[node]);
                    views[node].Dispose();
                    views.Remove(node);
                }
            }
        }

        private void ShowActions(ScopeNode node)
        {
            actionsPanel.Controls.Clear();
            actionsPanel.Controls.Add(new Label { Text = node.DisplayName, AutoSize = true, Font = new Font(Font, FontStyle.Bold) });
            // Only the node's own ActionsPaneItems appear, unlike MMC's actions pane, which also
            // holds the selected view's actions and standard items such as View and Help.
            foreach (Action action in node.ActionsPaneItems)
            {
                Button button = new Button { Text = action.DisplayName, AutoSize = true, MinimumSize = new Size(170, 0), FlatStyle = FlatStyle.Flat, TextAlign = ContentAlignment.MiddleLeft };
                Action clicked = action;
                button.Click += delegate { node.DoAction(clicked, NewStatus()); };
                new ToolTip().SetToolTip(button, action.Description);
                actionsPanel.Controls.Add(button);
            }
        }

        private AsyncStatus NewStatus()
        {
            AsyncStatus status = new AsyncStatus();
            status.StatusLine = ShowStatus;
            return status;
        }

        private void ShowStatus(string text)
        {
            if (InvokeRequired)
                BeginInvoke((System.Action<string>)ShowStatus, text);
            else
                statusText.Text = text;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            foreach (SnapIn snapIn in snapIns)
                snapIn.Shutdown(NewStatus());
            base.OnFormClosed(e);
        }

        private void InitializeComponent()
        {
            this.tree = new System.Windows.Forms.TreeView();
            this.viewPanel = new System.Windows.Forms.Panel();
            this.actionsPanel = new System.Windows.Forms.FlowLayoutPanel();
            System.Windows.Forms.StatusStrip statusStrip = new System.Windows.Forms.StatusStrip();
            this.statusText = new System.Windows.Forms.ToolStripStatusLabel();
            // 
            // tree
            // 
            this.tree.Dock = System.Windows.Forms.DockStyle.Left;
            this.tree.HideSelection = false;
            this.tree.Name = "tree";
            this.tree.Width = 200;
            this.tree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.OnAfterSelect);
            // 
            // viewPanel
            // 
            this.viewPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.viewPanel.Name = "viewPanel";
            // 
            // actionsPanel
            // 
            this.actionsPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.actionsPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.actionsPanel.Name = "actionsPanel";
            this.actionsPanel.Width = 200;
            // 
            // statusStrip
            // 
            statusStrip.Items.Add(this.statusText);
            // 
            // ConsoleWindow
            // 
            this.ClientSize = new System.Drawing.Size(1200, 680);
            this.Controls.Add(this.viewPanel);
            this.Controls.Add(this.actionsPanel);
            this.Controls.Add(this.tree);
            this.Controls.Add(statusStrip);
            this.Name = "ConsoleWindow";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Console Root (Microsoft Management Console stand-in)";
        }
    }
}
