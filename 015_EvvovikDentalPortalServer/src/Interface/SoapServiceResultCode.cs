/*
 * Result codes that service operations send back to clients, one enum per operation. Most enums
 * carry [DataContract] so a serializer can include them in replies. Most follow one numbering
 * pattern: -1 for an unexpected error, 0 for an undetermined outcome (also the default value of
 * any enum), 1 for success, 2 for a general failure and 3 for an invalid session, with
 * operation-specific codes above that. Every member has an explicit number, so declaration order
 * has no effect on values, and several enums skip numbers or list members out of numeric order.
 */
namespace Evvovik.DentalPortal.Server.Interface
{
    #region using directives

    using System.Runtime.Serialization;

    #endregion

    /// <summary>
    /// With [DataContract] on the enum, only members marked [EnumMember] belong to the contract,
    /// and the data contract serializer writes the member name rather than its number. Renaming a
    /// member therefore changes what clients receive, and a reply holding an integer that matches
    /// no member cannot be serialized.
    /// </summary>
    [DataContract]
    public enum AssignServicesResultCode
    {
        /// <summary>
        /// -1 sits below the 0 default, so a result variable that was never assigned can never read
        /// as this error code.
        /// </summary>
        [EnumMember]
        unknownError = -1,

        /// <summary>
        /// 0 equals default(AssignServicesResultCode), so a result field that is never set reads as
        /// this member.
        /// </summary>
        [EnumMember]
        unknown = 0,

        /// <summary>
        /// Here 1 and 2 are the plain success and failure outcomes, and the codes from 3 up name
        /// the specific reasons a call did not succeed.
        /// </summary>
        [EnumMember]
        AssignServicesSuccessful = 1,

        [EnumMember]
        AssignServicesFailed = 2,

        [EnumMember]
        InvalidSession = 3,

        [EnumMember]
        InvalidLabId = 4,

        [EnumMember]
        InsufficientPermission = 5
    };

    [DataContract]
    public enum AssignStaffUserToMarketResultCode
    {
        [EnumMember]
        unknownError = -1,

        [EnumMember]
        unknown = -1,

        [EnumMember]
        AssignSalesStaffToMarketSuccessful = 1,

        [EnumMember]
        AssignSalesStaffToMarketFailed = 2,

        [EnumMember]
        InvalidSession = 3,

        [EnumMember]
        InvalidMarketId = 4,

        [EnumMember]
        InsufficientPermission = 5
    };

    /// <summary>
    /// Numbering follows the common pattern up to 3; the password-specific codes take 4 and 5,
    /// which pushes InsufficientPermission up to 6.
    /// </summary>
    [DataContract]
    public enum ChangePasswordResultCode
    {
        [EnumMember]
        unknownError = -1,

        [EnumMember]
        unknown = 0,

        [EnumMember]
        ChangePasswordSuccessful = 1,

        [EnumMember]
        ChangePasswordFailed = 2,

        [EnumMember]
        InvalidSession = 3,

        /// <summary>
        /// WrongPassword (4) and InvalidNewPassword (5) distinguish a rejected current password
        /// from a rejected replacement, so a client can point the user at the right input.
        /// </summary>
        [EnumMember]
        WrongPassword = 4,

        [EnumMember]
        InvalidNewPassword = 5,

        [EnumMember]
        InsufficientPermission = 6
    };

    /// <summary>
    /// Two members can count as a pass: CredentialsValid (1) and NoCredentialsNeeded (6). A caller
    /// that tests only for value 1 treats the second as a failure.
    /// </summary>
    [DataContract]
    public enum CheckCredentialsForContractorResultCode
    {
        [EnumMember]
        unknownError = -1,

        [EnumMember]
        unknown = 0,

        [EnumMember]
        CredentialsValid = 1,

        [EnumMember]
        NoCredentialsFound = 2,

        [EnumMember]
        InvalidSession = 3,

        [EnumMember]
        InvalidUserId = 4,

        [EnumMember]
        InvalidContractorId = 5,

        [EnumMember]
        NoCredentialsNeeded = 6,

        [EnumMember]
        InsufficientPermission = 7,
    };

    /// <summary>
    /// Here 1 and 2 are both normal answers (not found, found) rather than success and failure.
    /// Code that treats 1 as the only good outcome misreads this enum. CredentialsExpired (4) and
    /// ExternalRequestFailed (5) follow InvalidSession.
    /// </summary>
    public enum CheckExistingExternalCredentialsResultCode
    {
        [EnumMember]
        UnknownError = -1,

        [EnumMember]
        Unknown = 0,

        [EnumMember]
        CredentialsNotFound = 1,

        [EnumMember]
        CredentialsFound = 2,

        [EnumMember]
        InvalidSession = 3,

        [EnumMember]
        CredentialsExpired = 4,

        [EnumMember]
        ExternalRequestFailed = 5,
    };

    /// <summary>
    /// Value 3 is unused and InvalidSession is 4, one higher than in most other enums here. Code
    /// that compares raw numbers across operations has to use each enum's own member instead.
    /// </summary>
    [DataContract]
    public enum CheckInfiniDentLoginDataResultCode
    {
        [EnumMember]
        unknownError = -1,

        [EnumMember]
        unknown = 0,

        [EnumMember]
        CheckInfiniDentLoginDataSuccessful = 1,

        [EnumMember]
        CheckInfiniDentLoginDataFailed = 2,

        [EnumMember]
        InvalidSession = 4,

        [EnumMember]
        InsufficientPermission = 5,

        [EnumMember]
        WrongCredentials = 6
    };

    [DataContract]
    public enum CreateAccountResultCode
    {
        [EnumMember]
        unknownError = -1,

        [EnumMember]
        unknown = 0,

        [EnumMember]
        CreateAccountSuccessful = 1,

        [EnumMember]
        CreateAccountFailed = 2,

        [EnumMember]
        InvalidSession = 3,

        [EnumMember]
        CustomerNotUnique = 4,

        [EnumMember]
        UserNotUnique = 5,

        [EnumMember]
        InvalidPassword = 6,

        [EnumMember]
        InsufficientPermission = 7
    };

    /// <summary>
    /// 6 is unused; InsufficientPermission takes 7. The last two members are aliases that reuse the
    /// values of the Add members.
    /// </summary>
    [DataContract]
    public enum CreateAssemblyFileResultCode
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
        VersionNotUnique = 4,

        [EnumMember]
        FileNameNotUnique = 5,

        [EnumMember]
        InsufficientPermission = 7,

        /// <summary>
        /// CreateAssemblyFileFailed takes its value from AddAssemblyFileFailed (2), so the two
        /// compare equal. When two names share one value, Enum.ToString does not fix which of them
        /// it returns.
        /// </summary>
        [EnumMember]
        CreateAssemblyFileFailed = CreateAssemblyFileResultCode.AddAssemblyFileFailed,

        /// <summary>
        /// CreateAssemblyFileSuccessful likewise equals AddAssemblyFileSuccessful (1).
        /// </summary>
        [EnumMember]
        CreateAssemblyFileSuccessful = CreateAssemblyFileResultCode.AddAssemblyFileSuccessful
    };

    [DataContract]
    public enum CreateCustomerUserResultCode
    {
        [EnumMember]
        unknownError = -1,

        [EnumMember]
        unknown = 0,

        [EnumMember]
        CreateCustomerUserSuccessful = 1,

        [EnumMember]
        CreateCustomerUserFailed = 2,

        [EnumMember]
        InvalidSession = 3,

        /// <summary>
        /// Here InsufficientPermission is 4 and UsernameNotUnique is 5. The same meaning carries
        /// different numbers in different enums, so values should be converted between enum types
        /// by member name, not by casting.
        /// </summary>
        [EnumMember]
        InsufficientPermission = 4,

        [EnumMember]
        UsernameNotUnique = 5,
        [EnumMember]
        InvalidPassword = 6
    };

    /// <summary>
    /// InvalidSession is 6 here, because 3 belongs to InvalidOrderId. 4, 5 and 7 report a missing
    /// file, missing login data and a failed login for the external order.
    /// </summary>
    [DataContract]
    public enum CreateInfiniDentOrderResultCode
    {
        [EnumMember]
        unknownError = -1,

        [EnumMember]
        unknown = 0,

        [EnumMember]
        CreateInfiniDentOrderSuccessful = 1,

        [EnumMember]
        CreateInfiniDentOrderFailed = 2,

        [EnumMember]
        InvalidOrderId = 3,

        [EnumMember]
        FileNotFound = 4,

        [EnumMember]
        NoInfiniDentLoginData = 5,

        /// <summary>
        /// InfiniDentLoginFailed is 7 although it is declared before InvalidSession (6). The
        /// explicit numbers, not the order, define the values.
        /// </summary>
        [EnumMember]
        InfiniDentLoginFailed = 7,

        [EnumMember]
        InvalidSession = 6,

        [EnumMember]
        InsufficientPermission = 8,

        /// <summary>
        /// AlreadyOrdered (9) is the highest value, so a new member needs 10 or another unused
        /// number to stay distinct.
        /// </summary>
        [EnumMember]
        AlreadyOrdered = 9
    };

    [DataContract]
    public enum CreateOrderResultCode
    {
        [EnumMember]
        unknownError = -1,

        [EnumMember]
        unknown = 0,

        [EnumMember]
        CreateOrderSuccessful = 1,

        [EnumMember]
        CreateOrderFailed = 2,

        [EnumMember]
        InvalidSession = 3,

        [EnumMember]
        InsufficientPermission = 4
    }

    [DataContract]
    public enum CreatePortalClientAssemblyResultCode
    {
        [EnumMember]
        unknownError = -1,

        [EnumMember]
        unknown = 0,

        [EnumMember]
        CreatePortalClientAssemblySuccessful = 1,

        [EnumMember]
        CreatePortalClientAssemblyFailed = 2,

        [EnumMember]
        InvalidSession = 3,

        [EnumMember]
        InvalidApplicationId = 4,

        [EnumMember]
        InsufficientPermission = 5
    };

    [DataContract]
    public enum CreateRoleResultCode
    {
        [EnumMember]
        unknownError = -1,

        [EnumMember]
        unknown = 0,

        [EnumMember]
        CreateRoleSuccessful = 1,

        [EnumMember]
        CreateRoleFailed = 2,

        [EnumMember]
        InvalidSession = 3,

        [EnumMember]
        InsufficientPermission = 4,

        [EnumMember]
        RolenameNotUnique = 5
    };

    [DataContract]
    public enum CreateStaffUserResultCode
    {
        [EnumMember]
        unknownError = -1,

        [EnumMember]
        unknown = 0,

        [EnumMember]
        CreateStaffUserSuccessful = 1,

        [EnumMember]
        CreateStaffUserFailed = 2,

        [EnumMember]
        InvalidSession = 3,

        [EnumMember]
        InsufficientPermission = 4,

        [EnumMember]
        UsernameNotUnique = 5,
        [EnumMember]
        InvalidPassword = 6
    };

    /// <summary>
    /// There is no InvalidSession or permission member. Values 3 and 4 appear in reverse order,
    /// with WrongWebserviceVersion = 4 declared before UpdateNeeded = 3.
    /// </summary>
    [DataContract]
    public enum DashboardWorkstationLoginResultCode
    {
        [EnumMember]
        unknownError = -1,

        [EnumMember]
        unknown = 0,

        [EnumMember]
        WorkstationLoginSuccessful = 1,

        [EnumMember]
        WorkstationLoginFailed = 2,

        [EnumMember]
        WrongWebserviceVersion = 4,

        [EnumMember]
        UpdateNeeded = 3
    };

    [DataContract]
    public enum DeactivateLabLockResultCode
    {
        [EnumMember]
        unknownError = -1,

        [EnumMember]
        unknown = 0,

        [EnumMember]
        DeactivateLabLockSuccessfull = 1,

        [EnumMember]
        DeactivateLabLockFailed = 2,

        [EnumMember]
        InvalidSession = 3,

        [EnumMember]
        InvalidLabLockUid = 4,

        /// <summary>
        /// LabLockAlreadyDeactivated (5) is kept apart from the general failure (2), so a repeated
        /// deactivation request can be reported on its own.
        /// </summary>
        [EnumMember]
        LabLockAlreadyDeactivated = 5,

        [EnumMember]
        InsufficientPermission = 6
    };

    /// <summary>
    /// Codes 5 to 7 name separate follow-up steps (sending email, saving the email notification,
    /// creating a work ticket), each distinct from DeclineOrderFailed (2). The last two codes
    /// report a decision already made by someone else.
    /// </summary>
    [DataContract]
    public enum DeclineOrderResultCode
    {
        [EnumMember]
        unknownError = -1,

        [EnumMember]
        unknown = 0,

        [EnumMember]
        DeclineOrderSuccessful = 1,

        [EnumMember]
        DeclineOrderFailed = 2,

        [EnumMember]
        InvalidSession = 3,

        [EnumMember]
        InvalidOrderState = 4,

        [EnumMember]
        SendEmailFailed = 5,

        [EnumMember]
        SaveEmailNotificationFailed = 6,

        [EnumMember]
        CreateWorkTicketFailed = 7,

        [EnumMember]
        InvalidOrderId = 8,
        
        [EnumMember]
        InsufficientPermission = 9,
        
        /// <summary>
        /// DeclinedByOtherUser (10) and AcceptedByOtherUser (11) distinguish the two ways another
        /// user may already have settled the order, apart from the broader InvalidOrderState (4).
        /// </summary>
        [EnumMember]
        DeclinedByOtherUser = 10,
        
        [EnumMember]
        AcceptedByOtherUser = 11
    };

    [DataContract]
    public enum DeleteAdditionalOrderInformationEntryResultCode
    {
        /// <summary>
        /// Members here use PascalCase (UnknownError, Unknown), while most enums above use
        /// unknownError and unknown. Since member names are what the serializer writes, clients
        /// must match each enum's own spelling.
        /// </summary>
        [EnumMember]
        UnknownError = -1,

        [EnumMember]
        Unknown = 0,

        [EnumMember]
        DeleteAdditionalOrderInformationEntrySuccessful = 1,

        [EnumMember]
        DeleteAdditionalOrderInformationEntryFailed = 2,

        [EnumMember]
        InvalidSession = 3,

        [EnumMember]
        InsufficientPermission = 4
    }

    [DataContract]
    public enum DeleteAdditionalOrderInformationTemplateResultCode
    {
        [EnumMember]
        UnknownError = -1,

        [EnumMember]
        Unknown = 0,

        [EnumMember]
        DeleteAdditionalOrderInformationTemplateSuccessful = 1,

        [EnumMember]
        DeleteAdditionalOrderInformationTemplateFailed = 2,

        [EnumMember]
        InvalidSession = 3,

        [EnumMember]
        InsufficientPermission = 4
    }

    [DataContract]
    public enum DeleteOrderResultCode
    {
        [EnumMember]
        unknownError = -1,

        [EnumMember]
        unknown = 0,

        [EnumMember]
        DeleteOrderSuccessful = 1,

        [EnumMember]
        DeleteOrderFailed = 2,

        [EnumMember]
        InvalidSession = 3,

        [EnumMember]
        InvalidOrderId = 4,

        [EnumMember]
        InvalidOrderState = 5,

        /// <summary>
        /// NoPermissionToDelete (6) and InsufficientPermission (7) are separate codes, so a caller
        /// checking for a permission problem has to test both.
        /// </summary>
        [EnumMember]
        NoPermissionToDelete = 6,

        [EnumMember]
        InsufficientPermission = 7
    }

    [DataContract]
    public enum DownloadFileChunkResultCode
    {
        [EnumMember]
        unknownError = -1,

        [EnumMember]
        unknown = 0,

        [EnumMember]
        DownloadFileChunkSuccessful = 1,

        [EnumMember]
        DownloadFileChunkFailed = 2,

        [EnumMember]
        InvalidSession = 3,

        [EnumMember]
        InvalidFileId = 4,

        [EnumMember]
        InvalidOffset = 5,

        /// <summary>
        /// InsufficientPermission is 7 and is declared before InvalidChunkSize (6). IsArchived (8)
        /// comes last.
        /// </summary>
        [EnumMember]
        InsufficientPermission = 7,

        [EnumMember]
        InvalidChunkSize = 6,
        [EnumMember]
        IsArchived = 8

    };

    [DataContract]
    public enum DownloadFileResultCode
    {
        [EnumMember]
        UnknownError = -1,

        [EnumMember]
        Unknown = 0,

        [EnumMember]
        DownloadFileSuccessful = 1,

        [EnumMember]
        DownloadFileFailed = 2,

        [EnumMember]
        InvalidSession = 3,

        [EnumMember]
        InvalidFileId = 4,

        [EnumMember]
        InvalidOffset = 5,

        /// <summary>
        /// In this enum InsufficientPermission is 6 and IsArchived is 7, one lower than in
        /// DownloadFileChunkResultCode, which has the extra chunk-size code.
        /// </summary>
        [EnumMember]
        InsufficientPermission = 6,
        [EnumMember]
        IsArchived = 7
    }

    /// <summary>
    /// The member names and values match CreatePortalClientAssemblyResultCode exactly, but it is a
    /// separate type. Passing a value from one to the other needs a cast or a name-based
    /// conversion.
    /// </summary>
    [DataContract]
    public enum DuplicatePortalClientAssemblyResultCode
    {
        [EnumMember]
        unknownError = -1,

        [EnumMember]
        unknown = 0,

        [EnumMember]
        CreatePortalClientAssemblySuccessful = 1,

        [EnumMember]
        CreatePortalClientAssemblyFailed = 2,

        [EnumMember]
        InvalidSession = 3,

        [EnumMember]
        InvalidApplicationId = 4,

        [EnumMember]
        InsufficientPermission = 5
    };

    /// <summary>
    /// There is no permission code; 4 is InvalidUserId, the highest value.
    /// </summary>
    [DataContract]
    public enum EditAccountResultCode
    {
        [EnumMember]
        unknownError = -1,

        [EnumMember]
        unknown = 0,

        [EnumMember]
        EditAccountSuccessful = 1,

        [EnumMember]
        EditAccountFailed = 2,

        [EnumMember]
        InvalidSession = 3,

        [EnumMember]
        InvalidUserId = 4
    };

    /// <summary>
    /// Codes start at 1 with Successful. WrongCredentials (5) separates a rejected credential pair
    /// from the general Failed (2).
    /// </summary>
    public enum ExternalCredentialsActionResultCode
    {
        [EnumMember]
        Successful = 1,

        [EnumMember]
        Failed = 2,

        [EnumMember]
        InvalidSession = 3,

        [EnumMember]
        InvalidUserId = 4,

        [EnumMember]
        WrongCredentials = 5,
    };

    /// <summary>
    /// A received or not-received status rather than an operation result, with 0 as the
    /// undetermined default. It has no serialization attributes.
    /// </summary>
    public enum ExternalOrderDataStatusCode
    {
        Unknown = 0,

        ReceivedSuccessfully = 1,

        ReceivedFailed = 2
    }

    [DataContract]
    public enum GeocodeAllAdressesResultCode
    {
        [EnumMember]
        unknownError = -1,

        [EnumMember]
        unknown = 0,

        [EnumMember]
        geoCodingSuccess = 1,

        /// <summary>
        /// InsufficientPermission is 3 in this enum, which has no session code.
        /// </summary>
        [EnumMember]
        InsufficientPermission = 3,

        [EnumMember]
        GeocodingSuccessful = 1
    };

    [DataContract]
    public enum GeocodeIP2CountryCodeResultCode
    {
        [EnumMember]
        unknownError = -1,

        [EnumMember]
        unknown = 0,

        [EnumMember]
        geoCodingSuccess = 1,

        [EnumMember]
        geoCodingFailed = 2,

        /// <summary>
        /// 3 is unused and InsufficientPermission is 4. Like the other geocoding enum, it has no
        /// InvalidSession member.
        /// </summary>
        [EnumMember]
        InsufficientPermission = 4
    };

    [DataContract]
    public enum GetAdditionalFilesResultCode
    {
        [EnumMember]
        unknownError = -1,

        [EnumMember]
        unknown = 0,

        [EnumMember]
        GetAdditionalFilesSuccessful = 1,

        [EnumMember]
        GetAdditionalFilesFailed = 2,

        [EnumMember]
        InvalidSession = 3,

        [EnumMember]
        InsufficientPermission = 4,
    }

    [DataContract]
    public enum GetAdditionalOrderInformationTemplateListResultCode
    {
        [EnumMember]
        UnknownError = -1,

        [EnumMember]
        Unknown = 0,

        [EnumMember]
        GetAdditionalOrderInformationTemplateListSuccessful = 1,

        [EnumMember]
        GetAdditionalOrderInformationTemplateListFailed = 2,

        [EnumMember]
        InvalidSession = 3,

        [EnumMember]
        InsufficientPermission = 4
    }

    [DataContract]
    public enum GetAdditionalOrderInformationTemplateResultCode
    {
        [EnumMember]
        UnknownError = -1,

        [EnumMember]
        Unknown = 0,

        [EnumMember]
        GetAdditionalOrderInformationTemplateSuccessful = 1,

        [EnumMember]
        GetAdditionalOrderInformationTemplateFailed = 2,

        [EnumMember]
        InvalidSession = 3,

        [EnumMember]
        InsufficientPermission = 4
    }

    [DataContract]
    public enum GetAllLabProfileElementsResultCode
    {
        [EnumMember]
        unknownError = -1,

        [EnumMember]
        unknown = 0,

        [EnumMember]
        GetAllLabProfileElementsSuccessfull = 1,

        [EnumMember]
        GetAllLabProfilElementsFailed = 2,

        [EnumMember]
        InvalidSession = 3,

        [EnumMember]
        InsufficientPermission = 4
    };

    [DataContract]
    public enum GetCartResultCode
    {
        [EnumMember]
        unknownError = -1,

        [EnumMember]
        unknown = 0,

        [EnumMember]
        GetCartSuccessful = 1,

        [EnumMember]
        GetCartFailed = 2,

        [EnumMember]
        InvalidSession = 3,

        /// <summary>
        /// CartEmpty (4) is its own outcome, separate from success. A caller that checks only for
        /// GetCartSuccessful (1) does not take an empty-cart reply as successful.
        /// </summary>
        [EnumMember]
        CartEmpty = 4,

        [EnumMember]
        InsufficientPermission = 5
    }

    [DataContract]
    public enum GetConnectedPurchaserListResultCode
    {
        [EnumMember]
        UnknownError = -1,

        [EnumMember]
        Unknown = 0,

        [EnumMember]
        Successful = 1,

        [EnumMember]
        Failed = 2,

        [EnumMember]
        InvalidSession = 3,

        [EnumMember]
        InsufficientPermission = 4        
    };

    /// <summary>
    /// Success and failure carry generic names, GetValueSuccessful and GetValueFailed, and there is
    /// no permission code after InvalidSession.
    /// </summary>
    [DataContract]
    public enum GetCurrentUserShouldResetPasswordResultCode
    {
        [EnumMember]
        unknownError = -1,

        [EnumMember]
        unknown = 0,

        [EnumMember]
        GetValueSuccessful = 1,

        [EnumMember]
        GetValueFailed = 2,

        [EnumMember]
        InvalidSession = 3
    }

    [DataContract]
    public enum GetCustomerFileConversionsResultCode
    {
        [EnumMember]
        UnknownError = -1,

        [EnumMember]
        Unknown = 0,

        [EnumMember]
        GetCustomerFileConversionsSuccessful = 1,

        [EnumMember]
        GetCustomerFileConversionsFailed = 2,

        [EnumMember]
        InvalidSession = 3,

        [EnumMember]
        InsufficientPermission = 4,

        /// <summary>
        /// InvalidCustomerId is 5 here, after InsufficientPermission (4), while
        /// GetCustomerResultCode below uses the same two meanings with 4 and 5 swapped.
        /// </summary>
        [EnumMember]
        InvalidCustomerId = 5,
    }

    [DataContract]
    public enum GetCustomerResultCode
    {
        [EnumMember]
        unknownError = -1,

        [EnumMember]
        unknown = 0,

        [EnumMember]
        GetCustomerSuccessful = 1,

        [EnumMember]
        GetCustomerFailed = 2,

        [EnumMember]
        InvalidSession = 3,

        [EnumMember]
        InvalidCustomerId = 4,

        [EnumMember]
        InsufficientPermission = 5
    }

    [DataContract]
    public enum GetCustomerUserRolesResultCode
    {
        [EnumMember]
        unknownError = -1,

        [EnumMember]
        unknown = 0,

        [EnumMember]
        GetCustomerUserRolesSuccessful = 1,

        [EnumMember]
        GetCustomerUserRolesFailed = 2,

        [EnumMember]
        InvalidSession = 3,

        [EnumMember]
        InsufficientPermission = 4
    }

    /// <summary>
    /// Only the four base codes exist, with no session or permission member.
    /// </summary>
    [DataContract]
    public enum GetDateTimeResultCode
    {
        [EnumMember]
        unknownError = -1,

        [EnumMember]
        unknown = 0,

        [EnumMember]
        GetDateTimeSuccessful = 1,

        [EnumMember]
        GetDateTimeFailed = 2
    }

    [DataContract]
    public enum GetDentalCaseFileResultCode
    {
        [EnumMember]
        unknownError = -1,

        [EnumMember]
        unknown = 0,

        [EnumMember]
        GetDentalCaseFileSuccessful = 1,

        [EnumMember]
        GetDentalCaseFileFailed = 2,

        [EnumMember]
        InvalidSession = 3,

        [EnumMember]
        InsufficientPermission = 4
    };

    [DataContract]
    public enum GetDentistListFromOrdersResultCode
    {
        [EnumMember]
        unknownError = -1,

        [EnumMember]
        unknown = 0,

        [EnumMember]
        GetDentistListFromOrdersSuccessful = 1,

        [EnumMember]
        GetDentistListFromOrdersFailed = 2,

        [EnumMember]
        InvalidSession = 3,

        [EnumMember]
        InsufficientPermission = 4
    }

    [DataContract]
    public enum GetDentistListResultCode
    {
        [EnumMember]
        unknownError = -1,

        [EnumMember]
        unknown = 0,

        [EnumMember]
        GetDentistListSuccessful = 1,

        [EnumMember]
        GetDentistListFailed = 2,

        [EnumMember]
        InvalidSession = 3,

        [EnumMember]
        InsufficientPermission = 4
    };

    [DataContract]
    public enum GetDentistResultCode
    {
        [EnumMember]
        unknownError = -1,

        [EnumMember]
        unknown = 0,

        [EnumMember]
        GetDentistSuccessful = 1,

        [EnumMember]
        GetDentistFailed = 2,

        [EnumMember]
        InvalidSession = 3,

        [EnumMember]
        InvalidDentistId = 4,

        [EnumMember]
        InsufficientPermission = 5
    };

    [DataContract]
    public enum GetFavoriteLabsResultCode
    {
        [EnumMember]
        unknownError = -1,

        [EnumMember]
        unknown = 0,

        [EnumMember]
        GetFavoriteLabsSuccessful = 1,

        [EnumMember]
        GetFavoriteLabsFailed = 2,

        [EnumMember]
        InvalidSession = 3,

        [EnumMember]
        InsufficientPermission = 4
    }

    public enum GetFileGuidResultCode
    {
        [EnumMember]
        UnknownError = 0,

        [EnumMember]
        Unknown = -1,

        [EnumMember]
        GetFileGuidSuccessful = 1,

        [EnumMember]
        GetFileGuidFailed = 2,

        [EnumMember]
        InvalidSession = 3,

        [EnumMember]
        InsufficientPermission = 4
    }

    /// <summary>
    /// The common layout from -1 to 4 is used, with no operation-specific codes;
    /// InsufficientPermission at 4 is the highest value.
    /// </summary>
    [DataContract]
    public enum GetFileResultCode
    {
        [EnumMember]
        unknownError = -1,

        [EnumMember]
        unknown = 0,

        [EnumMember]
        GetFileSuccessful = 1,

        [EnumMember]
        GetFileFailed = 2,

        [EnumMember]
        InvalidSession = 3,

        [EnumMember]
        InsufficientPermission = 4
    }
}
