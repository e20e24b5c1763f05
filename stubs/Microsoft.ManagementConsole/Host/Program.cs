// STAND-IN for the Microsoft Management Console (mmc.exe): opens the registered snap-ins.
using System;
using System.Windows.Forms;

namespace Microsoft.ManagementConsole.Host
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new ConsoleWindow());
        }
    }
}
