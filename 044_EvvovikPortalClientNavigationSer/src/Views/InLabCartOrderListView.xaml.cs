/*
 * Code-behind for the in-lab cart order list; its constructor loads the XAML.
 */
namespace Evvovik.PortalClient.NavigationService.Views
{
  public partial class InLabCartOrderListView
  {
    public InLabCartOrderListView()
    {
      InitializeComponent();
    }
  }
}
