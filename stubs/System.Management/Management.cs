// STAND-IN for WMI (System.Management): only the members that the FlashMAX II tools call.
// Each query is answered from this machine: /etc/os-release, /proc, /sys/block.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ManagementException : SystemException
    {
        public ManagementException(string message) : base(message) { }
    }

    public class ObjectQuery
    {
        public ObjectQuery(string query) { QueryString = query; }

        public virtual string QueryString { get; set; }

        // The class that a "select ... from <class>" query names.
        internal string ClassName
        {
            get
            {
                Match m = Regex.Match(QueryString, @"^\s*select\s+.+?\s+from\s+(\w+)", RegexOptions.IgnoreCase);
                return m.Success ? m.Groups[1].Value : QueryString.Trim();
            }
        }
    }

    public class WqlObjectQuery : ObjectQuery
    {
        public WqlObjectQuery(string query) : base(query) { }
    }

    public class SelectQuery : WqlObjectQuery
    {
        public SelectQuery(string queryOrClassName)
            : base(queryOrClassName.Trim().Contains(" ") ? queryOrClassName : "select * from " + queryOrClassName.Trim()) { }
    }

    public class ManagementBaseObject
    {
        private readonly Dictionary<string, object> properties;

        internal ManagementBaseObject(Dictionary<string, object> properties) { this.properties = properties; }

        public object this[string propertyName]
        {
            get
            {
                object value;
                if (!properties.TryGetValue(propertyName, out value))
                    throw new ManagementException("Not found");
                return value;
            }
        }
    }

    public class ManagementObject : ManagementBaseObject
    {
        internal ManagementObject(Dictionary<string, object> properties) : base(properties) { }
    }

    public class ManagementObjectCollection : ICollection, IEnumerable, IDisposable
    {
        private readonly List<ManagementObject> objects;

        internal ManagementObjectCollection(List<ManagementObject> objects) { this.objects = objects; }

        public int Count { get { return objects.Count; } }
        public bool IsSynchronized { get { return false; } }
        public object SyncRoot { get { return this; } }
        public void CopyTo(Array array, int index) { ((ICollection)objects).CopyTo(array, index); }
        public void Dispose() { }
        public ManagementObjectEnumerator GetEnumerator() { return new ManagementObjectEnumerator(objects); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        public class ManagementObjectEnumerator : IEnumerator, IDisposable
        {
            private readonly List<ManagementObject> objects;
            private int index = -1;

            internal ManagementObjectEnumerator(List<ManagementObject> objects) { this.objects = objects; }

            public ManagementBaseObject Current { get { return objects[index]; } }
            object IEnumerator.Current { get { return Current; } }
            public bool MoveNext() { return ++index < objects.Count; }
            public void Reset() { index = -1; }
            public void Dispose() { }
        }
    }

    public class ManagementObjectSearcher : IDisposable
    {
        private readonly ObjectQuery query;

        public ManagementObjectSearcher(string queryString) : this(new ObjectQuery(queryString)) { }

        public ManagementObjectSearcher(ObjectQuery query) { this.query = query; }

        public ManagementObjectCollection Get()
        {
            // Only the class named after "from" picks the answer, so a select list or a where
            // clause is ignored and every object of that class comes back with all its properties,
            // whereas WMI returns only the objects that match the where clause.
            switch (query.ClassName.ToLowerInvariant())
            {
                case "win32_operatingsystem": return Collection(OperatingSystem());
                case "win32_processor": return Collection(Processor());
                case "win32_computersystem": return Collection(ComputerSystem());
                case "win32_diskdrive": return new ManagementObjectCollection(DiskDrives());
                default: throw new ManagementException("Invalid class");
            }
        }

        public void Dispose() { }

        private static ManagementObjectCollection Collection(Dictionary<string, object> properties)
        {
            return new ManagementObjectCollection(new List<ManagementObject> { new ManagementObject(properties) });
        }

        private static Dictionary<string, string> OsRelease()
        {
            var values = new Dictionary<string, string>();
            if (File.Exists("/etc/os-release"))
                foreach (string line in File.ReadAllLines("/etc/os-release"))
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0)
                        values[line.Substring(0, eq)] = line.Substring(eq + 1).Trim('"');
                }
            return values;
        }

        private static Dictionary<string, object> OperatingSystem()
        {
            Dictionary<string, string> release = OsRelease();
            string caption;
            release.TryGetValue("PRETTY_NAME", out caption);
            return new Dictionary<string, object>
            {
                { "Caption", caption ?? Environment.OSVersion.ToString() },
                { "CSDVersion", null },
                { "BuildNumber", ProcValue("/proc/sys/kernel/osrelease") },
            };
        }

        private static string ProcValue(string file)
        {
            return File.Exists(file) ? File.ReadAllText(file).Trim() : null;
        }

        // "key : value" lines of a /proc file
        private static ILookup<string, string> ProcLines(string file)
        {
            return (File.Exists(file) ? File.ReadAllLines(file) : new string[0]).Where(l => l.Contains(":"))
                .ToLookup(l => l.Substring(0, l.IndexOf(':')).Trim(), l => l.Substring(l.IndexOf(':') + 1).Trim());
        }

        private static Dictionary<string, object> Processor()
        {
            ILookup<string, string> cpuinfo = ProcLines("/proc/cpuinfo");
            string name = cpuinfo["model name"].FirstOrDefault() ??
                string.Format("{0} CPU (implementer {1}, part {2})", ProcValue("/proc/sys/kernel/arch"),
                              cpuinfo["CPU implementer"].FirstOrDefault(), cpuinfo["CPU part"].FirstOrDefault());
            return new Dictionary<string, object>
            {
                { "Name", name },
                { "NumberOfLogicalProcessors", (uint)cpuinfo["processor"].Count() },
            };
        }

        private static Dictionary<string, object> ComputerSystem()
        {
            string total = ProcLines("/proc/meminfo")["MemTotal"].FirstOrDefault() ?? "0 kB";
            return new Dictionary<string, object>
            {
                { "TotalPhysicalMemory", ulong.Parse(total.Split(' ')[0]) * 1024 },
            };
        }

        // The block devices that stand for hardware (those with a device link), in name order.
        private static List<ManagementObject> DiskDrives()
        {
            var disks = new List<ManagementObject>();
            if (!Directory.Exists("/sys/block"))
                return disks;
            string[] names = Directory.GetDirectories("/sys/block").Select(Path.GetFileName)
                .Where(n => Directory.Exists(Path.Combine("/sys/block", n, "device"))).OrderBy(n => n).ToArray();
            for (int i = 0; i < names.Length; i++)
            {
                string vendor = SysValue(names[i], "device/vendor"), model = SysValue(names[i], "device/model");
                disks.Add(new ManagementObject(new Dictionary<string, object>
                {
                    { "Index", (uint)i },
                    { "Model", model ?? names[i] },
                    { "PNPDeviceID", string.Format("DISK&VEN_{0}&PROD_{1}\\{2}", vendor, model, names[i]).ToUpperInvariant() },
                }));
            }
            return disks;
        }

        private static string SysValue(string disk, string file)
        {
            string path = Path.Combine("/sys/block", disk, file);
            return File.Exists(path) ? File.ReadAllText(path).Trim() : null;
        }
    }
}
