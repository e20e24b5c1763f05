/*
 * Drives the card actions end to end through a console opened on a simulated card, and checks both
 * what the UI shows and what was written back to the card's state file. Each test opens its own
 * console in a using block and acts through view buttons, console actions or dialogs. Messages are
 * read through host.Answer, with a reply such as Yes passed where a confirmation is needed. The
 * test then polls with UiDriver.WaitFor, whose lambda yields null until a label, node or
 * state-file key reaches the expected value. The state file is both input, rewritten to change the
 * card, and output, read through State with place 0 for the first card.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using fenbeTor;
using fenbeTor.Controls;
using Microsoft.ManagementConsole.Host;
using Xunit;

namespace FlashMAX.Tests
{
    public class SnapInActionTests : ConsoleDriver
    {
        /// <summary>
        /// Node path from the root through this machine to the first card; Take(2) of it gives the
        /// system node.
        /// </summary>
        static readonly string[] CardA = { "FlashMAX II Manager", Environment.MachineName, "welrobexa" };
        /// <summary>
        /// Starts with "; " so that it can be appended to a card's key string, where Card turns
        /// each "; " into its own line: a second partition, in capacity mode, on disk 2.
        /// </summary>
        const string TwoPartitions = "; partitions = 2; p1_mode = capacity; p1_disk = 2";

        // The card view of welrobexa, on a console opened on that card.
        static UiDriver OpenCard(string card, out ConsoleWindow console, out CardControl view)
        {
            UiDriver host = Open(Card(0, card), out console);
            view = Select<CardControl>(console, CardA);
            return host;
        }

        static int Partitions(CardControl view)
        {
            return UiDriver.On(view, () => view.Card.NumberOfPartitions);
        }

        [Fact]
        public void TheBeaconTurnsOnAndOffOnTheCard()
        {
            ConsoleWindow console;
            CardControl view;
            using (UiDriver host = OpenCard(GoodCard, out console, out view))
            {
                CheckBox beacon = UiDriver.Field<CheckBox>(view, "beaconOnOffCB");
                DaltevikLed led = UiDriver.Field<DaltevikLed>(view, "beaconLED_LB");
                UiDriver.Click(beacon, new System.Drawing.Point(10, 10));
                // Each click must reach the state file before the LED is read, so the LED reflects
                // the toggled beacon.
                UiDriver.WaitFor(() => State(host, 0, "beacon") == "1" ? host : null);
                Assert.Equal(DaltevikLed.LedState.Blink, UiDriver.On(view, () => led.State));
                UiDriver.Click(beacon, new System.Drawing.Point(10, 10));
                UiDriver.WaitFor(() => State(host, 0, "beacon") == "0" ? host : null);
                Assert.Equal(DaltevikLed.LedState.Off, UiDriver.On(view, () => led.State));
            }
        }

        [Fact]
        public void BootIsEnabledThenDisabled()
        {
            ConsoleWindow console;
            CardControl view;
            using (UiDriver host = OpenCard(GoodCard, out console, out view))
            {
                Press(view, "bootBtn");
                Assert.Equal("Boot Enabled Successfully", host.Answer());
                Assert.Equal("1", State(host, 0, "bootable"));
                // The next press should disable boot, so the test first waits for the label to
                // read Enabled.
                UiDriver.WaitFor(() => Text(view, "cardBootvLB") == "Enabled" ? view : null);
                Press(view, "bootBtn");
                Assert.Equal("Boot Disabled Successfully", host.Answer());
                Assert.Equal("0", State(host, 0, "bootable"));
            }
        }

        [Fact]
        public void SplittingTheCardGivesTwoPartitions()
        {
            ConsoleWindow console;
            CardControl view;
            using (UiDriver host = OpenCard(GoodCard, out console, out view))
            {
                Action(console, "Split welrobexa...");
                CreateModifyPartitionForm dialog = host.Form<CreateModifyPartitionForm>();
                Press(dialog, "okBtn");
                // The warning names welrobexa0, the card's only partition before the split.
                Assert.StartsWith("All the data from partition \"welrobexa0\" will be lost.", host.Answer("Yes"));
                UiDriver.WaitFor(() => UiDriver.On(view, () => view.Card.NumberOfPartitions == 2) ? view : null);
                Assert.Equal("2", State(host, 0, "partitions"));
                // Column 2 of the partitions grid holds the second partition, so its header names
                // welrobexa1.
                Assert.Equal("Partition - welrobexa1", UiDriver.On(view, () => UiDriver.Field<DataGridView>(view, "partitionsDGV").Columns[2].HeaderText));
                // The action pane gains a modify action for the new partition; this is polled
                // because it may appear after the count has changed.
                UiDriver.WaitFor(() => UiDriver.On(console, () => UiDriver.Field<FlowLayoutPanel>(console, "actionsPanel").Controls.OfType<Button>()
                    .Any(b => b.Text == "Modify Partition welrobexa1...")) ? console : null);
            }
        }

        [Fact]
        public void ModifyingAPartitionSetsItsMode()
        {
            ConsoleWindow console;
            CardControl view;
            using (UiDriver host = OpenCard(GoodCard + TwoPartitions, out console, out view))
            {
                // modifyPart2Btn opens the dialog on the second partition, welrobexa1, which the
                // warning below names.
                Press(view, "modifyPart2Btn");
                CreateModifyPartitionForm dialog = host.Form<CreateModifyPartitionForm>();
                UiDriver.On(dialog, () => UiDriver.Field<RadioButton>(dialog, "maxPerformanceRB").Checked = true);
                Control.CheckForIllegalCrossThreadCalls = true; // as under a debugger on Windows: the dialog is closed on its own thread
                // The flag is process-wide, so while it is set WinForms throws on any access to a
                // control from a thread other than the one that created it.
                try
                {
                    Press(dialog, "okBtn");
                    Assert.StartsWith("All the data from partition \"welrobexa1\" will be lost.", host.Answer("Yes"));
                    UiDriver.WaitFor(() => State(host, 0, "p1_mode") == "performance" ? host : null);
                    // Inverted poll: null while the dialog is still visible, and the view once it
                    // has closed.
                    UiDriver.WaitFor(() => UiDriver.On(view, () => dialog.Visible) ? null : view);
                }
                finally
                {
                    // Set back to false in finally, so later tests run without the check even if
                    // an assertion here throws.
                    Control.CheckForIllegalCrossThreadCalls = false;
                }
                // Row 1 of the partitions grid is the mode row and column 2 is the second
                // partition; the first partition's p0_mode must stay capacity.
                UiDriver.WaitFor(() => Row(UiDriver.Field<DataGridView>(view, "partitionsDGV"), 1)[2] == Common.MODE_MAX_PERFORMANCE_STR ? view : null);
                Assert.Equal("capacity", State(host, 0, "p0_mode"));
            }
        }

        [Fact]
        public void EachDiskStateRefusalIsSaid()
        {
            // Each config_check value is paired with the message the dialog must show: three codes
            // with their own texts, -1 for a failed state query, and 5 as the Win32Exception text
            // for that code with the code appended.
            var refusals = new[]
            {
                Tuple.Create(743, Common.ERROR_VOLUME_MOUNTED_STR),
                Tuple.Create(4304, Common.ERROR_MEDIA_OFFLINE_STR),
                Tuple.Create(0x964, Common.ERROR_STORAGEPOOL_MOUNTED_STR),
                Tuple.Create(-1, "Unable to get the state of the device: DaltevikDiskStateAllowsConfig failed."),
                Tuple.Create(5, new System.ComponentModel.Win32Exception(5).Message + " (error 5)"),
            };
            foreach (var refusal in refusals)
            {
                ConsoleWindow console;
                CardControl view;
                using (UiDriver host = OpenCard(GoodCard + "; config_check = " + refusal.Item1, out console, out view))
                {
                    Press(view, "modifyPart1Btn");
                    CreateModifyPartitionForm dialog = host.Form<CreateModifyPartitionForm>();
                    Press(dialog, "okBtn");
                    Assert.Equal(refusal.Item2, host.Answer());
                    // After a refusal the OK button comes back enabled and p0_mode is untouched,
                    // so the dialog can be tried again.
                    UiDriver.WaitFor(() => UiDriver.On(dialog, () => UiDriver.Field<Button>(dialog, "okBtn").Enabled) ? dialog : null);
                    Assert.Equal("capacity", State(host, 0, "p0_mode"));
                }
            }
        }

        [Fact]
        public void AFailedReconfigurationShowsTheReason()
        {
            ConsoleWindow console;
            CardControl view;
            // fail_config supplies the reason text for the failed configure call, and that text
            // appears after rc=5 in the error.
            using (UiDriver host = OpenCard(GoodCard + "; fail_config = The controller is busy", out console, out view))
            {
                Press(view, "createBtn");
                Press(host.Form<CreateModifyPartitionForm>(), "okBtn");
                // The first answer confirms the data-loss warning; the second returns the failure
                // message.
                host.Answer("Yes");
                Assert.Equal("Error: Failed to configure welrobexa. rc=5 : The controller is busy", host.Answer());
                // No p1_mode key means no second partition was written, and the view still counts
                // one.
                Assert.Null(State(host, 0, "p1_mode"));
                Assert.Equal(1, Partitions(view));
            }
        }

        [Fact]
        public void ResetReturnsTheCardToOnePartition()
        {
            ConsoleWindow console;
            CardControl view;
            // The card starts with p0 in performance mode, so the reset must visibly turn it back
            // to capacity and drop p1.
            using (UiDriver host = OpenCard(GoodCard.Replace("p0_mode = capacity", "p0_mode = performance") + TwoPartitions, out console, out view))
            {
                Assert.Equal(2, Partitions(view));
                Press(view, "resetBtn");
                Press(host.Form<ResetFactorySettingsForm>(), "okBtn");
                Assert.StartsWith("All the data on the device \"welrobexa\" will be lost.", host.Answer("Yes"));
                UiDriver.WaitFor(() => Partitions(view) == 1 ? view : null);
                Assert.Equal("capacity", State(host, 0, "p0_mode"));
                Assert.Null(State(host, 0, "p1_mode"));
            }
        }

        [Fact]
        public void TheRefreshActionsReadTheCardsAgain()
        {
            ConsoleWindow console;
            using (Open(Card(0, GoodCard), out console))
            {
                // Refresh runs once with the system node selected and once with the card node
                // selected, and each gives its own status line.
                Select<SystemOverviewControl>(console, CardA.Take(2).ToArray());
                Action(console, "Refresh");
                UiDriver.WaitFor(() => StatusLine(console) == "Successfully Refreshed all Devices." ? console : null);
                Select<CardControl>(console, CardA);
                Action(console, "Refresh");
                UiDriver.WaitFor(() => StatusLine(console) == "Successfully Refreshed Card Details." ? console : null);
            }
        }

        [Fact]
        public void AChangeOfTheCardRefreshesItsViewAndANewCardTheList()
        {
            ConsoleWindow console;
            CardControl view;
            using (UiDriver host = OpenCard(GoodCard, out console, out view))
            {
                // Rewriting the state file with only a new temperature is enough for the open view
                // to show the change; no action is run.
                File.WriteAllText(host.StatePath, Card(0, GoodCard.Replace("temperature = 52", "temperature = 61")));
                UiDriver.WaitFor(() => Text(view, "temperatureLB") == "61" ? view : null);
                // Appending a card at gw 1 adds welrobexb beside welrobexa in the tree.
                File.AppendAllText(host.StatePath, Card(1, GoodCard));
                UiDriver.WaitFor(() => Node(console, "FlashMAX II Manager", Environment.MachineName, "welrobexb"));
                // A card that leaves takes its view along, and the view's performance timer.
                System.Threading.Timer timer = UiDriver.Field<System.Threading.Timer>(view, "perfTimer");
                // Keeping only the card at gw 1 removes welrobexa; the timer was taken earlier,
                // while the view could still be read.
                File.WriteAllText(host.StatePath, Card(1, GoodCard));
                UiDriver.WaitFor(() => UiDriver.On(console, () => view.IsDisposed) ? view : null);
                // Timer.Change throws ObjectDisposedException once the timer is disposed, which
                // shows that the view's disposal reached it.
                Assert.Throws<ObjectDisposedException>(() => timer.Change(0, 1000));
            }
        }

        [Fact]
        public void DiagnosticsAreWrittenIntoTheChosenFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "welrobex-test-diags");
            Directory.CreateDirectory(folder);
            ConsoleWindow console;
            CardControl view;
            using (UiDriver host = OpenCard(GoodCard, out console, out view))
            {
                Action(console, "Generate Diagnostics...");
                DiagsForm diags = host.Form<DiagsForm>();
                // The folder box starts on Bin, before the test points it at the temp folder.
                Assert.Equal(Bin, Text(diags, "reportsDirTB"));
                UiDriver.On(diags, () => UiDriver.Field<TextBox>(diags, "reportsDirTB").Text = folder);
                Press(diags, "okBtn");
                host.Answer("OK");
                Assert.Equal("Diagnostic logs collected successfully.", host.Answer());
                UiDriver.WaitFor(() => UiDriver.On(console, () => diags.Visible) ? null : diags);
                // One report file is expected in a welrobex-diags-data subfolder; Single fails if
                // there are none or several.
                string report = Directory.GetFiles(Path.Combine(folder, "welrobex-diags-data")).Single();
                Assert.Contains("serial = DX2200A00117", File.ReadAllText(report));
            }
            // The folder is deleted after the using block, so the console is closed before its
            // output folder goes.
            Directory.Delete(folder, true);
        }

        [Fact]
        public void DiagnosticsRefuseAFolderThatDoesNotExist()
        {
            ConsoleWindow console;
            using (UiDriver host = Open(Card(0, GoodCard), out console))
            {
                Select<SystemOverviewControl>(console, CardA.Take(2).ToArray());
                Action(console, "Generate Diagnostics...");
                DiagsForm diags = host.Form<DiagsForm>();
                UiDriver.On(diags, () => UiDriver.Field<TextBox>(diags, "reportsDirTB").Text = "/no/such/folder");
                Press(diags, "okBtn");
                // The refusal names the given path and leaves the dialog open, so Cancel closes it
                // before the console window is looked up again.
                Assert.StartsWith("/no/such/folder Folder doesnot Exists.", host.Answer());
                Press(diags, "cancelBtn");
                host.Form<ConsoleWindow>();
            }
        }

        [Fact]
        public void FirmwareMigrationStartsTheToolOrSaysItIsMissing()
        {
            ConsoleWindow console;
            using (UiDriver host = Open(Card(0, GoodCard), out console))
            {
                Select<SystemOverviewControl>(console, CardA.Take(2).ToArray());
                Action(console, "Firmware Migration...");
                try
                {
                    // With the title anchored by ^ and $, xdotool prints a window id only for an
                    // exact match; empty output means the window has not appeared yet.
                    UiDriver.WaitFor(() => UiDriver.Run("xdotool", "search --name \"^FlashMAX II Firmware Update Tool$\"").Trim() != "" ? console : null);
                }
                finally
                {
                    // In finally, so the started tool is killed even if the wait fails.
                    UiDriver.Run("pkill", "-f FirmwareUtility.exe");
                }

                string tool = Path.Combine(Bin, "FirmwareUtility.exe");
                // Moving the executable aside sends the second launch down the not-found path;
                // finally moves it back so later tests still find it.
                File.Move(tool, tool + ".away");
                try
                {
                    Action(console, "Firmware Migration...");
                    Assert.Equal("Firmware Update Tool's Executable not found with welrobex-snapin.dll", host.Answer());
                }
                finally
                {
                    File.Move(tool + ".away", tool);
                }
            }
        }
    }
}
