using System.Windows;
using System.Windows.Controls;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Controls.Userlogin
{
    /// <summary>
    /// Class for the UserLogin Control
    /// </summary>
    public class UserLogin : Control
    {
        /// <summary>
        /// Initializes static members of the <see cref="UserLogin"/> class.
        /// </summary>
        static UserLogin()
        {
            // Tells WPF to look up this type's own default style, so the theme template applies
            // instead of the base Control style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(UserLogin), new FrameworkPropertyMetadata(typeof(UserLogin)));
        }
    }
}
