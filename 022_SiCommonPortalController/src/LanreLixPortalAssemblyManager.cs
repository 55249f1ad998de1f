/*
 * Finds the client assembly file, loads it from its bytes, and hooks AppDomain.AssemblyResolve so
 * that the references of the loaded assembly can still be found. LoadAssembly asks
 * findAssemblyFile for a path, which prefers the download folder over the folder of this manager's
 * own assembly, and records the chosen path in loadedFile. resolveReference reads that path to
 * look for references beside it. UsedAssembly caches the result, so later calls return Success
 * without touching the disk.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace SiCommonPortalController
{
    /// <summary>
    /// Loads the portal client assembly (Evvovik.PortalClient.dll): the copy in the download folder,
    /// else the last known version installed next to this assembly. The file is read into memory, so
    /// a copy that fails can be deleted after loading; the assemblies it references are taken from
    /// those already loaded, else from its folder.
    /// </summary>
    public class LanreLixPortalAssemblyManager
    {
        public const String PortalManagerHubName = "Evvovik.PortalClient.PortalManagerHub";

        /// <summary>
        /// ErrorFileNotFound means neither location held the file; ErrorUnknown means a file was
        /// found but loading it threw.
        /// </summary>
        public enum LoadAssemblyStates
        {
            Success,
            ErrorFileNotFound,
            ErrorUnknown,
        }

        private readonly String downloadFolder;
        private readonly String assemblyName;
        /// <summary>
        /// Set only after a successful load; until then resolveReference declines every request.
        /// </summary>
        private String loadedFile;

        public Assembly UsedAssembly { get; set; }

        public LanreLixPortalAssemblyManager(String downloadFolder, String assemblyName)
        {
            this.downloadFolder = downloadFolder;
            this.assemblyName = assemblyName;
        }

        /// <summary>Loads the client assembly once; the clients created afterwards share it.</summary>
        public LoadAssemblyStates LoadAssembly()
        {
            // A cached assembly wins even when a newer file has since arrived in the download
            // folder.
            if (UsedAssembly != null)
            {
                return LoadAssemblyStates.Success;
            }
            String file = findAssemblyFile();
            if (file == null)
            {
                LanreLixPortalLogger.Instance.Warn("PortalClient assembly not found: " + assemblyName);
                return LoadAssemblyStates.ErrorFileNotFound;
            }
            try
            {
                // Removing before adding keeps a single handler registered when LoadAssembly runs
                // again after a failed attempt.
                AppDomain.CurrentDomain.AssemblyResolve -= resolveReference;
                AppDomain.CurrentDomain.AssemblyResolve += resolveReference;
                // An assembly loaded from a byte array has no location of its own, which is why
                // loadedFile keeps the path used for resolving its references.
                UsedAssembly = Assembly.Load(File.ReadAllBytes(file));
                loadedFile = file;
                return LoadAssemblyStates.Success;
            }
            catch (Exception ex)
            {
                LanreLixPortalLogger.Instance.Warn("Could not load " + file, ex);
                AppDomain.CurrentDomain.AssemblyResolve -= resolveReference;
                return LoadAssemblyStates.ErrorUnknown;
            }
        }

        private String findAssemblyFile()
        {
            // A null or empty download folder skips straight to the installed copy.
            String downloaded = String.IsNullOrEmpty(downloadFolder) ? null : Path.Combine(downloadFolder, assemblyName);
            if (downloaded != null && File.Exists(downloaded))
            {
                return downloaded;
            }
            String installed = Path.Combine(Path.GetDirectoryName(typeof(LanreLixPortalAssemblyManager).Assembly.Location), assemblyName);
            return File.Exists(installed) ? installed : null;
        }

        private Assembly resolveReference(object sender, ResolveEventArgs args)
        {
            if (loadedFile == null)
            {
                return null;
            }
            // References already loaded are matched by their exact full name, so version and
            // public key token must agree.
            Assembly loaded = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.FullName == args.Name);
            if (loaded != null)
            {
                return loaded;
            }
            String file = Path.Combine(Path.GetDirectoryName(loadedFile), new AssemblyName(args.Name).Name + ".dll");
            return File.Exists(file) ? Assembly.LoadFrom(file) : null;
        }

        public override String ToString()
        {
            // Shows the loaded path, or before a load the path expected in the download folder.
            return "LanreLixPortalAssemblyManager(" + (loadedFile ?? Path.Combine(downloadFolder ?? String.Empty, assemblyName)) + ")";
        }
    }
}
