/*
 * Tests the SyreFen installer's bootstrapper app and product manager without Burn. RecordingEngine
 * is a RealProxy over the engine interface, taken by name from the assembly of BootstrapperApp's
 * base class; the test constructor wraps it in a WiX Engine and attaches it, so engine calls the
 * app makes land in the recorder's fields. Product tests write Uninstall entries into the 64-bit
 * HKLM view and folders under a temp directory, and Dispose removes both. Data-folder tests also
 * write a compressed ConfigAndGroupParameters.cfg into the program folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Runtime.InteropServices;
using System.Text;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Microsoft.Win32;
using SyreFen;
using InstallerApp = global::SyreFen.BootstrapperApp;
using EvvovikProductManager = global::SyreFen.EvvovikProductManager;
using Xunit;

namespace Evvovik.Tests.Installer
{
    /// <summary>
    /// Records what the installer hands to the Burn engine (IBootstrapperEngine, reached by
    /// reflection: the test project compiles without BootstrapperCore).
    /// </summary>
    internal class RecordingEngine : RealProxy
    {
        /// <summary>
        /// The assembly holding BootstrapperApp's base class, from which the engine interface,
        /// Engine and Command types are taken by name.
        /// </summary>
        public static readonly Assembly Core = typeof(InstallerApp).BaseType.Assembly;
        /// <summary>
        /// Variable name to value for each SetVariableString call; setting a name again overwrites
        /// the earlier value.
        /// </summary>
        public readonly Dictionary<string, string> Strings = new Dictionary<string, string>();
        public readonly List<string> Logs = new List<string>();
        /// <summary>
        /// Null until the app calls Quit, then the exit code it passed.
        /// </summary>
        public int? QuitCode;

        public RecordingEngine() : base(Core.GetType("Microsoft.Tools.WindowsInstallerXml.Bootstrapper.IBootstrapperEngine")) { }

        /// <summary>
        /// Every interface call arrives here as a message; only Log, SetVariableString and Quit are
        /// recorded, all others just get the return value below.
        /// </summary>
        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            var args = call.Args;
            switch (call.MethodName)
            {
                // The second argument is the message text; the first is not kept.
                case "Log": Logs.Add((string)args[1]); break;
                // The value arrives as an IntPtr to a UTF-16 string, read into a managed string.
                case "SetVariableString": Strings[(string)args[0]] = Marshal.PtrToStringUni((IntPtr)args[1]); break;
                case "Quit": QuitCode = (int)args[0]; break;
            }
            // Reads answer E_NOTFOUND: the engine holds no variable the test did not set.
            object ret = ((MethodInfo)call.MethodBase).ReturnType == typeof(int) ? (object)unchecked((int)0x80070490) : null;
            // The call's args are passed back as out arguments, so by-ref parameters keep what the
            // caller passed.
            return new ReturnMessage(ret, args, args.Length, call.LogicalCallContext, call);
        }

        /// <summary>Hands a WiX Engine over this recorder to BootstrapperApp, as Burn's Run does.</summary>
        public void Attach()
        {
            // Engine's constructor is not public, hence the NonPublic flag; the transparent proxy
            // is passed as the IBootstrapperEngine it wraps.
            var engine = Activator.CreateInstance(Core.GetType("Microsoft.Tools.WindowsInstallerXml.Bootstrapper.Engine"),
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { GetTransparentProxy() }, null);
            var command = Activator.CreateInstance(Core.GetType("Microsoft.Tools.WindowsInstallerXml.Bootstrapper.Command"));
            // Attach is static: null first, then the engine and a default Command.
            typeof(InstallerApp).GetMethod("Attach").Invoke(null, new[] { null, engine, command });
        }
    }

    public class SyreFenTests : IDisposable
    {
        private const string Uninstall = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\";
        /// <summary>
        /// xUnit creates a new test class instance per test, so each test gets its own recorder,
        /// attached in the constructor.
        /// </summary>
        private readonly RecordingEngine m_engine = new RecordingEngine();
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "syrefen-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Product codes written by RegisterProduct, deleted in Dispose.
        /// </summary>
        private readonly List<string> m_keys = new List<string>();

        public SyreFenTests()
        {
            Directory.CreateDirectory(m_dir);
            m_engine.Attach();
        }

        public void Dispose()
        {
            // Same 64-bit view as RegisterProduct, so keys are deleted where they were written;
            // false means a key already gone raises no error.
            using (var hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                foreach (var key in m_keys)
                    hklm.DeleteSubKeyTree(Uninstall + key, false);
            Directory.Delete(m_dir, true);
        }

        private string Folder(string name)
        {
            // Full path with a trailing slash, e.g. <m_dir>/app/, so file names can be appended by
            // plain concatenation.
            return Directory.CreateDirectory(Path.Combine(m_dir, name)).FullName + "/";
        }

        private string RegisterProduct(string displayname, string version, string installlocation, string datalocation)
        {
            // An upper-case GUID in braces, the form of the key names under Uninstall.
            string code = "{" + Guid.NewGuid().ToString().ToUpper() + "}";
            m_keys.Add(code);
            using (var hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
            using (var key = hklm.CreateSubKey(Uninstall + code))
            {
                key.SetValue("DisplayName", displayname);
                key.SetValue("DisplayVersion", version);
                key.SetValue("InstallLocation", installlocation);
                // Null leaves the entry without a DataLocation value.
                if (datalocation != null)
                    key.SetValue("DataLocation", datalocation);
            }
            return code;
        }

        [Fact]
        public void EngineGetsTheChosenFoldersAndTheSilentResultCode()
        {
            // StartInstall hands each folder to the engine; silent mode ends with its code (here
            // -4003, a newer version installed) when the window closes.
            var app = typeof(InstallerApp);
            app.GetMethod("AddStringVariable").Invoke(null, new object[] { "INSTALLDIR", "C:\\Program Files\\Evvovik\\" });
            var model = app.GetProperty("Model").GetValue(null);
            // The Result set here is the code Quit must hand to the engine.
            model.GetType().GetProperty("Result").SetValue(model, -4003);
            app.GetMethod("Quit").Invoke(null, null);
            // The static WriteToLog reaches the attached engine's Log with a prefix, giving the
            // line "SPM: done".
            EvvovikProductManager.WriteToLog("done");

            Assert.Equal("C:\\Program Files\\Evvovik\\", m_engine.Strings["INSTALLDIR"]);
            Assert.True((bool)app.GetProperty("IsSilentMode").GetValue(null));
            Assert.Equal(-4003, m_engine.QuitCode);
            Assert.Contains("SPM: done", m_engine.Logs);
        }

        [Fact]
        public void FindsTheInstalledProductAndItsRegisteredDataFolder()
        {
            string app = Folder("app");
            string data = Folder("data");
            string code = RegisterProduct("inLab CAM 22.1", "22.1.0", app, data);
            RegisterProduct("Some Other Tool", "1.0", Folder("other"), null);
            var spm = new EvvovikProductManager();

            // Of the two entries, only the inLab CAM one counts for the search name inLabCAM.
            Assert.Equal(1, spm.FindInstalledProducts("inLabCAM", "App"));
            var product = spm.InstalledProducts[0];
            Assert.Equal(code, product.ProductCode, ignoreCase: true);
            // BaseFullVersion is the DisplayVersion as registered, 22.1.0.
            Assert.Equal("22.1.0", product.BaseFullVersion);
            Assert.Equal(0, spm.FindInstalledProducts("CERECOrtho", "App"));

            // No cfg in the program folder: the Uninstall entry's DataLocation wins.
            Assert.Equal(data + "\\", spm.DetermineDataFolderLocation(code, string.Empty, app, "Data"));
        }

        [Fact]
        public void DataFolderComesFromTheProgramsCompressedCfg()
        {
            string app = Folder("app");
            string camdata = Folder("camdata");
            WriteZlibCfg(app + "ConfigAndGroupParameters.cfg", "Culture=en-US\r\nExternalStackDataPath=" + camdata + "\r\n");
            var spm = new EvvovikProductManager();

            // ExternalStackDataPath names camdata, which already ends in "/"; the answer appends a
            // backslash, giving <m_dir>/camdata/ followed by \.
            Assert.Equal(camdata + "\\", spm.DetermineDataFolderLocation("{00000000-0000-0000-0000-000000000000}", string.Empty, app, "CAMDATA"));

            // A cfg naming a folder that does not exist gives nothing (no registry entry, no root).
            WriteZlibCfg(app + "ConfigAndGroupParameters.cfg", "ExternalStackDataPath=" + Path.Combine(m_dir, "gone") + "\r\n");
            Assert.Equal(string.Empty, spm.DetermineDataFolderLocation("{00000000-0000-0000-0000-000000000000}", string.Empty, app, "CAMDATA"));
        }

        private static void WriteZlibCfg(string path, string text)
        {
            using (var file = File.Create(path))
            {
                // DeflateStream writes raw deflate data with no zlib header, so the two header
                // bytes are written by hand first.
                file.WriteByte(0x78);
                file.WriteByte(0x9C);
                // Disposing the DeflateStream before the file flushes the last compressed block
                // into it.
                using (var deflate = new DeflateStream(file, CompressionMode.Compress))
                {
                    var bytes = Encoding.UTF8.GetBytes(text);
                    deflate.Write(bytes, 0, bytes.Length);
                }
            }
        }
    }
}
