using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FirmwareUtility;
using Xunit;

namespace FlashMAX.Tests
{
    public class FirmwareToolTests
    {
        const string TwoCards = @"
[card]
gw = 0
bus = 4
devid = 0x41
platters = 1
fw = 60174
latest_fw = 67445
[card]
gw = 1
bus = 5
devid = 0x42
platters = 2
fw = 67445
latest_fw = 67445
";

        static string[][] Rows(DataGridView grid)
        {
            return UiDriver.On(grid, () => grid.Rows.Cast<DataGridViewRow>()
                .Select(r => new[] { (string)r.Cells["Device"].Value, (string)r.Cells["Installed"].Value, (string)r.Cells["New"].Value, (string)r.Cells["Status"].Value })
                .ToArray());
        }

        [Fact]
        public void StartListsTheCardsWithTheirVersionsAndStatus()
        {
            using (var tool = new UiDriver(typeof(DaltevikFirmwareMigrate).Assembly, TwoCards))
            {
                var form = tool.Form<DaltevikFirmwareMigrate>();
                var grid = UiDriver.Field<DataGridView>(form, "dgvCards");
                string[][] rows = UiDriver.WaitFor(() => { var r = Rows(grid); return r.Length == 2 ? r : null; });
                Assert.Equal(new[] { "welrobexa", "60174", "67445", "Update Recommended" }, rows[0]);
                Assert.Equal(new[] { "welrobexb", "67445", "67445", "Up to Date" }, rows[1]);
                Assert.Equal(Color.Orange, UiDriver.On(grid, () => grid.Rows[0].Cells["Status"].Style.BackColor));
            }
        }

        [Fact]
        public void StartWithoutCardsSaysTheyAreMissingAndCloses()
        {
            using (var tool = new UiDriver(typeof(DaltevikFirmwareMigrate).Assembly, "driver_version = 3.3.0\n"))
            {
                Assert.StartsWith("Missing FlashMAX II card(s)", tool.Answer());
                Assert.True(tool.Exited());
            }
        }

        [Fact]
        public void StartWithAnUnreadableCardListSaysTheErrorCode()
        {
            using (var tool = new UiDriver(typeof(DaltevikFirmwareMigrate).Assembly, null))
            {
                Assert.Equal("Failed to get FlashMAX II cards. Error code : 2", tool.Answer());
                Assert.True(tool.Exited());
            }
        }
    }
}
