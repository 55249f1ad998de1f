/*
 * Declares a lookless WPF control with no members of its own, whose visuals come entirely from a
 * type-keyed theme style.
 */
using System.Windows;
using System.Windows.Controls;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Controls.ChatMembers
{
    public class ChatMembers : Control
    {
        static ChatMembers()
        {
            // Without this, the inherited Control style would apply instead.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ChatMembers), new FrameworkPropertyMetadata(typeof(ChatMembers)));
        }
    }
}
