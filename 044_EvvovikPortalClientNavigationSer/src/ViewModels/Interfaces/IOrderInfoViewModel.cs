namespace Evvovik.PortalClient.NavigationService.ViewModels.Interfaces
{
    /// <summary>
    /// The view model of an order's information; 043's Initializer registers it. No file held it,
    /// and nothing else names its members.
    /// </summary>
    public interface IOrderInfoViewModel : IViewModelBase
    {
    }
}
