using System.Windows;
using System.Windows.Controls;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Controls.UserLoginHeader
{
    /// <summary>
    /// Class for the UserLoginHeader Control
    /// </summary>
    public class UserLoginHeader : Control
    {
        /// <summary>
        /// Initializes static members of the <see cref="UserLoginHeader"/> class.
        /// </summary>
        static UserLoginHeader()
        {
            // Tells WPF to look up this type's own default style, so the theme template applies
            // instead of the base Control style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(UserLoginHeader), new FrameworkPropertyMetadata(typeof(UserLoginHeader)));
        }
    }
}
