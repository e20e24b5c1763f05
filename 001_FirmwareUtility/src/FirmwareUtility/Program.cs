using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

// the snap-in logs through the tool's DaltevikSetEventLog
[assembly: InternalsVisibleTo("welrobex-snapin")]

namespace FirmwareUtility
{
    static class Program
    {
        /// <summary>
        /// FirmwareUtility.exe lists the cards; "FirmwareUtility.exe downgrade pci..." (the RunOnce
        /// command the tool writes before a restart) resumes the downgrade of those cards.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            if (args.Length > 0 && args[0] == "downgrade")
                Application.Run(new DaltevikFirmwareMigrate(args));
            else
                Application.Run(new DaltevikFirmwareMigrate());
        }
    }
}
