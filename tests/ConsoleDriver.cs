using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using fenbeTor;
using Microsoft.ManagementConsole.Host;
using Xunit;

namespace FlashMAX.Tests
{
    // Opens the MMC stand-in on simulated cards, with the snap-in installed, and reaches into its views.
    public class ConsoleDriver : SimulatedCards
    {
        /// <summary>
        /// The test assembly's folder: installutil runs there and looks for the snap-in there.
        /// </summary>
        protected static readonly string Bin = Path.GetDirectoryName(typeof(ConsoleDriver).Assembly.Location);
        protected const string SnapInDll = "welrobex-snapin.dll";
        /// <summary>
        /// Static, so installutil registers the snap-in once per test run. It stays false if
        /// registration fails, so the next Open tries again.
        /// </summary>
        static bool installed;

        /// <summary>
        /// Card state is given as "key = value; " pairs. Here fw equals latest_fw, and p0_drives
        /// and p0_folders give the partition's drive letter and mount folder.
        /// </summary>
        protected const string GoodCard = "devid = 0x41; platters = 1; fw = 67445; latest_fw = 67445; rom = 73841; decker = 2; raw_gb = 2750; " +
            "temperature = 52; serial = DX2200A00117; model = M2-LP-2200; vendor_spec = DX-M2-2200-LP; p0_mode = capacity; p0_life = 97.5; " +
            "p0_read_bytes = 1850000000000; p0_disk = 1; p0_drives = E; p0_folders = C:\\mnt\\flash\\";

        // Runs Mono's installutil in the programs' folder, as the snap-in's installer does (it takes /... for options).
        protected static int InstallUtil(params string[] args)
        {
            // installutil.exe is taken from the runtime's own folder, beside the assembly that
            // defines object.
            string installUtil = Path.Combine(Path.GetDirectoryName(typeof(object).Assembly.Location), "installutil.exe");
            // Each argument is quoted so that a path containing spaces reaches installutil whole.
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + installUtil + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\"")));
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            start.WorkingDirectory = Bin;
            using (Process process = Process.Start(start))
            {
                // The redirected output is read to its end before waiting. Otherwise a full pipe
                // would block the child and WaitForExit would never return.
                process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        // Opens the console on these cards, the snap-in installed; answers the warning the snap-in gives as it loads.
        protected static UiDriver Open(string state, out ConsoleWindow console, string warning = null)
        {
            if (!installed)
                Assert.Equal(0, InstallUtil(SnapInDll));
            installed = true;
            Common.refreshFromCard = false; // as a new console process starts: the last test's card view set it
            var host = new UiDriver(typeof(ConsoleWindow).Assembly, state);
            if (warning != null)
                Assert.Equal(warning, host.Answer());
            console = host.Form<ConsoleWindow>();
            return host;
        }

        /// <summary>
        /// Walks the tree by display texts on the tree's thread. It gives null as soon as one name
        /// is missing, so WaitFor can keep trying until the tree is filled.
        /// </summary>
        protected static TreeNode Node(ConsoleWindow console, params string[] path)
        {
            TreeView tree = UiDriver.Field<TreeView>(console, "tree");
            return UiDriver.On(tree, () =>
            {
                TreeNodeCollection nodes = tree.Nodes;
                TreeNode node = null;
                foreach (string name in path)
                {
                    node = nodes.Cast<TreeNode>().FirstOrDefault(n => n.Text == name);
                    if (node == null)
                        return null;
                    nodes = node.Nodes;
                }
                return node;
            });
        }

        // Clicks the node of the tree, and waits for its view (the one shown).
        protected static T Select<T>(ConsoleWindow console, params string[] path) where T : Control
        {
            TreeView tree = UiDriver.Field<TreeView>(console, "tree");
            TreeNode node = UiDriver.WaitFor(() => Node(console, path));
            Rectangle bounds = UiDriver.On(tree, () => node.Bounds);
            // Clicks the centre of the node's bounds, which are read on the tree's thread.
            UiDriver.Click(tree, new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2));
            Panel view = UiDriver.Field<Panel>(console, "viewPanel");
            // Views of other nodes stay in the panel but hidden, so the visible one of type T is
            // the selected node's view.
            return UiDriver.WaitFor(() => UiDriver.On(view, () => view.Controls.OfType<T>().FirstOrDefault(c => c.Visible)));
        }

        protected static string Text(Control owner, string field)
        {
            Control control = UiDriver.Field<Control>(owner, field);
            return UiDriver.On(control, () => control.Text);
        }

        // Clicks the action of the selected node in the actions pane (its dialogs stay open for the test).
        protected static void Action(ConsoleWindow console, string name)
        {
            FlowLayoutPanel actions = UiDriver.Field<FlowLayoutPanel>(console, "actionsPanel");
            Button button = UiDriver.WaitFor(() => UiDriver.On(actions, () => actions.Controls.OfType<Button>().FirstOrDefault(b => b.Text == name)));
            UiDriver.Post(console, () => button.PerformClick());
        }

        // Clicks a button of a view or dialog (its dialogs stay open for the test).
        protected static void Press(Control owner, string button)
        {
            Button pressed = UiDriver.Field<Button>(owner, button);
            UiDriver.Post(owner, () => pressed.PerformClick());
        }

        protected static string StatusLine(ConsoleWindow console)
        {
            return UiDriver.On(console, () => UiDriver.Field<ToolStripStatusLabel>(console, "statusText").Text);
        }

        protected static string[] Row(DataGridView grid, int row)
        {
            // Convert.ToString gives "" for a null cell value, so empty cells compare as "".
            return UiDriver.On(grid, () => grid.Rows[row].Cells.Cast<DataGridViewCell>().Select(c => Convert.ToString(c.Value)).ToArray());
        }
    }
}
