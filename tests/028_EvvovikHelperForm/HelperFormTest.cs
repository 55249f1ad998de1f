/*
 * Runs the scan-request helper's MainForm on its own STA thread inside the test process and plays
 * the user. Two units are registered at the registry server; the test waits until the helper asks
 * for a unit, picks the running launcher and clicks the form's buttons through its private fields.
 * The static Helper flags (Arguments, PermanentCheck, WaitForUser, IsFinish) carry state between
 * test and form, so each run sets them when it starts and clears them when it ends. AppSettings
 * entries are written into the loaded configuration by the constructor and removed by Dispose, and
 * results are read back from the INI file the helper writes.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Evvovik.Helper.Form;
using Evvovik.Server.Api;
using Evvovik.Server.Api.Dto;
using Evvovik.Tests.CerecService;
using Evvovik.Tests.ServerApi;
using Xunit;

namespace Evvovik.Tests.HelperForm
{
    using Helper = Evvovik.Helper.Tools.Helper;
    using WebApiHelper = Evvovik.Server.Api.WebApiHelper;

    /// <summary>
    /// The scan-request helper's form and work in this process (as Program.Main runs them) with two scan units
    /// registered at the running registry server: the running launcher and "Unit A", an address where nothing
    /// answers.
    /// </summary>
    [Collection("Evvovik.Server.Api.WebApiHelper")]
    public class HelperFormTest : IDisposable
    {
        /// <summary>
        /// Fake scan program. Its Folder holds the patient and result files, and its Transfer
        /// folder is where the test drops the scan.
        /// </summary>
        private readonly ScanProgram _program;
        /// <summary>
        /// The name the launcher registered under, read back from the registry. It is expected in
        /// the helper's unit list.
        /// </summary>
        private readonly string _launcherName;

        /// <summary>
        /// Runs once before the first test. The copy is skipped when the library is already beside
        /// the helper assembly.
        /// </summary>
        static HelperFormTest()
        {
            // The form's RegisterWindowMessage goes to the user32 stand-in built next to the helper.
            var folder = Path.GetDirectoryName(typeof(MainForm).Assembly.Location);
            var built = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../028_EvvovikHelperForm/bin/Debug/net48/libuser32.so");
            if (!File.Exists(Path.Combine(folder, "libuser32.so")))
                File.Copy(built, Path.Combine(folder, "libuser32.so"));
        }

        public HelperFormTest(RunningPrograms programs)
        {
            _program = new ScanProgram(programs.Launcher.Client);
            // The register is disposed once both units are known; the helper finds them later at
            // the same server through the settings below.
            using (var register = new ServiceRegister { ServerIpAddress = RunningPrograms.ServerIp, ServerPort = RunningPrograms.ServerPort })
            {
                // Nothing listens on port 1 of the loopback address, so this unit never answers.
                Register(register, "0a0a0a0a-0000-4000-8000-00000000000a", "Unit A", "http://127.0.0.1:1/evvovik.gc/launcher/api/launcher");
                // The running launcher registers its scan service itself when it has started.
                ServiceRegisterDto launcher = null;
                // Polls for up to about 30 seconds until a service's self link equals the
                // launcher's API address. A null service list counts as empty.
                Assert.True(Eventually(() => (launcher = (register.GetServices() ?? new ServiceRegisterDto[0])
                    .FirstOrDefault(s => s.Links?.Items?.FirstOrDefault(l => l.Name == "self")?.Href == RunningPrograms.LauncherApi)) != null),
                    "The launcher did not register.");
                _launcherName = launcher.DisplayName;
            }
            // The helper reads these entries: the registry server's address and port, permanent
            // checking switched on, and a check time of 1.
            Setting("Evvovik:ServerIpAddress", RunningPrograms.ServerIp);
            Setting("Evvovik:ServerPort", RunningPrograms.ServerPort.ToString());
            Setting("Evvovik:PermanentCheck", "true");
            Setting("Evvovik:PermanentCheckTime", "1");
        }

        public void Dispose()
        {
            RunningPrograms.ForgetServer();
            // Removes exactly the entries the constructor added.
            foreach (var key in new[] { "Evvovik:ServerIpAddress", "Evvovik:ServerPort", "Evvovik:PermanentCheck", "Evvovik:PermanentCheckTime" })
                Setting(key, null);
        }

        [Fact]
        public void ListsTheUnitsAndTheChosenOneGetsTheRequestAndGivesTheScan()
        {
            string output;
            using (var run = StartAndChooseTheLauncher("4711", out output))
            {
                // The scan is written only after a unit was chosen; the helper's checks then find
                // it and fetch it.
                File.WriteAllText(Path.Combine(_program.Transfer, "4711.dixd"), "scan data");
                // Ended waits on the UI thread, which ends only once the form has closed.
                Assert.True(run.Ended(30), "The helper did not end.");
            }
            var fetched = Path.Combine(_program.Folder, "4711.dixd");
            Assert.Equal("scan data", File.ReadAllText(fetched));
            // The result INI holds a section header, Result and the path of the scan copied into
            // the program's folder.
            Assert.Equal(new[] { "[info]", "Result = True", "File = " + fetched }, File.ReadAllLines(output));
        }

        [Fact]
        public void StopPermanentCheckEndsTheChecks()
        {
            using (var run = StartAndChooseTheLauncher("4712", out var output))
            {
                // Stop is clicked on the UI thread. No scan file was written, so the result says
                // none was found.
                run.OnForm(() => Field<Button>(run.Form, "_buttonStop").PerformClick());
                Assert.True(run.Ended(30), "The helper did not end.");
                Assert.False(Helper.PermanentCheck);
                Assert.Equal(new[] { "[info]", "Result = False", "ErrorMsg = No scan file found" }, File.ReadAllLines(output));
            }
        }

        /// <summary>No other program here sends them, so they are sent to the form's window procedure.</summary>
        [Fact]
        public void WindowMessagesShowTheFormAndEndTheProgram()
        {
            using (var run = StartAndChooseTheLauncher("4713", out _))
            {
                // The form is minimized first, so the show message has a visible effect: it
                // restores the window to Normal.
                run.OnForm(() => run.Form.WindowState = FormWindowState.Minimized);
                run.OnForm(() => run.Form.Send("RWM_SHOWVISIBLEIDENTIFIER"));
                Assert.Equal(FormWindowState.Normal, run.OnForm(() => run.Form.WindowState));

                // The program ends though the helper is still checking for the scan file.
                Assert.False(Helper.IsFinish);
                // RWM_EXIT closes the form while the helper is still checking, as the assertion
                // above shows.
                run.OnForm(() => run.Form.Send("RWM_EXIT"));
                Assert.True(run.Ended(10), "The form did not close.");
            }
        }

        [Fact]
        public void AMissingInputFileEndsWithAFailedResult()
        {
            var output = Path.Combine(_program.Folder, "result.ini");
            // The input path names a file that never exists. Each path is passed with a leading
            // dash, like the other runs.
            using (var run = new HelperRun("-dixd", "-" + Path.Combine(_program.Folder, "missing.ini"), "-" + output))
            {
                Assert.True(run.Ended(30), "The helper did not end.");
            }
            var lines = File.ReadAllLines(output);
            // lines[0] is the section header; the next two lines hold the failed result and an
            // error naming the missing input.
            Assert.Equal("Result = False", lines[1]);
            Assert.Contains("missing.ini", lines[2]);
        }

        /// <summary>Starts the helper for a patient of the scan program and chooses the running launcher when it asks.</summary>
        private HelperRun StartAndChooseTheLauncher(string id, out string output)
        {
            var input = Path.Combine(_program.Folder, "patient.ini");
            output = Path.Combine(_program.Folder, "result.ini");
            // The patient INI carries the given id and names the fake scan program's product.
            File.WriteAllText(input, "[patient]\nId = " + id + "\nFirstname = Ann\nLastname = Lee\nBirthday = 1980-01-02\nProductName = " + _program.Product + "\n");
            var run = new HelperRun("-dixd", "-" + input, "-" + output, "true");
            try
            {
                // WaitForUser turns true once the helper waits for a unit to be picked.
                Assert.True(Eventually(() => Helper.WaitForUser), "The helper did not ask for a unit.");
                var combo = Field<ComboBox>(run.Form, "_comboBoxLauncher");
                var units = run.OnForm(() => combo.Items.Cast<object>().Select(item => item.ToString()).ToList());
                // Both lists are sorted before comparing, so the combo box's order does not
                // matter.
                Assert.Equal(new[] { _launcherName, "Unit A" }.OrderBy(unit => unit), units.OrderBy(unit => unit));
                run.OnForm(() =>
                {
                    // The choice and the Exit click run in one Invoke, so the form sees them in
                    // that order.
                    combo.SelectedIndex = units.IndexOf(_launcherName);
                    Field<Button>(run.Form, "_buttonExit").PerformClick();
                });
                // The scan program's arguments carry the patient id, so the request reached the
                // chosen launcher.
                Assert.Contains("/id=" + id, _program.Arguments());
                return run;
            }
            catch
            {
                // A failed step disposes the run, so the helper's thread ends before the exception
                // goes on.
                run.Dispose();
                throw;
            }
        }

        private static void Register(ServiceRegister register, string guid, string name, string self)
        {
            var links = new LinkDto { Items = new List<Link> { new Link(self, "self") } };
            // On failure, the assertion message is the API helper's last error text.
            Assert.True(register.RegisterService("LauncherController", new Guid(guid), new Version(1, 0), links, name), WebApiHelper.LastError);
        }

        /// <summary>
        /// Sets (or, with null, removes) an appSettings entry of this process, as the helper's exe.config holds it:
        /// in the configuration that Mono's ConfigurationManager keeps loaded.
        /// </summary>
        private static void Setting(string key, string value)
        {
            // The loaded configuration is reached through private members of
            // ConfigurationManager's config system. Changes apply to the values the helper reads,
            // and no file is saved.
            var system = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            var configuration = (System.Configuration.Configuration)system.GetType().GetProperty("Configuration", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(system);
            // The key is removed first, so Add never meets an existing entry. With a null value
            // the entry simply stays removed.
            configuration.AppSettings.Settings.Remove(key);
            if (value != null)
                configuration.AppSettings.Settings.Add(key, value);
        }

        private static T Field<T>(MainForm form, string name)
        {
            // Private fields of MainForm are read by name. A wrong name gives a null FieldInfo,
            // and the call then throws NullReferenceException.
            return (T)typeof(MainForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        private static bool Eventually(Func<bool> condition)
        {
            // 300 looks, 100 ms apart: about 30 seconds at most, plus the time the condition
            // itself takes.
            for (var i = 0; i < 300; i++)
            {
                if (condition()) return true;
                Thread.Sleep(100);
            }
            return false;
        }

        /// <summary>The form on a UI thread of its own, as Program.Main runs it.</summary>
        private sealed class HelperRun : IDisposable
        {
            private readonly Thread _thread;

            public HelperRun(params string[] arguments)
            {
                // These are static, so only one run can be active at a time. Each run starts with
                // permanent checking off.
                Helper.Arguments = arguments;
                Helper.PermanentCheck = false;
                _thread = new Thread(() =>
                {
                    // The form is created on the new thread, so its handle and message loop belong
                    // to that thread.
                    Form = new MessageForm();
                    Application.Run(Form);
                });
                // Windows Forms needs a single-threaded apartment for its UI thread.
                _thread.SetApartmentState(ApartmentState.STA);
                _thread.Start();
                // A run that fails at once may close the form again between two looks.
                Assert.True(Eventually(() => Form != null && (Form.IsHandleCreated || !_thread.IsAlive)), "The form did not start.");
            }

            /// <summary>
            /// Set on the UI thread and read by the test thread while it polls.
            /// </summary>
            public MessageForm Form { get; private set; }

            /// <summary>
            /// True if the UI thread ends in time, which happens when Application.Run returns after
            /// the form closes.
            /// </summary>
            public bool Ended(int seconds) => _thread.Join(seconds * 1000);

            /// <summary>
            /// Invoke runs the call on the form's thread and returns its result as object, which is
            /// cast to T.
            /// </summary>
            public T OnForm<T>(Func<T> call) => (T)Form.Invoke(call);

            public void OnForm(Action call) => Form.Invoke(call);

            public void Dispose()
            {
                // Whatever happened, the helper's checks end and the form closes before the next test.
                Helper.PermanentCheck = false;
                // Clearing both flags lets a waiting or checking helper finish. The run then waits
                // up to about 30 s for IsFinish and 10 s for the thread.
                Helper.WaitForUser = false;
                Eventually(() => Helper.IsFinish);
                _thread.Join(10000);
            }
        }
    }

    /// <summary>Sends the form one of the messages it registered (field RWM_SHOWVISIBLEIDENTIFIER or RWM_EXIT).</summary>
    public class MessageForm : MainForm
    {
        public void Send(string field)
        {
            // The registered message ids are kept in private uint fields of MainForm, read here by
            // name.
            var id = (uint)typeof(MainForm).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this);
            var message = Message.Create(Handle, (int)id, IntPtr.Zero, IntPtr.Zero);
            // WndProc runs on the calling thread, so the tests call Send through OnForm.
            WndProc(ref message);
        }
    }
}
