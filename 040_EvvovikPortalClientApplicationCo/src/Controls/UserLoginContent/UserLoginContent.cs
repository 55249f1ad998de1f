using System.Windows;
using System.Windows.Controls;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Controls.UserLoginContent
{
    /// <summary>
    /// Class for the UserLoginContent Control
    /// </summary>
    public class UserLoginContent : Control
    {
        /// <summary>
        /// Initializes static members of the <see cref="UserLoginContent"/> class.
        /// </summary>
        static UserLoginContent()
        {
            // Tells WPF to look up this type's own default style, so the theme template applies
            // instead of the base Control style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(UserLoginContent), new FrameworkPropertyMetadata(typeof(UserLoginContent)));
        }
    }
}
