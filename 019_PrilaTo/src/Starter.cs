using System;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;
using System.Windows.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Runtime.ExceptionServices;
using System.Security.Permissions;
using System.Security;
using System.Security.Policy;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using System.Text;
using System.Windows.Markup;
using System.Windows.Baml2006;

namespace PrilaTo {
    /// <summary>
    /// DummyWindow - used to stop the input.
    /// </summary>
    public partial class DummyWindow : Window {
        /// <summary>
        /// The process starts while the window is built, once the WPF Application already exists.
        /// </summary>
        public DummyWindow(Process appProcess) {
            InitializeComponent();
            appProcess.Start();
        }
    }
    /// <summary>
    /// This launcher handles inLab startup.
    /// 
    /// to prevent 'pollution' of the default AppDomain, we can start
    /// the main part of inLab in a separated AppDomain / process.
    /// after inLab exits, resources are cleaned out in the separated AppDomain/process
    /// and we do not have to restart the default AppDomain/process to release the memory.
    /// </summary>
    class Starter {

        // friendly name of the separated AppDomain
        const string SW_IL = "/inLab";
        const string IMG_IL = "Resources/InLabSplashScreen.png";
        static readonly PermissionSet domainRules = new PermissionSet(PermissionState.Unrestricted);
        static readonly Evidence domainEvidence = null;
        static readonly StrongName[] strongNames = null;

        public static bool IsProcess = false;

        public static bool IsDomain = false;

        // variable to point to the new AppDomain
        public static AppDomain ApplicationDomain { get; private set; }

        [STAThread]
        static void Main(string[] Args) {
            SplashScreen sp = new SplashScreen(IMG_IL);
            Mouse.OverrideCursor = Cursors.Wait;
            bool bPreload = false;
            List<string> argList = new List<string>();
            if (Args != null && Args.Length != 0) {
                argList.AddRange(Args);
            }
            // Only leading "/preload" arguments count, and the first other argument stops the
            // scan: "/preload x" preloads, "x /preload" does not.
            for (int i = 0; i != Args.Length; ++i) {
                string sArg = Args[i];
                if (!sArg.Equals("/preload", StringComparison.OrdinalIgnoreCase)) {
                    break;
                }
                bPreload = true;
            }
            if (bPreload) {
                // In preload mode the launcher ends here, after the splash screen and wait cursor
                // are set up, without starting the main program.
                return;
            }

            int major      = Environment.OSVersion.Version.Major;
            int minor      = Environment.OSVersion.Version.Minor;
            int build      = Environment.OSVersion.Version.Build;
            string filename;

            // Environment.OSVersion reports 10.0 only when the launcher's manifest declares
            // Windows 10 support; every other reported version gets inLab.exe.
            if (major == 10 && minor == 0) {
                // WIN 10
                filename = Path.GetDirectoryName(typeof(Starter).Assembly.Location) + "\\" + "inLabWin10.exe";
            }
            else {
                // W7
                filename = Path.GetDirectoryName(typeof(Starter).Assembly.Location) + @"\inLab.exe";
            }

            RunAsProcess(sp, filename, argList.ToArray());
        }

        /// <summary>
        /// method running inLab in a new AppDomain
        /// </summary>
        /// <param name="sp">splash screen</param>
        /// <param name="asmName">assembly (exe) to run in a new AppDomain</param>
        /// <param name="additionalArgs">array of additional arguments.
        /// if empty, one parameter containing original process Id will be given.
        /// if not empty, original process Id will NOT be given.
        /// </param>
        static void RunAsDomainPart(SplashScreen sp, string asmName, string[] additionalArgs) {
            sp.Show(true, true);
            Assembly.LoadFrom(asmName);
            ApplicationDomain = AppDomain.CreateDomain(SW_IL, domainEvidence, AppDomain.CurrentDomain.SetupInformation, domainRules, strongNames);
            IsDomain = true;
            if (ApplicationDomain != null) {
                Mouse.OverrideCursor = Cursors.Wait;
                if (additionalArgs.Length == 0) {
                    ApplicationDomain.ExecuteAssembly(asmName, new String[]{ "/LauncherID:" + Process.GetCurrentProcess().Id });
                } else {
                    ApplicationDomain.ExecuteAssembly(asmName, additionalArgs);
                }
                AppDomain.Unload(ApplicationDomain);
                Mouse.OverrideCursor = null;
            }
            Mouse.OverrideCursor = null;
        }

        static void RunAsProcess(SplashScreen sp, string sAsm, string[] additionalArgs) {
            sp.Show(false, false);
            StringBuilder argBuilder = new StringBuilder();
            // Set once something has been appended, so arguments are space-separated and the
            // LauncherID part is always last.
            bool bFirst = false;
            foreach (string sArg in additionalArgs) {
                if (bFirst)
                    argBuilder.Append(' ');
                argBuilder.Append(QuoteArgument(sArg));
                bFirst = true;
            }
            if (bFirst) {
                argBuilder.Append(' ');
            }
            Process currProcess = Process.GetCurrentProcess();
            TimeSpan initDelay = DateTime.Now - currProcess.StartTime;
            // Format is id:delay:start. The delay is in 100 ns ticks, so 1.5 s since launcher
            // start gives 15000000; the start time is DateTime.ToBinary form.
            argBuilder.Append("/LauncherID:" + currProcess.Id + ":" + initDelay.Ticks + ":" + currProcess.StartTime.ToBinary());
            // event handling to terminate the app and close the splash screen
            ProcessStartInfo procInfo = new ProcessStartInfo(sAsm, argBuilder.ToString());
            Process appProcess = new Process();
            appProcess.StartInfo = procInfo;
            IsProcess = true;
            appProcess.EnableRaisingEvents = true;
            // Hooked before Start, so even a main program that exits at once still shuts the
            // launcher down.
            appProcess.Exited += appProcess_Exited;
            // Created before the window and the process start, so Application.Current is set when
            // appProcess_Exited runs.
            Application dummyApp = new Application();
            try {
                dummyApp.Run(new DummyWindow(appProcess));
            }
            catch (Exception e) {
                // A failed start, such as a missing executable, is shown here and the launcher
                // then ends.
                MessageBox.Show(e.Message);
            }
        }

        // quotes one argument so that quotes and trailing backslashes survive the command line
        static string QuoteArgument(string sArg) {
            StringBuilder quoted = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char c in sArg) {
                if (c == '\\') {
                    backslashes++;
                    continue;
                }
                // Backslashes only need doubling before a quote, plus one to escape it: a\"b
                // becomes "a\\\"b".
                quoted.Append('\\', c == '"' ? backslashes * 2 + 1 : backslashes);
                quoted.Append(c);
                backslashes = 0;
            }
            // Trailing backslashes are doubled because the closing quote follows: C:\dir\ becomes
            // "C:\dir\\".
            quoted.Append('\\', backslashes * 2);
            quoted.Append('"');
            return quoted.ToString();
        }

        static void appProcess_Exited(object sender, EventArgs e) {
            // must be invoked in the UI dispatcher
            Application.Current.Dispatcher.Invoke(() => Application.Current.Shutdown());
        }
    }
}
