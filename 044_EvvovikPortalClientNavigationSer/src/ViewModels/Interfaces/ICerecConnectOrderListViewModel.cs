namespace Evvovik.PortalClient.NavigationService.ViewModels.Interfaces
{
    /// <summary>
    /// The dentist's order list screen (CerecConnectOrderListViewModel), resolved by the states managers and the plugins.
    /// </summary>
    public interface ICerecConnectOrderListViewModel : IOrderListViewModel
    {
    }
}
