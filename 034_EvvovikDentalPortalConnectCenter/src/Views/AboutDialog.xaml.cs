using System.Diagnostics;
using Evvovik.DentalPortal.ConnectCenter.GuiPrototype.Properties;

namespace Evvovik.DentalPortal.ConnectCenter.GuiPrototype.Views
{
    /// <summary>
    /// The tray menu's About window: program name and version.
    /// </summary>
    public partial class AboutDialog
    {
        public AboutDialog()
        {
            InitializeComponent();
            TbVersion.Text = Strings.Version + " " + FileVersionInfo.GetVersionInfo(typeof(AboutDialog).Assembly.Location).ProductVersion;
        }
    }
}
