// STAND-IN for MMC 3.0's SnapInInstaller: installutil runs it to register the snap-ins of the assembly
// (those with SnapInSettings) where the console stand-in (Host/) finds them, and to unregister them.
using System;
using System.Collections;
using System.Configuration.Install;
using System.IO;
using System.Reflection;
using Microsoft.Win32;

namespace Microsoft.ManagementConsole
{
    public class SnapInInstaller : Installer
    {
        internal const string SnapInsKey = "SOFTWARE\\Microsoft\\MMC\\SnapIns";

        // Mono's installutil /u raises OnBeforeUninstall, then calls Install: that is an uninstall then.
        private bool uninstalling;

        protected override void OnBeforeUninstall(IDictionary savedState)
        {
            uninstalling = true;
            base.OnBeforeUninstall(savedState);
        }

        public override void Install(IDictionary stateSaver)
        {
            if (uninstalling)
            {
                Uninstall(stateSaver);
                return;
            }
            base.Install(stateSaver);
            Assembly assembly = GetType().Assembly;
            foreach (Type type in assembly.GetTypes())
            {
                SnapInSettingsAttribute settings = (SnapInSettingsAttribute)Attribute.GetCustomAttribute(type, typeof(SnapInSettingsAttribute));
                if (settings == null || !typeof(SnapIn).IsAssignableFrom(type))
                    continue;
                // Only these six values are written, with no StandAlone or NodeTypes subkeys,
                // unlike MMC 3.0's SnapInInstaller, which writes those too so that MMC can offer
                // the snap-in.
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(SnapInsKey + "\\FX:{" + settings.Guid + "}"))
                {
                    key.SetValue("Type", type.AssemblyQualifiedName);
                    key.SetValue("ApplicationBase", Path.GetDirectoryName(assembly.Location));
                    key.SetValue("ModuleName", Path.GetFileName(assembly.Location));
                    key.SetValue("NameString", settings.DisplayName ?? type.Name);
                    key.SetValue("Description", settings.Description ?? string.Empty);
                    key.SetValue("Provider", settings.Vendor ?? string.Empty);
                }
                Console.WriteLine("Registered snap-in " + settings.DisplayName + " {" + settings.Guid + "}");
            }
        }

        public override void Uninstall(IDictionary savedState)
        {
            base.Uninstall(savedState);
            foreach (Type type in GetType().Assembly.GetTypes())
            {
                SnapInSettingsAttribute settings = (SnapInSettingsAttribute)Attribute.GetCustomAttribute(type, typeof(SnapInSettingsAttribute));
                if (settings != null)
                    Registry.LocalMachine.DeleteSubKeyTree(SnapInsKey + "\\FX:{" + settings.Guid + "}", false);
            }
        }
    }
}
