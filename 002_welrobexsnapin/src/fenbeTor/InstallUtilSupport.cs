/*
 * Registers the snap-in with the management console when installed through the installer tool.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Management;
using System.Security.Principal;
using Microsoft.ManagementConsole;

namespace fenbeTor
{
    [RunInstaller(true)]
    public class InstallUtilSupport : SnapInInstaller
    {
        public InstallUtilSupport()
        {
        }
    }
}
