namespace Evvovik.PortalClient.NavigationService.ViewModels.Interfaces
{
    /// <summary>
    /// The lab's cart order list (InLabCartOrderListViewModel).
    /// </summary>
    public interface IInLabCartOrderListViewModel : ICartOrderListViewModel
    {
    }
}
