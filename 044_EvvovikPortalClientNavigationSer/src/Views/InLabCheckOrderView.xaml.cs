/*
 * Code-behind for the in-lab check order view; its constructor loads the XAML.
 */
namespace Evvovik.PortalClient.NavigationService.Views
{
  public partial class InLabCheckOrderView
  {
    public InLabCheckOrderView()
    {
      InitializeComponent();
    }
  }
}
