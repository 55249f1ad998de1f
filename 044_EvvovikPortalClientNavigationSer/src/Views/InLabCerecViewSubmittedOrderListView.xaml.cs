/*
 * Code-behind for the submitted order list view; its constructor loads the XAML.
 */
namespace Evvovik.PortalClient.NavigationService.Views
{
  public partial class InLabCerecViewSubmittedOrderListView
  {
    public InLabCerecViewSubmittedOrderListView()
    {
      InitializeComponent();
    }
  }
}
