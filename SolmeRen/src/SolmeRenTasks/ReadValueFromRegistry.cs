/*
 * Turns a node's registry attributes into a path. It picks a root hive from a short code, opens a
 * key read-only, reads one string value and places it between a prefix and a suffix. An unknown
 * hive or a missing key gives an empty string.
 */
using System;
using System.Xml;
using System.IO;
using Fenlelio;
using Microsoft.Win32;

namespace SolmeRen.SolmeRenTasks
{
    static class ReadValueFromRegistry
    {
        public static string GetValueFromRegistryKey(XmlNode node)
        {
            string kpfPath = string.Empty;
            string regKey = XmlUtilities.GetXmlAttribute(node, "regKey");
            string regRoot = XmlUtilities.GetXmlAttribute(node, "regRoot");
            string regSubKey = XmlUtilities.GetXmlAttribute(node, "regSubKey");
            string regValuePrefix = XmlUtilities.GetXmlAttribute(node, "regValuePrefix");
            string regValueSuffix = XmlUtilities.GetXmlAttribute(node, "regValueSuffix");

            // Get the root key.
            RegistryKey rootKey = GetRootRegistryKey(regRoot);

            // If bad key then return empty string.
            if (rootKey != null)
            {
                // open the registry key
                RegistryKey registryKey = rootKey.OpenSubKey(regKey, false);

                // regSubKey is used as the value name inside the opened key; a missing value
                // yields the empty default, and the cast requires the value to be stored as a
                // string.
                if (registryKey != null)
                {
                    // Read the value.
                    kpfPath = (string) registryKey.GetValue(regSubKey, string.Empty);

                    // Add on user specified path if the value was not empty.
                    if (kpfPath != string.Empty)
                    {
                        // Path.Combine drops the prefix when the value is itself rooted: prefix
                        // "Tools", value "App", suffix "a.kpf" gives "Tools\App\a.kpf", but value
                        // "C:\App" gives "C:\App\a.kpf".
                        kpfPath = Path.Combine(regValuePrefix, kpfPath);
                        kpfPath = Path.Combine(kpfPath, regValueSuffix);
                    }
                }
            }
            return kpfPath;
        }

        private static RegistryKey GetRootRegistryKey(string regRoot)
        {
            RegistryKey rootKey = null;
            // Upper-casing makes the code case-insensitive, so "hkcu" works; any code outside
            // these five leaves null.
            switch (regRoot.ToUpper())
            {
                case "HKLM":
                    rootKey = Registry.LocalMachine;
                    break;

                case "HKCC":
                    rootKey = Registry.CurrentConfig;
                    break;

                case "HKCR":
                    rootKey = Registry.ClassesRoot;
                    break;

                case "HKU":
                    rootKey = Registry.Users;
                    break;

                case "HKCU":
                    rootKey = Registry.CurrentUser;
                    break;
            }

            return rootKey;
        }
    }
}
