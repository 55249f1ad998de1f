/*
 * Adds a workticket document, an awaitable order setter and a close hook to the shared view model
 * contract.
 */
using System.Threading.Tasks;
using System.Windows.Documents;
using Evvovik.PortalClient.Domain.Model;

namespace Evvovik.PortalClient.NavigationService.ViewModels.Interfaces
{
    public interface IViewWorkticketViewModel : IViewModelBase
    {
        FixedDocumentSequence WorkticketDocument { get; set; }
        Task SetOrderAsync(Order order);
        void OnClose();
    }
}
