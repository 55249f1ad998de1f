using System;

namespace Evvovik.PortalClient.Domain.Model.Enum
{
    /// <summary>
    /// Wie AddRedirectedOrderToCartResultCode von der PKI an den PortalClient zurückgegeben wird
    /// </summary>
    public enum AddRedirectedOrderToCartResultCode
    {
        unknownError = -1,
        unknown = 0,
        /// <summary>
        /// Same numbering as AddOrderToCartResultCode; keep both in step.
        /// </summary>
        AddRedirectedOrderToCartSuccessful = 1,
        AddRedirectedOrderToCartFailed = 2,
        InvalidSession = 3,
        InvalidOrderId = 4,
        InvalidDentalCaseFileId = 5,
        InvalidLabId = 6,
		OrderAlreadyInCart = 7,
        NoRestorationAttached = 8,
        InsufficientPermission = 9
    }
}
