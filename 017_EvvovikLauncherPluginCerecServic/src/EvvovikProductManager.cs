// Written from its callers (Products, ConfigurationLauncherController in 017; SoftwareUpdateManager in
// 037, which compiles this file too): the installed products, read
// from the Windows Installer's Uninstall entries (HKLM), as the installer's copy (021 SyreFen) reads them.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

namespace EvvovikCleaner
{
    public partial class EvvovikProductManager
    {
        private const string UninstallKey = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall";

        // Define the products
        public static string[] ProductNames = { "CEREC Connect", "Evvovik Connect", "Connect", "CEREC Ortho", "CEREC Premium CAM", "CEREC Premium", "CEREC Guide", "CEREC", "inLab Stack", "inLab CAM", "inLab" };
        public static string[] AppProductNames = {"CERECConnect","EvvovikConnect",
                         "CERECOrtho","CERECPremiumCAM","CERECPremium","CEREC",
                         "inLabStack","inLabCAM","inLab"};

        /// <summary>
        /// Product codes of the installed products whose app product name (the matched product name
        /// without spaces) is one of the given names; no names: all products.
        /// </summary>
        public List<string> FindInstalledProductCodesGenerically(string[] appProductNames)
        {
            var codes = new List<string>();
            using (var uninstall = Registry.LocalMachine.OpenSubKey(UninstallKey))
            {
                if (uninstall == null)
                {
                    return codes;
                }

                foreach (var code in uninstall.GetSubKeyNames())
                {
                    using (var entry = uninstall.OpenSubKey(code))
                    {
                        var appProductName = AppProductName(entry?.GetValue("DisplayName") as string);
                        if (appProductName != null && (appProductNames.Length == 0 ||
                            appProductNames.Any(n => string.Equals(n, appProductName, StringComparison.OrdinalIgnoreCase))))
                        {
                            codes.Add(code);
                        }
                    }
                }
            }

            return codes;
        }

        /// <summary>
        /// Properties of an installed product: versionMajor is its version without the build number,
        /// versionMinor the build number. False when the product or its version is unknown.
        /// </summary>
        public bool GetInstalledProductProperties(string productCode, ref string appProductName, ref string versionMajor,
            ref string versionMinor, ref string applicationPath, ref string releaseType)
        {
            using (var entry = Registry.LocalMachine.OpenSubKey(UninstallKey + "\\" + productCode))
            {
                appProductName = AppProductName(entry?.GetValue("DisplayName") as string);
                var version = entry?.GetValue("DisplayVersion") as string;
                if (appProductName == null || string.IsNullOrEmpty(version))
                {
                    return false;
                }

                var build = version.LastIndexOf('.');
                versionMajor = build > 0 ? version.Substring(0, build) : version;
                versionMinor = build > 0 ? version.Substring(build + 1) : string.Empty;
                applicationPath = (entry.GetValue("InstallLocation") as string) ?? string.Empty;
                releaseType = (entry.GetValue("ReleaseType") as string) ?? string.Empty;
                return true;
            }
        }

        /// <summary>An installed product's app product name, its version without the build number and the build number.</summary>
        public class EvvovikProductDefinition
        {
            public string AppBaseName;
            public string BaseFullVersion;
            public string BuildVersion;
        }

        /// <summary>True when a product of this name (spaces and case ignored) is installed in exactly this version.</summary>
        public bool IsProductVersionInstalled(string productName, string version)
        {
            var name = (productName ?? string.Empty).Replace(" ", string.Empty);
            return FindInstalledProductCodesGenerically(new[] { name }).Select(GetProductDefinition).Any(p => p != null && string.Equals(
                string.IsNullOrEmpty(p.BuildVersion) ? p.BaseFullVersion : p.BaseFullVersion + "." + p.BuildVersion, version, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Product codes of the installed products named in the filter ("" stands for none, so all match).</summary>
        public List<string> FindProductsGenerically(string[] filter, bool installedOnly)
        {
            return FindInstalledProductCodesGenerically(filter.Where(f => !string.IsNullOrEmpty(f)).ToArray());
        }

        /// <summary>The definition of an installed product; null when the product or its version is unknown.</summary>
        public EvvovikProductDefinition GetProductDefinition(string productCode)
        {
            string appProductName = null, versionMajor = null, versionMinor = null, applicationPath = null, releaseType = null;
            return GetInstalledProductProperties(productCode, ref appProductName, ref versionMajor, ref versionMinor, ref applicationPath, ref releaseType)
                ? new EvvovikProductDefinition { AppBaseName = appProductName, BaseFullVersion = versionMajor, BuildVersion = versionMinor }
                : null;
        }

        private static string AppProductName(string displayName)
        {
            if (string.IsNullOrEmpty(displayName))
            {
                return null;
            }

            var productName = ProductNames.FirstOrDefault(p => displayName.StartsWith(p, StringComparison.OrdinalIgnoreCase));
            return productName?.Replace(" ", string.Empty);
        }
    }
}
