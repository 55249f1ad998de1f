/*
 * Declares the enums that the dental portal's service contracts exchange, each a [DataContract]
 * whose members all carry [EnumMember]. DataContractSerializer reads these attributes and sends
 * each value by member name, so a member's name and its letter case are the contract: renaming one
 * breaks a peer that still uses the old name, and a number that no member carries cannot be
 * written. The numbers still matter wherever values are cast or compared as integers. Every enum
 * whose name ends in ResultCode uses -1 for an unknown error, 0 for unknown and 1 for success, but
 * InvalidSession, InsufficientPermission and the failure code sit at different numbers from enum
 * to enum. Members with no explicit value count up from the one before, starting at 0.
 */
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    // The ws* enums of the service contracts. No file held them; their members are those of the
    // client's enums of the same name without "ws" (042), which 041's AutoMapper profiles map them to.

    [DataContract]
    public enum wsAdditionalOrderInformationType
    {
        /// <summary>
        /// Unknown = 0 is also the default of an unset field, so a contract member left unassigned
        /// is sent as Unknown.
        /// </summary>
        [EnumMember]
        Unknown = 0,
        [EnumMember]
        YesNo = 1,
        [EnumMember]
        Dropdown = 2,
        [EnumMember]
        Text = 3,
        [EnumMember]
        DeliveryDate = 4,
        [EnumMember]
        DeliveryTime = 5,
        [EnumMember]
        AdditionalInstructions = 6,
    }

    /// <summary>
    /// No explicit values, so Assembly is 0, Resource 1 and SysResource 2, and the default is
    /// Assembly.
    /// </summary>
    [DataContract]
    public enum wsAssemblyTypes
    {
        [EnumMember]
        Assembly,
        [EnumMember]
        Resource,
        [EnumMember]
        SysResource,
    }

    [DataContract]
    public enum wsChatMessageType
    {
        [EnumMember]
        CompanyMessage = 0,
        [EnumMember]
        UserMessage = 1,
    }

    [DataContract]
    public enum wsCustomerState
    {
        [EnumMember]
        Unknown = 0,
        [EnumMember]
        Activated = 1,
        [EnumMember]
        Disabled = 2,
        [EnumMember]
        Pending = 3,
    }

    /// <summary>
    /// Only DentalCaseFile is numbered; the rest run 1 to 4, so a member inserted in the middle
    /// shifts the numbers of every member after it, though their wire names stay the same.
    /// </summary>
    [DataContract]
    public enum wsFileType
    {
        [EnumMember]
        DentalCaseFile=0,
        [EnumMember]
        AdditionalFile,
        [EnumMember]
        ChatFile,
        [EnumMember]
        AvatarFile,
        [EnumMember]
        AssemblyFile,
    }

    /// <summary>
    /// Declaration order is not numeric order: GetChatOrdersFailed = 4 is listed before
    /// InsufficientPermission = 3, and code that compares values sees 1, 2, 3, 4.
    /// </summary>
    [DataContract]
    public enum wsGetChatOrdersResultCode
    {
        [EnumMember]
        unknownError = -1,
        [EnumMember]
        unknown = 0,
        [EnumMember]
        GetChatOrdersSuccessful = 1,
        [EnumMember]
        InvalidSession = 2,
        [EnumMember]
        GetChatOrdersFailed = 4,
        [EnumMember]
        InsufficientPermission = 3,
    }

    /// <summary>
    /// Success here is named InitiateChatSuccessful, the same name as the success member of
    /// wsInitiateChatResultCode; GetChatFailed is 5 and NoSubscribers 6.
    /// </summary>
    [DataContract]
    public enum wsGetChatResultCode
    {
        [EnumMember]
        unknownError = -1,
        [EnumMember]
        unknown = 0,
        [EnumMember]
        InitiateChatSuccessful = 1,
        [EnumMember]
        GetChatFailed = 5,
        [EnumMember]
        InvalidSession = 2,
        [EnumMember]
        NoChatFound = 4,
        [EnumMember]
        InsufficientPermission = 3,
        [EnumMember]
        NoSubscribers = 6,
    }

    /// <summary>
    /// This enum numbers GetChatsWithUnreadMessagesFailed 2, InvalidSession 3 and
    /// InsufficientPermission 4, while wsGetContactsListResultCode has InvalidSession at 2; a cast
    /// by number from this enum to that one turns InvalidSession (3) into InsufficientPermission.
    /// </summary>
    [DataContract]
    public enum wsGetChatsWithUnreadMessagesResultCode
    {
        /// <summary>
        /// The capitalised UnknownError and Unknown are names on the wire that differ from the
        /// lower-case unknownError and unknown of other result codes.
        /// </summary>
        [EnumMember]
        UnknownError = -1,
        [EnumMember]
        Unknown = 0,
        [EnumMember]
        GetChatsWithUnreadMessagesSuccessful = 1,
        [EnumMember]
        GetChatsWithUnreadMessagesFailed = 2,
        [EnumMember]
        InvalidSession = 3,
        [EnumMember]
        InsufficientPermission = 4,
    }

    [DataContract]
    public enum wsGetContactsListResultCode
    {
        [EnumMember]
        unknownError = -1,
        [EnumMember]
        unknown = 0,
        [EnumMember]
        GetContactsListSuccessful = 1,
        [EnumMember]
        GetContactsListFailed = 4,
        [EnumMember]
        InvalidSession = 2,
        [EnumMember]
        InsufficientPermission = 3,
    }

    [DataContract]
    public enum wsGetFavoritesListResultCode
    {
        [EnumMember]
        unknownError = -1,
        [EnumMember]
        unknown = 0,
        [EnumMember]
        GetFavoritesListSuccessful = 1,
        [EnumMember]
        GetFavoritesListFailed = 4,
        [EnumMember]
        InvalidSession = 2,
        [EnumMember]
        InsufficientPermission = 3,
    }

    [DataContract]
    public enum wsGetMessageListResultCode
    {
        [EnumMember]
        unknownError = -1,
        [EnumMember]
        unknown = 0,
        [EnumMember]
        GetMessageListSuccessful = 1,
        [EnumMember]
        GetMessageListFailed = 4,
        [EnumMember]
        InvalidSession = 2,
        [EnumMember]
        InsufficientPermission = 3,
    }

    [DataContract]
    public enum wsGetMessageResultCode
    {
        [EnumMember]
        unknownError = -1,
        [EnumMember]
        unknown = 0,
        [EnumMember]
        GetMessageSuccessful = 1,
        [EnumMember]
        GetMessageFailed = 4,
        [EnumMember]
        InvalidSession = 2,
        [EnumMember]
        InsufficientPermission = 3,
    }

    [DataContract]
    public enum wsGetMessagingUserResultCode
    {
        [EnumMember]
        unknownError = -1,
        [EnumMember]
        unknown = 0,
        [EnumMember]
        GetMessagingUserSuccessful = 1,
        [EnumMember]
        GetMessagingUserFailed = 4,
        [EnumMember]
        InvalidSession = 2,
        [EnumMember]
        InsufficientPermission = 3,
    }

    [DataContract]
    public enum wsGetOnlineStateResultCode
    {
        [EnumMember]
        UnknownError = -1,
        [EnumMember]
        Unknown = 0,
        [EnumMember]
        GetOnlineStateSuccessful = 1,
        [EnumMember]
        GetOnlineStateFailed = 4,
        [EnumMember]
        InvalidSession = 2,
        [EnumMember]
        InsufficientPermission = 3,
    }

    /// <summary>
    /// This enum uses the same 2, 3, 4 order as the unread-message enums: Failed, InvalidSession,
    /// InsufficientPermission.
    /// </summary>
    [DataContract]
    public enum wsGetOrderListResultCode
    {
        [EnumMember]
        unknownError = -1,
        [EnumMember]
        unknown = 0,
        [EnumMember]
        GetOrderListSuccessful = 1,
        [EnumMember]
        GetOrderListFailed = 2,
        [EnumMember]
        InvalidSession = 3,
        [EnumMember]
        InsufficientPermission = 4,
    }

    [DataContract]
    public enum wsGetUnreadMessagesResultCode
    {
        [EnumMember]
        UnknownError = -1,
        [EnumMember]
        Unknown = 0,
        [EnumMember]
        GetUnreadMessagesSuccessful = 1,
        [EnumMember]
        GetUnreadMessagesFailed = 2,
        [EnumMember]
        InvalidSession = 3,
        [EnumMember]
        InsufficientPermission = 4,
    }

    [DataContract]
    public enum wsGetUrlResultCode
    {
        [EnumMember]
        unknownError = -1,
        [EnumMember]
        unknown = 0,
        [EnumMember]
        GetUrlSuccessful = 1,
        [EnumMember]
        GetUrlFailed = 2,
        [EnumMember]
        InvalidSession = 3,
        [EnumMember]
        InsufficientPermission = 4,
    }

    /// <summary>
    /// With a single member none = 0, only the value 0 can be written or read.
    /// </summary>
    [DataContract]
    public enum wsInfiniDentModelMaterial
    {
        [EnumMember]
        none,
    }

    /// <summary>
    /// ModelTypeUnknown is -1, so the default value 0 of an unset field is ModelTypeSingleTooth,
    /// not the unknown type.
    /// </summary>
    [DataContract]
    public enum wsInfiniDentModelType
    {
        [EnumMember]
        ModelTypeUnknown = -1,
        [EnumMember]
        ModelTypeSingleTooth = 0,
        [EnumMember]
        ModelTypeFullArch = 1,
        [EnumMember]
        ModelPlain = 2,
        [EnumMember]
        ModelWithArticulator = 3,
    }

    /// <summary>
    /// Implicit values 0 to 3, so an unset field reads as Pending.
    /// </summary>
    [DataContract]
    public enum wsLabLockState
    {
        [EnumMember]
        Pending,
        [EnumMember]
        Activated,
        [EnumMember]
        Deactivated,
        [EnumMember]
        Accepted,
    }

    /// <summary>
    /// The default value 0 is all.
    /// </summary>
    [DataContract]
    public enum wsListrange
    {
        [EnumMember]
        all,
        [EnumMember]
        ThirtyDays,
        [EnumMember]
        ThreeMonths,
        [EnumMember]
        SixMonths,
        [EnumMember]
        TwelveMonths,
    }

    /// <summary>
    /// Info is 0 through Fatal at 3 in declaration order, so a numeric test such as value &gt;=
    /// Error selects Error and Fatal.
    /// </summary>
    [DataContract]
    public enum wsLogType
    {
        [EnumMember]
        Info,
        [EnumMember]
        Warn,
        [EnumMember]
        Error,
        [EnumMember]
        Fatal,
    }

    /// <summary>
    /// Unknown and Online are negative; the default value 0 is Offline, not Unknown.
    /// </summary>
    [DataContract]
    public enum wsOnlineStates
    {
        [EnumMember]
        Unknown = -2,
        [EnumMember]
        Online = -1,
        [EnumMember]
        Offline = 0,
        [EnumMember]
        Available = 1,
        [EnumMember]
        Busy = 2,
    }

    [DataContract]
    public enum wsOperator
    {
        [EnumMember]
        Equal = 0,
        [EnumMember]
        LessThan = 1,
        [EnumMember]
        LessThanOrEqual = 2,
        [EnumMember]
        GreaterThan = 3,
        [EnumMember]
        GreaterThanOrEqual = 4,
        [EnumMember]
        Like = 5,
    }

    /// <summary>
    /// NotInCart through Processing run 0 to 5, and an unset field reads as NotInCart.
    /// </summary>
    [DataContract]
    public enum wsOrderState
    {
        [EnumMember]
        NotInCart = 0,
        [EnumMember]
        InCart = 1,
        [EnumMember]
        Ordered = 2,
        [EnumMember]
        Accepted = 3,
        [EnumMember]
        Declined = 4,
        [EnumMember]
        Processing = 5,
    }

    [DataContract]
    public enum wsPortalClientAssemblyState
    {
        [EnumMember]
        unpublished,
        [EnumMember]
        published,
    }

    /// <summary>
    /// The values start at 1, so the default 0 of an unset field matches no member and
    /// DataContractSerializer cannot write it.
    /// </summary>
    [DataContract]
    public enum wsScanMode
    {
        [EnumMember]
        FreeFlow = 1,
        [EnumMember]
        GuidedScanning = 2,
    }

    /// <summary>
    /// Besides the shared codes this enum has UserNotSubscribed 4, ConnectionClosed 5 and
    /// SendMessageFailed 6.
    /// </summary>
    [DataContract]
    public enum wsSendMessageResultCode
    {
        [EnumMember]
        unknownError = -1,
        [EnumMember]
        unknown = 0,
        [EnumMember]
        SendMessageSuccessful = 1,
        [EnumMember]
        InvalidSession = 2,
        [EnumMember]
        InsufficientPermission = 3,
        [EnumMember]
        UserNotSubscribed = 4,
        [EnumMember]
        ConnectionClosed = 5,
        [EnumMember]
        SendMessageFailed = 6,
    }

    /// <summary>
    /// AlreadyArchived = 5 follows the 2, 3, 4 order of Failed, InvalidSession and
    /// InsufficientPermission.
    /// </summary>
    [DataContract]
    public enum wsSetChatHistoryResultCode
    {
        [EnumMember]
        unknownError = -1,
        [EnumMember]
        unknown = 0,
        [EnumMember]
        SetChatHistorySuccessful = 1,
        [EnumMember]
        SetChatHistoryFailed = 2,
        [EnumMember]
        InvalidSession = 3,
        [EnumMember]
        InsufficientPermission = 4,
        [EnumMember]
        AlreadyArchived = 5,
    }

    /// <summary>
    /// As in wsGetChatOrdersResultCode, InvalidSession is 2, InsufficientPermission 3 and the
    /// failure code 4.
    /// </summary>
    [DataContract]
    public enum wsSetChatOrderResultCode
    {
        [EnumMember]
        unknownError = -1,
        [EnumMember]
        unknown = 0,
        [EnumMember]
        SetChatOrderSuccessful = 1,
        [EnumMember]
        InvalidSession = 2,
        [EnumMember]
        SetChatOrderFailed = 4,
        [EnumMember]
        InsufficientPermission = 3,
    }

    /// <summary>
    /// Same numbers as wsSetLastSelectedFavoriteLabResultCode, wsSetNicknameResultCode and
    /// wsSetSavePasswordForSubmitResultCode: Failed 2, InvalidSession 3, InsufficientPermission 4.
    /// </summary>
    [DataContract]
    public enum wsSetChatReadStateResultCode
    {
        [EnumMember]
        UnknownError = -1,
        [EnumMember]
        Unknown = 0,
        [EnumMember]
        SetChatReadStateSuccessful = 1,
        [EnumMember]
        SetChatReadStateFailed = 2,
        [EnumMember]
        InvalidSession = 3,
        [EnumMember]
        InsufficientPermission = 4,
    }

    [DataContract]
    public enum wsSetLastSelectedFavoriteLabResultCode
    {
        [EnumMember]
        UnknownError = -1,
        [EnumMember]
        Unknown = 0,
        [EnumMember]
        SetLastSelectedFavoriteLabSuccesful = 1,
        [EnumMember]
        SetLastSelectedFavoriteLabFailed = 2,
        [EnumMember]
        InvalidSession = 3,
        [EnumMember]
        InsufficientPermission = 4,
    }

    [DataContract]
    public enum wsSetNicknameResultCode
    {
        [EnumMember]
        UnknownError = -1,
        [EnumMember]
        Unknown = 0,
        [EnumMember]
        SetNicknameSuccessful = 1,
        [EnumMember]
        SetNicknameFailed = 2,
        [EnumMember]
        InvalidSession = 3,
        [EnumMember]
        InsufficientPermission = 4,
    }

    [DataContract]
    public enum wsSetOnlineStateResultCode
    {
        [EnumMember]
        unknownError = -1,
        [EnumMember]
        unknown = 0,
        [EnumMember]
        SetOnlineStateSuccessful = 1,
        [EnumMember]
        SetOnlineStateFailed = 4,
        [EnumMember]
        InvalidSession = 2,
        [EnumMember]
        InsufficientPermission = 3,
    }

    [DataContract]
    public enum wsSetSavePasswordForSubmitResultCode
    {
        [EnumMember]
        UnknownError = -1,
        [EnumMember]
        Unknown = 0,
        [EnumMember]
        SetSavePasswordForSubmitSuccessful = 1,
        [EnumMember]
        SetSavePasswordForSubmitFailed = 2,
        [EnumMember]
        InvalidSession = 3,
        [EnumMember]
        InsufficientPermission = 4,
    }

    [DataContract]
    public enum wsSortDirection
    {
        [EnumMember]
        ascending,
        [EnumMember]
        descending,
    }

    /// <summary>
    /// This enum and the two after it share every name and number (InvalidSession 2,
    /// InsufficientPermission 3, AlreadySubscribed 4, SubscriptionFailed 5), so a cast by number
    /// between them keeps each meaning.
    /// </summary>
    [DataContract]
    public enum wsSubscribeCustomerToChatResultCode
    {
        [EnumMember]
        unknownError = -1,
        [EnumMember]
        unknown = 0,
        [EnumMember]
        SubscriptionSuccessful = 1,
        [EnumMember]
        SubscriptionFailed = 5,
        [EnumMember]
        InvalidSession = 2,
        [EnumMember]
        InsufficientPermission = 3,
        [EnumMember]
        AlreadySubscribed = 4,
    }

    [DataContract]
    public enum wsSubscribeUserToChatResultCode
    {
        [EnumMember]
        unknownError = -1,
        [EnumMember]
        unknown = 0,
        [EnumMember]
        SubscriptionSuccessful = 1,
        [EnumMember]
        SubscriptionFailed = 5,
        [EnumMember]
        InvalidSession = 2,
        [EnumMember]
        InsufficientPermission = 3,
        [EnumMember]
        AlreadySubscribed = 4,
    }

    [DataContract]
    public enum wsSubscriptionResultCode
    {
        [EnumMember]
        unknownError = -1,
        [EnumMember]
        unknown = 0,
        [EnumMember]
        SubscriptionSuccessful = 1,
        [EnumMember]
        SubscriptionFailed = 5,
        [EnumMember]
        InvalidSession = 2,
        [EnumMember]
        InsufficientPermission = 3,
        [EnumMember]
        AlreadySubscribed = 4,
    }

    /// <summary>
    /// The members are lower-case, and those names are what goes on the wire.
    /// </summary>
    [DataContract]
    public enum wsTranslationListType
    {
        [EnumMember]
        restorationTypes = 0,
        [EnumMember]
        materialClasses = 1,
        [EnumMember]
        designModes = 2,
    }

    /// <summary>
    /// The two unsubscription enums share names and numbers, with UserNotSubscribed 4 and
    /// UnsubscriptionFailed 5, although they declare them in a different order.
    /// </summary>
    [DataContract]
    public enum wsUnsubscribeUserFromChatResultCode
    {
        [EnumMember]
        unknownError = -1,
        [EnumMember]
        unknown = 0,
        [EnumMember]
        UnsubscriptionSuccessful = 1,
        [EnumMember]
        UnsubscriptionFailed = 5,
        [EnumMember]
        InvalidSession = 2,
        [EnumMember]
        InsufficientPermission = 3,
        [EnumMember]
        UserNotSubscribed = 4,
    }

    [DataContract]
    public enum wsUnsubscriptionResultCode
    {
        [EnumMember]
        unknownError = -1,
        [EnumMember]
        unknown = 0,
        [EnumMember]
        UnsubscriptionSuccessful = 1,
        [EnumMember]
        UnsubscriptionFailed = 5,
        [EnumMember]
        InvalidSession = 2,
        [EnumMember]
        UserNotSubscribed = 4,
        [EnumMember]
        InsufficientPermission = 3,
    }

    /// <summary>
    /// Here Activated is 0 and Disabled 1, while wsCustomerState has Activated 1 and Disabled 2; a
    /// cast by number from a customer state to a user state turns Activated into Disabled.
    /// </summary>
    [DataContract]
    public enum wsUserState
    {
        [EnumMember]
        Activated = 0,
        [EnumMember]
        Disabled = 1,
    }

    /// <summary>
    /// PurchaserAndContractor = 3 equals Purchaser | Contractor as numbers, and because 3 is a
    /// declared member that combination can be serialized.
    /// </summary>
    [DataContract]
    public enum wsUserType
    {
        [EnumMember]
        unknown = 0,
        [EnumMember]
        Purchaser = 1,
        [EnumMember]
        Contractor = 2,
        [EnumMember]
        PurchaserAndContractor = 3,
    }

    /// <summary>
    /// Powers of two; only the declared values 0, 1, 2, 4, 8 and 16 can be written under
    /// DataContractSerializer, so a combination such as Lab | Dentist (3) has no member to be sent
    /// as.
    /// </summary>
    [DataContract]
    public enum wsVisibilityFilter
    {
        [EnumMember]
        None = 0,
        [EnumMember]
        Lab = 1,
        [EnumMember]
        Dentist = 2,
        [EnumMember]
        SalesStaff = 4,
        [EnumMember]
        Admin = 8,
        [EnumMember]
        Common = 16,
    }

    // The ws* enums below have no counterpart in the client; their members are the ones the
    // result codes of this contract share (see SoapServiceResultCode.cs), or only the zero default
    // where no caller names any member.

    [DataContract]
    public enum wsCreateMissingOverlaysResultCode
    {
        /// <summary>
        /// This five-member scheme, Failed 2 and InvalidSession 3 with no InsufficientPermission,
        /// is shared by every result code below; a value of 4 cast from another result code matches
        /// no member here.
        /// </summary>
        [EnumMember]
        unknownError = -1,
        [EnumMember]
        unknown = 0,
        [EnumMember]
        CreateMissingOverlaysSuccessful = 1,
        [EnumMember]
        CreateMissingOverlaysFailed = 2,
        [EnumMember]
        InvalidSession = 3,
    }

    [DataContract]
    public enum wsExportOverlayResxResultCode
    {
        [EnumMember]
        unknownError = -1,
        [EnumMember]
        unknown = 0,
        [EnumMember]
        ExportOverlayResxSuccessful = 1,
        [EnumMember]
        ExportOverlayResxFailed = 2,
        [EnumMember]
        InvalidSession = 3,
    }

    [DataContract]
    public enum wsImportOverlayResxResultCode
    {
        [EnumMember]
        unknownError = -1,
        [EnumMember]
        unknown = 0,
        [EnumMember]
        ImportOverlayResxSuccessful = 1,
        [EnumMember]
        ImportOverlayResxFailed = 2,
        [EnumMember]
        InvalidSession = 3,
    }

    /// <summary>
    /// InitiateChatSuccessful is 1 here as in wsGetChatResultCode, but InvalidSession is 3 here and
    /// 2 there.
    /// </summary>
    [DataContract]
    public enum wsInitiateChatResultCode
    {
        [EnumMember]
        unknownError = -1,
        [EnumMember]
        unknown = 0,
        [EnumMember]
        InitiateChatSuccessful = 1,
        [EnumMember]
        InitiateChatFailed = 2,
        [EnumMember]
        InvalidSession = 3,
    }

    [DataContract]
    public enum wsIsLastAdminUserResultCode
    {
        [EnumMember]
        unknownError = -1,
        [EnumMember]
        unknown = 0,
        [EnumMember]
        IsLastAdminUserSuccessful = 1,
        [EnumMember]
        IsLastAdminUserFailed = 2,
        [EnumMember]
        InvalidSession = 3,
    }

    [DataContract]
    public enum wsTakeChatOwnershipResultCode
    {
        [EnumMember]
        unknownError = -1,
        [EnumMember]
        unknown = 0,
        [EnumMember]
        TakeChatOwnershipSuccessful = 1,
        [EnumMember]
        TakeChatOwnershipFailed = 2,
        [EnumMember]
        InvalidSession = 3,
    }

    [DataContract]
    public enum wsApprovalStates
    {
        /// <summary>
        /// This enum, wsArea and wsFlatUserCustomerType hold only Unknown = 0, so only the value 0
        /// can be written, and any other name received fails to deserialize.
        /// </summary>
        [EnumMember]
        Unknown = 0,
    }

    [DataContract]
    public enum wsArea
    {
        [EnumMember]
        Unknown = 0,
    }

    [DataContract]
    public enum wsFlatUserCustomerType
    {
        [EnumMember]
        Unknown = 0,
    }

    /// <summary>
    /// The three localisation-overlay result codes use the same five members and numbers as
    /// wsCreateMissingOverlaysResultCode.
    /// </summary>
    [DataContract]
    public enum wsGetL10nOverlayListResultCode
    {
        [EnumMember]
        unknownError = -1,
        [EnumMember]
        unknown = 0,
        [EnumMember]
        GetL10nOverlayListSuccessful = 1,
        [EnumMember]
        GetL10nOverlayListFailed = 2,
        [EnumMember]
        InvalidSession = 3,
    }

    [DataContract]
    public enum wsGetL10nOverlayResultCode
    {
        [EnumMember]
        unknownError = -1,
        [EnumMember]
        unknown = 0,
        [EnumMember]
        GetL10nOverlaySuccessful = 1,
        [EnumMember]
        GetL10nOverlayFailed = 2,
        [EnumMember]
        InvalidSession = 3,
    }

    [DataContract]
    public enum wsSaveL10nOverlayResultCode
    {
        [EnumMember]
        unknownError = -1,
        [EnumMember]
        unknown = 0,
        [EnumMember]
        SaveL10nOverlaySuccessful = 1,
        [EnumMember]
        SaveL10nOverlayFailed = 2,
        [EnumMember]
        InvalidSession = 3,
    }
}
