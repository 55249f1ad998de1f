/*
 * Declares the asynchronous order operations: creating orders, adding restorations and files,
 * managing the cart, fetching orders and lab icons, and submitting chosen orders. Every method
 * returns a Task of its own result type for the caller to await and inspect.
 */
namespace Evvovik.PortalClient.Domain.RuntimeData.Interface
{
    #region -- Usings --

    using System;
    using System.Threading.Tasks;
    using Evvovik.PortalClient.Domain.Model;
    using Evvovik.PortalClient.Domain.Model.Results;

    #endregion

    /// <summary>
    /// Provides access to order data
    /// </summary>
    public interface ICerecConnectOrderData
    {
        Task<CreateOrderResult> CreateOrderAsync();

        /// <summary>
        /// Only orderId is required; the restoration elements default to null, the text fields
        /// default to empty strings, and metaInfo defaults to the literal "{}".
        /// </summary>
        Task<AddRestorationResult> AddRestorationAsync(
            Guid orderId,
            RestorationElement[] restorationElements = null,
            string restorationType = "",
            string material = "",
            string materialClass = "",
            string materialCompany = "",
            string finalShadeGuide = "",
            string finalShadeColor = "",
            string stumpShadeGuide = "",
            string stumpShadeColor = "",
            string metaInfo = "{}");

        Task<AddFileResult> AddAdditionalFileAsync(Guid orderId, string fileName, string filePath, long fileSize, DateTime fileDate, string checksum);

        Task<RemoveFileResult> RemoveAdditionalFileAsync(Guid orderId, Guid fileId);

        Task<AddOrderToCartResult> AddOrderToCartAsync(Order order);

        Task<UpdateOrderResult> UpdateOrderAsync(Order order);

        /// <summary>
        /// Takes the same parameters as AddAdditionalFileAsync and returns the same result type.
        /// </summary>
        Task<AddFileResult> AddDentalCaseFileAsync(Guid orderId, string fileName, string filePath, long fileSize, DateTime fileDate, string checksum);

        Task<RemoveOrderFromCartResult> RemoveOrderFromCartAsync(Guid orderId);

        Task<GetOrderResult> GetOrderAsync(Guid orderId);

        Task<GetLabIconResult> GetLabIconAsync(Guid labId);

        /// <summary>
        /// The orders to submit are chosen by their Guids, and the username and password are passed
        /// with them.
        /// </summary>
        Task<SubmitCartResult> SubmitSelectedOrdersFromCartAsync(string username, string password, Guid[] selectedOrders);

        Task<GetFavoriteLabsSelectListResult> GetFavoriteLabsSelectListAsync();
    }
}
