/*
 * Drives the firmware update tool through UiDriver on simulated card states and checks its grid
 * rows and colours, its dialogs, its event log entries and the card state it leaves. Each test
 * starts the tool with a state string built from Card entries and waits until the grid has rows.
 * It then acts through clicks or button presses posted to the UI thread, and it answers message
 * boxes in the order the tool raises them. The helpers read controls only inside UiDriver.On.
 * WaitForFlashing blocks until the flashing thread ends, so the final state is checked only after
 * that.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FirmwareUtility;
using Microsoft.Win32;
using Xunit;

namespace FlashMAX.Tests
{
    public class FirmwareToolTests : SimulatedCards
    {
        /// <summary>
        /// Back colour that an updated row's Status cell must have once flashing succeeds.
        /// </summary>
        static readonly Color MigratedColor = Color.FromArgb(147, 255, 147);

        /// <summary>
        /// Installed fw is older than latest_fw, so the card is listed as Update Recommended; after
        /// an update its fw and rom must reach 67445 and 73841.
        /// </summary>
        const string Production = "devid = 0x41; platters = 1; fw = 60174; latest_fw = 67445; rom = 70012";
        static readonly string ProductionCard = Card(0, Production);

        /// <summary>
        /// Returns the driver so that the caller disposes it in a using block; the grid is handed
        /// out only after it has rows, so callers never read an empty grid.
        /// </summary>
        static UiDriver Start(string state, out DaltevikFirmwareMigrate form, out DataGridView grid, params string[] args)
        {
            var tool = new UiDriver(typeof(DaltevikFirmwareMigrate).Assembly, state, args);
            form = tool.Form<DaltevikFirmwareMigrate>();
            var cards = UiDriver.Field<DataGridView>(form, "dgvCards");
            // WaitFor polls until the lambda gives non-null, so a grid without rows keeps it
            // waiting; a state with no cards goes through a bare UiDriver instead.
            UiDriver.WaitFor(() => UiDriver.On(cards, () => cards.Rows.Count > 0 ? cards : null));
            grid = cards;
            return tool;
        }

        static string Cell(DataGridView grid, int row, string column)
        {
            // Convert.ToString turns a null cell value into an empty string, which is why an unset
            // Installed cell compares equal to "".
            return UiDriver.On(grid, () => Convert.ToString(grid.Rows[row].Cells[column].Value));
        }

        static Color StatusColor(DataGridView grid, int row)
        {
            // Reads the cell's own Style, so only a colour that the tool set on that cell counts,
            // not one inherited from the row or the grid.
            return UiDriver.On(grid, () => grid.Rows[row].Cells["Status"].Style.BackColor);
        }

        static T Control<T>(Form form, string name) where T : Control
        {
            return UiDriver.Field<T>(form, name);
        }

        // Waits until the flashing thread has ended.
        static void WaitForFlashing(DaltevikFirmwareMigrate form)
        {
            // The lambda gives null while thread_Flash is alive, so WaitFor returns only once the
            // flashing thread has ended; the field is read on the UI thread.
            UiDriver.WaitFor(() => UiDriver.On(form, () => UiDriver.Field<System.Threading.Thread>(form, "thread_Flash").IsAlive) ? null : form);
        }

        static void WaitForText(Control control, string text)
        {
            // Same polling pattern: returns once the control's text equals the expected text
            // exactly.
            UiDriver.WaitFor(() => UiDriver.On(control, () => control.Text) == text ? control : null);
        }

        [Fact]
        public void StartListsTheCardsWithTheirVersionsAndStatus()
        {
            DaltevikFirmwareMigrate form;
            DataGridView grid;
            // The rows must come out in the order of the cards: the outdated card first, then the
            // one whose fw equals latest_fw, and no others.
            using (Start(ProductionCard + Card(1, "devid = 0x42; platters = 2; fw = 67445; latest_fw = 67445"), out form, out grid))
            {
                string[][] rows = UiDriver.On(grid, () => grid.Rows.Cast<DataGridViewRow>()
                    .Select(r => new[] { "Device", "Installed", "New", "Status" }.Select(c => Convert.ToString(r.Cells[c].Value)).ToArray()).ToArray());
                Assert.Equal(new[] { "welrobexa", "60174", "67445", "Update Recommended" }, rows[0]);
                Assert.Equal(new[] { "welrobexb", "67445", "67445", "Up to Date" }, rows[1]);
                Assert.Equal(2, rows.Length);
                // Only the recommended row's colour is checked; orange goes with Update
                // Recommended.
                Assert.Equal(Color.Orange, StatusColor(grid, 0));
            }
        }

        [Fact]
        public void DisabledOfflineAndUnstartedCardsShowTheirStatus()
        {
            DaltevikFirmwareMigrate form;
            DataGridView grid;
            // The four cards differ only in devnode_status and problem_code. With problem code 22
            // the row reads Device Disabled in red, with 10 it reads Device Offline in yellow,
            // 0x8002 alone gives Offline and 0x2 gives Unknown. The disabled card's Installed cell
            // stays empty.
            using (Start(Card(0, "devid = 0x42; devnode_status = 0x402; problem_code = 22") + Card(1, "devid = 0x42; devnode_status = 0x402; problem_code = 10")
                + Card(2, "devid = 0x42; devnode_status = 0x8002") + Card(3, "devid = 0x42; devnode_status = 0x2"), out form, out grid))
            {
                Assert.Equal("Device Disabled", Cell(grid, 0, "Status"));
                Assert.Equal(Color.Red, StatusColor(grid, 0));
                Assert.Equal("Device Offline", Cell(grid, 1, "Status"));
                Assert.Equal(Color.Yellow, StatusColor(grid, 1));
                Assert.Equal("Device Offline", Cell(grid, 2, "Status"));
                Assert.Equal("Unknown", Cell(grid, 3, "Status"));
                Assert.Equal("", Cell(grid, 0, "Installed"));
            }
        }

        [Fact]
        public void StartWithoutCardsSaysTheyAreMissingAndCloses()
        {
            // A state with a driver version but no card: the tool must warn and exit on its own,
            // so Start, which waits for rows, is not used.
            using (var tool = new UiDriver(typeof(DaltevikFirmwareMigrate).Assembly, "driver_version = 3.3.0\n"))
            {
                Assert.StartsWith("Missing FlashMAX II card(s)", tool.Answer());
                Assert.True(tool.Exited());
            }
        }

        [Fact]
        public void StartWithAnUnreadableCardListSaysTheErrorCode()
        {
            // A null state gives the tool no card list to read; its message must carry error code
            // 2, and the tool must exit.
            using (var tool = new UiDriver(typeof(DaltevikFirmwareMigrate).Assembly, null))
            {
                Assert.Equal("Failed to get FlashMAX II cards. Error code : 2", tool.Answer());
                Assert.True(tool.Exited());
            }
        }

        [Fact]
        public void TheCheckBoxesDriveTheUpdateButton()
        {
            DaltevikFirmwareMigrate form;
            DataGridView grid;
            string outdated = "devid = 0x42; platters = 2; fw = 60174; latest_fw = 67445";
            // Both cards are outdated, so both rows start checked and the header box is checked
            // too.
            using (Start(Card(0, outdated) + Card(1, outdated), out form, out grid))
            {
                var update = Control<Button>(form, "btnUpgrade");
                var header = (DatagridViewCheckBoxHeaderCell)UiDriver.On(grid, () => grid.Columns["Migrate"].HeaderCell);
                Func<bool> enabled = () => UiDriver.On(update, () => update.Enabled);
                // Waits until the tool has checked the header, which happens once every row is
                // checked, before asserting that Update is enabled.
                UiDriver.WaitFor(() => UiDriver.On(grid, () => header.Checked) ? header : null);
                Assert.True(enabled());

                // Click takes a column and then a row: these uncheck the Migrate box of rows 0 and
                // 1, which must disable Update and clear the header box.
                UiDriver.Click(grid, 0, 0);
                UiDriver.Click(grid, 0, 1);
                UiDriver.WaitFor(() => enabled() ? null : update);
                Assert.False(UiDriver.On(grid, () => header.Checked));

                // Row -1 is the header cell; clicking its box must check every row again, here row
                // 1, and enable Update.
                UiDriver.Click(grid, 0, -1);
                UiDriver.WaitFor(() => enabled() ? update : null);
                Assert.Equal(true, UiDriver.On(grid, () => grid.Rows[1].Cells["Migrate"].Value));
                Assert.True(UiDriver.On(grid, () => header.Checked));
            }
        }

        [Fact]
        public void ChoosingAnotherVersionRecomputesTheStatus()
        {
            DaltevikFirmwareMigrate form;
            DataGridView grid;
            // The installed fw equals latest_fw, so the card starts Up to Date; column 3 holds the
            // version combo.
            using (Start(Card(0, "devid = 0x40; platters = 1; fw = 61033; latest_fw = 61033"), out form, out grid))
            {
                Assert.Equal("Up to Date", Cell(grid, 0, "Status"));
                UiDriver.Click(grid, 3, 0);
                var combo = UiDriver.WaitFor(() => UiDriver.On(grid, () => grid.EditingControl as ComboBox));
                // The status is read straight after this, with no wait, so the tool must recompute
                // it while the selection changes. Choosing 60174 against the installed 61033 gives
                // Update Recommended in orange.
                UiDriver.On(grid, () => combo.SelectedItem = "60174");
                Assert.Equal("Update Recommended", Cell(grid, 0, "Status"));
                Assert.Equal(Color.Orange, StatusColor(grid, 0));
            }
        }

        [Fact]
        public void UpdateFlashesTheFirmwareAndTheBootRom()
        {
            DaltevikFirmwareMigrate form;
            DataGridView grid;
            using (var tool = Start(ProductionCard, out form, out grid))
            {
                // Taken before the click so that LastEvent looks only at log entries this update
                // writes.
                DateTime start = DateTime.Now;
                UiDriver.Post(form, () => Control<Button>(form, "btnUpgrade").PerformClick());
                // Answering Yes confirms the update; the prompt's text must list welrobexa after a
                // newline.
                Assert.Contains("selected for Firmware update\nwelrobexa", tool.Answer("Yes"));
                // Waits for the progress label so that the close request below arrives while
                // flashing is under way.
                WaitForText(Control<Label>(form, "lbStatus"), "welrobexa: Programming Primary flash ...");

                // Closing mid-flash must first show an in-progress message and then the success
                // message, answered in that order.
                UiDriver.Post(form, () => form.Close());
                Assert.Equal("FlashMAX II Firmware Upgradation is in progress ...", tool.Answer());
                Assert.StartsWith("The FlashMAX II Firmware has been updated successfully.", tool.Answer());
                WaitForFlashing(form);

                Assert.Equal("Updated", Cell(grid, 0, "Status"));
                Assert.Equal(MigratedColor, StatusColor(grid, 0));
                // Both the firmware and the boot ROM must be flashed: fw goes from 60174 to 67445,
                // and rom goes from 70012 to 73841.
                Assert.Equal("67445", State(tool, 0, "fw"));
                Assert.Equal("73841", State(tool, 0, "rom"));
                Assert.Equal("welrobexa Firmware Updated Successfully", UiDriver.LastEvent("Welrobex-Migrate", start).Message);
            }
        }

        [Fact]
        public void AFailedUpdateShowsTheReasonAndKeepsTheRecommendation()
        {
            DaltevikFirmwareMigrate form;
            DataGridView grid;
            // The appended fail_update line makes the simulated update fail with that text, which
            // must reappear inside the error with rc = 5.
            using (var tool = Start(ProductionCard + "fail_update = Flash verify error\n", out form, out grid))
            {
                DateTime start = DateTime.Now;
                UiDriver.Post(form, () => Control<Button>(form, "btnUpgrade").PerformClick());
                tool.Answer("Yes");
                string error = "welrobexa Firmware Update Failed. Flash verify error. (rc = 5)";
                WaitForText(Control<Label>(form, "lbErrorMessage"), error);
                WaitForFlashing(form);
                // The row must keep Update Recommended, fw must stay at 60174, and the message
                // must be logged as an Error entry.
                Assert.Equal("Update Recommended", Cell(grid, 0, "Status"));
                Assert.Equal("60174", State(tool, 0, "fw"));
                EventLogEntry logged = UiDriver.LastEvent("Welrobex-Migrate", start);
                Assert.Equal(error, logged.Message);
                Assert.Equal(EventLogEntryType.Error, logged.EntryType);
            }
        }

        [Fact]
        public void DowngradeOfAProductionCardAsksForARestart()
        {
            DaltevikFirmwareMigrate form;
            DataGridView grid;
            // Its gateway id is not its place in the list.
            using (var tool = Start(Card(3, "devid = 0x41; platters = 1; fw = 67445; latest_fw = 67445"), out form, out grid))
            {
                // Ticking Downgrade must turn the New column to 60174 and the status to Downgrade
                // Recommended.
                UiDriver.On(form, () => Control<CheckBox>(form, "ckbDowngrade").Checked = true);
                Assert.Equal("60174", Cell(grid, 0, "New"));
                Assert.Equal("Downgrade Recommended", Cell(grid, 0, "Status"));
                UiDriver.Click(grid, 0, 0);
                UiDriver.Post(form, () => Control<Button>(form, "btnUpgrade").PerformClick());
                tool.Answer("Yes");
                // Answering No to the restart prompt leaves the card at 67445 and the row at
                // Restart Required, with the pending downgrade stored in the registry.
                Assert.StartsWith("After reboot, log in to the machine", tool.Answer("No"));
                WaitForFlashing(form);

                Assert.Equal("Restart Required", Cell(grid, 0, "Status"));
                // Opened writable so that the test can delete the value after checking it;
                // otherwise it would stay on the machine for later runs.
                using (RegistryKey runOnce = Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\RunOnce", true))
                {
                    // The expected RunOnce command is the tool's own path followed by downgrade
                    // and the fixed argument 7:0.0.
                    Assert.Equal(Application.ExecutablePath + " downgrade 7:0.0 ", runOnce.GetValue("welrobexMigrateDowngrade"));
                    runOnce.DeleteValue("welrobexMigrateDowngrade");
                }
                using (RegistryKey drive = Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\services\\vgcm\\Parameters\\vgcdrive", true))
                {
                    // The driver's init_drive value must be set to 0; it is deleted afterwards, as
                    // the RunOnce entry is.
                    Assert.Equal(0, drive.GetValue("init_drive"));
                    drive.DeleteValue("init_drive");
                }
                Assert.Equal("67445", State(tool, 0, "fw"));
            }
        }

        [Fact]
        public void StartedToDowngradeItMigratesTheNorAndDowngrades()
        {
            DaltevikFirmwareMigrate form;
            DataGridView grid;
            // Started with the same arguments that the RunOnce entry stores, the tool downgrades
            // without an Update click. It must report success, move fw to 60174 and set nor to v5.
            using (var tool = Start(Card(0, "devid = 0x41; platters = 1; fw = 67445; latest_fw = 67445"), out form, out grid, "downgrade", "4:0.0"))
            {
                Assert.StartsWith("The FlashMAX II Firmware has been downgraded successfully.", tool.Answer());
                WaitForFlashing(form);
                Assert.Equal("Updated", Cell(grid, 0, "Status"));
                Assert.Equal("60174", State(tool, 0, "fw"));
                Assert.Equal("v5", State(tool, 0, "nor"));
            }
        }

        [Fact]
        public void DowngradeIsNotSupportedForOtherDevices()
        {
            DaltevikFirmwareMigrate form;
            DataGridView grid;
            // Another devid, with downgrade ticked: the refusal must appear as a message box, in
            // the error label and in the event log, and fw must stay at 60174.
            using (var tool = Start(Card(0, "devid = 0x50; platters = 1; fw = 60174; latest_fw = 67445; rom = 73841"), out form, out grid))
            {
                DateTime start = DateTime.Now;
                UiDriver.On(form, () => Control<CheckBox>(form, "ckbDowngrade").Checked = true);
                UiDriver.Click(grid, 0, 0);
                UiDriver.Post(form, () => Control<Button>(form, "btnUpgrade").PerformClick());
                tool.Answer("Yes");
                Assert.Equal("Downgrade not supported for device welrobexa", tool.Answer());
                WaitForText(Control<Label>(form, "lbErrorMessage"), "Downgrade not supported for device welrobexa");
                WaitForFlashing(form);
                // Nothing is flashed after the refusal.
                Assert.Equal("Downgrade not supported for device welrobexa", UiDriver.LastEvent("Welrobex-Migrate", start).Message);
                Assert.Equal("60174", State(tool, 0, "fw"));
            }
        }

        [Fact]
        public void DowngradeOfACardInAStoragePoolIsRefused()
        {
            DaltevikFirmwareMigrate form;
            DataGridView grid;
            // A card whose disk is in a storage pool: the downgrade is refused with an error, and
            // the row keeps Downgrade Recommended at fw 67445.
            using (var tool = Start(Card(0, "devid = 0x41; platters = 1; fw = 67445; latest_fw = 67445; p0_disk = 3; p0_pool = Pool1"), out form, out grid))
            {
                UiDriver.On(form, () => Control<CheckBox>(form, "ckbDowngrade").Checked = true);
                UiDriver.Click(grid, 0, 0);
                UiDriver.Post(form, () => Control<Button>(form, "btnUpgrade").PerformClick());
                tool.Answer("Yes");
                Assert.StartsWith("Error: Firmware Update failed for welrobexa. Disk/s on this card has been added Storage Pool!", tool.Answer());
                Assert.Equal("Downgrade Recommended", Cell(grid, 0, "Status"));
                Assert.Equal("67445", State(tool, 0, "fw"));
            }
        }

        [Fact]
        public void ClickingTheDeviceTogglesTheBeaconAndItBlinks()
        {
            DaltevikFirmwareMigrate form;
            DataGridView grid;
            using (var tool = Start(ProductionCard, out form, out grid))
            {
                // Column 1 is Device: a first click must turn the beacon to 1 and make the cell
                // show light green at some point; a second click turns it back to 0.
                UiDriver.Click(grid, 1, 0);
                UiDriver.WaitFor(() => State(tool, 0, "beacon") == "1" ? tool : null);
                UiDriver.WaitFor(() => StatusColorOfDevice(grid) == Color.LightGreen ? grid : null);
                UiDriver.Click(grid, 1, 0);
                UiDriver.WaitFor(() => State(tool, 0, "beacon") == "0" ? tool : null);
            }
        }

        /// <summary>
        /// Device cell colour of row 0, read on the UI thread.
        /// </summary>
        static Color StatusColorOfDevice(DataGridView grid)
        {
            return UiDriver.On(grid, () => grid.Rows[0].Cells["Device"].Style.BackColor);
        }

        [Fact]
        public void SelectingARowShowsThatCardsMissingFile()
        {
            // The boot ROM file sits in welrobex-prep/firmware two folders above the executable;
            // moving it away makes it missing, and finally puts it back even when an assertion
            // fails.
            string rom = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(Application.ExecutablePath)), "welrobex-prep", "firmware", "DaltevikDxe-73841.C9C.romx");
            File.Move(rom, rom + ".away");
            try
            {
                DaltevikFirmwareMigrate form;
                DataGridView grid;
                using (Start(Card(0, "devid = 0x42; platters = 2; fw = 60174; latest_fw = 67445") + Card(1, Production), out form, out grid))
                {
                    var error = Control<Label>(form, "lbErrorMessage");
                    // Selecting row 1, welrobexb, must show the missing boot ROM error and disable
                    // Update; selecting row 0 again must clear the error label.
                    UiDriver.Click(grid, 4, 1);
                    WaitForText(error, "Failed to get FlashMAX II Boot ROM File for welrobexb");
                    Assert.False(UiDriver.On(form, () => Control<Button>(form, "btnUpgrade").Enabled));
                    UiDriver.Click(grid, 4, 0);
                    WaitForText(error, "");
                }
            }
            finally
            {
                File.Move(rom + ".away", rom);
            }
        }

        [Fact]
        public void TheInfoButtonShowsTheAboutBoxAndCancelCloses()
        {
            DaltevikFirmwareMigrate form;
            DataGridView grid;
            using (var tool = Start(ProductionCard, out form, out grid))
            {
                // Help is pressed first, then the info button is clicked at a point inside it; the
                // About box must show product, version and vendor.
                UiDriver.On(form, () => Control<Button>(form, "btnHelp").PerformClick());
                var info = Control<DaltevikButton>(form, "btnInfo");
                UiDriver.Click(info, new Point(12, 12));
                About about = tool.Form<About>();
                Assert.Equal(new[] { "FlashMAX II Firmware Update Tool", "Version 3.3.0.0", "Dalvarex Systems" },
                    UiDriver.On(about, () => new[] { "lbProduct", "lbVersion", "lbVendor" }.Select(l => Control<Label>(about, l).Text).ToArray()));
                UiDriver.On(about, () => about.Close());
                // Waits until the About box stops being modal, that is until it has closed, before
                // Cancel must end the tool.
                UiDriver.WaitFor(() => UiDriver.On(form, () => about.Modal) ? null : about);
                UiDriver.On(form, () => Control<Button>(form, "btnCancel").PerformClick());
                Assert.True(tool.Exited());
            }
        }
    }
}
