/*
 * Code-behind for the order data view; its constructor loads the XAML.
 */
namespace Evvovik.PortalClient.NavigationService.Views
{
  public partial class OrderDataView
  {
    public OrderDataView()
    {
      InitializeComponent();
    }
  }
}
