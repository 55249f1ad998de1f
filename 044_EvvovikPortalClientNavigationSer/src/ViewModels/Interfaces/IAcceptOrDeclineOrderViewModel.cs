using System;
namespace Evvovik.PortalClient.NavigationService.ViewModels.Interfaces
{
    /// <summary>
    /// Defines an interface for a viewmodel handling accepting or declining purchase orders or purchase models.
    /// </summary>
    public interface IAcceptOrDeclineOrderViewModel : IPurchaseOrderModelViewModel, IViewModelBase
    {
        /// <summary>
        /// Gets or sets a value indicating whether a model is being consulted.
        /// If true, then controls for model purchase are shown. If false, then controls for an order are shown.
        /// </summary>
        /// <value><c>true</c> if a model is being consulted.; otherwise, <c>false</c>.</value>
        bool PurchaseModel { get; set; }

        /// <summary>
        /// The comment of the laboratory
        /// </summary>
        string Comment { get; set; }

        /// <summary>
        /// Action which is triggered when the comment changes in the viewmodel
        /// </summary>
        Action<string> CommentChanged { get; set; }
    }
}
