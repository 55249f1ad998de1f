using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using System.Windows.Input;

namespace Evvovik.PortalClient.NavigationService.ViewModels.Interfaces
{
    /// <summary>
    /// Defines an interface to handle purchasing models inbetween laboratories.
    /// </summary>
    public interface IPurchaseOrderModelViewModel : IViewModelBase
    {
        /// <summary>
        /// Gets the command for choosing files that should be sent instead of the stl's (which can't
        /// be opened with (In)
        /// </summary>
        ICommand AddAlternativeFileCommand { get; }

        /// <summary>
        /// Gets the SubscribeToInfiniDentCommand property.
        /// Adds the parameter information to the user data and registers him to iD.
        /// If the CurrentUser is unassigned, the parameter information will be added to the current order receiver data.
        /// </summary>
        ICommand SubscribeToInfiniDentCommand { get; }

        /// <summary>
        /// Gets the EditIDUserProfileCommand property.
        /// Opens the browser and takes the user to the iD profile editing area.
        /// </summary>
        ICommand EditInfiniDentUserProfileCommand { get; }

        /// <summary>
        /// Gets the SelectModelTypeCommand property.
        /// Opens a page inside the browser with information about the iD models and other models supported by the Evvovik Lab Portal.
        /// </summary>
        ICommand SelectInfiniDentModelTypeCommand { get; }

        /// <summary>
        /// Gets the PurchaseModelCommand property.
        /// Takes all purchase information, sets it into the order contained by the viewmodel
        /// and calls OrderController.HandleModelPurchase( ).
        /// </summary>
        ICommand PurchaseModelCommand { get; }

        /// <summary>
        /// Gets the CancelPurchaseCommand property.
        /// Closes the current window.
        /// </summary>
        ICommand CancelPurchaseCommand { get; }

        /// <summary>
        /// The type of iD model selected by the current user without changing it on the database.
        /// </summary>
        InfiniDentModelType SelectedInfiniDentModelType { get; set; }


        /// <summary>
        /// A file containing alternative models to be attached to the Order if the models requested can not be opened
        /// </summary>
        File AlternativeModelFile { get; set; }

        /// <summary>
        /// Indicates if the receiver wants the dentures selected.
        /// </summary>
        bool AbutmentsSelected { get; set; }

        #region Purchase Details Properties

        /// <summary>
        /// Gets or sets the purchaser name.
        /// </summary>
        /// <value>The purchaser name.</value>
        string PurchaserName { get; set; }

        /// <summary>
        /// Gets or sets the purchaser return date.
        /// </summary>
        /// <value>The purchaser return date.</value>
        string ReturnDate { get; set; }

        /// <summary>
        /// Gets or sets the purchaser return time.
        /// </summary>
        /// <value>The purchaser return time.</value>
        string ReturnTime { get; set; }

        /// <summary>
        /// The remaining time the receiver has to use the Standard Facings on this order before they are removed.
        /// Does not use a converter to convert it to string, so the property has to be changed and fed back into the
        /// ui in order for the ui to be updated.
        /// </summary>
        string RemainingTime { get; set; }

        /// <summary>
        /// Gets or sets the purchaser billing address.
        /// </summary>
        /// <value>The purchaser billing address.</value>
        Address PurchaserBillingAddress { get; set; }

        /// <summary>
        /// Gets or sets the order number.
        /// </summary>
        /// <value>The order number.</value>
        long OrderNumber { set; get; }

        /// <summary>
        /// Gets or sets the comment on the model list.
        /// </summary>
        /// <value>The model comment.</value>
        string ModelComment { get; set; }

        /// <summary>
        /// Gets or sets the previous comment of the model (previous to committing a new comment).
        /// </summary>
        /// <value>The previous model comment.</value>
        string PreviousInfiniDentComment { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [are controls enabled].
        /// </summary>
        /// <value><c>true</c> if [are controls enabled]; otherwise, <c>false</c>.</value>
        bool AreControlsEnabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the receiver company has an infiniDent account.
        /// If the current user is null, the value will be false.
        /// </summary>
        /// <value><c>true</c> if [company has infiniDent account]; otherwise, <c>false</c>.</value>
        bool CompanyHasInfiniDentAccount { get; set; }

        /// <summary>
        /// True if the user is able to change between 
        /// <see cref="Order.WhichModelInfiniDentType"/> and <see cref="Order.WhichModelPortalClient"/> 
        /// and uses the PDF upload files to order
        /// </summary>
        bool AreModelControlsEnabled { get; set; }

        /// <summary>
        /// Indicates if the receiver is a customer from either USA or Canada.
        /// </summary>
        bool IsMarketUsaCanada { get; set; }

        #endregion
        
        /// <summary>
        /// Determines if the command to purchase a model can be called.
        /// </summary>
        /// <param name="parameter">not used</param>
        /// <returns>true if the extended validation for purchaser data passes.</returns>
        bool CanPurchaseModel(object parameter);

        /// <summary>
        /// Sets the order.
        /// </summary>
        /// <param name="order">The order.</param>
        void SetOrder(Order order);
    }
}
