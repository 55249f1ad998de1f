/*
 * Declares asynchronous order operations: creating an order, attaching restorations, image
 * catalogs and files by order Guid, managing the cart, and submitting selected orders. Each call
 * returns a task of its own result type, except ValidateOrderForPartnerAsync, which yields a bool.
 */
using System;
using System.Threading.Tasks;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Results;

namespace Evvovik.PortalClient.Domain.RuntimeData.Interface
{
  public interface IOrderData
  {
    Task<CreateOrderResult> CreateOrderAsync();
    /// <summary>
    /// Only orderId is required. restorationElements defaults to null, metaInfo to "{}", and every
    /// other string to empty.
    /// </summary>
    Task<AddRestorationResult> AddRestorationAsync(Guid orderId, RestorationElement[] restorationElements = null, string restorationType = "", string material = "", string materialClass = "", string materialCompany = "", string finalShadeGuide = "", string finalShadeColor = "", string stumpShadeGuide = "", string stumpShadeColor = "", string metaInfo = "{}");
    Task<AddFileResult> AddAdditionalFileAsync(Guid orderId, string fileName, string filePath, long fileSize, DateTime fileDate, string checksum);
    Task<RemoveFileResult> RemoveAdditionalFileAsync(Guid orderId, Guid fileId);
    Task<AddOrderToCartResult> AddOrderToCartAsync(Order order);
    Task<AddFileResult> AddDentalCaseFileAsync(Guid orderId, string fileName, string filePath, long fileSize, DateTime fileDate, string checksum);
    Task<RemoveOrderFromCartResult> RemoveOrderFromCartAsync(Guid orderId);
    /// <summary>
    /// This has the same signature and result type as GetOrderAsync on IPortalClientData, so a
    /// class implementing both interfaces can satisfy both with one method.
    /// </summary>
    Task<GetOrderResult> GetOrderAsync(Guid orderId);
    Task<GetReceiverIconResult> GetReceiverIconAsync(Guid receiverId, bool useFlatIcon);
    Task<SubmitCartResult> SubmitSelectedOrdersFromCartAsync(string username, string password, Guid[] selectedOrders);
    Task<GetFavoriteReceiversSelectListResult> GetFavoriteReceiversSelectListAsync();
    Task<AddImageCatalogsResult> AddImageCatalogsAsync(Guid orderId, ImageCatalog[] imageCatalogs = null);
    Task<bool> ValidateOrderForPartnerAsync(Guid orderId, string partnerName);
  }
}
