namespace Evvovik.PortalClient.NavigationService.ViewModels.Interfaces
{
    /// <summary>
    /// The ortho variant of the order data screen (OrthoOrderDataViewModel).
    /// </summary>
    public interface IOrthoOrderDataViewModel : IOrderDataViewModel
    {
    }
}
