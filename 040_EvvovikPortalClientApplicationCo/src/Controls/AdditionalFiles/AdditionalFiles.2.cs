/*
 * Templated control without behaviour of its own. Its default style key is set to its own type, so
 * its look comes from the AdditionalFiles style.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
namespace Evvovik.PortalClient.ApplicationControlLibrary.Controls.AdditionalFiles
{
    public class AdditionalFiles : Control
    {
        static AdditionalFiles()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(AdditionalFiles),
                       new FrameworkPropertyMetadata(typeof(AdditionalFiles)));
        }
    }
}
