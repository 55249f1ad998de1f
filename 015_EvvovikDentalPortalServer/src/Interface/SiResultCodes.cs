/*
 * Result-code enums for WCF operations, each marked as a data contract so it can travel inside a
 * result object. All share one layout: unknownError is -1, unknown is 0, the ...Successful member
 * is 1, the ...Failed member is 2 and InvalidSession is 3. Values from 4 up are specific to each
 * operation. Only members marked EnumMember are serialized, and they go over the wire by name.
 * Renaming a member therefore changes the contract, while reordering members does not.
 */
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    #region AcceptLabLockResultCode
    /// <summary>
    /// Here InsufficientPermission is 5, but its number varies from enum to enum (4, 5, 7 or 9).
    /// Compare against the member, never against a literal.
    /// </summary>
    [DataContract]
    public enum AcceptLabLockResultCode
    {
        [EnumMember]
        unknownError = -1,
        /// <summary>
        /// 0 is the default of any enum field, so a result code that was never assigned reads as
        /// unknown rather than as an error or a success.
        /// </summary>
        [EnumMember]
        unknown = 0,
        [EnumMember]
        AcceptLabLockSuccessful = 1,
        [EnumMember]
        AcceptLabLockFailed = 2,
        [EnumMember]
        InvalidSession = 3,
        [EnumMember]
        InvalidActivationCode = 4,
        [EnumMember]
        InsufficientPermission = 5,
    }
    #endregion

    #region AcceptOrderResultCode
    /// <summary>
    /// InsufficientPermission is 9 here. Codes 10 and 11 report that another user has already
    /// accepted or declined the order.
    /// </summary>
    [DataContract]
    public enum AcceptOrderResultCode
    {
        [EnumMember]
        unknownError = -1,
        [EnumMember]
        unknown = 0,
        [EnumMember]
        AcceptOrderSuccessful = 1,
        [EnumMember]
        AcceptOrderFailed = 2,
        [EnumMember]
        InvalidSession = 3,
        [EnumMember]
        InvalidOrderState = 4,
        [EnumMember]
        InvalidOrderId = 8,
        [EnumMember]
        InsufficientPermission = 9,
        [EnumMember]
        AcceptedByOtherUser = 10,
        [EnumMember]
        DeclinedByOtherUser = 11,
        /// <summary>
        /// Values 5 to 7 are listed after 11. A cast from an int finds the member by its value, so
        /// the listing order has no effect in code or on the wire.
        /// </summary>
        [EnumMember]
        SendEmailFailed = 5,
        [EnumMember]
        SaveEmailNotificationFailed = 6,
        [EnumMember]
        CreateWorkTicketFailed = 7,
    }
    #endregion

    #region ActivateAccountResultCode
    /// <summary>
    /// Besides activation results, this enum holds the email confirmation outcomes 7 and 8.
    /// InvalidHashCode, 6, is listed before InsufficientPermission, 5.
    /// </summary>
    [DataContract]
    public enum ActivateAccountResultCode
    {
        [EnumMember]
        unknownError = -1,
        [EnumMember]
        unknown = 0,
        [EnumMember]
        ActivateAccountSuccessful = 1,
        [EnumMember]
        ActivateAccountFailed = 2,
        [EnumMember]
        InvalidSession = 3,
        [EnumMember]
        AccountAlreadyActivated = 4,
        [EnumMember]
        InvalidHashCode = 6,
        [EnumMember]
        InsufficientPermission = 5,
        [EnumMember]
        ConfirmEmailSuccessful = 7,
        [EnumMember]
        EmailAlreadyConfirmed = 8,
    }
    #endregion

    #region AddApplicationResultCode
    [DataContract]
    public enum AddApplicationResultCode
    {
        [EnumMember]
        unknownError = -1,
        [EnumMember]
        unknown = 0,
        [EnumMember]
        AddApplicationSuccessful = 1,
        [EnumMember]
        AddApplicationFailed = 2,
        [EnumMember]
        InvalidSession = 3,
        [EnumMember]
        ApplicationNotUnique = 4,
        [EnumMember]
        InsufficientPermission = 5,
    }
    #endregion

    #region AddAssemblyFileResultCode
    /// <summary>
    /// FileWithGivenTypeAlreadyExists, 4, is the only code specific to this operation.
    /// </summary>
    [DataContract]
    public enum AddAssemblyFileResultCode
    {
        [EnumMember]
        unknownError = -1,
        [EnumMember]
        unknown = 0,
        [EnumMember]
        AddAssemblyFileSuccessful = 1,
        [EnumMember]
        AddAssemblyFileFailed = 2,
        [EnumMember]
        InvalidSession = 3,
        [EnumMember]
        FileWithGivenTypeAlreadyExists = 4,
        [EnumMember]
        InsufficientPermission = 5,
    }
    #endregion

    #region AddFavoriteLabsResultCode
    [DataContract]
    public enum AddFavoriteLabsResultCode
    {
        [EnumMember]
        unknownError = -1,
        [EnumMember]
        unknown = 0,
        [EnumMember]
        AddFavoriteLabsSuccessful = 1,
        [EnumMember]
        AddFavoriteLabsFailed = 2,
        [EnumMember]
        InvalidSession = 3,
        [EnumMember]
        InvalidDentistId = 4,
        [EnumMember]
        InsufficientPermission = 5,
    }
    #endregion

    #region AddFileResultCode
    /// <summary>
    /// InsufficientPermission is 4 here, and FileSizeExceeded (6) is listed before
    /// FileTypeNotSupported (5).
    /// </summary>
    [DataContract]
    public enum AddFileResultCode
    {
        [EnumMember]
        unknownError = -1,
        [EnumMember]
        unknown = 0,
        [EnumMember]
        AddFileSuccessful = 1,
        [EnumMember]
        AddFileFailed = 2,
        [EnumMember]
        InvalidSession = 3,
        [EnumMember]
        InsufficientPermission = 4,
        [EnumMember]
        FileSizeExceeded = 6,
        [EnumMember]
        FileTypeNotSupported = 5,
    }
    #endregion

    #region AddImageCatalogsResultCode
    /// <summary>
    /// This is the only enum here without an InsufficientPermission member; its code 4 is
    /// InvalidOrderId.
    /// </summary>
    [DataContract]
    public enum AddImageCatalogsResultCode
    {
        [EnumMember]
        unknownError = -1,
        [EnumMember]
        unknown = 0,
        [EnumMember]
        AddImageCatalogsSuccessful = 1,
        [EnumMember]
        AddImageCatalogsFailed = 2,
        [EnumMember]
        InvalidSession = 3,
        [EnumMember]
        InvalidOrderId = 4,
    }
    #endregion

    #region AddLabLockEntryResultCode
    /// <summary>
    /// Codes 4 to 6 name a bad workstation id, an already locked workstation and a bad dentist
    /// username, which pushes InsufficientPermission up to 7.
    /// </summary>
    [DataContract]
    public enum AddLabLockEntryResultCode
    {
        [EnumMember]
        unknownError = -1,
        [EnumMember]
        unknown = 0,
        [EnumMember]
        AddLabLockEntrySuccessful = 1,
        [EnumMember]
        AddLabLockEntryFailed = 2,
        [EnumMember]
        InvalidSession = 3,
        [EnumMember]
        InvalidWorkstationId = 4,
        [EnumMember]
        WorkstationAlreadyLocked = 5,
        [EnumMember]
        InvalidDentistUsername = 6,
        [EnumMember]
        InsufficientPermission = 7,
    }
    #endregion

    #region AddOrderToCartResultCode
    /// <summary>
    /// Codes 4 to 6 name which id was invalid, so a caller can tell order, dental case file and lab
    /// apart. Code 8 names an order with no restoration attached.
    /// </summary>
    [DataContract]
    public enum AddOrderToCartResultCode
    {
        [EnumMember]
        unknownError = -1,
        [EnumMember]
        unknown = 0,
        [EnumMember]
        AddOrderToCartSuccessful = 1,
        [EnumMember]
        AddOrderToCartFailed = 2,
        [EnumMember]
        InvalidSession = 3,
        [EnumMember]
        InvalidOrderId = 4,
        [EnumMember]
        InvalidDentalCaseFileId = 5,
        [EnumMember]
        InvalidLabId = 6,
        [EnumMember]
        OrderAlreadyInCart = 7,
        [EnumMember]
        NoRestorationAttached = 8,
        [EnumMember]
        InsufficientPermission = 9,
    }
    #endregion

    #region AddRestorationResultCode
    /// <summary>
    /// InsufficientPermission is 4 and InvalidOrderId is 5 here.
    /// </summary>
    [DataContract]
    public enum AddRestorationResultCode
    {
        [EnumMember]
        unknownError = -1,
        [EnumMember]
        unknown = 0,
        [EnumMember]
        AddRestorationSuccessful = 1,
        [EnumMember]
        AddRestorationFailed = 2,
        [EnumMember]
        InvalidSession = 3,
        [EnumMember]
        InsufficientPermission = 4,
        [EnumMember]
        InvalidOrderId = 5,
    }
    #endregion

    #region AssignOfferingsResultCode
    [DataContract]
    public enum AssignOfferingsResultCode
    {
        [EnumMember]
        unknownError = -1,
        [EnumMember]
        unknown = 0,
        [EnumMember]
        AssignOfferingsSuccessful = 1,
        [EnumMember]
        AssignOfferingsFailed = 2,
        [EnumMember]
        InvalidSession = 3,
        [EnumMember]
        InvalidLabId = 4,
        [EnumMember]
        InsufficientPermission = 5,
    }
    #endregion

    #region AssignRolesResultCode
    /// <summary>
    /// Same layout as AssignOfferingsResultCode, with InvalidUserId in place of InvalidLabId as
    /// code 4.
    /// </summary>
    [DataContract]
    public enum AssignRolesResultCode
    {
        [EnumMember]
        unknownError = -1,
        [EnumMember]
        unknown = 0,
        [EnumMember]
        AssignRolesSuccessful = 1,
        [EnumMember]
        AssignRolesFailed = 2,
        [EnumMember]
        InvalidSession = 3,
        [EnumMember]
        InvalidUserId = 4,
        [EnumMember]
        InsufficientPermission = 5,
    }
    #endregion
}
