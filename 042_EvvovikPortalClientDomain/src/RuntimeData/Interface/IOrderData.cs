using System;
using System.Threading;
using System.Threading.Tasks;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Results;

namespace Evvovik.PortalClient.Domain.RuntimeData.Interface
{
    /// <summary>
    /// Order calls against the portal server. Only CreateOrderAsync, AddRestorationAsync and
    /// GetFavoriteReceiversSelectListAsync accept a cancellation token; the rest cannot be
    /// cancelled through this contract. In AddRestorationAsync every text argument defaults to an
    /// empty string except metaInfo, which defaults to "{}", an empty JSON object.
    /// restorationElements and imageCatalogs default to null, so implementations must accept a
    /// missing array. File sizes are long byte counts, so files above 2 GiB still fit.
    /// RemoveAdditionalFileAsync shows messages on errors unless the caller passes false, which
    /// matters for calls made without a user watching. SubmitSelectedOrdersFromCartAsync takes the
    /// username and password on each call because the server revalidates the user before
    /// committing. GetOrderAsync has the same signature and result type as the one in
    /// IPortalClientData, so a class implementing both interfaces satisfies both with one method.
    /// </summary>
    public interface IOrderData
    {
        /// <summary>
        /// Create an new order on portal server and retreives order guid.
        /// </summary>
        /// <returns>Returns an new GUID. Generates a new order on the server and grabs the new id.</returns>
        Task<CreateOrderResult> CreateOrderAsync(CancellationToken ct = default);


        /// <summary>
        /// Add restoration data/elements and its required meta data to a give order
        /// </summary>
        /// <param name="orderId">Order id the restoration should be created for</param>
        /// <param name="restorationElements"><see cref="RestorationElement"/>
        /// An array that may contain more than one restoration. Each element holds the individual restoration data. This is required to send the restoration as json to the portal-server <see cref="RestorationElement"/></param>
        /// <param name="restorationType">Restoration Type as guid. Required form the portal server. "moDesignMode" from <see cref="PortalManager.GetTranslation(TranslationType)"/></param>
        /// <param name="materialClass">Material class guid.</param>
        /// <param name="material">Material guid.</param>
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
            string metaInfo = "{}",
            CancellationToken ct = default
        );

        /// <summary>
        /// Add a downloadable file to the given order.
        /// </summary>
        /// <param name="orderId">The id of order the file belongs to.</param>
        /// <param name="fileName">The displayed name of the file to be uploaded. Usually only the name without path.</param>
        /// <param name="filePath">The full local filepath of the file to be uploaded. This file will later be uploaded to the portal server.</param>
        /// <param name="fileSize">The file size in Bytes. Used by the portal to display the filesize in human readable form.</param>
        /// <param name="fileDate">The filetimestamp of potrayed file. Usually the last modified of the local file. Used by the portal.</param>
        /// <param name="checksum">Checksum for integrity check.</param>
        Task<AddFileResult> AddAdditionalFileAsync(Guid orderId, string fileName,
            string filePath, long fileSize, DateTime fileDate, string checksum);

        /// <summary>
        /// Removes a (additonal) file from server.
        /// </summary>
        /// <param name="orderId">Order id the file belongs to.</param>
        /// <param name="fileId">File id the file to delete. See <see cref="AddAdditionalFileAsync"/> result file id.</param>
        /// <param name="showMessageOnErrors">If there are any errors for the called procedure, then the portal user should be informed about this and a message should be displayed.</param>
        Task<RemoveFileResult> RemoveAdditionalFileAsync(Guid orderId, Guid fileId,
            bool showMessageOnErrors = true);

        /// <summary>
        /// Adds the whole given order to userbased shopping-cart on portal-server.
        /// </summary>
        /// <param name="order">Order that should be added to shopping-cart.</param>
        Task<AddOrderToCartResult> AddOrderToCartAsync(Order order);

        /// <summary>
        /// Add a dental case that should be downloaded on the portal server. This files are not shown as separate files, because they are already been optimized for external display.
        /// To show image files etc. in a separate order, see <see cref="AddAdditionalFileAsync"/>.
        /// </summary>
        /// <param name="orderId">Order id this dental case belongs to.</param>
        /// <param name="fileName">The displayed name of the file to be uploaded. Usually only the name without path.</param>
        /// <param name="filePath">The full local filepath of the file to be uploaded. This file will later be uploaded to the portal server.</param>
        /// <param name="fileSize">The file size in Bytes. Used by the portal to display the filesize in human readable form.</param>
        /// <param name="fileDate">The filetimestamp of the potrayed file. Usually the last modified of the local file. Used by the portal.</param>
        /// <param name="checksum">Checksum for integrity check.</param>
        Task<AddFileResult> AddDentalCaseFileAsync(Guid orderId, string fileName,
            string filePath, long fileSize, DateTime fileDate, string checksum);

        /// <summary>
        /// Removes a given order from shopping-cart.
        /// </summary>
        /// <param name="orderId">Order id the order to delete.</param>
        Task<RemoveOrderFromCartResult> RemoveOrderFromCartAsync(Guid orderId);

        /// <summary>
        /// Retrieves full information for a given order id.
        /// </summary>
        /// <param name="orderId">Order id for order to retrieve details.</param>
        Task<GetOrderResult> GetOrderAsync(Guid orderId);

        /// <summary>
        /// Retrives receiver/lab icon raw data.
        /// </summary>
        /// <param name="receiverId">The portal receiver id to retreive the icon from.</param>
        /// <param name="useFlatIcon">Retrieves the small lab icon <see cref="false"/> or large keyvisual <see cref="true"/>.</param>
        Task<GetReceiverIconResult> GetReceiverIconAsync(Guid receiverId, bool useFlatIcon);

        /// <summary>
        /// Submits all given orders in cart to portal server and commits it to the lab/receiver.
        /// </summary>
        /// <param name="username">Needed to revalidate current user on portal server.</param>
        /// <param name="password">Needed to revalidate current user on portal server.</param>
        /// <param name="selectedOrders">Array of order ids. Each order id will be committed to lab/receiver that is related to the given order.</param>
        /// <returns><see cref="SubmitCartResult"/> for more details.</returns>
        Task<SubmitCartResult> SubmitSelectedOrdersFromCartAsync(string username,
            string password, Guid[] selectedOrders);

        /// <summary>
        /// Takes an optional token. The default is CancellationToken.None, which never signals, so
        /// the request can only be abandoned if a real token is passed.
        /// </summary>
        Task<GetFavoriteReceiversSelectListResult> GetFavoriteReceiversSelectListAsync(
            CancellationToken ct = default);

        /// <summary>
        /// Add image catalog data as file to order.
        /// </summary>
        /// <remarks>When submitting orders (dental cases), the order itself will continue without being rejected until every related import (i.e. dental case importer, image catalog importer etc.) process is finished.
        /// Due to data abstraction every dental case importer plugin has its own semantics and behavior, we added an generic and smart solution: 
        /// The portal-client will upload a json file containing multiple (or only one) <see cref="ImageCatalog"/> entries in json array. The portal-server watches this type files and detects orders with open attachments.
        /// </remarks>
        /// <param name="orderId">The order id the file belongs to.</param>
        /// <param name="imageCatalogs"><see cref="ImageCatalog"/>Array that contains multiple catalogs or only one.</param>
        Task<AddImageCatalogsResult> AddImageCatalogsAsync(Guid orderId, ImageCatalog[] imageCatalogs = null);

        /// <summary>
        /// Validates the given order using the server side validation process (workflow designer).
        /// </summary>
        /// <param name="orderId">The id of the order to validate.</param>
        /// <param name="partnerName">The partner name used for validation.</param>
        /// <returns>True if the order is valid for the specified partner; false otherwise.</returns>
        Task<bool> ValidateOrderForPartnerAsync(Guid orderId, string partnerName);
    }
}
