/*
 * Reads and writes string values under HKLM\SOFTWARE\YsrPlatformHub\<key> in the 64-bit registry
 * view, whatever the process bitness.
 */
namespace EldeVia.Helper
{
    public class RegistryHelper
    {
        public static Microsoft.Win32.RegistryKey OpenRegistryKey(string key)
        {
            // CreateSubKey opens each level for writing and creates it if missing, so even a read
            // makes the key path exist. It throws when the process may not write to HKLM.
            return Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64).
                CreateSubKey("SOFTWARE").
                CreateSubKey("YsrPlatformHub").
                CreateSubKey(key);
        }

        public static void SetValue(string key, string name, string value)
        {
            using (var registryKey = OpenRegistryKey(key))
            {
                // Stored as REG_SZ, replacing any existing value of that name.
                registryKey.SetValue(name, value, Microsoft.Win32.RegistryValueKind.String);

                var result = registryKey.GetValue(name);

                registryKey.Close();
            }
        }

        public static string GetValue(string key, string name)
        {
            using (var registryKey = OpenRegistryKey(key))
            {
                // Returns null when the value does not exist.
                return registryKey.GetValue(name)?.ToString();
            }
        }
    }
}
