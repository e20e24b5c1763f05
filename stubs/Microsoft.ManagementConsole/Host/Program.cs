// STAND-IN for the Microsoft Management Console (mmc.exe): opens the registered snap-ins.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Microsoft.ManagementConsole.Host
{
    static class Program
    {
        [STAThread]
        static int Main()
        {
            Application.EnableVisualStyles();
            List<SnapIn> snapIns = ConsoleWindow.LoadRegisteredSnapIns();
            if (snapIns.Count == 0)
            {
                MessageBox.Show("No snap-in is registered: register one with installutil.", "Console");
                return 1;
            }
            Application.Run(new ConsoleWindow(snapIns));
            return 0;
        }
    }
}
