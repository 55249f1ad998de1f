// BootstrapperApp: the managed bootstrapper application that the WiX Burn engine loads
// (BootstrapperCore.config names this assembly). It keeps the engine, the command line and the
// exit code in one static model, builds the view models and shows InstallationView.
// Written from its callers in the InstallationView partials and EvvovikProductManager.
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Threading;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

[assembly: BootstrapperApplication(typeof(SyreFen.BootstrapperApp))]

namespace SyreFen
{
    /// <summary>The engine, the command and the exit code of this run.</summary>
    public class BootstrapperAppModel
    {
        public BootstrapperAppModel(BootstrapperApplication bootstrapperApplication, Microsoft.Tools.WindowsInstallerXml.Bootstrapper.Engine engine, Command command)
        {
            BootstrapperApplication = bootstrapperApplication;
            Engine = engine;
            Command = command;
        }

        public BootstrapperApplication BootstrapperApplication { get; }
        public Microsoft.Tools.WindowsInstallerXml.Bootstrapper.Engine Engine { get; }
        public Command Command { get; }

        /// <summary>Exit code handed to the engine when the application quits.</summary>
        public int Result { get; set; }

        /// <summary>Window handle for Engine.Apply.</summary>
        public IntPtr WindowHandle { get; set; }
    }

    public class BootstrapperApp : BootstrapperApplication
    {
        public static BootstrapperAppModel Model { get; private set; }
        public static Dispatcher Dispatcher { get; private set; }

        /// <summary>Set once the view shows (in silent mode, which shows none, at once): the setup launcher (006) waits on it to close its splash.</summary>
        public static EventWaitHandle VisibilityEvent { get; private set; }

        /// <summary>Burn runs the bundle without UI (/quiet, /silent) or passive.</summary>
        public static bool IsSilentMode
        {
            get { return Model != null && Model.Command.Display != Display.Full; }
        }

        /// <summary>Folder of this assembly (the extracted BA payload).</summary>
        public static string AssemblyDirectory
        {
            get { return Path.GetDirectoryName(typeof(BootstrapperApp).Assembly.Location); }
        }

        /// <summary>Folder of the payloads Burn extracted for the BA (the same as the assembly's).</summary>
        public static string PayloadDirectory
        {
            get { return AssemblyDirectory; }
        }

        /// <summary>Folder of the bundle executable that was started (Burn's WixBundleOriginalSource).</summary>
        public static string InstallerDirectory
        {
            get
            {
                string original = GetStringVariable("WixBundleOriginalSource");
                return string.IsNullOrEmpty(original) ? AssemblyDirectory : Path.GetDirectoryName(original);
            }
        }

        /// <summary>Sets a string variable of the engine; the bundle and its packages read them.</summary>
        public static void AddStringVariable(string name, string value)
        {
            Model.Engine.StringVariables[name] = value ?? string.Empty;
        }

        public static string GetStringVariable(string name)
        {
            if (Model == null || !Model.Engine.StringVariables.Contains(name))
                return string.Empty;
            return Model.Engine.StringVariables[name];
        }

        /// <summary>Makes the model for an engine; Run does it for Burn.</summary>
        public static BootstrapperAppModel Attach(BootstrapperApplication application, Microsoft.Tools.WindowsInstallerXml.Bootstrapper.Engine engine, Command command)
        {
            Model = new BootstrapperAppModel(application, engine, command);
            return Model;
        }

        /// <summary>Ends the run: the engine quits with the result left in Model.Result.</summary>
        public static void Quit()
        {
            Model.Engine.Log(LogLevel.Verbose, "BA: Quit with result " + Model.Result);
            Model.Engine.Quit(Model.Result);
            if (Dispatcher != null)
                Dispatcher.InvokeShutdown();
        }

        protected override void Run()
        {
            Attach(this, Engine, Command);
            Dispatcher = Dispatcher.CurrentDispatcher;
            Engine.Log(LogLevel.Verbose, "BA: Run, action " + Command.Action + ", display " + Command.Display);

            var root = new RootViewModel(this);
            var view = new InstallationView(root);
            if (!IsSilentMode)
                view.Show();
            VisibilityEvent = new EventWaitHandle(false, EventResetMode.ManualReset, "SiBootstrapperVisibility");
            VisibilityEvent.Set();
            Model.WindowHandle = new System.Windows.Interop.WindowInteropHelper(view).EnsureHandle();

            Engine.Detect();
            Dispatcher.Run();
        }
    }
}

namespace BootstrapperApp.Model
{
    /// <summary>Static entry to the engine log, for the files that write "Engine.Log(...)".</summary>
    public static class Engine
    {
        public static void Log(LogLevel level, string message)
        {
            if (SyreFen.BootstrapperApp.Model != null)
                SyreFen.BootstrapperApp.Model.Engine.Log(level, message);
        }
    }
}
