// Stands for: the EF6 provider services of System.Data.SQLite.EF6 1.0.115.5 (SQLiteProviderServices), run on
// System.Data.SQLite 2.0.4. That provider calls two things 2.0.4 no longer holds: the three-argument
// SQLiteConnection.ParseConnectionString (its manifest constructor) and the SQL function last_rows_affected()
// (registered only by the SQLite.Interop build). This class hands all work to the provider's own services and
// builds its manifest with the four-argument parse; the SQL it generates uses SQLite's built-in changes().
using System;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.SQLite;
using System.Data.SQLite.EF6;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml;

namespace SQLiteEF6Bridge
{
    /// <summary>
    /// Registered in the entityFramework section for "System.Data.SQLite.EF6" and "System.Data.SQLite".
    /// </summary>
    public sealed class SQLiteProviderServicesBridge : DbProviderServices
    {
        private const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
        private static readonly Assembly Ef6 = typeof(SQLiteProviderFactory).Assembly;

        /// <summary>
        /// Read by Entity Framework through reflection.
        /// </summary>
        public static readonly SQLiteProviderServicesBridge Instance = new SQLiteProviderServicesBridge();

        private readonly DbProviderServices _inner = (DbProviderServices)Ef6
            .GetType("System.Data.SQLite.EF6.SQLiteProviderServices").GetField("Instance", Hidden).GetValue(null);

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            var command = _inner.CreateCommandDefinition(providerManifest, commandTree).CreateCommand();
            command.CommandText = command.CommandText.Replace("last_rows_affected()", "changes()");
            return CreateCommandDefinition(command);
        }

        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            return _inner.GetProviderManifestToken(connection);
        }

        /// <summary>
        /// Does what SQLiteProviderManifest(string) does, with the parse that 2.0.4 holds.
        /// </summary>
        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            var type = Ef6.GetType("System.Data.SQLite.EF6.SQLiteProviderManifest");
            var manifest = FormatterServices.GetUninitializedObject(type);
            var xml = (XmlReader)type.GetMethod("GetProviderManifest", Hidden).Invoke(null, null);
            typeof(DbXmlEnabledProviderManifest).GetConstructor(Hidden, null, new[] { typeof(XmlReader) }, null)
                .Invoke(manifest, new object[] { xml });
            var token = (string)type.GetMethod("GetProviderManifestToken", Hidden).Invoke(null, new object[] { manifestToken });
            var options = typeof(SQLiteConnection).GetMethod("ParseConnectionString", Hidden, null,
                    new[] { typeof(string), typeof(bool), typeof(bool), typeof(bool) }, null)
                .Invoke(null, new object[] { token, false, true, false });
            type.GetMethod("SetFromOptions", Hidden).Invoke(manifest, new[] { options });
            return (DbProviderManifest)manifest;
        }
    }
}
