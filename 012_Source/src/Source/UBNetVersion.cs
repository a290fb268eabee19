using Microsoft.Win32;
using System;

namespace ValdaLin
{
    public class UBNetVersion
    {
        public static NetVersion GetLastVersion()
        {
            using (RegistryKey netFramework4Key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full\"))
            {
                if (netFramework4Key != null)
                {
                    int releaseKey = Convert.ToInt32(netFramework4Key.GetValue("Release"));
                    NetVersion netVersion = CheckFor45DotVersion(releaseKey);
                    if (netVersion != NetVersion.VersionNone)
                    {
                        return netVersion;
                    }
                }
            }

            NetVersion maxVersion = NetVersion.VersionNone;

            // Opens the registry key for the .NET Framework entry. 
            using (RegistryKey ndpKey =
            RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine, "").OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\"))
            {
                foreach (string versionKeyName in ndpKey.GetSubKeyNames())
                {
                    if (versionKeyName.StartsWith("v"))
                    {

                        RegistryKey versionKey = ndpKey.OpenSubKey(versionKeyName);
                        string version = (string)versionKey.GetValue("Version", "");
                        string sp = versionKey.GetValue("SP", "").ToString();
                        string install = versionKey.GetValue("Install", "").ToString();

                        switch (versionKeyName)
                        {
                            case "v1.1.4322":
                                maxVersion = NetVersion.Version11;
                                break;
                            case "v2.0.50727":
                                maxVersion = NetVersion.Version20;
                                break;
                            case "v3.0":
                                maxVersion = NetVersion.Version30;
                                break;
                            case "v3.5":
                                maxVersion = NetVersion.Version35;
                                break;
                            case "v4":
                            case "v4.0":
                                maxVersion = NetVersion.Version40;
                                break;
                        }
                    }
                }
                return maxVersion;
            }
        }

        public enum NetVersion
        {
            VersionNone,
            Version11,
            Version20,
            Version30,
            Version35,
            Version40,
            Version45,
            Version451,
            Version452,
            Version46RC,
            Version46,
            Version461,
            Version462,
            Version47,
            Version471,
            Version472,
            Version48
        }

        // Checking the version using >= will enable forward compatibility, 
        // however you should always compile your code on newer versions of  
        // the framework to ensure compatibility with new releases and future versions. 
        private static NetVersion CheckFor45DotVersion(int releaseKey)
        {
            if (releaseKey >= 528040)
            {
                //Version 4.8 or later is installed.
                return NetVersion.Version48;
            }
            else if (releaseKey >= 461808)
            {
                //Version 4.7.2 or later is installed.
                return NetVersion.Version472;
            }
            else if (releaseKey >= 461308)
            {
                //Version 4.7.1 or later is installed.
                return NetVersion.Version471;
            }
            else if (releaseKey >= 460798)
            {
                //Version 4.7 or later is installed.
                return NetVersion.Version47;
            }
            else if (releaseKey >= 394802)
            {
                //Version 4.6.2 or later is installed.
                return NetVersion.Version462;
            }
            else if (releaseKey >= 394254)
            {
                //Version 4.6.1 or later is installed.
                return NetVersion.Version461;
            }
            else if (releaseKey >= 393295)
            {
                //Version 4.6 or later is installed.
                return NetVersion.Version46;
            }
            else if ((releaseKey >= 393273))
            {
                //Version 4.6 RC or later is installed.
                return NetVersion.Version46RC;
            }
            else if ((releaseKey >= 379893))
            {
                //Version 4.5.2 or later is installed.
                return NetVersion.Version452;
            }
            else if ((releaseKey >= 378675))
            {
                //Version 4.5.1 or later is installed.
                return NetVersion.Version451;
            }
            else if ((releaseKey >= 378389))
            {
                //Version 4.5 or later is installed.
                return NetVersion.Version45;
            }

            // This line should never execute. A non-null release key should mean 
            // that 4.5 or later is installed.
            return NetVersion.VersionNone;
        }
    }
}
