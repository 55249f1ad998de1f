using System;
using System.Data.SQLite;
using System.IO;

namespace Evvovik.Tests.Discovery
{
    /// <summary>
    /// Runs EF6 code the way a plugin runs it: in its own AppDomain that reads a host's App.config and has
    /// "DataDirectory" set to a fresh folder, holding a database made from the part's schema file.
    /// Other parts may use it: new EfDomain("NNN_Part/Host.App.config") then Database("sub/folder/X.sqlite", "NNN_Part/src/X.sql").
    /// </summary>
    public sealed class EfDomain : IDisposable
    {
        private readonly string _configFile;

        public EfDomain(string configFile)
        {
            _configFile = Path.Combine(RepoRoot, configFile);
            DataDirectory = Path.Combine(Path.GetTempPath(), "efdomain-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DataDirectory);
        }

        public string DataDirectory { get; private set; }

        public static string RepoRoot
        {
            get
            {
                var dir = System.AppDomain.CurrentDomain.BaseDirectory;
                while (!File.Exists(Path.Combine(dir, "Evvovik.sln")))
                {
                    dir = Path.GetDirectoryName(dir.TrimEnd('/', '\\'));
                }
                return dir;
            }
        }

        /// <summary>
        /// Makes the database file below DataDirectory from the schema (a .sql file of the repository).
        /// </summary>
        public string Database(string relativePath, string schemaFile)
        {
            var file = Path.Combine(DataDirectory, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using (var connection = new SQLiteConnection("Data Source=" + file))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = File.ReadAllText(Path.Combine(RepoRoot, schemaFile));
                    command.ExecuteNonQuery();
                }
            }
            return file;
        }

        /// <summary>
        /// A new AppDomain each call, so static state (loaded flags, EF caches) starts fresh.
        /// </summary>
        public T Create<T>() where T : MarshalByRefObject
        {
            var setup = new AppDomainSetup
            {
                ApplicationBase = System.AppDomain.CurrentDomain.BaseDirectory,
                ConfigurationFile = _configFile
            };
            var domain = System.AppDomain.CreateDomain("EfDomain-" + Guid.NewGuid().ToString("N"), null, setup);
            domain.SetData("DataDirectory", DataDirectory);
            return (T)domain.CreateInstanceAndUnwrap(typeof(T).Assembly.FullName, typeof(T).FullName);
        }

        public void Dispose()
        {
            try
            {
                Directory.Delete(DataDirectory, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
