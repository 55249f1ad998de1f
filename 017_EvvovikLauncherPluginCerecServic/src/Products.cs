/*
 * Finds installed products through EvvovikProductManager and turns each one into a Configuration
 * that holds a display name, an executable path, a version and a beta flag. The four named getters
 * each search one product name and fill a single Configuration from the first installed entry
 * whose properties can be read. The list methods collect every readable entry and, unless a full
 * list is asked for, reduce it to one preferred version. Both routes pass each registered path
 * through ChangingPath, which swaps it for an ortho executable found under the same directory when
 * one exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Evvovik.Framework.Plugin;
using EvvovikCleaner;


namespace Evvovik.Launcher.Plugin.CerecService
{
    public class Products
    {
        /// <summary>
        /// Name keeps the fixed display text. If no installed entry can be read, Path and
        /// VersionNumber stay null.
        /// </summary>
        public Configuration GetCerecOrthoConfiguration()
        {
            var configuration = new Configuration { Name = "CEREC Ortho SW" };
            string[] appProductNames = new string[] { "CERECOrtho" };
            GetConfiguration(configuration, ref appProductNames);
            return configuration;
        }

        /// <summary>
        /// Same pattern as the ortho getter; only the display name and the searched product name
        /// differ.
        /// </summary>
        public Configuration GetCerecConfiguration()
        {
            var configuration = new Configuration { Name = "CEREC SW" };
            string[] appProductNames = new string[] { "CEREC" };
            GetConfiguration(configuration, ref appProductNames);
            return configuration;
        }

        public Configuration GetCerecConnectConfiguration()
        {
            var configuration = new Configuration { Name = "CEREC Connect SW" };
            string[] appProductNames = new string[] { "CERECConnect" };
            GetConfiguration(configuration, ref appProductNames);
            return configuration;
        }

        public Configuration GetEvvovikConnectConfiguration()
        {
            var configuration = new Configuration { Name = "Evvovik Connect SW" };
            string[] appProductNames = new string[] { "EvvovikConnect" };
            GetConfiguration(configuration, ref appProductNames);
            return configuration;
        }

        /// <summary>
        /// Searches one product name and overwrites every returned entry's Name with the search
        /// text, so all results share it. It then applies ValidConfigurationsList. An empty list is
        /// returned before any renaming or filtering.
        /// </summary>
        public IList<Configuration> GetConfiguration(string name, bool fullList)
        {
            Console.WriteLine("Search for {0}", name);
            var configurations = GetConfigurations(new[] { name });
            if (configurations == null || configurations.Count == 0)
            {
                return configurations;
            }

            foreach (var configuration in configurations)
            {
                configuration.Name = name;
            }

            return ValidConfigurationsList(configurations, fullList);
        }

        /// <summary>
        /// Runs the single-name search for each name in EvvovikProductManager.AppProductNames and
        /// flattens the results. With fullList false, the result holds at most one entry per name.
        /// </summary>
        public IList<Configuration> GetConfigurations(bool fullList)
        {
            return EvvovikProductManager.AppProductNames
                .SelectMany(appProductName => GetConfiguration(appProductName, fullList))
                .ToList();
        }

        /// <summary>
        /// Searches path and all its subdirectories for executables matching *ortho*sw*.exe. It
        /// returns the first path Directory.GetFiles yields, or an empty string when nothing
        /// matches. A directory that does not exist makes GetFiles throw.
        /// </summary>
        public static string GetFile(string path)
        {
            var ortho = Directory.GetFiles(path, "*ortho*sw*.exe", SearchOption.AllDirectories);

            return !ortho.Any() ? string.Empty : ortho.FirstOrDefault();
        }

        /// <summary>
        /// Same recursive search, but with a pattern supplied by the caller, which may use * and ?
        /// wildcards.
        /// </summary>
        public static string GetFile(string path, string fileName)
        {
            var files = Directory.GetFiles(path, fileName, SearchOption.AllDirectories);

            return !files.Any() ? string.Empty : files.FirstOrDefault();
        }

        /// <summary>
        /// With fullList set, or with at most one entry, the input list is returned as it is.
        /// Otherwise a new one-element list is built. If every entry is beta, the highest
        /// VersionNumber wins; if not, betas are ignored and the highest release wins. Example: 2.0
        /// beta, 1.5 release and 1.4 release give 1.5, while 2.0 beta and 2.1 beta give 2.1.
        /// Because the comparison uses strict &gt;, the earlier of two equal versions is kept.
        /// </summary>
        public static IList<Configuration> ValidConfigurationsList(IList<Configuration> configurations, bool fullList)
        {
            if (fullList || configurations.Count <= 1)
            {
                return configurations;
            }

            Configuration result = null;
            var onlyBeta = configurations.All(c => c.IsBeta);
            if (onlyBeta)
            {
                foreach (var configuration in configurations)
                {
                    if (result == null)
                    {
                        result = configuration;
                    }
                    else if (configuration.VersionNumber > result.VersionNumber)
                    {
                        result = configuration;
                    }
                }
            }
            else
            {
                // This branch runs only when at least one entry is not beta, so result always ends
                // non-null here.
                foreach (var configuration in configurations)
                {
                    if (result == null && !configuration.IsBeta)
                    {
                        result = configuration;
                    }
                    else if (result != null && !configuration.IsBeta && configuration.VersionNumber > result.VersionNumber)
                    {
                        result = configuration;
                    }
                }
            }
            return new List<Configuration> {result};
        }

        /// <summary>
        /// Builds one Configuration for each installed product code whose properties can be read.
        /// Codes that fail are logged as errors and left out. The returned list is never null; it
        /// is empty when nothing is installed.
        /// </summary>
        private static IList<Configuration> GetConfigurations(string[] mySearchAppProductNames)
        {
            var evvovikCleaner = new EvvovikProductManager();
            var installedProductCodes = evvovikCleaner.FindInstalledProductCodesGenerically(mySearchAppProductNames);
            IList<Configuration> configurations = new List<Configuration>();
            if (installedProductCodes.Count == 0)
            {
                Console.WriteLine("No installed products found");
            }
            else
            {
                foreach (string productCode in installedProductCodes)
                {
                    WebApiHelper.Logger.Trace("Found productcode: " + productCode);
                    var appProductName = string.Empty;
                    var applicationPath = string.Empty;
                    var ReleaseType = string.Empty;
                    var versionMajor = string.Empty;
                    var versionMinor = string.Empty;

                    // The properties are filled through the ref strings, and the boolean result
                    // tells whether the read worked.
                    if (evvovikCleaner.GetInstalledProductProperties(productCode, ref appProductName, ref versionMajor,
                        ref versionMinor, ref applicationPath, ref ReleaseType))
                    {
                        Console.WriteLine("AppProductName: " + appProductName);
                        Console.WriteLine("Fullversion: " + versionMajor + "." + versionMinor);
                        Console.WriteLine("ApplicationPath: " + applicationPath);
                        Console.WriteLine("ReleaseType: " + ReleaseType);

                        // Only versionMajor is parsed into VersionNumber; versionMinor is only
                        // printed. IsBeta is true when the release type, lowercased, equals beta,
                        // so Beta and BETA count too.
                        var configuration = new Configuration
                        {
                            VersionNumber = Version.Parse(versionMajor),
                            Path = ChangingPath(applicationPath),
                            Name = appProductName,
                            IsBeta = (ReleaseType.ToLower() == "beta")
                        };

                        WebApiHelper.Logger.Trace("Installation path is found: {0}", applicationPath);
                        // The change is logged only when ChangingPath replaced the registered path
                        // with a found executable.
                        if (!string.Equals(applicationPath, configuration.Path))
                        {
                            WebApiHelper.Logger.Trace("was changed to: {0}", configuration.Path);
                        }
                        
                        configurations.Add(configuration);
                    }
                    else
                    {
                        var version = versionMajor + "." + versionMinor;
                        WebApiHelper.Logger.Error("Problem found with productcode: {0} (AppProductName: {1} - Fullversion: {2} - ApplicationPath: {3} - ReleaseType: {4})",
                            productCode, appProductName, version, applicationPath, ReleaseType);
                    }
                }

                Console.WriteLine(Environment.NewLine + "All done");
            }

            return configurations;
        }

        /// <summary>
        /// Fills the caller's Configuration in place from the first product code whose properties
        /// can be read, then stops. Name is never changed here. Both branches after the path step
        /// break, so at most one installed entry is used.
        /// </summary>
        private static void GetConfiguration(Configuration configuration, ref string[] mySearchAppProductNames)
        {
            var evvovikCleaner = new EvvovikProductManager();
            var installedProductCodes = evvovikCleaner.FindInstalledProductCodesGenerically(mySearchAppProductNames);

            if (installedProductCodes.Count == 0)
            {
                WebApiHelper.Logger.Trace("No installed products found");
                return;
            }

            foreach (string productCode in installedProductCodes)
            {
                WebApiHelper.Logger.Trace(Environment.NewLine + "Found productcode: " + productCode);
                var appProductName = string.Empty;
                var applicationPath = string.Empty;
                var ReleaseType = string.Empty;
                var versionMajor = string.Empty;
                var versionMinor = string.Empty;

                if (evvovikCleaner.GetInstalledProductProperties(productCode, ref appProductName, ref versionMajor,
                    ref versionMinor, ref applicationPath, ref ReleaseType))
                {
                    Console.WriteLine("AppProductName: " + appProductName);
                    Console.WriteLine("Fullversion: " + versionMajor + "." + versionMinor);
                    Console.WriteLine("ApplicationPath: " + applicationPath);
                    Console.WriteLine("ReleaseType: " + ReleaseType);
                }
                else
                {
                    // Entries that cannot be read move on to the next product code, so Path and
                    // VersionNumber stay unset only if every entry fails.
                    continue;
                }

                // Entries whose properties cannot be read are skipped. A versionMajor without a
                // major.minor form still makes Version.Parse throw.
                configuration.VersionNumber = Version.Parse(versionMajor);

                WebApiHelper.Logger.Trace("Installation path is found: {0}", applicationPath);
                configuration.Path = ChangingPath(applicationPath);

                // Equal paths mean no ortho executable replaced the registered path, so the change
                // message is skipped.
                if (string.Equals(applicationPath, configuration.Path))
                {
                    break;
                }

                WebApiHelper.Logger.Trace("was changed to: {0}", configuration.Path);

                break;
            }
            Console.WriteLine(Environment.NewLine + "All done");
        }

        /// <summary>
        /// Example: C:\Apps\X\app.exe gives the directory C:\Apps\X. If C:\Apps\X\bin\OrthoSW.exe
        /// exists, that path is returned; otherwise the original is returned. A bare file name has
        /// no directory part and comes back unchanged. This search runs for every product, not only
        /// ortho ones.
        /// </summary>
        private static string ChangingPath(string applicationPath)
        {
            var location = Path.GetDirectoryName(applicationPath);
            if (string.IsNullOrEmpty(location))
            {
                return applicationPath;
            }
            var normalPath = GetFile(location);
            if (!string.IsNullOrEmpty(normalPath))
            {
                return normalPath;
            }

            return applicationPath;
        }

        /// <summary>
        /// Data holder used by both lookup routes. ValidConfigurationsList compares VersionNumber
        /// with Version ordering and filters on IsBeta.
        /// </summary>
        public class Configuration
        {
            public string Name { get; set; }

            public string Path { get; set; }

            public Version VersionNumber { get; set; }

            public bool IsBeta { get; set; }
        }
    }
}
