/*
 * Starts the console on simulated cards and checks what it shows. It covers whether installutil's
 * registration makes a separate console process load the snap-in, the tree of system and card
 * nodes, the dashboard and card views, and how a stuck disk manager is reported. Most tests open
 * the console in-process through Open, passing a state text built from Card, then read labels and
 * grid rows through the driver. ConsoleProcessShows instead starts its own process and detects its
 * window by title.
 */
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
    public class SnapInTests : ConsoleDriver
    {
        // Starts the console (mmc.exe) as its own process on these cards; the window whose title is given
        // must come. (Mono's registry is read once by a process: installutil's changes reach a new one.)
        static void ConsoleProcessShows(string title)
        {
            // A separate state file, handed to the child process through WELROBEX_STATE and
            // deleted once the check ends.
            string state = Path.Combine(Path.GetTempPath(), "welrobex-test-console.ini");
            File.WriteAllText(state, Card(0, GoodCard));
            ProcessStartInfo start = new ProcessStartInfo("mono", "mmc.exe");
            // UseShellExecute must be false for EnvironmentVariables to be applied.
            start.UseShellExecute = false;
            start.WorkingDirectory = Bin;
            start.EnvironmentVariables["WELROBEX_STATE"] = state;
            using (Process console = Process.Start(start))
            {
                try
                {
                    UiDriver.WaitFor(() => UiDriver.Run("xdotool", "search --name \"^" + title + "$\"").Trim() != "" ? title : null);
                }
                finally
                {
                    // Killed in finally, so the console never outlives the check, whether or not
                    // its window came.
                    console.Kill();
                    File.Delete(state);
                }
            }
        }

        [Fact]
        public void InstallUtilRegistersTheSnapInWhereTheConsoleFindsIt()
        {
            // installutil /u unregisters the snap-in, so the console comes up as a plain Console
            // window; registering it again makes the console open on the snap-in's root.
            Assert.Equal(0, InstallUtil("/u", SnapInDll));
            ConsoleProcessShows("Console");
            Assert.Equal(0, InstallUtil(SnapInDll));
            ConsoleProcessShows("Console Root - FlashMAX II Manager");
        }

        [Fact]
        public void TheTreeShowsTheSystemAndOneNodePerCard()
        {
            ConsoleWindow console;
            // The second card differs from the first only in its temperature, 80 instead of 52.
            using (Open(Card(0, GoodCard) + Card(1, GoodCard.Replace("temperature = 52", "temperature = 80")), out console, Common.SYSTEM_NEEDS_ATTENTION))
            {
                TreeNode system = Node(console, "FlashMAX II Manager", Environment.MachineName);
                Assert.Equal(new[] { "welrobexa", "welrobexb" }, UiDriver.On(console, () => system.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray()));
                Assert.Equal(2, UiDriver.On(console, () => system.Nodes[0].ImageIndex));
                Assert.NotNull(UiDriver.On(console, () => UiDriver.Field<TreeView>(console, "tree").ImageList));
            }
        }

        [Fact]
        public void AStuckDiskManagerIsSaidAndNoDiskIsMapped()
        {
            ConsoleWindow console;
            // The disk_mgmt_stuck line comes before any [card] line, so State would never
            // attribute it to a card; its counter is still -1 there.
            using (Open("disk_mgmt_stuck = 1\n" + Card(0, GoodCard), out console, Common.ERROR_SYSTEM_DM_STUCK_STR))
            {
                CardControl view = Select<CardControl>(console, "FlashMAX II Manager", Environment.MachineName, "welrobexa");
                DataGridView mapping = UiDriver.Field<DataGridView>(view, "partitionMappingDGV");
                Assert.Equal(0, UiDriver.On(mapping, () => mapping.Rows.Count));
                Assert.True(UiDriver.On(view, () =>
                {
                    // The config tab is selected first, because a control's Visible reads false
                    // while its tab page is not shown.
                    UiDriver.Field<TabControl>(view, "cardPropertiesTabCTRL").SelectedTab = UiDriver.Field<TabPage>(view, "cardConfigTab");
                    return UiDriver.Field<Control>(view, "lbFreezeDiskMap").Visible;
                }));
            }
        }

        [Fact]
        public void TheDashboardShowsThisMachineAndTheCards()
        {
            ConsoleWindow console;
            // The second card has none of the good card's keys, only a problem_code of 22, and the
            // dashboard lists it as Disabled.
            string state = "driver_version = 3.3.0\n" + Card(0, GoodCard) + Card(1, "devid = 0x42; devnode_status = 0x402; problem_code = 22");
            using (Open(state, out console, Common.SYSTEM_NEEDS_ATTENTION))
            {
                SystemOverviewControl view = Select<SystemOverviewControl>(console, "FlashMAX II Manager", Environment.MachineName);
                Assert.Equal(Environment.MachineName, Text(view, "systemNameLB"));
                Assert.Equal("67445", Text(view, "systemFWVersionLB"));
                // The expected edition is the PRETTY_NAME value from /etc/os-release, taken from
                // between its double quotes.
                Assert.StartsWith(File.ReadAllLines("/etc/os-release").First(l => l.StartsWith("PRETTY_NAME=")).Split('"')[1], Text(view, "windowsEditionLB"));
                Assert.EndsWith(" (" + Environment.ProcessorCount + " processors)", Text(view, "processorLB"));
                Assert.EndsWith(" GB", Text(view, "installedMemoryLB"));

                DataGridView cards = view.cardsDetailsDGV;
                Assert.Equal(new[] { "welrobexa", "Good", "52 °C", "97.50  %", "DX2200A00117", "M2-LP-2200", "2,200 GB" }, Row(cards, 0));
                Assert.Equal(new[] { "welrobexb", "Disabled" }, Row(cards, 1).Take(2).ToArray());
                // Calls the grid's formatting handler directly on a Good status cell (column 1,
                // row 0) with a fresh style, then reads the back colour the handler set.
                var format = new DataGridViewCellFormattingEventArgs(1, 0, "Good", typeof(string), new DataGridViewCellStyle());
                UiDriver.On(view, () => UiDriver.Call(view, "onCellFormatting", cards, format));
                Assert.Equal(Color.LightGreen, format.CellStyle.BackColor);
            }
        }

        [Fact]
        public void TheCardViewShowsTheCardPartitionsAndMappings()
        {
            ConsoleWindow console;
            // high_temp_warn = 50 puts the card's 52 degrees over its threshold, which the Warning
            // status, the details text and the orange temperature label all reflect.
            string card = GoodCard.Replace("p0_mode = capacity", "p0_mode = performance") + "; partitions = 2; p1_mode = capacity; p1_disk = 2; p1_pool = Pool1; high_temp_warn = 50";
            using (Open(Card(0, card), out console, Common.SYSTEM_NEEDS_ATTENTION))
            {
                CardControl view = Select<CardControl>(console, "FlashMAX II Manager", Environment.MachineName, "welrobexa");
                // pciLocationLB reads 004:00.0 because Card(0, ...) writes bus = 0 + 4.
                Assert.Equal(new[] { "welrobexa", "Warning", "52", "DX2200A00117", "M2-LP-2200", "FlashMAX II Low Profile 2200 GB MLC Card", "DX-M2-2200-LP", "67445/73841", "004:00.0", "Disabled" },
                    new[] { "cardNameLB", "cardStatusLB", "temperatureLB", "cardSerialLB", "cardModelLB", "cardDescriptionLB", "lbvPart", "flashMAXControllerLB", "pciLocationLB", "cardBootvLB" }.Select(f => Text(view, f)).ToArray());
                Assert.Equal(Common.DI_CARD_DETAILS_TEMP_THRESHOLD_EXCEEDED_STR, Text(view, "cardStateDetailsTB"));
                Assert.Equal(Color.Orange, UiDriver.On(view, () => UiDriver.Field<Control>(view, "temperatureLB").BackColor));

                DataGridView partitions = UiDriver.Field<DataGridView>(view, "partitionsDGV");
                Assert.Equal(new[] { "State:", "READY", "READY" }, Row(partitions, 0));
                Assert.Equal(new[] { "Mode:", Common.MODE_MAX_PERFORMANCE_STR, Common.MODE_MAX_CAPACITY_STR }, Row(partitions, 1));
                // Row 4 is usable capacity: the performance partition shows 825 GB against 1,100
                // GB for the capacity one.
                Assert.Equal(new[] { "Usable Capacity:", "825 GB", "1,100 GB" }, Row(partitions, 4));

                DataGridView mapping = UiDriver.Field<DataGridView>(view, "partitionMappingDGV");
                // Each mount point of a partition gets its own row: welrobexa0 has a drive letter
                // and a folder path, and welrobexa1 has a no-volume row and a row for its pool.
                Assert.Equal(new[] { "welrobexa0", "PhysicalDisk1", "E:", "" }, Row(mapping, 0));
                Assert.Equal(new[] { "welrobexa0", "PhysicalDisk1", "C:\\mnt\\flash", "" }, Row(mapping, 1));
                Assert.Equal(new[] { "welrobexa1", "PhysicalDisk2", Common.NO_VOLUME_STR, "" }, Row(mapping, 2));
                Assert.Equal(new[] { "welrobexa1", "PhysicalDisk2", "", "Pool1" }, Row(mapping, 3));
            }
        }
    }
}
