/*
 * Builds the about form and checks that the launcher assembly's version string appears in the
 * joined text of its top-level controls.
 */
using System.Linq;
using System.Windows.Forms;
using Evvovik.Launcher.Form;
using Xunit;

namespace Evvovik.Tests.Launcher
{
    public class AboutFormTest
    {
        [Fact]
        public void AboutShowsTheLaunchersVersion()
        {
            using (var form = new AboutForm())
            {
                var text = string.Join(" ", form.Controls.Cast<Control>().Select(c => c.Text));
                Assert.Contains(typeof(AboutForm).Assembly.GetName().Version.ToString(), text);
            }
        }
    }
}
