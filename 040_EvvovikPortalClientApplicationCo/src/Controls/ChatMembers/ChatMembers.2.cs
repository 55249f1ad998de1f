/*
 * Templated control without logic. Its default style key is overridden so WPF applies the style
 * keyed by ChatMembers.
 */
using System.Windows;
using System.Windows.Controls;
namespace Evvovik.PortalClient.ApplicationControlLibrary.Controls.ChatMembers
{

    public class ChatMembers : Control
    {
       
        static ChatMembers()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ChatMembers),
                       new FrameworkPropertyMetadata(typeof(ChatMembers)));
        }
    }
}
