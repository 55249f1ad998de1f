using Evvovik.PortalClient.Domain.Model;
using System;
using System.Threading.Tasks;

namespace Evvovik.PortalClient.NavigationService.ViewModels.Interfaces
{
    /// <summary>
    /// Defines a viewmodel that allows for checking a loaded order
    /// </summary>
    public interface ICheckOrderViewModel : IViewModelBase
    {
        /// <summary>
        /// Cancels the file downloads.
        /// </summary>
        void CancelFileDownloads();

        /// <summary>
        /// Sets the order.
        /// </summary>
        /// <param name="order">The given order.</param>
        Task SetOrder(Order order);
        
        /// <summary>
        /// The comment of the receiver
        /// </summary>
        string CommentOfReceiver { get; set; }

        /// <summary>
        /// Triggers when the comment of the receiver changes in the viewmodel.
        /// </summary>
        Action<string> CommentChanged { get; set; }
    }
}
