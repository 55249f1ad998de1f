using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using Evvovik.PortalClient.InfrastructureService;
using Xunit;

namespace Evvovik.Tests.PortalClientInfrastructure
{
    /// <summary>
    /// The self-update's choice of the Rev* folder to install from: the newest version wins, and the
    /// folder it replaces is deleted (the main assembly's Rev&lt;version&gt; folders, or a plugin's
    /// Rev&lt;version&gt;@&lt;plugin&gt; folders).
    /// </summary>
    public class SoftwareUpdateManagerTests
    {
        private static SoftwareUpdateManager createManager()
        {
            // The folder choice reads none of the session data that the constructor copies from
            // the runtime data.
            return (SoftwareUpdateManager)FormatterServices.GetUninitializedObject(typeof(SoftwareUpdateManager));
        }

        private static string makeFolders(params string[] names)
        {
            string root = Path.Combine(Path.GetTempPath(), "043-" + Path.GetRandomFileName());
            foreach (var name in names)
            {
                Directory.CreateDirectory(Path.Combine(root, name));
            }
            return root;
        }

        [Fact]
        public void MainAssemblyTakesTheNewestRevFolderAndDeletesTheOneItReplaces()
        {
            string root = makeFolders("Rev5.1", "Rev5.10", "Rev5.2", "Logs");
            try
            {
                var folders = new List<string> { "Rev5.1", "Logs", "Rev5.10", "Rev5.2" }.ConvertAll(n => Path.Combine(root, n));

                DirectoryInfo chosen = createManager().GetUpdateFolder(folders);

                Assert.Equal("Rev5.10", chosen.Name);
                Assert.False(Directory.Exists(Path.Combine(root, "Rev5.1")));
                // Older than the folder already chosen: neither taken nor deleted.
                Assert.True(Directory.Exists(Path.Combine(root, "Rev5.2")));
                Assert.True(Directory.Exists(Path.Combine(root, "Logs")));
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void PluginTakesOnlyItsOwnRevFolders()
        {
            string root = makeFolders("Rev5.1@Melrora", "Rev6.0@CysaRen", "Rev5.3@Melrora");
            try
            {
                var folders = new List<string> { "Rev5.1@Melrora", "Rev6.0@CysaRen", "Rev5.3@Melrora" }.ConvertAll(n => Path.Combine(root, n));

                DirectoryInfo chosen = createManager().GetUpdateFolder(folders, "Melrora");

                Assert.Equal("Rev5.3@Melrora", chosen.Name);
                Assert.False(Directory.Exists(Path.Combine(root, "Rev5.1@Melrora")));
                Assert.True(Directory.Exists(Path.Combine(root, "Rev6.0@CysaRen")));
                Assert.Null(createManager().GetUpdateFolder(folders, "Other"));
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }
    }
}
