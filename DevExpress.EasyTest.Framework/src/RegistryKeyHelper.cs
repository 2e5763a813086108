using System;
using Microsoft.Win32;

namespace DevExpress.EasyTest.Framework {
    public static class RegistryKeyHelper {
        /// <summary>
        /// Opens a key given by its full path, such as "HKEY_CURRENT_USER\Software\X"; null when
        /// the key does not exist.
        /// </summary>
        public static RegistryKey GetRegistryKey(string keyPath) {
            int separator = keyPath.IndexOf('\\');
            string hive = separator == -1 ? keyPath : keyPath.Substring(0, separator);
            RegistryKey root;
            switch(hive.ToUpper()) {
                case "HKEY_CURRENT_USER": root = Registry.CurrentUser; break;
                case "HKEY_LOCAL_MACHINE": root = Registry.LocalMachine; break;
                case "HKEY_CLASSES_ROOT": root = Registry.ClassesRoot; break;
                case "HKEY_USERS": root = Registry.Users; break;
                default: throw new ArgumentException(string.Format("Unknown registry hive '{0}'", hive));
            }
            return separator == -1 ? root : root.OpenSubKey(keyPath.Substring(separator + 1));
        }
    }
}
