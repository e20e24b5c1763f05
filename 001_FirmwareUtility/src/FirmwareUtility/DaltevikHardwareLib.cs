using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace FirmwareUtility
{
    /// <summary>
    /// What the tool asks of the disks that a card's drives are: Storage Pool membership (from the
    /// SDK, as the snap-in's drive mapping asks it) and taking a disk offline or online.
    /// </summary>
    public class DaltevikHardwareLib
    {
        private const int MAX_PART_PER_GW = 2;
        private const int MAX_LEN = 520;

        [DllImport("welrobex.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern int DaltevikGetConcreteStorPoolInfo(int ctrl_id, int drive_id, ref bool csp_usage,
            StringBuilder disk_name, int disk_len, StringBuilder csp_name, int csp_len);

        /// <summary>Whether a drive of the card with this gateway id is in a Storage Pool.</summary>
        public static bool DaltevikGetStoragePoolStatus(int gwId)
        {
            for (int drive = 0; drive < MAX_PART_PER_GW; drive++)
            {
                bool cspUsage = false;
                StringBuilder diskName = new StringBuilder(MAX_LEN);
                StringBuilder cspName = new StringBuilder(MAX_LEN);
                int rc = DaltevikGetConcreteStorPoolInfo(gwId, drive, ref cspUsage, diskName, MAX_LEN, cspName, MAX_LEN);
                Debug.WriteLine(string.Format("DaltevikGetConcreteStorPoolInfo({0}, {1}) = {2}: {3} {4}", gwId, drive, rc, diskName, cspName));
                if (rc == 0 && cspUsage)
                    return true;
            }
            return false;
        }

        public static void DaltevikOfflineDisk(int index)
        {
            RunDiskPart(index, "offline");
        }

        public static void DaltevikOnlineDisk(int index)
        {
            RunDiskPart(index, "online");
        }

        // diskpart takes the disk of this Windows disk number offline or online.
        private static void RunDiskPart(int index, string verb)
        {
            string script = Path.GetTempFileName();
            File.WriteAllText(script, "select disk " + index + "\r\n" + verb + " disk\r\n");
            ProcessStartInfo startInfo = new ProcessStartInfo("diskpart.exe", "/s \"" + script + "\"");
            startInfo.UseShellExecute = false;
            startInfo.CreateNoWindow = true;
            using (Process process = Process.Start(startInfo))
                process.WaitForExit();
            File.Delete(script);
        }
    }
}
