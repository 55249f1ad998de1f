/*
 * Code-behind for the chat members view; its constructor loads the XAML.
 */
namespace Evvovik.PortalClient.NavigationService.Views
{
  public partial class ChatMembersView
  {
    public ChatMembersView()
    {
      InitializeComponent();
    }
  }
}
