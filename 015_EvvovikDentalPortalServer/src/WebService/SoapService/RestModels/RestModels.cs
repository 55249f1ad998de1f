/*
 * Enumerations used as result codes and role values by the portal's web service models. Each
 * result-code enum reserves -1 and 0 for an error and an unset value, and gives operation-specific
 * outcomes numbers from 1 up.
 */
using System;
using Evvovik.DentalPortal.Server.Interface;

namespace Evvovik.DentalPortal.Server.WebService.SoapService.RestModels
{
    public enum AddRedirectedOrderToCartResultCode
    {
        unknownError = -1,
        unknown = 0,
        AddRedirectedOrderToCartSuccessful = 1,
        AddRedirectedOrderToCartFailed = 2,
        InvalidSession = 3,
        InvalidOrderId = 4,
        InvalidDentalCaseFileId = 5,
        InvalidLabId = 6,
        /// <summary>
        /// No member has the value 7, so a raw 7 cast to this enum has no name.
        /// </summary>
        NoRestorationAttached = 8,
        InsufficientPermission = 9
    }

    public enum CreateFollowUpOrderResultCode
    {
        unknownError = -1,
        unknown = 0,
        CreateOrderSuccessful = 1,
        CreateOrderFailed = 2,
        InvalidSession = 3,
        InsufficientPermission = 4,
        OrderIsNotAccepted = 5
    }

    public enum UserTransactionRole
    {
        None,
        Purchaser,
        Receiver,
    }
    /// <summary>
    /// Flags: CerecAndInLab is 3, the bitwise OR of Cerec (1) and InLab (2), and unknown is 0 with
    /// no bit set.
    /// </summary>
    [Flags]
    public enum UserRole
    {
        unknown = 0,
        Cerec = 1,
        InLab = 2,
        CerecAndInLab = 3,
    }
    public enum DdxRole
    {
        Practice = 0,
        Lab = 1,
    }

    public enum GetConnectDirectContextResultCode
    {
        UnknownError = -1,
        Unknown = 0,
        GetWorkstationContextSuccessful = 1,
        GetWorkstationContextFailed = 2,
        InvalidSession = 3,
    }
}
