using System;

namespace Evvovik.PortalClient.Domain.Model.Enum
{
    /// <summary>
    /// Wie AddOrderToCartResultCode von der PKI an den PortalClient zurückgegeben wird
    /// </summary>
    public enum AddOrderToCartResultCode
    {
        unknownError = -1,
        unknown = 0,
        AddOrderToCartSuccessful = 1,
        AddOrderToCartFailed = 2,
        InvalidSession = 3,
        InvalidOrderId = 4,
        InvalidDentalCaseFileId = 5,
        InvalidLabId = 6,
		/// <summary>
		/// Numbers 1..9 mirror AddRedirectedOrderToCartResultCode one for one.
		/// </summary>
		OrderAlreadyInCart = 7,
        NoRestorationAttached = 8,
        InsufficientPermission = 9
    }
}
