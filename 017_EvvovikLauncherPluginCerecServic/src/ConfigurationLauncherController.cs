/*
 * Web API controller that keeps a table of launchable products in step with what is installed;
 * each row holds a name, version, path and user-modified flag. On first construction AddProducts
 * gathers detected configurations, or a fallback search of two fixed install roots, plus a stub
 * executable. It hands each one to AddProduct, which adds or updates it but leaves rows the user
 * has changed alone. Endpoints under api/launcher/config read, insert and update rows, and an
 * update that clears the user flag reruns detection. GetProductNamePath serves the hub's launch
 * lookup, and GetDataFolder finds a program's data folder from a file next to its executable.
 */
using Evvovik.Framework.Plugin;
using Evvovik.Launcher.Plugin.CerecService.Database;
using EvvovikCleaner;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Web.Http;

namespace Evvovik.Launcher.Plugin.CerecService
{
    [RoutePrefix("api")]
    public class ConfigurationLauncherController : WebServiceBaseController
    {
                /// <summary>
                /// Native reader for the data-folder entry of the given config file. The calling
                /// code treats an error value above zero as failure, and the string comes back
                /// marshalled from a BSTR.
                /// </summary>
                [DllImport("NativeLib.dll", EntryPoint = "GetExternalDataPath", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        private static extern string GetExternalDataPath(string file, ref int error);

        private const string ConfigParameters = "ConfigAndGroupParameters.cfg";

        /// <summary>
        /// Static for the process: once one detection pass finishes without an exception, later
        /// controller instances skip LoadConfig. A failed pass leaves it false, so the next
        /// instance tries again.
        /// </summary>
        private static bool _isLoaded = false;
        private const string Route = "launcher";

        public ConfigurationLauncherController() : base(false)
        {
            if (_isLoaded)
            {
                return;
            }

            LoadConfig();
        }

        protected sealed override void LoadConfig()
        {
            if (_isLoaded)
            {
                return;
            }

            // Name and version come from the concrete controller type before the product scan
            // runs.
            Type type = GetType();
            Name = type.Name;
            VersionNumber = AssemblyVersion(type);

            AddProducts();
        }

        /// <summary>
        /// Adds the products.
        /// </summary>
        private static void AddProducts()
        {
            try
            {
                using (var db = new LauncherControllerEntities())
                {
                    var productFound = false;
                    var products = new Products();
                    // The empty-table and filled-table branches take the same steps except for the
                    // user flag given to detected products: false here, and the configuration's
                    // IsBeta value in the other branch.
                    Configuration configItem = db.Configuration.FirstOrDefault();
                    if (configItem == null)
                    {
                        IList<Products.Configuration> configurations = products.GetConfigurations(false);
                        if (configurations.Any())
                        {
                            foreach (Products.Configuration configuration in configurations)
                            {
                                configItem = new Configuration
                                {
                                    Versionnumber = configuration.VersionNumber.ToString(),
                                    Modifiedbyuser = false,
                                    Name = configuration.Name,
                                    Path = configuration.Path
                                };
                                if (AddProduct(db, configItem))
                                {
                                    productFound = true;
                                }
                            }
                        }
                        else
                        {
                            configItem = new Configuration
                            {
                                Path = GetProductConfigurationPath("CEREC*.*", @"*ortho*sw*.exe"),
                                Versionnumber = "0.0.0.0",
                                Name = "CERECOrtho",
                                Modifiedbyuser = false
                            };
                            if (AddProduct(db, configItem))
                            {
                                productFound = true;
                            }
                        }

                        //////////////////////////////////////////////////////////////
                        // Add Dev programm for cerec ortho as an allternative
                        //
                        var stubPath = GetProductConfigurationPath("Stub", "*.exe");
                        // The stub entry is named after its executable. When no stub is found,
                        // both path and name are empty, so AddProduct logs a warning and skips it.
                        configItem = new Configuration
                        {
                            Path = stubPath,
                            Name = Path.GetFileNameWithoutExtension(stubPath),
                            Versionnumber = "0.0.0.0",
                            Modifiedbyuser = false
                        };
                        if (AddProduct(db, configItem))
                        {
                            productFound = true;
                        }
                    }
                    else
                    {
                        IList<Products.Configuration> configurations = products.GetConfigurations(false);
                        if (configurations.Any())
                        {
                            foreach (Products.Configuration configuration in configurations)
                            {
                                configItem = new Configuration
                                {
                                    Modifiedbyuser = configuration.IsBeta,
                                    Name = configuration.Name,
                                    Path = configuration.Path,
                                    Versionnumber = configuration.VersionNumber.ToString()
                                };
                                if (AddProduct(db, configItem))
                                {
                                    productFound = true;
                                }
                            }
                        }
                        else
                        {
                            configItem = new Configuration
                            {
                                Path = GetProductConfigurationPath("CEREC*.*", @"*ortho*sw*.exe"),
                                Versionnumber = "0.0.0.0",
                                Name = "CERECOrtho",
                                Modifiedbyuser = false
                            };
                            if (AddProduct(db, configItem))
                            {
                                productFound = true;
                            }
                        }

                        //////////////////////////////////////////////////////////////
                        // Add Dev programm for cerec ortho as an allternative
                        //
                        var stubPath = GetProductConfigurationPath("Stub", "*.exe");
                        configItem = new Configuration
                        {
                            Path = stubPath,
                            Versionnumber = "0.0.0.0",
                            Name = Path.GetFileNameWithoutExtension(stubPath),
                            Modifiedbyuser = false
                        };
                        if (AddProduct(db, configItem))
                        {
                            productFound = true;
                        }
                    }

                    // SaveChanges runs only when at least one row was marked Added or Modified.
                    if (productFound)
                    {
                        db.SaveChanges();
                    }
                }

                _isLoaded = true;
            }
            catch (Exception e)
            {
                // Errors are only logged, and the table keeps whatever rows it already holds.
                WebApiHelper.Logger.Fatal(e.Message);
            }
        }

        /// <summary>
        /// Adds the product.
        /// </summary>
        /// <param name="db">The database context.</param>
        /// <param name="configuration">The configuration.</param>
        private static bool AddProduct(LauncherControllerEntities db, Configuration configuration)
        {
            bool productFound = false;

            if (IsConfigurationValid(configuration))
            {
                // Rows are matched by name, ignoring case. Example: a stored row with flag false,
                // version 1.0 and path A, matched by a detected 1.1 at path B, gets version 1.1
                // and path B; its name and flag stay. The same version and path, or a flag of
                // true, return false and change nothing.
                if (IsConfigurationExists(db, configuration.Name, out var actualConfiguration))
                {
                    //////////////////////////////////////////////////////////////
                    // Only adding products which aren't changed by user
                    // otherwise it will be overwritten
                    //
                    if ((actualConfiguration.Modifiedbyuser != null && actualConfiguration.Modifiedbyuser.Value) ||
                        (actualConfiguration.Versionnumber == configuration.Versionnumber &&
                         actualConfiguration.Path == configuration.Path))
                    {
                        return false;
                    }

                    actualConfiguration.Versionnumber = configuration.Versionnumber;
                    actualConfiguration.Path = configuration.Path;
                    db.Entry(actualConfiguration).State = System.Data.Entity.EntityState.Modified;
                    productFound = true;
                }
                else
                {
                    // New rows are only attached as Added; the caller saves them.
                    db.Entry(configuration).State = System.Data.Entity.EntityState.Added;
                    productFound = true;
                }
            }
            else
            {
                WebApiHelper.Logger.Warn("Configuration isn't valid, {0}", configuration.Name);
            }

            return productFound;
        }

        [Route(Route + "/config")]
        [HttpGet]
        public List<Configuration> GetConfiguration()
        {
            try
            {
                using (var dataContext = new LauncherControllerEntities())
                {
                    // ToList loads the rows before the context is disposed.
                    var configList = dataContext.Configuration.ToList();
                    return configList;
                }
            }
            catch (Exception ex)
            {
                WebApiHelper.Logger.Fatal(ex.Message);
                throw;
            }
        }

        [HttpPost]
        [Route(Route + "/config")]
        public void SaveConfiguration(Configuration config)
        {
            try
            {
                using (var dataContext = new LauncherControllerEntities())
                {
                    // Marking the posted object Added makes SaveChanges insert it as a new row.
                    dataContext.Entry(config).State = System.Data.Entity.EntityState.Added;

                    dataContext.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                WebApiHelper.Logger.Fatal(ex.Message);
                throw;
            }
        }

        [Route(Route + "/config")]
        [HttpPut]
        public void ModifyConfiguration(Configuration config)
        {
            try
            {
                using (var dataContext = new LauncherControllerEntities())
                {
                    // Marking the whole entity Modified writes every column from the posted
                    // object, so fields the client leaves out overwrite stored values with their
                    // defaults.
                    dataContext.Entry(config).State = System.Data.Entity.EntityState.Modified;
                    dataContext.SaveChanges();
                }

                //////////////////////////////////////////////////////////////
                // If the launcher and software is called first time
                // the configuration value is set to false.
                // So it must be changed to true otherwise the
                // product will be overwritten
                //
                if (config.Modifiedbyuser != null)
                {
                    if (!config.Modifiedbyuser.Value)
                    {
                        AddProducts();
                    }
                }
            }
            catch (Exception ex)
            {
                WebApiHelper.Logger.Fatal(ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Used by the hub to find the executable to launch. Returns an empty string for an empty
        /// name, no match or a database error.
        /// </summary>
        public static string GetProductNamePath(string productName)
        {
            if (string.IsNullOrEmpty(productName))
            {
                return string.Empty;
            }

            var foundPath = string.Empty;
            try
            {
                using (var dataContext = new LauncherControllerEntities())
                {
                    var config =
                        dataContext.Configuration.FirstOrDefault(s => s.Name.ToLower().Equals(productName.ToLower()));
                    if (config != null)
                    {
                        foundPath = config.Path;
                    }
                }
            }
            catch (Exception ex)
            {
                WebApiHelper.Logger.Fatal(ex.Message);
            }

            return foundPath;
        }

        /// <summary>
        /// Resolves the data folder for a program executable. Example: for C:\A\Bin\app.exe with no
        /// config file beside it, the result is C:\A\Data. When the file is present, the native
        /// reader's path is used unless it reports an error, throws or returns a blank path; any of
        /// these falls back to the same default.
        /// </summary>
        public static string GetDataFolder(string pathExeFile)
        {
            if (string.IsNullOrEmpty(pathExeFile))
            {
                return string.Empty;
            }

            var exeFolder = Path.GetDirectoryName(pathExeFile);
            var fullPathToConfigAndGroupParameters = Path.GetFullPath(exeFolder + "\\" + ConfigParameters);
            string externalSystemDataFolder;
            if (!File.Exists(fullPathToConfigAndGroupParameters))
            {
                //Use default Dental System Intraoral address
                externalSystemDataFolder = GetDefaultConfigPath(exeFolder);
            }
            else
            {
                //Use external system data path address
                string path = "";
                int result = 1;
                try
                {
                    path = GetExternalDataPath(fullPathToConfigAndGroupParameters, ref result);
                }
                catch (Exception exc)
                {
                    WebApiHelper.Logger.Error("Could not read ExternalDataPath from file due to exception: " + fullPathToConfigAndGroupParameters, exc);
                    result = 1;
                }
                if (result > 0 || string.IsNullOrWhiteSpace(path))
                {
                    externalSystemDataFolder = GetDefaultConfigPath(exeFolder);
                }
                else
                {
                    externalSystemDataFolder = path;
                }
            }

            return externalSystemDataFolder;
        }

        internal static string GetDefaultConfigPath(string programExePath)
        {
            // Goes one level above the given folder and into Data, and GetFullPath collapses the
            // .. segment, so C:\A\Bin gives C:\A\Data. Callers pass a folder here, not an
            // executable path.
            return Path.GetFullPath(programExePath + "\\..\\Data");
        }

        /// <summary>
        /// Determines whether [is configuration exists] [the specified database].
        /// </summary>
        /// <param name="db">The database context.</param>
        /// <param name="name">The product name.</param>
        /// <param name="actualConfiguration">The configuration found.</param>
        /// <returns>
        ///   <c>true</c> if [is configuration exists] [the specified database]; otherwise, <c>false</c>.
        /// </returns>
        private static bool IsConfigurationExists(LauncherControllerEntities db, string name, out Configuration actualConfiguration)
        {
            // AsEnumerable loads every row and compares names in memory, using case-insensitive
            // equality in the current culture.
            actualConfiguration = db.Configuration.AsEnumerable().FirstOrDefault(c =>
                string.Equals(c.Name, name, StringComparison.CurrentCultureIgnoreCase));

            return actualConfiguration != null;
        }

        /// <summary>
        /// Determines whether [is configuration valid] [the specified configuration].
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        /// <returns>
        ///   <c>true</c> if [is configuration valid] [the specified configuration]; otherwise, <c>false</c>.
        /// </returns>
        private static bool IsConfigurationValid(Configuration configuration)
        {
            // An entry is valid only with a non-empty path, version and name; AddProduct logs
            // invalid entries and never stores them.
            if (string.IsNullOrEmpty(configuration.Path))
            {
                return false;
            }

            if (string.IsNullOrEmpty(configuration.Versionnumber))
            {
                return false;
            }

            if (string.IsNullOrEmpty(configuration.Name))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets the product configuration path.
        /// </summary>
        /// <param name="folderPattern">The folder pattern.</param>
        /// <param name="fileName">The file name pattern.</param>
        private static string GetProductConfigurationPath(string folderPattern, string fileName)
        {
            // The two roots are searched in this order, and the first hit wins.
            string[] paths =
            {
                @"C:\Program Files\Evvovik Dental Systems\CADCAM",
                @"C:\Program Files\Evvovik Dental Systems Beta\CADCAM"
            };

            foreach (var path in paths)
            {
                var fileFound = GetFileName(path, folderPattern, fileName);

                // For the stub pattern the loop returns on its first pass, so only the first root
                // is searched. The hit is kept only when its file name equals a known product
                // name.
                if (folderPattern == "Stub")
                {
                    return IsEvvovikProduct(ref fileFound) ? fileFound : string.Empty;
                }

                if (!string.IsNullOrEmpty(fileFound))
                {
                    return fileFound;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Compares the file name without extension against AppProductNames, ignoring case. On a
        /// match, every occurrence of that name in the path is replaced by the listed spelling and
        /// true is returned: ...\Stub\myapp.exe with a listed MyApp becomes ...\Stub\MyApp.exe. An
        /// empty file name returns false.
        /// </summary>
        private static bool IsEvvovikProduct(ref string path)
        {
            //////////////////////////////////////////////////////////////
            // For debugging, I called always the Stubprogramm instead
            // of the Evvovik program.
            // So I needed to check the path with all known product names
            //
            var fileName = Path.GetFileNameWithoutExtension(path);
            if (string.IsNullOrEmpty(fileName))
            {
                return false;
            }

            foreach (var appName in EvvovikProductManager.AppProductNames.Where(p =>
                p.Equals(fileName, StringComparison.CurrentCultureIgnoreCase)))
            {
                path = path.Replace(fileName, appName);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Searches subfolders of the root at any depth whose names match the folder pattern.
        /// Returns the first file Products.GetFile reports in one of them; a missing root or no
        /// match gives an empty string.
        /// </summary>
        private static string GetFileName(string path, string folderPattern, string fileName)
        {
            if (!Directory.Exists(path))
            {
                return string.Empty;
            }

            var pathCerecs = Directory.GetDirectories(path, folderPattern, SearchOption.AllDirectories);
            foreach (var pathCerec in pathCerecs)
            {
                var foundPath = Products.GetFile(pathCerec, fileName);
                if (!string.IsNullOrEmpty(foundPath))
                {
                    return foundPath;
                }
            }

            return string.Empty;
        }
    }
}
