namespace Evvovik.PortalClient.NavigationService.ViewModels.Interfaces
{
    /// <summary>
    /// The dentist's cart order list (CerecConnectCartOrderListViewModel).
    /// </summary>
    public interface ICerecConnectCartOrderListViewModel : ICartOrderListViewModel
    {
    }
}
