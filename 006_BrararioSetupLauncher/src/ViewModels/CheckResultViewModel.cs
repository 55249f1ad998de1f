// Written from its callers (Application.xaml.cs, SetupChecks): the model that SetupChecks fills and the CheckWindow shows.
namespace Brarario.Setup.Launcher.ViewModels
{
    /// <summary>
    /// Results of the setup checks. SetupChecks fills it before the CheckWindow binds to it.
    /// </summary>
    public class CheckResultViewModel
    {
        public string ProductText { get; set; }

        /// <summary>Name and version of the running operating system.</summary>
        public string OSText { get; set; }

        public bool OSSupported { get; set; }

        public bool Is64bitOS { get; set; }

        public bool HardwarePatchInstalled { get; set; }

        public bool WUAUpToDate { get; set; }
    }
}
