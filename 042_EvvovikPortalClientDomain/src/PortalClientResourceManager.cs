/*
 * Resolves three enumerations to display resources through lazily built tables: a static table
 * from string identifiers to localization keys, a static brush table, and a per-instance bitmap
 * table. Each table is built on its first read. ResetDictionary and Close drop the string table,
 * and Close also drops the bitmap table; the next read rebuilds whatever was dropped, while the
 * brush table stays once built. String lookups pass the stored key to the language manager. The
 * image and brush tables resolve their keys against WPF application resources at build time and
 * store null for keys they cannot resolve. Building the string table registers a resource
 * dictionary and reports any failure to the handler set through SetMessageHandler.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Imaging;
using FenraNo.Manager;
using System.Windows.Media;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;


namespace Evvovik.PortalClient.Domain
{
    /// <summary>
    /// Singleton that maps enum identifiers to localization keys, bitmaps and image brushes. String
    /// lookups go through the shared LanreLixLanguageManager. Image and brush lookups go through
    /// Application.Current resources. Every public getter returns an empty value instead of
    /// throwing when an entry is missing.
    /// </summary>
    public class PortalClientResourceManager : IPortalClientResourceManager
    {
        #region fields

        #region singleton
        /// <summary>
        /// Read only in the catch block of initDictEnumToString, so it receives nothing but the
        /// message of a failed string-table build. It is static, so one handler serves every caller
        /// in the process. When it is null, a failed build goes unreported and the table simply
        /// stays null. Setting it after a build has already run changes nothing for that build; it
        /// only affects builds that run later, such as the first lookup after ResetDictionary or
        /// Close.
        /// </summary>
        private static IMessageHandler messageHandler;

        /// <summary>
        /// Holds the single object handed out by Instance, typed as the interface so callers see
        /// only the interface members. It stays null until InitInstance runs, and nothing in this
        /// class sets it back to null. Close therefore leaves the same object in place, and a later
        /// image request on it rebuilds its bitmap table on demand instead of creating a new
        /// manager.
        /// </summary>
        static IPortalClientResourceManager instance;

        #endregion

        #region variables
        /// <summary>
        /// Members take implicit values from zero in declaration order. Accepted is 0 and
        /// Problem_AddImageCatalogs is 460, so anything that relies on a member's numeric value
        /// depends on this order. A member is translatable only if the table built in
        /// initDictEnumToString holds a key for it; for any other member GetResourceString returns
        /// an empty string. The aliases at the end share values with earlier members, so a member
        /// and its alias are one and the same dictionary key.
        /// </summary>
        public enum SiEStringResource
        {
            /// <summary>
            /// Value 0, which is also default(SiEStringResource). A field of this type that was
            /// never assigned therefore reads as Accepted and translates to the accepted text
            /// rather than to nothing. Code that needs a "no text" default must use a member
            /// without a table entry instead of relying on the default value.
            /// </summary>
            Accepted,
            AcceptOrDeclineOrderTitle,
            LabLockActivatedSuccessfully,
            Add_File,
            Additional_Files,
            Additional_Instructions,
            Additional_Instructions_PurchaserHeader,
            Age,
            ApplyChangesQuestion,
            Attention,
            AutomaticUpdate,
            AutomaticUpdateMessage,
            Back,
            Billing_Address,
            ByUser,
            Cancel,
            CancelCart,
            CancelDownloadMessage,
            CancelUpload,
            CancelUploadMessage,
            CerecCheckOrderTitle,
            Chat,
            Chats,
            ChatStateAvailable,
            ChatStateBusy,
            ChatStateOffline,
            ChatStateOnline,
            CheckOrderTitle,
            Choose_to_install,
            CommissionInfiniDentHeader,
            Completed,
            DayAndHourDelayed,
            DayAndHoursDelayed,
            DayAndHourRemain,
            DayAndHoursRemain,
            DayDelayed,
            DayRemains,
            days,
            DaysDelayed,
            DaysRemain,
            DeliveryTime,
            Delete_Order_No,
            Delete_Order,
            Delete,
            /// <summary>
            /// Declared between Delete and DeliveryDateTime rather than with the other return-date
            /// members, and its position gives it the value 44. Moving it to a tidier place would
            /// renumber every member declared after it. Its table key is
            /// IDS_Portal_Return_Date_Header.
            /// </summary>
            ReturnDate_Header,
            /// <summary>
            /// Translated from the key IDS_Portal_ReturnDateTime, not from a key named after
            /// DeliveryDateTime. Searching the key table for this member's own name will not find
            /// its text. Changing the key or the member name needs a matching edit in the
            /// initializer pair.
            /// </summary>
            DeliveryDateTime,
            DentalCaseFileUploading,
            DentalCaseFileUploadSuccessful,
            DesignMode,
            Multilayer,
            Download_failed,
            Download_file_failed,
            Download_Progress,
            Edit,
            EnterOrderDataTitle,
            EnterOrderDataTitleInLab,
            EnterPatientID,
            EnterTextForAdditionalInformation,
            ErrorHistory,
            ErrorLoadPreview,
            ErrorLoadSettings,
            ErrorOpenChat,
            ErrorOpenChatList,
            ErrorOpenFile,
            ErrorOpenHistory,
            ErrorOpenNotifications,
            ErrorOpenOrder,
            ErrorOpenSkype,
            ErrorSaveSettings,
            ErrorSendChat,
            ErrorShowChat,
            Estimated_Time_Download,
            Female,
            File,
            FileHasNoContent,
            FileSizeTooLarge,
            FileTooLarge,
            FiletypeNotAllowed,
            Final_Shade,
            ForgotYourPassword,
            Gender,
            Gender_Header,
            History,
            HourAndMinuteDelayed,
            HourAndMinuteRemain,
            HourAndMinutesDelayed,
            HourAndMinutesRemain,
            HourDelayed,
            hours,
            HoursAndMinuteDelayed,
            HoursAndMinutesDelayed,
            HoursDelayed,
            HoursRemain,
            InfiniDent_Account,
            InfiniDent_OrderNumber,
            /// <summary>
            /// Has the value 95, which the alias InformationString at the end of the enum also
            /// takes, so both names read the IDS_Portal_Information entry. When two names share a
            /// value, Enum.ToString may return either of them. That matters in one place: if
            /// GetResourceString's lookup throws, it returns that text, which may be either name.
            /// </summary>
            Information,
            WorkstationInitialized,
            WorkstationUpdated,
            InLabCheckOrderTitle,
            Insurance,
            Insurance_Header,
            /// <summary>
            /// Mapped to IDS_Portal_Comment_of_Receiver, and Receiver_Header below to
            /// IDS_Portal_Receivers. The key names differ from the member names in wording, so
            /// locate these texts by looking up the member in the initializer, not by guessing the
            /// key.
            /// </summary>
            Receiver_Comment,
            Receiver_Header,
            Login_Please_Wait,
            LogIn,
            LogInToEvvovikConnect,
            LogoutText,
            Male,
            MandatoryFieldAttachment,
            Manufacturer,
            Material,
            MaterialClass,
            MaxFilesPerOrder,
            Member,
            Members,
            minute_short,
            minute,
            MinuteDelayed,
            MinuteRemains,
            minutes,
            MinutesDelayed,
            MinutesRemain,
            NewMessages,
            No_Elements_In_Restoration,
            NoPreference,
            NoServer,
            NoSkypeInstalled,
            CheckClientTime,
            MissingChatRole,
            MissingDentistRole,
            MissingLabRole,
            No,
            NoSelection,
            OK,
            Open,
            Order,
            OrderCountWithListRangeFormat,
            OrderCountWithListRangeFormatSmall,
            OrderCountWithListRangeInCart,
            OrderDate,
            OrderingUser,
            OrderListHeaderDate,
            OrderListTitleAccepted,
            OrderListTitleAcceptedRedirected,
            OrderListTitleAllCerec,
            OrderListTitleAllInLab,
            OrderListTitleDeclined,
            OrderListTitleDeclinedRedirected,
            OrderListTitleInCart,
            OrderListTitleInCartRedirected,
            OrderListTitleNewCerec,
            OrderListTitleNewInLab,
            OrderListTitleNewRedirected,
            OrderListTitleRedirected,
            OrderListToolTipCheckOrder,
            OrderListToolTipDeleteOrder,
            OrderListToolTipDownloadCase,
            OrderListToolTipEditOrder,
            OrderListToolTipOpenChat,
            OrderListToolTipOrderModel,
            OrderListToolTipRedirectOrder,
            OrderListToolTipShowOrder,
            OrderListToolTipShowWorkticket,
            OrderNotesHeader,
            OrderStateAccepted,
            OrderStateDeclined,
            OrderStateInCart,
            OrderStateOrderedCerec,
            OrderStateOrderedInLab,
            OrderStateProcessing,
            OrderTextAcceptedPlural,
            OrderTextAcceptedPluralMonths,
            OrderTextAcceptedPluralDays,
            OrderTextAcceptedSingular,
            OrderTextAcceptedSingularMonths,
            OrderTextAcceptedSingularDays,
            OrderTextAllPlural,
            OrderTextAllPluralMonths,
            OrderTextAllPluralDays,
            OrderTextAllSingular,
            OrderTextAllSingularMonths,
            OrderTextAllSingularDays,
            OrderTextDeclinedPlural,
            OrderTextDeclinedPluralMonths,
            OrderTextDeclinedPluralDays,
            OrderTextDeclinedSingular,
            OrderTextDeclinedSingularMonths,
            OrderTextDeclinedSingularDays,
            OrderTextInCartPlural,
            OrderTextInCartSingular,
            OrderTextInCartRedirectedPlural,
            OrderTextInCartRedirectedSingular,
            OrderTextOrderedCerecPlural,
            OrderTextOrderedCerecPluralMonths,
            OrderTextOrderedCerecPluralDays,
            OrderTextOrderedCerecSingular,
            OrderTextOrderedCerecSingularMonths,
            OrderTextOrderedCerecSingularDays,
            OrderTextOrderedInLabPlural,
            OrderTextOrderedInLabPluralMonths,
            OrderTextOrderedInLabPluralDays,
            OrderTextOrderedInLabSingular,
            OrderTextOrderedInLabSingularMonths,
            OrderTextOrderedInLabSingularDays,
            OrderTextRedirectedSingular,
            OrderTextRedirectedPlural,
            PassWord,
            PastOriginalOrderReturnDate,
            PastReturnDate,
            PastReturnDateRedirectedOrder,
            Patient,
            PatientId,
            /// <summary>
            /// Mapped to IDS_Portal_PatientID, while PatientId on the line above maps to
            /// IDS_Portal_PatientId. The two keys differ only in letter case, so whether they yield
            /// different texts depends on how the language manager compares keys. Keep the spelling
            /// exactly as it is when editing either pair.
            /// </summary>
            PatientIdFormat,
            Portal_Closed,
            PortalStepMenu_Accept,
            PortalStepMenu_AcceptOrDeclineOrder,
            PortalStepMenu_AddToCart,
            PortalStepMenu_Back,
            PortalStepMenu_CheckImpression,
            PortalStepMenu_CheckOrder,
            PortalStepMenu_CheckRestorationData,
            PortalStepMenu_Connecting,
            PortalStepMenu_EnterOrderData,
            PortalStepMenu_EnterSuborder,
            PortalStepMenu_OrderData,
            PortalStepMenu_RestorationData,
            PortalStepMenu_Search,
            PortalStepMenu_SubmittingOrders,
            PortalStepMenu_SubmitOrder,
            PortalStepMenu_ViewOrder,
            PortalStepMenu_ViewOrderList,
            Practice,
            PreparingView,
            private_health_insurance,
            Problem_Accept,
            Problem_AcceptedByOtherUser,
            Problem_AcceptOrder,
            Problem_AcceptOrderFailed,
            Problem_AddAdditionalFile,
            Problem_AddDentalCaseFile,
            Problem_AddFileFailed,
            Problem_AddMessageFile,
            Problem_AddOrderToCart,
            Problem_AddOrderToCartFailed,
            Problem_AddRedirectedOrderToCart,
            Problem_AddRestoration,
            Problem_AddRestorationFailed,
            Problem_AddImageCatalogsFailed,
            Problem_ChatHasNoSubscribers,
            Problem_ChecksumIncorrect,
            Problem_ClientInvalidSession,
            Problem_ConnectionClosed,
            Problem_CreateInfiniDentOrder,
            Problem_CreateInfiniDentOrderFailed,
            Problem_CreateOrder,
            Problem_CreateRedirectedOrder,
            Problem_CreateOrderFailed,
            Problem_CryptedUserLogin,
            Problem_Decline,
            Problem_DeclinedByOtherUser,
            Problem_DeclineOrder,
            Problem_DeclineOrderFailed,
            Problem_DeleteAdditionalOrderInfo,
            Problem_DeleteDBError,
            Problem_DeleteFilesystemError,
            /// <summary>
            /// Its key, IDS_Portal_Problem_DownloadFileChunk, names a chunk download, as does
            /// IDS_Portal_Problem_DownloadFileChunkFailed, the key of Problem_DownloadFileFailed.
            /// The texts shown for these two members therefore come from the chunk-download keys,
            /// even though the member names say DownloadFile.
            /// </summary>
            Problem_DownloadFile,
            Problem_DownloadFileFailed,
            Problem_ExceptionMethod,
            Problem_Exception,
            Problem_ExternalCredentialsRequestFailed,
            Problem_FileNotFound,
            Problem_FileSizeExceeded,
            Problem_FileTypeNotSupported,
            Problem_GetAvatarThumbnail,
            Problem_GetAdditionalOrderInfo,
            Problem_GetChat,
            Problem_GetChatByOrder,
            Problem_GetChatFailed,
            Problem_GetChatHistory,
            Problem_GetChatOrdersFailed,
            Problem_GetChatsDual,
            Problem_GetChatsWithUnreadMessages,
            Problem_GetChatsWithUnreadMessagesFailed,
            Problem_GetCurrentUserChats,
            /// <summary>
            /// This member and the other Company members (GetCompany, GetCompanyChats,
            /// GetCompanyFailed, GetCompanyById and InvalidCompanyId) are mapped to keys that say
            /// Customer instead of Company. For example, Problem_GetCompany reads
            /// IDS_Portal_Problem_GetCustomer. Renaming the keys to match the member names would
            /// need matching changes in the translation resources.
            /// </summary>
            Problem_GetCompanyOnlineState,
            Problem_GetCompany,
            Problem_GetCompanyChats,
            Problem_GetCompanyFailed,
            Problem_GetFavoriteReceiversFailed,
            Problem_GetFavoriteReceiversSelectList,
            Problem_GetFlatOrderList,
            Problem_GetFollowUpOrderList,
            Problem_GetInfinidentPortalUrl,
            Problem_GetInfinidentRegistrationUrl,
            Problem_GetKeyList,
            Problem_GetCompanyById,
            Problem_GetMessage,
            Problem_GetMessageFailed,
            Problem_GetMessageListFailed,
            Problem_GetMessagingUser,
            Problem_GetMessagingUserFailed,
            Problem_GetNotificationList,
            Problem_GetOnlineStateFailed,
            Problem_GetOrder,
            Problem_GetOrderFailed,
            Problem_GetOrderList,
            Problem_GetOrderListFailed,
            Problem_GetPortalUrlFailed,
            Problem_GetRegistrationUrlFailed,
            Problem_GetThumbnailPreview,
            Problem_GetReceiverIcon,
            Problem_GetTranslationList,
            Problem_GetTranslationListFailed,
            Problem_GetUser,
            Problem_GetUserDetail,
            Problem_GetUserDetailFailed,
            Problem_GetUnreadMessages,
            Problem_GetUnreadMessagesFailed,
            Problem_GetUnreadMessagesWithUserRole,
            Problem_GetUrlFailed,
            Problem_GetWorkTicket,
            Problem_GetWorkTicketFailed,
            Problem_InfiniDentLoginFailed,
            Problem_InfiniDentTimeout,
            Problem_InsufficientPermission,
            Problem_InvalidChecksum,
            Problem_InvalidDentalCaseFileId,
            Problem_InvalidCompanyId,
            Problem_InvalidFileId,
            Problem_InvalidReceiverId,
            Problem_InvalidOffset,
            Problem_InvalidOrderId,
            Problem_InvalidOrderState,
            Problem_InvalidRestorationId,
            Problem_InvalidSession,
            Problem_InvalidUser,
            Problem_IsArchived,
            Problem_LabLockActivationFailed,
            Problem_LabLockAlreadyRemoved,
            Problem_Login,
            Problem_LoginPortalClientTypeCerec,
            Problem_LoginPortalClientTypeChat,
            Problem_LoginPortalClientTypeInLab,
            Problem_MessageSendingServiceTimeout,
            Problem_MissingPartnerCredentials,
            Problem_NoChatFound,
            Problem_NoDxdSlavesOnline,
            Problem_NoElementsInCart,
            Problem_NoInfiniDentLoginData,
            Problem_NoPermissionToLogin,
            Problem_NoRepository,
            Problem_NoRestorationAttached,
            Problem_OrderAlreadyInCart,
            Problem_OrderNotAccepted,
            Problem_OrderNotInCart,
            Problem_OrderValidForPartner,
            Problem_PartnerCredentialsExpired,
            Problem_PdfCreationError,
            Problem_PortalClientUpdate,
            Problem_PrepareDownload,
            Problem_PrepareDownloadFailed,
            Problem_RemoveAdditionalFile,
            Problem_RemoveFileFailed,
            Problem_RemoveOrderFromCart,
            Problem_RemoveOrderFromCartFailed,
            Problem_SaveFile,
            Problem_SaveOrderComment,
            Problem_SaveOrderCommentFailed,
            Problem_SaveAdditionalOrderInfo,
            Problem_SendChat,
            Problem_SendFileMessage,
            Problem_SendMessage,
            Problem_SendMessageFailed,
            Problem_SetChatHistory,
            Problem_SetChatHistoryFailed,
            Problem_SetChatReadState,
            Problem_SetChatReadStateFailed,
            Problem_SetLastSelectedFavoriteReceiver,
            Problem_SetLastSelectedFavoriteReceiverFailed,
            Problem_SetOnlineState,
            Problem_SetOnlineStateFailed,
            Problem_SetSavePasswordForSubmit,
            Problem_SetSavePasswordForSubmitFailed,
            Problem_SetSessionCulture,
            Problem_SetSessionCultureFailed,
            Problem_SetUserHasSeenChat,
            Problem_SubmitCart,
            Problem_SubmitCartFailed,
            Problem_SubmitSelectedOrdersFromCart,
            Problem_Subscribe,
            Problem_SubscriptionFailed,
            Problem_Unknown,
            Problem_UnknownError,
            Problem_Unsubscribe,
            Problem_UnsubscriptionFailed,
            Problem_UpdateOrder,
            Problem_UpdateOrderFailed,
            /// <summary>
            /// Its key inserts Failed, giving
            /// IDS_Portal_Problem_UpdateOrderFailed_InvalidOrderState. The text therefore sits next
            /// to the UpdateOrderFailed key family, not next to Problem_UpdateOrder's key.
            /// </summary>
            Problem_UpdateOrder_InvalidOrderState,
            /// <summary>
            /// Mapped to IDS_Portal_ProblemUpdateUserAccount, which has no underscore after
            /// Problem, unlike the neighbouring Problem_ keys. Any search for its key has to use
            /// that exact spelling.
            /// </summary>
            Problem_UpdateUserAccount,
            Problem_UploadFailed,
            Problem_UploadFile,
            Problem_UploadFileFailed,
            Problem_UploadInfiniDentFile,
            Problem_UserLogout,
            Problem_UsernameOrPasswordIncorrect,
            Problem_UserShouldResetPassword,
            Problem_WorkstationInitializationFailed,
            Problem_WorkstationUpdateFailed,
            Problem_WorkstationLoginChat,
            Problem_WorkstationLoginFailed,
            Problem_WorkstationLoginPortalClient,
            Problem_WorkstationLogout,
            Problem_WrongCredentials,
            Problem_WrongWebserviceVersion,
            Purchaser,
            QuestionHistory,
            Recipient,
            RegisterToEvvovikConnect,
            RemainingTimeLeft,
            Rejected,
            Remove_Order_failed,
            Restoration_Files,
            RestorationInfoTitle,
            /// <summary>
            /// Reads IDS_Portal_Restorations_Header, not a key that mentions a title or a patient.
            /// This member and RestorationInfoTitle, which reads IDS_Portal_Restoration_Info_Title,
            /// therefore pull from two unrelated keys.
            /// </summary>
            RestorationInfoTitleWithoutPatient,
            RestorationType,
            Return_Date,
            second_short,
            second,
            seconds_remaining,
            seconds,
            Select_a_Restoration_File,
            Select_case_file,
            SelectChatFile,
            Shipping_Address,
            EvvovikConnectPortal,
            statutory_health_insurance,
            Stump_Shade,
            /// <summary>
            /// Mapped to IDS_Portal_SubmitCart_WindowTitle; the word Order in the member name does
            /// not appear in the key.
            /// </summary>
            SubmitOrderCartWindowTitle,
            Time,
            Today,
            Tomorrow,
            TooManyFilesSelected,
            ToothNumber,
            Unknown_Error,
            unknown,
            Update_Order_List,
            UploadRemainingTimeLeft,
            UserName,
            Verification,
            VerifyUpload,
            WaitForConversion,
            WorkstationLoginFailed,
            Workticket,
            WorkticketTitle,
            WrongCameraScan,
            Yes,
            /// <summary>
            /// Mapped to IDS_Portal_Comment_Header, the same naming pattern as Receiver_Comment's
            /// key but without a receiver part.
            /// </summary>
            Your_Comment,
            YourPassword,
            YourUserName,
            FullNameWithTitle,
            /// <summary>
            /// With value 460, the last member in declaration order that has a pair in the key
            /// table, and that pair is also the last one in the initializer. Members declared after
            /// it continue the implicit numbering from 461.
            /// </summary>
            Problem_AddImageCatalogs,
            // Identifiers the data service (041) and the other client parts use that the table above lacked;
            // appended so the numbers above stay. They have no entry in the key table, so GetResourceString
            // returns an empty string for them until their texts are added.
            ACCEPT_ORDER_NOT_SUCCESSFULL,
            ACCEPT_ORDER_RESULT,
            ADD_RESTORATION_FAILED,
            ADD_TO_CART_AND_SEND_FAILED,
            ADD_TO_CART_FAILED,
            ASK_Close_Application,
            AT_Error,
            Action_No_Internet_Connection,
            AddDataFailed,
            AddFileFailed,
            AddFileFailedReasonInvalidInputData,
            AddFileFailedReasonNotFound,
            AddFileFailedReasonOccurred,
            AddFileOperationLocked,
            AddImageCatalogFailed,
            AddImageCatalogFailedReasonOccurred,
            AddOrderToCartFailed,
            AddOrderToCartFailedReasonAlreadyInCart,
            AddOrderToCartFailedReasonNotFound,
            AddOrderToCartFailedReasonOccurred,
            AddRestorationFailed,
            AddRestorationFailedReasonInvalidRestorationElement,
            AddToCartFailed,
            AgupStepLabelPhase,
            All,
            AllCases,
            ApplicationNameMelrora,
            ApplyDataFailed,
            AsyncActionHelper_LoadingLabOrders_Error,
            AutomationCaptionDownload,
            BAVRentIdc_Text_Any,
            BUTTON_ADD_TO_CART,
            BUTTON_CANCEL,
            BackToOrderList,
            BoxTitle_LargeFileFilter,
            BoxTitle_LargeFileSelect,
            BrowseCart,
            ButtonCloseCreateOrderDataPage,
            ButtonCloseEditOrderDataPage,
            ButtonOk,
            ButtonPresetSettings,
            Button_Apply,
            Button_Cancel,
            ByCreatingUser,
            COMPANY_DATA_FAILED,
            CREATE_ORDER_FAILED,
            CaptionErrorDuringOperation,
            Caption_Error,
            Caption_HubWaiting,
            Case1,
            CasesInLab,
            CerecConnectAddToCartButtonErrorAddingOrderToCart,
            CerecConnectBackToList,
            CerecConnectEditOrder,
            CerecConnectErrorCreateOrder,
            CerecConnectErrorFailedToGetCompanyData,
            CerecConnectErrorFailedToLoadTranslations,
            CerecConnectErrorFailedToSetCulture,
            CerecConnectErrorSubmitOrder,
            CerecConnectOrderData,
            CerecConnectOrderStateManagerErrorAddRestoration,
            CerecConnectOrderStateManagerErrorCreateImageCatalogs,
            CerecConnectStart,
            CerecConnect_ErrorLabelGet,
            CerecConnect_ErrorMessage_AddFileFailed,
            CerecConnect_ErrorMessage_DeleteFileFailed,
            CerecConnect_ErrorMessage_ExceptionWhileUpdating,
            CerecConnect_ErrorMessage_GetFileFailed,
            CerecConnect_ErrorMessage_LabSelectListUpdate,
            CerecConnect_ErrorMessage_SelectLabFailed,
            CerecConnect_LabSelection_AdditionalInstructions,
            CerecConnect_LabSelection_AdditionalInstructions_Mandatory,
            CerecConnect_LabSelection_Gender,
            CerecConnect_LabSelection_GenderNotSelected,
            CerecConnect_LabSelection_Header,
            CerecConnect_LabSelection_Insurance,
            CerecConnect_LabSelection_Now,
            CerecConnect_LabSelection_ReturnDate,
            CerecConnect_LabSelection_ReturnDateNotSelected,
            CerecConnect_LabSelections_InsuranceNotSelected,
            CerecConnect_Msg_AddingMoreThanOneAdditionalFile,
            CerecConnect_Msg_OK,
            CerecConnect_VitaOrder_Laboratory,
            CerecConnectorderInfo,
            CerecConnectorderRedoSelection,
            CerecOrderStatesManager,
            ChatListMessagesInfoText,
            ChatMember,
            ChatMembers,
            ChatMembersMember,
            ChatMembersMembers,
            ChatStateColumnTooltip,
            CheckImpression,
            Check_File_Path,
            ChecksumFailed,
            ClientAbortRequestedBecauseUploadIsRunning,
            ClientAbortedByUser,
            Close,
            Common_Apply,
            Common_Back,
            Common_Cancel,
            Common_Confirm_CancelUploads,
            Common_ContactSupport,
            Common_DownloadOrder,
            Common_Exit,
            Common_MsgBoxTitle_HINWEIS,
            Common_NewOrders,
            ConfirmProductClose,
            ConfirmationDialogMessage,
            ConfirmationSaveDialogMessage,
            ConnectingToServices,
            ContactServiceMessage,
            ContactSupport,
            Context_Order,
            CouldNotCopyFile,
            CreateOrderFailed,
            CreateOrderFailedReasonOccurred,
            CreateRestorationsFailed,
            DDS_0592_DataDownloadFinished,
            DDS_0593_DentistCouldNotBeLoaded,
            DDS_0594_DataDownloadFinished,
            DDS_0595_DataDownloadFinished,
            DECLINE_INLAB_ORDER_NOT_SUCCESSFUL,
            DECLINE_INLAB_ORDER_TITLE,
            DENTALCASEFILE,
            DIALOG_SELECT_NEW_DENTALCASEFILE,
            DISPLAYNAME_FORMAT_FIRST_LAST_NAME_WITH_TITLE,
            DOCKINGPORTAL_MENU_BACK,
            DOWNLOAD_ADD_FILES,
            DOWNLOAD_ADD_FILES_FAIL,
            Data,
            DbNotAccessibleOnWorkstationLogin,
            Declinedfrominlab,
            DeleteChatQuestionText,
            DeliveryDateAndTime,
            DeliveryLessThanReturnTime,
            DemandedLanguageNotFound,
            DentalCaseFileRestrictionText,
            Details_ErrorInternetConnectionLabIconGet,
            DownloadAddToCart,
            DownloadCaseFile,
            DownloadFileHasFailed,
            DownloadOrderEdit,
            EI_GenericFailedDatabaseConnection,
            ERROR,
            ERROR_ADDITIONAL_FILE_ADD,
            ERROR_ADDITIONAL_FILE_DELETE,
            ERROR_ADDITIONAL_FILE_UPLOAD,
            ERROR_AOIENTRIES_SAVE,
            ERROR_AOITEMPLATES_GET,
            ERROR_LASTSELECTEDLAB,
            ERROR_ORDERDATA_RECEIVER_ICON,
            ERROR_ORDERVM_FAVORITELABLIST,
            ERROR_ORDERVM_PREVIOUS_ADMIN_PRESELECTED_LAB,
            ERROR_UPDATEORDER,
            ERROR_USERDATA_FUNKTION,
            ERROR_USERDATA_POOL_INTERMATT_GERMAN_MODEL2,
            ERROR_WORKTICKET_LOADING_DATA_FAILED,
            EXIT,
            EXT_PARTNER_NOT_VALID,
            E_INFINIDENT_COMMUNICATION_MESSAGE,
            E_INFINIDENT_COMMUNICATION_TITLE,
            E_INFINIDENT_GENERIC_ERROR,
            E_INFINIDENT_INVALID_USER_CONTINUE,
            E_INFINIDENT_PURCHASE_FAILED,
            E_INFINIDENT_REGISTRATION_FAILED,
            E_INFINIDENT_VISIT_OWN_PORTAL,
            EditRestorationData,
            Error,
            ErrorAddDentalCaseFileAsync,
            ErrorAddFileAsync,
            ErrorAddMessageFileAsync,
            ErrorCaption,
            ErrorCleanTempFileAsync,
            ErrorContactTechnician,
            ErrorDownloadWorkticket,
            ErrorDuringOperation,
            ErrorExtensionNotAllowedFile,
            ErrorFileSizeExceeded,
            ErrorGetThumbnailPreview,
            ErrorMarkerText,
            ErrorNoAffectedChatFound,
            ErrorNoContentFile,
            ErrorOnCreateNewOrder,
            ErrorOnCreateNewRestoration,
            ErrorOnCreateOrder,
            ErrorOpenDepartmentOfChat,
            ErrorShowingImage,
            ErrorTitle,
            ErrorWhileDeletingFile,
            Error_AddImageCatalogs_Failed,
            Error_AddRestoration_Failed,
            Error_AddToCart_Failed,
            Error_CreateOrder_Failed,
            Error_Db_Fetch,
            Error_DownloadFileList_TransferComplete,
            Error_DownloadFile_BadResourceID,
            Error_DownloadFile_EmptyDocumentId,
            Error_DownloadFile_EmptyResourceId,
            Error_DownloadFile_ExceptionOnStreaming,
            Error_DownloadFile_General,
            Error_DownloadFile_NullReference,
            Error_GetCompany_Failed,
            Error_Global_Unknown,
            Error_LabelDownload,
            Error_Licence_MissingDownloadFile,
            Error_Streaming_Read,
            Error_SubmitCart_Failed,
            ExceptionCheckingAccountPermittedFunctions,
            ExceptionLoadingImageFile,
            Export_SHORTMSG_EXPORTERROR,
            FAILED_ADD_CATALOGS,
            Failed_To_Download_File,
            FileTransferChatDataOpenFileDialog,
            FileTransferShippingConfirmation,
            FunctionalRejectSetupRemoteLab,
            GENERAL_UnknownException,
            GE_UTOXT_REMAINING_TIME,
            General_Error,
            General_ErrorTitle,
            GetAvatar,
            GetChatFailed,
            GetCommunicationErrorMessage,
            GetCompanyFailed,
            GetCompanyHasFailed,
            GetCultureFailed,
            GetDataFailed,
            GetDentistFailed,
            /// <summary>
            /// Has the value 689, which the alias GetFavoriteLabsFailed at the end of the enum also
            /// takes. Neither name has a pair in the key table, so GetResourceString returns an
            /// empty string for both. When a text is added, add exactly one pair for this value:
            /// both names are the same key, and a second pair would make the initializer throw.
            /// </summary>
            GetFavoriteLabsListFailed,
            /// <summary>
            /// Has the value 690, which the alias InformationFavoriteLabsUnavailable also takes.
            /// The same rule as on the line above applies: one key-table pair would serve both
            /// names, and a pair for each name would collide as a duplicate key.
            /// </summary>
            GetFavoriteLabsListFailedReasonOccurred,
            GetFile,
            GetInfiniDentPortalUrl,
            GetInfiniDentPortalUrl_NotConfigured,
            GetInfiniDentPortalUrl_UnknownError,
            GetInfiniDentRegistrationUrl,
            GetInfiniDentRegistrationUrl_UnknownError,
            GetListRangeFailedMessage,
            GetOrderFailed,
            GetOrderFailedReasonOccurred,
            GetReceiverIconFailed,
            GetThumbnail,
            GetUserFailed,
            GetUserHasFailed,
            GetWorkTicket,
            GetWorkTicket_Failed_NoOrder,
            GetWorkTicket_Failed_PortalFunctionIsDisabled,
            GetWorkTicket_Failed_WrongNumber,
            Global_ErrorCaption,
            Global_ProgressText_FileDownload,
            GoToChooseProduct,
            HttpRequestResultClientError,
            HttpRequestResultServerError,
            IDCFileFilter,
            INFO_ANONYMIZE_NO_ORDER,
            INFO_ANONYMIZE_ORDER,
            INFO_ANONYMIZE_REDIRECT_ORDER,
            INFO_ARTIKEL,
            INFO_DATA_CHANGED_ORDER,
            INFO_LAB_PURCHASER_FILLIN_NAME,
            INFO_MAX_ADD_FILES,
            INFO_ORDER_ENTER_PATIENT_ID,
            INFO_ORDER_INVALID_DATE,
            INFO_RESTORATION_DESIGNMODE,
            INFO_RESTORATION_MANUFACTURER,
            INFO_RESTORATION_MATERIAL,
            INFO_RESTORATION_PREPARATION,
            INFO_RESTORATION_TOOTH_NUMBER,
            INFO_TITLE,
            INITIALIZE_MESSAGE,
            INLAB_NOT_CONNECTED,
            INVALID_ORDER_STATE,
            Id_LabelText_Information_Generic,
            ImportComplete,
            ImportIOSCANFromFile,
            InLab_CasesReturnedbyInLabnotacceepted,
            InLab_OrdersReturnedByInLab,
            InfiniDent3shapeFileDialogFilter,
            InfiniDent3shapeFileDialogTitle,
            InfrastructureService_CouldNotCreateLabProfileMessage,
            Inlabinprogress,
            LABEL_CONTRACTOR_LOCKED,
            LABEL_INSURANCE_TYPE,
            LABEL_LAB,
            LABEL_MANDOTORY,
            LABEL_PATIENTS_GENDER,
            LABEL_PLEASE_SELECT,
            LABEL_RETURN_DATE,
            LABEL_RETURN_DATE_TIME,
            LABEL_RETURN_TIME,
            LABEL_TIME_MANDATORY_NO,
            LB_NAV_PENDING,
            LB_WAITINDIGATOR_DOWNLOADPROGRESS,
            LB_WAITINDIGATOR_RESTORATIONDATAPREVIEW,
            LB_WAITINDIGATOR_RESTORATIONDATASEND,
            LB_WAITINDIGATOR_WAITFORCREATION,
            LabsOrdersInProgress,
            LoadEnumTranslationsFailed,
            LoadingOrdersFailed,
            LoginFailed,
            LoginWindowTitle,
            Logout,
            MANDATORY_FIELD,
            MATERIAL_CLASS,
            MESSAGE_GetFavoriteLabsFailed,
            MESSAGE_SAVE_ORDER_IS_REQUIRED,
            MI_GenericOkMessage,
            MO_BT_ACCEPTORDECLINE,
            MO_BT_ADD_TO_CART,
            MO_BT_EDIT,
            MO_BT_EXPORTORDER,
            MO_BT_HIDE,
            MO_BT_OPEN_INUMERO,
            MO_BT_PRINTORDER,
            MO_BT_SHOW,
            MO_TXT_CANCEL,
            MO_TXT_ERROR_ACCOUNT_DATA,
            MO_TXT_ERROR_ADDCART,
            MO_TXT_ERROR_ADD_ORDER,
            MO_TXT_ERROR_ADD_TO_CART,
            MO_TXT_ERROR_CREATE_RESTORATION_COMPLETE,
            MO_TXT_ERROR_DOWNLOAD_CASEFILE,
            MO_TXT_ERROR_DOWNLOAD_CASE_FILE,
            MO_TXT_ERROR_UPDATE_USER,
            MO_TXT_MAXFILESIZELIMIT,
            MO_TXT_ORDER_ONLYSAVED_EDIT,
            MO_TXT_WARNING_ORDERRETURNDATE,
            MSG_INV_ALIGN_ACCESS_DENIED,
            MSG_INV_ALIGN_CREDENTIAL_INVALID,
            MSG_INV_ALIGN_OTHER_ERROR,
            MSG_INV_INTERNAL_POST_DATA_ERROR,
            MSG_ORDERDATA,
            MSG_ORDER_CART,
            MSG_SENDORDER,
            MULTILINE_TEXTBOXDEFAULT,
            ManufactoringOrderView_Confirm_ApplicationError,
            MenuLogoutText,
            MessageAllowOrDeclineUpdate,
            MessageBoxClosePortalChatFileDownload,
            MessageBoxClosePortalShowCaseFileUpload,
            MessageBoxClosePortalToolController,
            MessageBoxGetKeyListError,
            MessageBoxGetOrderError,
            MessageBoxGetTranslationListError,
            MessageBoxGetUnreadMessagesError,
            MessageBoxInformation,
            MessageBoxSetSessionCultureError,
            MessageBoxTitle_Error,
            MessageBoxUpdateAvailable,
            MessageBoxUserLoginError,
            MessageBoxWorkstationLoginError,
            MessageBox_CaptionSoftwareProblem_Loading_CaptionText,
            MessageBox_ExitOrder_Confirm,
            MessageBox_Warning_Header,
            MessageBox_Warning_OK,
            MessageCancelOrder,
            MessageCenter_AddFileError,
            MessageCenter_ChatTimedOut,
            MessageCenter_ChatUnsubcribeTimedOut,
            MessageCenter_Client,
            MessageCenter_ConnectionBusyError,
            MessageCenter_GetFile,
            MessageCenter_GetMessage,
            MessageCenter_GetMessagingUser,
            MessageCenter_GetOrder,
            MessageCenter_SendMessageError,
            MessageCenter_SetOnlineStateError,
            MessageCenter_UploadFileError,
            MessageCloseRejectedByExternalApplication,
            MessageCloseRejectedExpectSessionEnd,
            MessageErrorDuringLoadTranslationListsAsync,
            MessageErrorDuringLoginWorkStation,
            MessageErrorWhileChangingState,
            MessageErrorWhileGettingTheOrder,
            MessageErrorWhileLoadingChatData,
            MessageErrorWhileLoadingServerSetting,
            MessageErrorWhileSettingCulture,
            MessageErrorWhileUserLogin,
            MessageExitRejectedByExternalApplication,
            MessageLogoutIsRunning,
            MessageNoConnectionToMelrora,
            MessageStopUpload,
            MessageTextUploadCancelled,
            Message_AddMessageFile,
            Message_ChatGetHistory,
            Message_ChatNotFound,
            Message_ChatSetHistory,
            Message_ChatSetHistoryFailed,
            Message_ChatSetReadState,
            Message_ChatsGetForClient,
            Message_ChatsGetForRole,
            Message_Failed,
            Message_FileAlreadyExists,
            Message_GetChat,
            Message_GetChatByOrder,
            Message_GetChats,
            Message_GetChatsFailed,
            Message_GetMessage,
            Message_GetMessageFailed,
            Message_GetMessageList,
            Message_GetMessageListFailed,
            Message_GetMessagingUserFailed,
            Message_GetOnlineState,
            Message_GetOnlineStateFailed,
            Message_GetUnread,
            Message_GetUnreadFailed,
            Message_OnlineState,
            Message_OnlineStateFailed,
            Message_PortalClientGetLoginSettings,
            Message_Send,
            Message_SendFile,
            MyCases,
            MyOrderCart,
            MyOrders,
            MyOrdersInProgress,
            MyOrderscommissioned,
            NI_ERROR_RESTART_CLIENT,
            NI_INITIALIZE_3D_INUMERO,
            NO,
            NONE,
            NO_RESPONSE_INLAB_TITLE,
            NextWorkDayTimeText,
            NoChatExists,
            NoConnectionToService,
            NoLabPortalInter,
            NotSpecified,
            ORDERHANDLING_HEADLINE_RESTORATIONDATA,
            ORDERHANDLING_HEADLINE_RESTORATIONDATA_ANONYMIZED,
            ORDERHANDLING_HEADLINE_VIEW_WORKTICKET,
            ORDERHANDLING_ORDERLOADINGPROBLEMS_TITLE,
            ORDER_CHECK,
            ORDER_EDIT_CONFIRM_CANCEL,
            ORDER_UPLOAD_CANCEL_ON_CLOSE,
            ORDER_UPLOAD_FINISHED,
            OpenCaseFile,
            OperationLocked,
            OrderCancelForAbort,
            OrderCheck,
            OrderData,
            OrderData_DataError_DataRetrieval,
            OrderData_DataError_GetFavoriteLabsFailed,
            OrderData_DataError_GetFavoriteLabsUnknown,
            OrderFailedReasonInvalidInputData,
            OrderFailedReasonOrderNotEditable,
            OrderFailedReasonOrderNotFound,
            OrderFailedReasonReceiverNotFound,
            OrderList,
            OrderUploadSizeLimitationDialogFilter,
            OrderUploadSizeLimitationDialogTitle,
            OrdersReturnedbyCERECAPP_com,
            OrdersReturnedbyCERECAPP_comnotacceepted,
            PERMISSION_DENIED,
            PURCHASE_NOTIFICATION_TITLE,
            PlaceOrder,
            PleaseLoginAgainAndIfProblemPersistsContactEvvovik,
            PortalClient,
            PortalClientService_AddRedirectedOrderToCartAsync_MethodNameErrorExceptionWhileSavingSoOrder,
            PortalClientService_AddRedirectedOrderToCartAsync_MethodNameResultSuccessful,
            PortalClientService_CreateRedirectedOrderAsync_MethodNameErrorAlreadyExists,
            PortalClientService_CreateRedirectedOrderAsync_MethodNameResultSuccessful,
            PortalClientService_DeleteAdditionalOrderInformationEntryAsync_MethodNameResultSuccessful,
            PortalClientService_GetAdditionalOrderInformationTemplateListAsync_MethodNameResultSuccessful,
            PortalClientService_GetAdditionalOrderInformationTemplateListAsync_ResultSuccessful,
            PortalClientService_GetFlatPortalClientOrderListAsync_MethodNameErrorSuccessfulRerun,
            PortalClientService_GetFlatPortalClientOrderListAsync_MethodNameResultSuccessful,
            PortalClientService_GetKeyListAsync_MethodName,
            PortalClientService_GetOrderAsync_MethodNameResultSuccessful,
            PortalClientService_Http400BadRequest,
            PortalClientService_Http500InternalServerError,
            PortalClientService_Order_DownloadFailed,
            PortalClientService_Order_Error_DownloadFailed,
            PortalClientService_Order_Error_FilesModifiedLocally,
            PortalClientService_Order_Error_OrderNotAccepted,
            PortalClientService_Order_Error_State_Invalid,
            PortalClientService_Order_FileRejectionIsActive,
            PortalClientService_Order_MandatoryFieldsMissing_Error,
            PortalClientService_Order_SavingOrderCommentFailed,
            PortalClientService_SaveAdditionalOrderInformationEntriesAsync_MethodNameResultSuccessful,
            PortalClientService_SaveOrderCommentAsync_MethodNameResultSuccessful,
            PortalClientService_UpdateOrderAsync_MethodName,
            PortalClientService_UpdateOrderAsync_OrderLocked,
            PortalClientUpdateServiceNotAvailable,
            PortalClient_Msg_InvalidFilePath,
            PortalUploadFinished,
            PrepareDownload,
            PrepareDownloadHasFailed,
            PrepareDownload_Failed_Default,
            PrepareDownload_Failed_FileNotFound,
            PrepareDownload_Failed_FileTooBig,
            PrepareDownload_Failed_PowerLoss,
            ProblemGettingOrder,
            ProductName,
            Question,
            QuestionNewReturnDateAfterOriginal,
            RemainingTimePattern,
            RemoveFileFailed,
            RemoveFileFailedReasonNotAllowed,
            RemoveFileFailedReasonNotFound,
            RemoveFileFailedReasonOccurred,
            RemoveOrderFromCartFailed,
            RemoveOrderFromCartFailedReasonNotFound,
            RemoveOrderFromCartFailedReasonOccurred,
            Required,
            ResPortalCheckOrderViewCommentOfPurchaserHeader,
            ResPortalCheckOrderViewCreatingUserInformationFormat,
            ResPortalCheckOrderViewTitle,
            ResPortalCheckOrderViewTitleLabTreatment,
            ResPortalCheckOrderViewTitleRelatedOrder,
            ResPortalCheckOrderViewTitleRelatedOrderSuborderInformation,
            ResPortalCheckOrderViewTreatingRecommendationSectionHeader,
            RestartClient,
            RestorationData,
            RestorationList_FromAnonymizedOrder,
            RestorationList_ViewCaption,
            ReturndateOverdueWarning,
            Returnedfrominlab,
            Review,
            SAPflowInformationHeader,
            SDMflowClose,
            SENDCONN_SHORTMSG_ALREADYUPLOADED,
            SENDCONN_SHORTMSG_ASKDCF,
            SETUP_PLEASE_SELECT,
            SIORESID_PORTALCLIENT_CARD_CLICK_CASEDATA,
            SIORESID_PORTALCLIENT_CARD_CLICK_METADATA,
            SIORESID_PORTALCLIENT_CARD_CLICK_RESTORATIONDATA,
            SIORESID_PORTALCLIENT_COMMON_ERROR,
            SIORESID_PORTALCLIENT_GET_USER_FAILED,
            SIORESID_PORTALCLIENT_LOGIN_WAITINDICATOR,
            SIORESID_PORTALCLIENT_STEPMENU_NAV_TO_ORDERLIST,
            SR_ALLOW,
            SR_CONFIRMED,
            SR_DAYS,
            SR_HOURS,
            SR_INDAYSPANHOURS,
            SR_INFINITY,
            SR_INHOURSPANHOURS,
            SR_INHOURSPANMINUTE,
            SR_INHOURSPANMINUTESPAN,
            SR_INMINUTESPANMINUTES,
            SR_INONEHOUR,
            SR_INONEMINUTE,
            SR_INWEEKSPANMALLEINHEIT,
            SR_MINUTES,
            SR_SECONDS,
            SR_SENT,
            SR_TIMESTAMP_INDAYS,
            SR_TIMESTAMP_TODAY,
            SR_UNKNOWN,
            STEPMENU_EDIT_ORDER,
            STRING_CHAT_OPEN_ERROR,
            STRING_ERROR,
            STRING_GET_CHATS_ERROR,
            STRING_GET_CHAT_ERROR,
            STRING_GET_ORDER_ERROR,
            STRING_ORDER_OVERVIEW_OPEN_ERROR,
            Save,
            SaveCommentHasFailed,
            SendConnAcceptTooltip,
            SendMessageFailed,
            Service_COMMON_INTERNAL_PROBLEM,
            Service_COMMON_TECHNICAL_AUTHENTICATION_PROBLEM,
            Service_COMMON_TECHNICAL_PROBLEM,
            Service_COMMON_TECHNICAL_PROBLEM_4XX,
            Service_COMMON_TECHNICAL_PROBLEM_5XX,
            Service_GET_COMPANY,
            Service_GET_LAB,
            SetMainDentalCaseFileFailed,
            SiELABEL_ERROR,
            SiEMESSAGE_ERROROCCOUREDCONTACTUSANDORRETRYLOADINGORDERLIST,
            SiEMESSAGE_NAVIGATIONSERVICE_ERROROCCOUREDWHILELOADINGORDERLIST,
            Siasl_Caption_ConfirmationMessageBox,
            SipdS_Service_UserRepository_GetUserDetailAsync,
            SipdS_Service_UserRepository_GetUserDetailAsync_MySqlError,
            SipdS_Service_UserRepository_SetLastSelectedFavoriteLabAsync,
            SipdS_Service_UserRepository_SetLastSelectedFavoriteLabAsync_MySqlError,
            SipdS_Service_UserRepository_SetSavePasswordForSubmitAsync,
            SipdS_Service_UserRepository_SetSavePasswordForSubmitAsync_MySqlError,
            SipdS_Service_UserRepository_UpdateUserAccountAsync,
            SirCEREC,
            StatusView,
            StrSsUpdateSoftwareUpdate,
            StrSsUploadFileUpload,
            StrSsUploadFileUploadFailed,
            StrUploadSubTaskNameUploaded,
            SubmitCartFailed,
            SubmitCartFailedReasonInsufficientPermissionOnBase,
            SubmitCartFailedReasonInvalidInputData,
            SubmitCartFailedReasonOccurred,
            TITLE_GetFavoriteLabs,
            TITLE_ORDER_UPLOAD,
            TOOTH_SELECTOR_RESTORATION_NOT_FOUND_ODONTOGRAM_EXCEPTION_4001,
            TOOTH_SELECTOR_RESTORATION_NOT_FOUND_ODONTOGRAM_EXCEPTION_4001_SOLUTION,
            TextInformation,
            TitleEvent,
            TitleOfNotConnectedToMelrora,
            TitlePromptClose,
            TitlePromptInformation,
            TransferOrdersUsingWebService,
            TransferRemainingTime,
            TryAgain,
            UPLOAD_WAIT_FOR_PROCESSING_INFO_TEXT,
            UnhandledWebException,
            UpdateOrderFailed,
            UpdateOrderFailedReasonDeliveryTimePassed,
            UpdateOrderFailedReasonOccurred,
            UploadDentalCaseFileFailed,
            UploadDerFileFilter,
            UploadFinished,
            UploadMaxAdditionalFiles,
            UploadOrderFilesFailed,
            UserLogin,
            UserLoginFailed,
            UserLoginPortalClientCallErrorText,
            UserNotAllowedIntoChat,
            ValidateOrderForPartnerFailed,
            ViewStateChanging,
            ViewWorkticket_DownloadError,
            ViewWorkticket_Title,
            WARNING,
            WS_001_InternalError,
            WS_002_DentistNotFound,
            WS_003_LabNotFound,
            WS_CAPTION_ERROR,
            WS_CAPTION_SELECT_DENTALCASEFILE,
            WS_FILE_SELECT_FILTER_INLAB,
            Warning,
            WcfCreateOrderCommunicationFailed,
            WcfCreateOrderModelFileNotFound,
            WcfCreateOrderPreviousUploadStillInProgress,
            WcfCreateOrderTimeout,
            WcfCreateOrderUploadFailed,
            Wcf_SetSessionCulture,
            Wcf_SetSessionCulture_ResultCode_Failed,
            Wcf_UserLogin_NotConnected,
            Wcf_UserLogin_ResultCode_AdministratorRightsRequired,
            Wcf_UserLogin_ResultCode_IllegalUserCredentials,
            Wcf_UserLogin_ResultCode_IllegalUserCredentials_PermanentlyLocked,
            Wcf_UserLogin_ResultCode_IllegalUserCredentials_TemporaryLocked,
            Wcf_UserLogin_ResultCode_InvalidPortalRole,
            Wcf_UserLogin_ResultCode_InvalidUsername,
            Wcf_UserLogin_ResultCode_NotLicensedPermanently,
            Wcf_UserLogin_ResultCode_NotLicensedTemporarily,
            Wcf_UserLogin_ResultCode_UserLockedPermanently,
            Wcf_UserLogin_ResultCode_UserLockedTemporarily,
            Wcf_UserLogin_UnknownConnectivityError,
            Wcf_UserLogout,
            Wcf_WorkstationLoginChat,
            Wcf_WorkstationLoginChat_ResultCode_Failed,
            Wcf_WorkstationLoginPortal,
            Wcf_WorkstationLoginPortal_ResultCode_Failed,
            Wcf_WorkstationLoginPortal_ResultCode_FailedVersionMismatch,
            Wcf_WorkstationLogout,
            WorkTicket_OrderProcessed_OkButton,
            WorkflowRemoved,
            WrongDentistLogin,
            WsGetChatByOrderCommand,
            WsGetCompanyOnlineStateCommand,
            WsGetMessagingUserCommand,
            WsGetOrderCommand,
            WsGetUnreadMessagesCommand,
            WsSendMessageCommand,
            WsSetChatHistoryCommand,
            WsSetUserHasSeenChatCommand,
            XCases_InLabOfLastDays,
            XCases_InLabOfLastDaysOrder,
            XCases_InLabOfLastMonths,
            XCases_InLabOfLastMonthsOrder,
            XCases_InLabOrder,
            XCases_MyInLabCart,
            XCases_MyInLabCartPlural,
            XOrders_CartOrderItem,
            XOrders_CartOrderItemsPlural,
            XOrders_InCerecAppComOfLastDays,
            XOrders_InCerecAppComOfLastDaysOrder,
            XOrders_InCerecAppComOfLastMonths,
            XOrders_InCerecAppComOfLastMonthsOrder,
            XOrders_InCerecAppComOrder,
            XOrders_OfLastDays,
            XOrders_OfLastDaysOrder,
            XOrders_OfLastMonth,
            XOrders_OfLastMonthOrder,
            XOrders_Order,
            XOrders_Orders,
            XOrders_YouNotRecievedOfLastDays,
            XOrders_YouNotRecievedOfLastDaysOrder,
            XOrders_YouNotRecievedOfLastMonths,
            XOrders_YouNotRecievedOfLastMonthsOrder,
            XOrders_YouNotRecievedOrder,
            XOrders_YouNotRecievedOrders,
            XOrders_YouRecievedItem,
            XOrders_YouRecievedItems,
            XOrders_YouRecievedOfLastDaysItem,
            XOrders_YouRecievedOfLastDaysItems,
            XOrders_YouRecievedOfLastMonthsItem,
            XOrders_YouRecievedOfLastMonthsItems,
            YES,
            ds_string_CancelInput,
            ds_string_Cart,
            ds_string_CaseFileUploaded,
            ds_string_ClosePortalOrderUploadRunning,
            ds_string_ContactSupport,
            ds_string_ExitOrderCreation,
            ds_string_Information,
            ds_string_OrderData,
            ds_string_OrderList,
            ds_string_RestorationData,
            ds_string_RetryCaseFileProblem,
            ds_string_UploadCaseFileProblem,
            ds_string_UploadCompleted,
            ds_string_UploadFileInvalid,
            ds_string_UploadRemainigTime,
            ds_string_Warning,
            ermSessionExceptionMessage,
            myordercart,
            s_Accepted,
            s_AcceptedCerecOrders,
            s_AcceptedOrders1,
            s_AllCerecOrders,
            s_AllCerecOrders1,
            s_AllOrders,
            s_AllOrdersInLab,
            s_Cerec,
            s_CerecOrders,
            s_Declined,
            s_DeclinedCerecOrders,
            s_DeclinedOrders,
            s_IncomingOrdersTake,
            s_Lab,
            s_NewOrders,
            s_OpenOrders,
            s_OpenOrdersCEREC,
            s_OpenOrdersInLab,
            s_Received,
            s_Sent,
            s_TheLast1AcceptedOrders,
            s_TheLast1AcceptedOrders3,
            s_TheLast1AcceptedOrders30,
            s_TheLast1DeclinedOrders,
            s_TheLast1DeclinedOrders3,
            s_TheLast1DeclinedOrders30,
            s_TheLast1OpenCEREOrders,
            s_TheLast1OpenCEREOrders3,
            s_TheLast1OpenCEREOrders30,
            s_TheLast1OpenOrdersInLab,
            s_TheLast1OpenOrdersInLab3,
            s_TheLast1OpenOrdersInLab30,
            s_TheLast1Orders,
            s_TheLast1Orders30,
            s_TheLast1Orders3Months,
            s_TheLastAcceptedOrders,
            s_TheLastAcceptedOrders3,
            s_TheLastAcceptedOrders30,
            s_TheLastDeclinedOrders,
            s_TheLastDeclinedOrders3,
            s_TheLastDeclinedOrders30,
            s_TheLastOpenCEREOrders,
            s_TheLastOpenCEREOrders3,
            s_TheLastOpenCEREOrders30,
            s_TheLastOpenOrdersInLab,
            s_TheLastOpenOrdersInLab3,
            s_TheLastOpenOrdersInLab30,
            s_TheLastOrders,
            s_TheLastOrders30,
            s_TheLastOrders3Months,
            s_ThereIncomingOrdersAreInTheCart,
            s_ThereIncomingOrdersAreInTheCarts,
            s_ThereNewOrdersAreInTheCart,
            s_ThereNewOrdersAreInTheCarts,
            str_CheckBoxValueNo,
            str_CheckBoxValueYes,
            str_NoConnectionExternalPartner,
            str_OrderInfo_Checkbox,
            str_Unselected,

            // The texts the partner plugin 046 names for a failed favourite-lab lookup.
            InformationString = Information,
            /// <summary>
            /// An alias with no value of its own: it equals GetFavoriteLabsListFailed (689). A
            /// switch statement that lists both names as case labels fails to compile because of
            /// duplicate labels. A lookup by either name hits the same table slot.
            /// </summary>
            GetFavoriteLabsFailed = GetFavoriteLabsListFailed,
            /// <summary>
            /// Equals GetFavoriteLabsListFailedReasonOccurred (690). Like the other aliases, it
            /// must stay after every implicitly numbered member. Members declared after an
            /// explicitly valued one continue counting from its value, so an alias placed mid-enum
            /// would give the next member 691 and shift or duplicate values.
            /// </summary>
            InformationFavoriteLabsUnavailable = GetFavoriteLabsListFailedReasonOccurred,
        };

        /// <summary>
        /// Static cache of the string table, shared by every caller in the process. Null means the
        /// table has not been built yet, was dropped by ResetDictionary or Close, or a build threw.
        /// The public DictEnumtoString property hands out this very object rather than a copy, so
        /// changes made through that reference are seen by all later lookups.
        /// </summary>
        private static Dictionary<SiEStringResource, string> _dictEnumtoString = null;
        /// <summary>
        /// Bitmaps for these members are resolved in initDictEnumtoImage. Values run from 0 for
        /// PortalCommon_Error to 97 for PortalChat_ChatLab32 in declaration order. Several members
        /// read the same resource key as another member, so those members return the very same
        /// stored bitmap object.
        /// </summary>
        public enum ImageResource
        {
			/// <summary>
			/// Value 0, so default(ImageResource) selects the error bitmap. An ImageResource field
			/// that was never assigned therefore shows this image rather than an empty one.
			/// </summary>
			PortalCommon_Error,
			PortalCommon_PDF,
			PortalCommon_AddBridgeElement32,
			PortalCommon_BridgeFramework32,
			PortalCommon_AddExtraInformation45,
			PortalCommon_AddToCart45,
			PortalCommon_AidApply45,
			PortalCommon_CheckboxOff,
			PortalCommon_CheckboxOn,
			PortalCommon_CheckOrder45,
			PortalCommon_ColorShade45,
			PortalCommon_ColorSystem45,
			PortalCommon_Connect100PercentIcon,
			PortalCommon_Connect45,
			PortalCommon_ConnectCopyIcon,
			PortalCommon_ConnectIconHover,
			PortalCommon_ConnectInstallFail,
			PortalCommon_ConnectInstallIntroduction,
			PortalCommon_ConnectInstallLicense,
			PortalCommon_ConnectInstallNumber1,
			PortalCommon_ConnectInstallNumber2,
			PortalCommon_ConnectInstallNumber3,
			PortalCommon_ConnectInstallNumber4,
			PortalCommon_ConnectInstallNumber5,
			PortalCommon_ConnectInstallOK,
			PortalCommon_ConnectPageWidthIcon,
			PortalCommon_ConnectPrintIcon,
			PortalCommon_ConnectQuit45,
			PortalCommon_ConnectSinglePageIcon,
			PortalCommon_ConnectTwoPagesIcon,
			PortalCommon_ConnectZoomInIcon,
			PortalCommon_ConnectZoomOutIcon,
			PortalCommon_CreateOrder45,
			PortalCommon_CrownCap45,
			PortalCommon_DummyIcon45,
			PortalCommon_EnterOrderData45,
			PortalCommon_ExtraInformation45,
			PortalCommon_FilterOpen45,
			PortalCommon_FilterAccepted45,
			PortalCommon_FilterRejected45,
			PortalCommon_LoadPatient45,
			PortalCommon_Login45,
			PortalCommon_Network45,
			PortalCommon_Order45,
			PortalCommon_OrderData45,
			PortalCommon_OrderInfo45,
			PortalCommon_OrderList45,
			PortalCommon_Patient45,
			PortalCommon_PatientsIndex45,
			PortalCommon_Print45,
			PortalCommon_Restoration45,
			PortalCommon_RestorationTypeCrownCaninus32,
			PortalCommon_RestorationTypeCrownIncisivus32,
			PortalCommon_RestorationTypeCrownMolar32,
			PortalCommon_RestorationTypeCrownPremolar32,
			PortalCommon_RestorationTypeFrameworkCaninus32,
			PortalCommon_RestorationTypeFrameworkMolar32,
			PortalCommon_RestorationTypeCrown32,
			PortalCommon_RestorationTypeInlay32,
			PortalCommon_RestorationTypeVeneer32,
			/// <summary>
			/// This member and the three other Abutment members without Framework in their names
			/// read the AbutmentFramework resource keys. For example,
			/// PortalCommon_RestorationTypeAbutmentCaninus32 and
			/// PortalCommon_RestorationTypeAbutmentFrameworkCaninus32 both return the bitmap stored
			/// for IDI_PortalCommon_RestorationTypeAbutmentFrameworkCaninus32.
			/// </summary>
			PortalCommon_RestorationTypeAbutmentCaninus32,
			PortalCommon_RestorationTypeAbutmentIncisivus32,
			PortalCommon_RestorationTypeAbutmentMolar32,
			PortalCommon_RestorationTypeAbutmentPremolar32,
			PortalCommon_RestorationTypeAbutmentFrameworkCaninus32,
			PortalCommon_RestorationTypeAbutmentFrameworkIncisivus32,
			PortalCommon_RestorationTypeAbutmentFrameworkMolar32,
			PortalCommon_RestorationTypeAbutmentFrameworkPremolar32,
			PortalCommon_RestorationTypePonticFrameworkCaninus32,
			PortalCommon_RestorationTypePonticFrameworkIncisivus32,
			PortalCommon_RestorationTypePonticFrameworkMolar32,
			PortalCommon_RestorationTypePonticFrameworkPremolar32,
			PortalCommon_RestorationTypeFrameworkPremolar32,
			PortalCommon_RestorationTypeFrameworkIncisivus32,
			PortalCommon_RestorationTypePonticCaninus32,
			PortalCommon_RestorationTypePonticIncisivus32,
			PortalCommon_RestorationTypePonticMolar32,
			PortalCommon_RestorationTypePonticPremolar32,
			PortalCommon_RestorationTypeVeneerCaninus32,
			PortalCommon_RestorationTypeVeneerPremolar32,
			PortalCommon_RestorationTypeVeneerIncisivus32,
			/// <summary>
			/// Resolved from the key IDI_PortalCommon_SiRScanbodyTiscan45, whose name differs
			/// entirely from the member name. Renaming either side requires checking its pair in
			/// initDictEnumtoImage.
			/// </summary>
			PortalCommon_RestorationTypeImplant45,
			PortalCommon_ScrollArrowsSLeft,
			PortalCommon_ScrollArrowsSRight,
			PortalCommon_ScrollArrowsWLeft,
			PortalCommon_ScrollArrowsWRight,
			PortalCommon_StartScreenConnect,
			PortalCommon_SubmitCart45,
			PortalCommon_ViewOrder45,
			PortalCommon_WorkTicket45,
			PortalCommon_Word,
			PortalCommon_WorkingTicket,
			PortalCommon_XLS,
			/// <summary>
			/// Resolved from IDI_PortalCommon_SiRSingleTooth45; the key carries a 45 suffix that
			/// the member name lacks.
			/// </summary>
			PortalCommon_SiRSingleTooth,
			/// <summary>
			/// The avatar members read SiRChat-prefixed keys. This one reads
			/// IDI_PortalChat_SiRChatAvatarMale, and PortalChat_AvatarCompany below reads
			/// IDI_PortalChat_SiRChatAvatarCustomer, using Customer where the member says Company.
			/// </summary>
			PortalChat_AvatarMale,
			PortalChat_AvatarFemale,
			PortalChat_AvatarCompany,
			PortalChat_ChatLab32,
        }

        /// <summary>
        /// Unlike the string and brush tables, this cache is an instance field, so it belongs to
        /// the singleton object. The private constructor leaves it null, and the DictEnumtoImage
        /// getter fills it on first use. Close sets it back to null, so the next image request
        /// re-reads the application resources.
        /// </summary>
        private Dictionary<ImageResource, BitmapImage> dictEnumtoImage = null;

        /// <summary>
        /// Values run from 0 to 59 for the step-menu and scroll-bar members and from 60 (Camera) to
        /// 86 (im_brush_OrderListIcon) for the later members. The brush table has no entries for
        /// the later members, so GetResourceImageBrush returns a new empty ImageBrush for them. The
        /// three aliases at the end reuse the values 3, 77 and 7.
        /// </summary>
        public enum SiEImageBrushResource
        {
			/// <summary>
			/// Value 0, so an SiEImageBrushResource field that was never assigned yields the login
			/// step brush.
			/// </summary>
			PortalStepMenu_Login,
			PortalStepMenu_CreateOrder,
			PortalStepMenu_CheckRestorationData,
			/// <summary>
			/// Has the value 3, which the alias SubMenuOrderData also takes. That alias therefore
			/// returns the brush stored for IDI_PortalStepMenu_EnterOrderData.
			/// </summary>
			PortalStepMenu_EnterOrderData,
			PortalStepMenu_AddExtraInformation,
			PortalStepMenu_AddToCart,
			PortalStepMenu_UpdateCart,
			PortalStepMenu_SubmitCart,
			PortalStepMenu_ViewOrderList,
			PortalStepMenu_ViewOrder,
			PortalStepMenu_ViewWorkTicket,
			PortalStepMenu_PrintWorkTicket,
			PortalStepMenu_ViewRestorationData,
			PortalStepMenu_ViewOrderData,
			PortalStepMenu_ViewExtraInformation,
			PortalStepMenu_ChangeUser,
			PortalStepMenu_NewUser,
			PortalStepMenu_Close,
			PortalStepMenu_RestorationData,
			PortalStepMenu_OrderData,
			PortalStepMenu_ExtraInformation,
			PortalStepMenu_Back,
			PortalStepMenu_Next,
			PortalStepMenu_WaitIndicator,
			PortalStepMenu_Accept,
			PortalStepMenu_RequestModel,
			PortalStepMenu_CheckModel,
			PortalStepMenu_Confirm,
			PortalStepMenu_Cancel,
			/// <summary>
			/// Its table entry reads the key IDI_PortalStepMenu_RestorationData, the same key
			/// PortalStepMenu_RestorationData uses. The two members therefore return one and the
			/// same stored ImageBrush object rather than distinct brushes.
			/// </summary>
			PortalStepMenu_DownloadProgress,
			PortalStepMenu_SiRCheckCaseview,
			PortalStepMenu_SiRDataCasedownload,
			PortalStepMenu_SiROverview,
			PortalStepMenu_SiRViewCart,
			PortalStepMenu_SiRUpdatelist,
			PortalStepMenu_SiRSearch,
			PortalCommon_ScrollBarHScrollC,
			PortalCommon_ScrollBarHScrollCHover,
			PortalCommon_ScrollBarHScrollL,
			PortalCommon_ScrollBarHScrollLHover,
			PortalCommon_ScrollBarHScrollR,
			PortalCommon_ScrollBarHScrollRHover,
			PortalCommon_ScrollBarHThumbC,
			PortalCommon_ScrollBarHThumbCHover,
			PortalCommon_ScrollBarHThumbL,
			PortalCommon_ScrollBarHThumbLHover,
			PortalCommon_ScrollBarHThumbR,
			PortalCommon_ScrollBarHThumbRHover,
			PortalCommon_ScrollBarVScrollB,
			PortalCommon_ScrollBarVScrollBHover,
			PortalCommon_ScrollBarVScrollC,
			PortalCommon_ScrollBarVScrollCHover,
			PortalCommon_ScrollBarVScrollT,
			PortalCommon_ScrollBarVScrollTHover,
			PortalCommon_ScrollBarVThumbB,
			PortalCommon_ScrollBarVThumbBHover,
			PortalCommon_ScrollBarVThumbC,
			PortalCommon_ScrollBarVThumbCHover,
			PortalCommon_ScrollBarVThumbT,
			PortalCommon_ScrollBarVThumbTHover,
			// named by the portal client's states managers (043)
			Camera,
			DentalBackButton,
			DentalDiagnosticsImage,
			DentalNotesImage,
			DentalRestorationImage,
			PortalIcon_02_choose,
			PortalIcon_03_order,
			PortalIcon_17_edit,
			PortalIcon_21_back,
			STEPMENU_CHANGE_COMPUTERSYSTEM,
			STEPMENU_CLOSE,
			STEPMENU_NORMAL,
			STEPMENU_ORDER_DATA,
			Wrench,
			br_com_btnmnu_accept,
			br_com_btnmnu_backVisionPortal,
			br_com_btnmnu_cancelPortal,
			br_com_btnmnu_cart,
			br_com_btnmnu_edit,
			br_com_btnmnu_exportOrder,
			br_com_btnmnu_hiddenVisionPortal,
			br_com_btnmnu_printOrder,
			br_com_btnmnu_restaurationData,
			br_com_btnmnu_restaurationGaphical,
			im_brush_CancelIcon,
			im_brush_CaseIcon,
			im_brush_OrderListIcon,
			// The step menu images the partner plugins (045, 046) name.
			SubMenuOrderData = PortalStepMenu_EnterOrderData,
			/// <summary>
			/// Equals br_com_btnmnu_cart (77), which has no brush-table entry, so this alias
			/// resolves to a new empty ImageBrush on every call. Its neighbours SubMenuOrderData
			/// (3) and SubMenuSendOrder (7) do reach stored step-menu brushes.
			/// </summary>
			SubMenuOrderCart = br_com_btnmnu_cart,
			/// <summary>
			/// Equals PortalStepMenu_SubmitCart (7), so it returns the brush stored for
			/// IDI_PortalStepMenu_SubmitCart. A lookup by this name and a lookup by
			/// PortalStepMenu_SubmitCart are the same dictionary access.
			/// </summary>
			SubMenuSendOrder = PortalStepMenu_SubmitCart,
		}
        /// <summary>
        /// Calls initDictEnumToString on every read instead of testing the field here; that method
        /// returns at once when the table already exists. The result is null when a build threw.
        /// Code that indexes it directly then gets a NullReferenceException, which
        /// GetResourceString turns into its catch fallback.
        /// </summary>
        public static Dictionary<SiEStringResource, string> DictEnumtoString
        {
            get
            {
                initDictEnumToString();
                // Returns the live static dictionary, not a copy. ResetDictionary only drops the
                // field, so a reference taken here keeps its full contents. Close clears the
                // dictionary before dropping it, which empties any reference held elsewhere as
                // well.
                return _dictEnumtoString;
            }
        }

        /// <summary>
        /// Builds the bitmap table on first read and again after Close has nulled it. If the build
        /// throws, for example because Application.Current is null when no WPF Application object
        /// exists, the field stays null. The exception then reaches GetResourceImage, which returns
        /// an empty BitmapImage, and the next read tries the build again.
        /// </summary>
        private Dictionary<ImageResource, BitmapImage> DictEnumtoImage
        {
            get
            {
                // This getter is the only caller of initDictEnumtoImage, so the bitmap table is
                // built nowhere else.
                if (dictEnumtoImage == null)
                {
                    initDictEnumtoImage();
                }
                return dictEnumtoImage;
            }
        }

        /// <summary>
        /// Static brush cache. No method here sets it back to null, so once built it lives for the
        /// whole process, and neither Close nor ResetDictionary touches it. Each entry holds
        /// whatever object TryFindResource returned at build time, so later requests for a member
        /// return that same stored object.
        /// </summary>
        private static Dictionary<SiEImageBrushResource, ImageBrush> dictEnumtoImageBrush = null;
        /// <summary>
        /// Follows the same lazy pattern as DictEnumtoImage. A build that throws leaves the field
        /// null and is retried on the next read; the exception itself is caught in
        /// GetResourceImageBrush.
        /// </summary>
        private static Dictionary<SiEImageBrushResource, ImageBrush> DictEnumtoImageBrush
        {
            get
            {
                // Tests the field here, unlike DictEnumtoString, which leaves the null test to its
                // init method.
                if (dictEnumtoImageBrush == null)
                {
                    InitDictEnumtoImageBrush();
                }
                return dictEnumtoImageBrush;
            }
        }
        #endregion

        #endregion

        #region constructor
        /// <summary>
        /// Private, so InitInstance is the only way to create the object. It sets nothing, leaving
        /// all caches to be built when first used.
        /// </summary>
        private PortalClientResourceManager()
        {
        }

        /// <summary>
        /// Runs once, before the first access to any static member and before the first instance is
        /// created. The PortalClientResources dictionary is therefore registered before
        /// initDictEnumToString adds PortalClientResourcesBase. Both registrations pass the same
        /// first argument and differ only in the second.
        /// </summary>
        static PortalClientResourceManager()
        {
            // If this call throws, the runtime does not retry the static constructor. Every later
            // use of the class then fails with TypeInitializationException, including Instance and
            // the static getters.
            LanreLixLanguageManager.AddResourceDictionary("Evvovik.PortalClient.PortalClientResources", "PortalClientResources");
        }

        #endregion

        #region public methods
        /// <summary>
        /// Ensures the object exists and returns it. InitInstance assigns the field before the
        /// return and nothing clears it afterwards, so the result is not null.
        /// </summary>
        public static IPortalClientResourceManager Instance
        {
            get
            {
                InitInstance();
                return instance;
            }
        }

        /// <summary>
        /// Creates the object on the first call and keeps it; later calls change nothing. The
        /// method is internal, so code in the same assembly can create the singleton ahead of the
        /// first Instance read without using the returned value.
        /// </summary>
        internal static void InitInstance()
        {
            if (instance == null)
            {
                // The private constructor is reachable here because this code belongs to the
                // class. By this point the static constructor has already registered its resource
                // dictionary.
                instance = new PortalClientResourceManager();
            }
        }

        /// <summary>
        /// Replaces the static handler for every caller, and passing null turns error logging off.
        /// The handler is read only in initDictEnumToString's catch block, so it matters only for
        /// string-table builds that run after this call.
        /// </summary>
        public static void SetMessageHandler(IMessageHandler currentMessageHandler)
        {
            messageHandler = currentMessageHandler;
        }

        /// <summary>
        /// Drops the reference without clearing the dictionary. The next string lookup rebuilds the
        /// table and calls AddResourceDictionary for the base dictionary again. Anyone still
        /// holding the old dictionary from DictEnumtoString keeps a complete copy. The bitmap and
        /// brush tables are untouched.
        /// </summary>
        public static void ResetDictionary()
        {
            // Only the string table is affected; this method makes no call to the language
            // manager.
            _dictEnumtoString = null;
        }

        #region translations
        /// <summary>
        /// Returns the raw localization key, not its translation. For Accepted the result is the
        /// text IDS_Portal_Accepted, and for a member with no pair it is an empty string.
        /// DictEnumtoString is read twice, so the initializer may run on the first read. If the
        /// table is null after a failed build, ContainsKey throws, and nothing in this method
        /// catches that.
        /// </summary>
        private static string TranslateEnumtoString(SiEStringResource EnumString)
        {
            if (DictEnumtoString.ContainsKey(EnumString))
            {
                return DictEnumtoString[EnumString];
            }
            return string.Empty;
        }

        /// <summary>
        /// Performs a two-step lookup: the member selects a key from the string table, then
        /// LanreLixLanguageManager.TranslateString turns that key into the displayed text. For
        /// Accepted, the key IDS_Portal_Accepted is passed on. For ACCEPT_ORDER_RESULT, which has
        /// no pair, the method returns an empty string without calling the language manager. The
        /// method is virtual, but the private constructor means only a type nested in this class
        /// can override it.
        /// </summary>
        public virtual string GetResourceString(SiEStringResource enumString)
        {
            try
            {
                // Reads the property once, so the key check and the indexer below use the same
                // dictionary object even if ResetDictionary runs in between. The init method also
                // runs only once per call.
                var dictEnumtoString = DictEnumtoString;
                // Only keys actually found in the table are passed to the language manager.
                // Anything thrown while translating therefore comes from TranslateString itself
                // and lands in the catch below, like a failure of the table read.
                return dictEnumtoString.ContainsKey(enumString) ? LanreLixLanguageManager.TranslateString(dictEnumtoString[enumString], "") : string.Empty;
            }
            catch
            {
                // Fallback for any exception above, including a null table after a failed build.
                // The member's name is returned, so the user sees, for example, Problem_Login
                // instead of its translated text. For aliased values, the name shown is whichever
                // one Enum.ToString picks.
                return enumString.ToString();
            }
        }

        /// <summary>
        /// Builds the table only when the field is null, so the repeated calls made through
        /// DictEnumtoString are cheap. The base resource dictionary is registered before the table
        /// is assigned. If the registration or the initializer throws, the field stays null, the
        /// message goes to the handler, and the next read retries the whole build, registration
        /// included.
        /// </summary>
        private static void initDictEnumToString()
        {
            try
            {
                // Once the table exists, neither the registration nor the initializer runs again
                // until ResetDictionary or Close clears the field.
                if (_dictEnumtoString == null)
                {
                    // Registered here rather than in the static constructor, so it runs again on
                    // every rebuild after ResetDictionary or Close. It always happens before any
                    // key from the new table can reach TranslateString.
                    LanreLixLanguageManager.AddResourceDictionary("Evvovik.PortalClient.PortalClientResources", "PortalClientResourcesBase");

                    // The collection initializer calls Add for each pair, so a key listed twice
                    // throws ArgumentException and no table is stored. That includes an alias
                    // listed next to the member it equals, such as InformationString and
                    // Information. The new dictionary is assigned only after every pair has been
                    // added, so a failure never leaves a half-filled table. Pair order does not
                    // affect lookups.
                    _dictEnumtoString = new Dictionary<SiEStringResource, string>
                                            {
            {SiEStringResource.Accepted, "IDS_Portal_Accepted"},
            {SiEStringResource.AcceptOrDeclineOrderTitle, "IDS_Portal_AcceptOrDeclineOrder_Title"},
            {SiEStringResource.LabLockActivatedSuccessfully, "IDS_Portal_LabLockActivatedSuccessfully"},
            {SiEStringResource.Add_File, "IDS_Portal_Add_File"},
            {SiEStringResource.Additional_Files, "IDS_Portal_Additional_Files"},
            {SiEStringResource.Additional_Instructions, "IDS_Portal_Additional_Instructions"},
            {
                SiEStringResource.Additional_Instructions_PurchaserHeader,
                "IDS_Portal_Additional_Instructions_PurchaserHeader"
            },
            {SiEStringResource.Age, "IDS_Portal_Age"},
            {SiEStringResource.ApplyChangesQuestion, "IDS_Portal_Apply_Changes_Question"},
            {SiEStringResource.Attention, "IDS_Portal_Attention"},
            {SiEStringResource.AutomaticUpdate, "IDS_Portal_AutomaticUpdate"},
            {SiEStringResource.AutomaticUpdateMessage, "IDS_Portal_AutomaticUpdateMessage"},
            {SiEStringResource.Back, "IDS_Portal_Back"},
            {SiEStringResource.Billing_Address, "IDS_Portal_Billing_Address"},
            {SiEStringResource.ByUser, "IDS_PortalChat_ByUser"},
            {SiEStringResource.Cancel, "IDS_Portal_Cancel"},
            {SiEStringResource.CancelCart, "IDS_Portal_CancelCart"},
            {SiEStringResource.CancelDownloadMessage, "IDS_Portal_CancelDownloadMessage"},
            {SiEStringResource.CancelUpload, "IDS_Portal_CancelUpload"},
            {SiEStringResource.CancelUploadMessage, "IDS_Portal_CancelUploadMessage"},
            {SiEStringResource.CerecCheckOrderTitle, "IDS_Portal_CerecCheckOrder_Title"},
            {SiEStringResource.Chat, "IDS_PortalChat_Chat"},
            {SiEStringResource.Chats, "IDS_PortalChat_Chats"},
            {SiEStringResource.ChatStateAvailable, "IDS_PortalChat_ChatStateAvailable"},
            {SiEStringResource.ChatStateBusy, "IDS_PortalChat_ChatStateBusy"},
            {SiEStringResource.ChatStateOffline, "IDS_PortalChat_ChatStateOffline"},
            {SiEStringResource.ChatStateOnline, "IDS_PortalChat_ChatStateOnline"},
            {SiEStringResource.CheckOrderTitle, "IDS_Portal_CheckOrder_Title"},
            {SiEStringResource.Choose_to_install, "IDS_Portal_Choose_to_install"},
            {SiEStringResource.CommissionInfiniDentHeader, "IDS_Portal_CommisionInfiniDentModel_Header"},
            {SiEStringResource.Completed, "IDS_Portal_Completed"},
            {SiEStringResource.DayAndHourDelayed, "IDS_Portal_DayAndHourDelayed"},
            {SiEStringResource.DayAndHourRemain, "IDS_Portal_DayAndHourRemain"},
            {SiEStringResource.DayAndHoursDelayed, "IDS_Portal_DayAndHoursDelayed"},
            {SiEStringResource.DayAndHoursRemain, "IDS_Portal_DayAndHoursRemain"},
            {SiEStringResource.DayDelayed, "IDS_Portal_DayDelayed"},
            {SiEStringResource.DayRemains, "IDS_Portal_DayRemains"},
            {SiEStringResource.days, "IDS_Portal_days"},
            {SiEStringResource.DaysDelayed, "IDS_Portal_DaysDelayed"},
            {SiEStringResource.DaysRemain, "IDS_Portal_DaysRemain"},
            {SiEStringResource.DeliveryDateTime, "IDS_Portal_ReturnDateTime"},
            {SiEStringResource.DeliveryTime, "IDS_Portal_Delivery_Time"},
            {SiEStringResource.Delete_Order_No, "IDS_Portal_Delete_Order_No"},
            {SiEStringResource.Delete_Order, "IDS_Portal_Delete_Order"},
            {SiEStringResource.Delete, "IDS_Portal_Delete"},
            {SiEStringResource.DentalCaseFileUploading, "IDS_Portal_DentalCaseFile_Uploading"},
            {
                SiEStringResource.DentalCaseFileUploadSuccessful,
                "IDS_Portal_DentalCaseFile_Upload_Successful"
            },
            {SiEStringResource.DesignMode, "IDS_Portal_DesignMode"},
            {SiEStringResource.Multilayer, "IDS_Portal_Multilayer"},
            {SiEStringResource.Download_failed, "IDS_Portal_Download_failed"},
            {SiEStringResource.Download_file_failed, "IDS_Portal_Download_file_failed"},
            {SiEStringResource.Download_Progress, "IDS_Portal_Download_Progress"},
            {SiEStringResource.Edit, "IDS_Portal_Edit"},
            {SiEStringResource.EnterOrderDataTitle, "IDS_Portal_Order_Data_Title"},
            {SiEStringResource.EnterOrderDataTitleInLab, "IDS_Portal_Order_Data_Title_inLab"},
            {SiEStringResource.EnterPatientID, "IDS_Portal_EnterPatientID"},
            {
                SiEStringResource.EnterTextForAdditionalInformation,
                "IDS_Portal_EnterTextForAdditionalInformation"
            },
            {SiEStringResource.ErrorHistory, "IDS_PortalChat_ErrorHistory"},
            {SiEStringResource.ErrorLoadPreview, "IDS_PortalChat_ErrorLoadPreview"},
            {SiEStringResource.ErrorLoadSettings, "IDS_PortalChat_ErrorLoadSettings"},
            {SiEStringResource.ErrorOpenChat, "IDS_PortalChat_ErrorOpenChat"},
            {SiEStringResource.ErrorOpenChatList, "IDS_PortalChat_ErrorOpenChatList"},
            {SiEStringResource.ErrorOpenFile, "IDS_PortalChat_OpenFile"},
            {SiEStringResource.ErrorOpenHistory, "IDS_PortalChat_ErrorOpenHistory"},
            {SiEStringResource.ErrorOpenNotifications, "IDS_PortalChat_ErrorOpenNotifications"},
            {SiEStringResource.ErrorOpenOrder, "IDS_PortalChat_ErrorOpenOrder"},
            {SiEStringResource.ErrorOpenSkype, "IDS_PortalChat_ErrorOpenSkype"},
            {SiEStringResource.ErrorSaveSettings, "IDS_PortalChat_ErrorSaveSettings"},
            {SiEStringResource.ErrorSendChat, "IDS_PortalChat_ErrorSendChat"},
            {SiEStringResource.ErrorShowChat, "IDS_PortalChat_ErrorShowChat"},
            {SiEStringResource.Estimated_Time_Download, "IDS_Portal_Estimated_Time_Download"},
            {SiEStringResource.Female, "IDS_Portal_Female"},
            {SiEStringResource.File, "IDS_Portal_File"},
            {SiEStringResource.FileHasNoContent, "IDS_Portal_FileHasNoContent"},
            {SiEStringResource.FileSizeTooLarge, "IDS_Portal_FileSizeTooLarge"},
            {SiEStringResource.FileTooLarge, "IDS_Portal_FileTooLarge"},
            {SiEStringResource.FiletypeNotAllowed, "IDS_Portal_FiletypeNotAllowed"},
            {SiEStringResource.Final_Shade, "IDS_Portal_Final_Shade"},
            {SiEStringResource.ForgotYourPassword, "IDS_Portal_ForgotYourPassword"},
            {SiEStringResource.Gender, "IDS_Portal_Gender"},
            {SiEStringResource.Gender_Header, "IDS_Portal_Gender_Header"},
            {SiEStringResource.History, "IDS_PortalChat_History"},
            {SiEStringResource.HourAndMinuteDelayed, "IDS_Portal_HourAndMinuteDelayed"},
            {SiEStringResource.HourAndMinutesDelayed, "IDS_Portal_HourAndMinutesDelayed"},
            {SiEStringResource.HourAndMinuteRemain, "IDS_Portal_HourAndMinuteRemain"},
            {SiEStringResource.HourAndMinutesRemain, "IDS_Portal_HourAndMinutesRemain"},
            {SiEStringResource.HourDelayed, "IDS_Portal_HourDelayed"},
            {SiEStringResource.hours, "IDS_Portal_hours"},
            {SiEStringResource.HoursAndMinuteDelayed, "IDS_Portal_HoursAndMinuteDelayed"},
            {SiEStringResource.HoursAndMinutesDelayed, "IDS_Portal_HoursAndMinutesDelayed"},
            {SiEStringResource.HoursDelayed, "IDS_Portal_HoursDelayed"},
            {SiEStringResource.HoursRemain, "IDS_Portal_HoursRemain"},
            {SiEStringResource.InfiniDent_Account, "IDS_Portal_InfiniDent_Account"},
            {SiEStringResource.InfiniDent_OrderNumber, "IDS_Portal_InfiniDent_OrderNumber"},
            {SiEStringResource.Information, "IDS_Portal_Information"},
            {SiEStringResource.WorkstationInitialized, "IDS_Portal_WorkstationInitialized"},
            {SiEStringResource.WorkstationUpdated, "IDS_Portal_WorkstationUpdated"},
            {SiEStringResource.InLabCheckOrderTitle, "IDS_Portal_InLabCheckOrder_Title"},
            {SiEStringResource.Insurance, "IDS_Portal_Insurance"},
            {SiEStringResource.Insurance_Header, "IDS_Portal_Insurance_Header"},
            {SiEStringResource.Receiver_Comment, "IDS_Portal_Comment_of_Receiver"},
            {SiEStringResource.Receiver_Header, "IDS_Portal_Receivers"},
            {SiEStringResource.Login_Please_Wait, "IDS_Portal_Login_Please_Wait"},
            {SiEStringResource.LogIn, "IDS_Portal_LogIn"},
            {SiEStringResource.LogInToEvvovikConnect, "IDS_Portal_LogInToEvvovikConnect"},
            {SiEStringResource.LogoutText, "IDS_Portal_LogoutText"},
            {SiEStringResource.Male, "IDS_Portal_Male"},
            {SiEStringResource.MandatoryFieldAttachment, "IDS_Portal_Mandatory_Field_Attachment"},
            {SiEStringResource.Manufacturer, "IDS_Portal_Manufacturer"},
            {SiEStringResource.Material, "IDS_Portal_Material"},
            {SiEStringResource.MaterialClass, "IDS_Portal_MaterialClass"},
            {SiEStringResource.MaxFilesPerOrder, "IDS_Portal_MaxFilesPerOrder"},
            {SiEStringResource.Member, "IDS_PortalChat_Member"},
            {SiEStringResource.Members, "IDS_PortalChat_Members"},
            {SiEStringResource.minute_short, "IDS_Portal_minute_short"},
            {SiEStringResource.minute, "IDS_Portal_minute"},
            {SiEStringResource.MinuteDelayed, "IDS_Portal_MinuteDelayed"},
            {SiEStringResource.MinuteRemains, "IDS_Portal_MinuteRemains"},
            {SiEStringResource.minutes, "IDS_Portal_minutes"},
            {SiEStringResource.MinutesDelayed, "IDS_Portal_MinutesDelayed"},
            {SiEStringResource.MinutesRemain, "IDS_Portal_MinutesRemain"},
            {SiEStringResource.MissingChatRole, "IDS_Portal_Problem_MissingChatRole"},
            {SiEStringResource.MissingDentistRole, "IDS_Portal_Problem_MissingDentistRole"},
            {SiEStringResource.MissingLabRole, "IDS_Portal_Problem_MissingLabRole"},
            {SiEStringResource.NewMessages, "IDS_PortalChat_NewMessages"},
            {SiEStringResource.No, "IDS_Portal_No"},
            {SiEStringResource.No_Elements_In_Restoration, "IDS_Portal_No_Elements_In_Restoration"},
            {SiEStringResource.NoPreference, "IDS_Portal_No_Preference"},
            {SiEStringResource.NoSelection, "IDS_Portal_NoSelection"},
            {SiEStringResource.NoSkypeInstalled, "IDS_Portal_NoSkypeInstalled"},
            {SiEStringResource.NoServer, "IDS_Portal_NoServer"},
            {SiEStringResource.CheckClientTime, "IDS_Portal_CheckClientTime"},
            {SiEStringResource.OK, "IDS_Portal_OK"},
            {SiEStringResource.Open, "IDS_Portal_Open"},
            {SiEStringResource.Order, "IDS_Portal_Order"},
            {
                SiEStringResource.OrderCountWithListRangeFormat,
                "IDS_Portal_OrderCountWithListRangeFormat"
            },
            {
                SiEStringResource.OrderCountWithListRangeFormatSmall,
                "IDS_Portal_OrderCountWithListRangeFormatSmall"
            },
            {
                SiEStringResource.OrderCountWithListRangeInCart,
                "IDS_Portal_OrderCountWithListRangeInCart"
            },
            {SiEStringResource.OrderDate, "IDS_Portal_OrderDate"},
            {SiEStringResource.OrderingUser, "IDS_Portal_OrderingUser"},
            {SiEStringResource.OrderListHeaderDate, "IDS_Portal_OrderListHeaderDate"},
            {SiEStringResource.OrderListTitleAccepted, "IDS_Portal_OrderListTitleAccepted"},
            {
                SiEStringResource.OrderListTitleAcceptedRedirected,
                "IDS_Portal_OrderListTitleAcceptedRedirected"
            },
            {SiEStringResource.OrderListTitleAllCerec, "IDS_Portal_OrderListTitleAllCerec"},
            {SiEStringResource.OrderListTitleAllInLab, "IDS_Portal_OrderListTitleAllInLab"},
            {SiEStringResource.OrderListTitleDeclined, "IDS_Portal_OrderListTitleDeclined"},
            {
                SiEStringResource.OrderListTitleDeclinedRedirected,
                "IDS_Portal_OrderListTitleDeclinedRedirected"
            },
            {SiEStringResource.OrderListTitleInCart, "IDS_Portal_OrderListTitleInCart"},
            {
                SiEStringResource.OrderListTitleInCartRedirected,
                "IDS_Portal_OrderListTitleInCartRedirected"
            },
            {SiEStringResource.OrderListTitleNewCerec, "IDS_Portal_OrderListTitleNewCerec"},
            {SiEStringResource.OrderListTitleNewInLab, "IDS_Portal_OrderListTitleNewInLab"},
            {
                SiEStringResource.OrderListTitleNewRedirected,
                "IDS_Portal_OrderListTitleNewRedirected"
            },
            {SiEStringResource.OrderListTitleRedirected, "IDS_Portal_OrderListTitleRedirected"},
            {
                SiEStringResource.OrderListToolTipCheckOrder,
                "IDS_Portal_OrderListToolTipCheckOrder"
            },
            {
                SiEStringResource.OrderListToolTipDeleteOrder,
                "IDS_Portal_OrderListToolTipDeleteOrder"
            },
            {
                SiEStringResource.OrderListToolTipDownloadCase,
                "IDS_Portal_OrderListToolTipDownloadCase"
            },
            {SiEStringResource.OrderListToolTipEditOrder, "IDS_Portal_OrderListToolTipEditOrder"},
            {SiEStringResource.OrderListToolTipOpenChat, "IDS_Portal_OrderListToolTipOpenChat"},
            {SiEStringResource.OrderListToolTipOrderModel, "IDS_Portal_OrderListToolTipOrderModel"},
            {
                SiEStringResource.OrderListToolTipRedirectOrder,
                "IDS_Portal_OrderListToolTipRedirectOrder"
            },
            {SiEStringResource.OrderListToolTipShowOrder, "IDS_Portal_OrderListToolTipShowOrder"},
            {
                SiEStringResource.OrderListToolTipShowWorkticket,
                "IDS_Portal_OrderListToolTipShowWorkticket"
            },
            {SiEStringResource.OrderNotesHeader, "IDS_Portal_Order_Notes_Header"},
            {SiEStringResource.OrderStateAccepted, "IDS_Portal_OrderStateAccepted"},
            {SiEStringResource.OrderStateDeclined, "IDS_Portal_OrderStateDeclined"},
            {SiEStringResource.OrderStateInCart, "IDS_Portal_OrderStateInCart"},
            {SiEStringResource.OrderStateOrderedCerec, "IDS_Portal_OrderStateOrderedCerec"},
            {SiEStringResource.OrderStateOrderedInLab, "IDS_Portal_OrderStateOrderedInLab"},
            {SiEStringResource.OrderStateProcessing, "IDS_Portal_OrderStateProcessing"},
            {SiEStringResource.OrderTextAcceptedPlural, "IDS_Portal_OrderTextAcceptedPlural"},
            {
                SiEStringResource.OrderTextAcceptedPluralMonths,
                "IDS_Portal_OrderTextAcceptedPluralMonths"
            },
            {
                SiEStringResource.OrderTextAcceptedPluralDays,
                "IDS_Portal_OrderTextAcceptedPluralDays"
            },
            {SiEStringResource.OrderTextAcceptedSingular, "IDS_Portal_OrderTextAcceptedSingular"},
            {
                SiEStringResource.OrderTextAcceptedSingularMonths,
                "IDS_Portal_OrderTextAcceptedSingularMonths"
            },
            {
                SiEStringResource.OrderTextAcceptedSingularDays,
                "IDS_Portal_OrderTextAcceptedSingularDays"
            },
            {SiEStringResource.OrderTextAllPlural, "IDS_Portal_OrderTextAllPlural"},
            {SiEStringResource.OrderTextAllPluralMonths, "IDS_Portal_OrderTextAllPluralMonths"},
            {SiEStringResource.OrderTextAllPluralDays, "IDS_Portal_OrderTextAllPluralDays"},
            {SiEStringResource.OrderTextAllSingular, "IDS_Portal_OrderTextAllSingular"},
            {SiEStringResource.OrderTextAllSingularMonths, "IDS_Portal_OrderTextAllSingularMonths"},
            {SiEStringResource.OrderTextAllSingularDays, "IDS_Portal_OrderTextAllSingularDays"},
            {SiEStringResource.OrderTextDeclinedPlural, "IDS_Portal_OrderTextDeclinedPlural"},
            {
                SiEStringResource.OrderTextDeclinedPluralMonths,
                "IDS_Portal_OrderTextDeclinedPluralMonths"
            },
            {
                SiEStringResource.OrderTextDeclinedPluralDays,
                "IDS_Portal_OrderTextDeclinedPluralDays"
            },
            {SiEStringResource.OrderTextDeclinedSingular, "IDS_Portal_OrderTextDeclinedSingular"},
            {
                SiEStringResource.OrderTextDeclinedSingularMonths,
                "IDS_Portal_OrderTextDeclinedSingularMonths"
            },
            {
                SiEStringResource.OrderTextDeclinedSingularDays,
                "IDS_Portal_OrderTextDeclinedSingularDays"
            },
            {SiEStringResource.OrderTextInCartPlural, "IDS_Portal_OrderTextInCartPlural"},
            {SiEStringResource.OrderTextInCartSingular, "IDS_Portal_OrderTextInCartSingular"},
            {
                SiEStringResource.OrderTextInCartRedirectedPlural,
                "IDS_Portal_OrderTextInCartRedirectedPlural"
            },
            {
                SiEStringResource.OrderTextInCartRedirectedSingular,
                "IDS_Portal_OrderTextInCartRedirectedSingular"
            },
            {SiEStringResource.OrderTextOrderedCerecPlural, "IDS_Portal_OrderTextOrderedCerecPlural"},
            {
                SiEStringResource.OrderTextOrderedCerecPluralMonths,
                "IDS_Portal_OrderTextOrderedCerecPluralMonths"
            },
            {
                SiEStringResource.OrderTextOrderedCerecPluralDays,
                "IDS_Portal_OrderTextOrderedCerecPluralDays"
            },
            {
                SiEStringResource.OrderTextOrderedCerecSingular,
                "IDS_Portal_OrderTextOrderedCerecSingular"
            },
            {
                SiEStringResource.OrderTextOrderedCerecSingularMonths,
                "IDS_Portal_OrderTextOrderedCerecSingularMonths"
            },
            {
                SiEStringResource.OrderTextOrderedCerecSingularDays,
                "IDS_Portal_OrderTextOrderedCerecSingularDays"
            },
            {SiEStringResource.OrderTextOrderedInLabPlural, "IDS_Portal_OrderTextOrderedInLabPlural"},
            {
                SiEStringResource.OrderTextOrderedInLabPluralMonths,
                "IDS_Portal_OrderTextOrderedInLabPluralMonths"
            },
            {
                SiEStringResource.OrderTextOrderedInLabPluralDays,
                "IDS_Portal_OrderTextOrderedInLabPluralDays"
            },
            {
                SiEStringResource.OrderTextOrderedInLabSingular,
                "IDS_Portal_OrderTextOrderedInLabSingular"
            },
            {
                SiEStringResource.OrderTextOrderedInLabSingularMonths,
                "IDS_Portal_OrderTextOrderedInLabSingularMonths"
            },
            {
                SiEStringResource.OrderTextOrderedInLabSingularDays,
                "IDS_Portal_OrderTextOrderedInLabSingularDays"
            },
            {SiEStringResource.OrderTextRedirectedSingular, "IDS_Portal_OrderTextRedirectedSingular"},
            {SiEStringResource.OrderTextRedirectedPlural, "IDS_Portal_OrderTextRedirectedPlural"},
            {SiEStringResource.PassWord, "IDS_Portal_PassWord"},
            {SiEStringResource.PastOriginalOrderReturnDate, "IDS_Portal_Order_PastOriginalOrderReturnDate"},
            {SiEStringResource.PastReturnDate, "IDS_Portal_Order_PastReturnDate"},
            {
                SiEStringResource.PastReturnDateRedirectedOrder,
                "IDS_Portal_Order_PastReturnDateRedirectedOrder"
            },
            {SiEStringResource.Patient, "IDS_Portal_Patient"},
            {SiEStringResource.PatientId, "IDS_Portal_PatientId"},
            {SiEStringResource.PatientIdFormat, "IDS_Portal_PatientID"},
            {SiEStringResource.Portal_Closed, "IDS_Portal_Closed"},
            {SiEStringResource.PortalStepMenu_Accept, "IDS_PortalStepMenu_Accept"},
            {
                SiEStringResource.PortalStepMenu_AcceptOrDeclineOrder,
                "IDS_PortalStepMenu_AcceptOrDeclineOrder"
            },
            {SiEStringResource.PortalStepMenu_AddToCart, "IDS_PortalStepMenu_AddToCart"},
            {SiEStringResource.PortalStepMenu_Back, "IDS_PortalStepMenu_Back"},
            {SiEStringResource.PortalStepMenu_CheckImpression, "IDS_PortalStepMenu_CheckImpression"},
            {SiEStringResource.PortalStepMenu_CheckOrder, "IDS_PortalStepMenu_CheckOrder"},
            {
                SiEStringResource.PortalStepMenu_CheckRestorationData,
                "IDS_PortalStepMenu_CheckRestorationData"
            },
            {SiEStringResource.PortalStepMenu_Connecting, "IDS_PortalStepMenu_Connecting"},
            {SiEStringResource.PortalStepMenu_EnterOrderData, "IDS_PortalStepMenu_EnterOrderData"},
            {SiEStringResource.PortalStepMenu_EnterSuborder, "IDS_PortalStepMenu_EnterSuborder"},
            {SiEStringResource.PortalStepMenu_OrderData, "IDS_PortalStepMenu_OrderData"},
            {SiEStringResource.PortalStepMenu_RestorationData, "IDS_PortalStepMenu_RestorationData"},
            {SiEStringResource.PortalStepMenu_Search, "IDS_PortalStepMenu_Search"},
            {
                SiEStringResource.PortalStepMenu_SubmittingOrders,
                "IDS_PortalStepMenu_SubmittingOrders"
            },
            {SiEStringResource.PortalStepMenu_SubmitOrder, "IDS_PortalStepMenu_SubmitOrder"},
            {SiEStringResource.PortalStepMenu_ViewOrder, "IDS_PortalStepMenu_ViewOrder"},
            {SiEStringResource.PortalStepMenu_ViewOrderList, "IDS_PortalStepMenu_ViewOrderList"},
            {SiEStringResource.Practice, "IDS_Portal_Practice"},
            {SiEStringResource.PreparingView, "IDS_Portal_PreparingView"},
            {SiEStringResource.private_health_insurance, "IDS_Portal_private_health_insurance"},
            {SiEStringResource.Problem_Accept, "IDS_Portal_Problem_Accept"},
            {
                SiEStringResource.Problem_AcceptedByOtherUser,
                "IDS_Portal_Problem_AcceptedByOtherUser"
            },
            {SiEStringResource.Problem_AcceptOrder, "IDS_Portal_Problem_AcceptOrder"},
            {SiEStringResource.Problem_AcceptOrderFailed, "IDS_Portal_Problem_AcceptOrderFailed"},
            {SiEStringResource.Problem_AddAdditionalFile, "IDS_Portal_Problem_AddAdditionalFile"},
            {SiEStringResource.Problem_AddDentalCaseFile, "IDS_Portal_Problem_AddDentalCaseFile"},
            {SiEStringResource.Problem_AddFileFailed, "IDS_Portal_Problem_AddFileFailed"},
            {SiEStringResource.Problem_AddMessageFile, "IDS_Portal_Problem_AddMessageFile"},
            {SiEStringResource.Problem_AddOrderToCart, "IDS_Portal_Problem_AddOrderToCart"},
            {
                SiEStringResource.Problem_AddOrderToCartFailed,
                "IDS_Portal_Problem_AddOrderToCartFailed"
            },
            {
                SiEStringResource.Problem_AddRedirectedOrderToCart,
                "IDS_Portal_Problem_AddRedirectedOrderToCart"
            },
            {SiEStringResource.Problem_AddRestoration, "IDS_Portal_Problem_AddRestoration"},
            {
                SiEStringResource.Problem_AddRestorationFailed,
                "IDS_Portal_Problem_AddRestorationFailed"
            },
            {
                SiEStringResource.Problem_AddImageCatalogsFailed,
                "IDS_Portal_Problem_AddImageCatalogsFailed"
            },
            {SiEStringResource.Problem_ChatHasNoSubscribers, "IDS_PortalChat_ChatHasNoSubscribers"},
            {SiEStringResource.Problem_ChecksumIncorrect, "IDS_Portal_Problem_ChecksumIncorrect"},
            {SiEStringResource.Problem_ClientInvalidSession, "IDS_Portal_Problem_ClientInvalidSession"},
            {SiEStringResource.Problem_ConnectionClosed, "IDS_Portal_Problem_ConnectionClosed"},
            {SiEStringResource.Problem_CreateInfiniDentOrder, "IDS_Portal_Problem_CreateInfiniDentOrder"},
            {
                SiEStringResource.Problem_CreateInfiniDentOrderFailed,
                "IDS_Portal_Problem_CreateInfiniDentOrderFailed"
            },
            {SiEStringResource.Problem_CreateOrder, "IDS_Portal_Problem_CreateOrder"},
            {SiEStringResource.Problem_CreateOrderFailed, "IDS_Portal_Problem_CreateOrderFailed"},
            {
                SiEStringResource.Problem_CreateRedirectedOrder,
                "IDS_Portal_Problem_CreateRedirectedOrder"
            },
            {SiEStringResource.Problem_CryptedUserLogin, "IDS_Portal_Problem_CryptedUserLogin"},
            {SiEStringResource.Problem_Decline, "IDS_Portal_Problem_Decline"},
            {
                SiEStringResource.Problem_DeclinedByOtherUser,
                "IDS_Portal_Problem_DeclinedByOtherUser"
            },
            {SiEStringResource.Problem_DeclineOrder, "IDS_Portal_Problem_DeclineOrder"},
            {SiEStringResource.Problem_DeclineOrderFailed, "IDS_Portal_Problem_DeclineOrderFailed"},
            {
                SiEStringResource.Problem_DeleteAdditionalOrderInfo,
                "IDS_Portal_Problem_DeleteAdditionalOrderInfo"
            },
            {SiEStringResource.Problem_DeleteDBError, "IDS_Portal_Problem_DeleteDBError"},
            {SiEStringResource.Problem_DeleteFilesystemError, "IDS_Portal_Problem_DeleteFilesystemError"},
            {SiEStringResource.Problem_DownloadFile, "IDS_Portal_Problem_DownloadFileChunk"},
            {SiEStringResource.Problem_DownloadFileFailed, "IDS_Portal_Problem_DownloadFileChunkFailed"},
            {SiEStringResource.Problem_ExceptionMethod, "IDS_Portal_Problem_ExceptionMethod"},
            {SiEStringResource.Problem_Exception, "IDS_Portal_Problem_Exception"},
            {
                SiEStringResource.Problem_ExternalCredentialsRequestFailed,
                "IDS_Portal_Problem_ExternalCredentialsRequestFailed"
            },
            {SiEStringResource.Problem_FileNotFound, "IDS_Portal_Problem_FileNotFound"},
            {SiEStringResource.Problem_FileSizeExceeded, "IDS_Portal_Problem_FileSizeExceeded"},
            {SiEStringResource.Problem_FileTypeNotSupported, "IDS_Portal_Problem_FileTypeNotSupported"},
            {SiEStringResource.Problem_GetAvatarThumbnail, "IDS_Portal_Problem_GetAvatarThumbnail"},
            {SiEStringResource.Problem_GetAdditionalOrderInfo, "IDS_Portal_Problem_GetAdditionalOrderInfo"},
            {SiEStringResource.Problem_GetChat, "IDS_Portal_Problem_GetChat"},
            {SiEStringResource.Problem_GetChatByOrder, "IDS_Portal_Problem_GetChatByOrder"},
            {SiEStringResource.Problem_GetChatFailed, "IDS_Portal_Problem_GetChatFailed"},
            {SiEStringResource.Problem_GetChatHistory, "IDS_Portal_Problem_GetChatHistory"},
            {
                SiEStringResource.Problem_GetChatOrdersFailed,
                "IDS_Portal_Problem_GetChatOrdersFailed"
            },
            {SiEStringResource.Problem_GetChatsDual, "IDS_Portal_Problem_GetChatsDual"},
            {
                SiEStringResource.Problem_GetChatsWithUnreadMessages,
                "IDS_Portal_Problem_GetChatsWithUnreadMessages"
            },
            {
                SiEStringResource.Problem_GetChatsWithUnreadMessagesFailed,
                "IDS_Portal_Problem_GetChatsWithUnreadMessagesFailed"
            },
            {
                SiEStringResource.Problem_GetCurrentUserChats,
                "IDS_Portal_Problem_GetCurrentUserChats"
            },
            {
                SiEStringResource.Problem_GetCompanyOnlineState,
                "IDS_Portal_Problem_GetCustomerOnlineState"
            },
            {SiEStringResource.Problem_GetCompany, "IDS_Portal_Problem_GetCustomer"},
            {SiEStringResource.Problem_GetCompanyChats, "IDS_Portal_Problem_GetCustomerChats"},
            {SiEStringResource.Problem_GetCompanyFailed, "IDS_Portal_Problem_GetCustomerFailed"},
            {
                SiEStringResource.Problem_GetFavoriteReceiversFailed,
                "IDS_Portal_Problem_GetFavoriteReceiversFailed"
            },
            {
                SiEStringResource.Problem_GetFavoriteReceiversSelectList,
                "IDS_Portal_Problem_GetFavoriteReceiversSelectList"
            },

            {SiEStringResource.Problem_GetFlatOrderList, "IDS_Portal_Problem_GetFlatOrderList"},
            {
                SiEStringResource.Problem_GetFollowUpOrderList,
                "IDS_Portal_Problem_GetFollowUpOrderList"
            },
            {
                SiEStringResource.Problem_GetInfinidentPortalUrl,
                "IDS_Portal_Problem_GetInfinidentPortalUrl"
            },
            {
                SiEStringResource.Problem_GetInfinidentRegistrationUrl,
                "IDS_Portal_Problem_GetInfinidentRegistrationUrl"
            },
            {SiEStringResource.Problem_GetKeyList, "IDS_Portal_Problem_GetKeyList"},
            {SiEStringResource.Problem_GetCompanyById, "IDS_Portal_Problem_GetCustomerById"},
            {SiEStringResource.Problem_GetMessage, "IDS_Portal_Problem_GetMessage"},
            {SiEStringResource.Problem_GetMessageFailed, "IDS_Portal_Problem_GetMessageFailed"},
            {
                SiEStringResource.Problem_GetMessageListFailed,
                "IDS_Portal_Problem_GetMessageListFailed"
            },
            {SiEStringResource.Problem_GetMessagingUser, "IDS_Portal_Problem_GetMessagingUser"},
            {
                SiEStringResource.Problem_GetMessagingUserFailed,
                "IDS_Portal_Problem_GetMessagingUserFailed"
            },
            {
                SiEStringResource.Problem_GetNotificationList,
                "IDS_Portal_Problem_GetNotificationList"
            },
            {
                SiEStringResource.Problem_GetOnlineStateFailed,
                "IDS_Portal_Problem_GetOnlineStateFailed"
            },
            {SiEStringResource.Problem_GetOrder, "IDS_Portal_Problem_GetOrder"},
            {SiEStringResource.Problem_GetOrderFailed, "IDS_Portal_Problem_GetOrderFailed"},
            {SiEStringResource.Problem_GetOrderList, "IDS_Portal_Problem_GetOrderList"},
            {SiEStringResource.Problem_GetOrderListFailed, "IDS_Portal_Problem_GetOrderListFailed"},
            {SiEStringResource.Problem_GetPortalUrlFailed, "IDS_Portal_Problem_GetPortalUrlFailed"},
            {
                SiEStringResource.Problem_GetRegistrationUrlFailed,
                "IDS_Portal_Problem_GetRegistrationUrlFailed"
            },
            {SiEStringResource.Problem_GetThumbnailPreview, "IDS_Portal_Problem_GetThumbnailPreview"},
            {SiEStringResource.Problem_GetReceiverIcon, "IDS_Portal_Problem_GetReceiverIcon"},
            {SiEStringResource.Problem_GetTranslationList, "IDS_Portal_Problem_GetTranslationList"},
            {
                SiEStringResource.Problem_GetTranslationListFailed,
                "IDS_Portal_Problem_GetTranslationListFailed"
            },
            {SiEStringResource.Problem_GetUser, "IDS_Portal_Problem_GetUser"},
            {SiEStringResource.Problem_GetUserDetail, "IDS_Portal_Problem_GetUserDetail"},
            {SiEStringResource.Problem_GetUserDetailFailed, "IDS_Portal_Problem_GetUserDetailFailed"},
            {SiEStringResource.Problem_GetUnreadMessages, "IDS_Portal_Problem_GetUnreadMessages"},
            {
                SiEStringResource.Problem_GetUnreadMessagesFailed,
                "IDS_Portal_Problem_GetUnreadMessagesFailed"
            },
            {
                SiEStringResource.Problem_GetUnreadMessagesWithUserRole,
                "IDS_Portal_Problem_GetUnreadMessagesWithUserRole"
            },
            {SiEStringResource.Problem_GetUrlFailed, "IDS_Portal_Problem_GetUrlFailed"},
            {SiEStringResource.Problem_GetWorkTicket, "IDS_Portal_Problem_GetWorkTicket"},
            {SiEStringResource.Problem_GetWorkTicketFailed, "IDS_Portal_Problem_GetWorkTicketFailed"},
            {SiEStringResource.Problem_InfiniDentLoginFailed, "IDS_Portal_Problem_InfiniDentLoginFailed"},
            {SiEStringResource.Problem_InfiniDentTimeout, "IDS_Portal_Problem_InfiniDentTimeout"},
            {
                SiEStringResource.Problem_InsufficientPermission,
                "IDS_Portal_Problem_InsufficientPermission"
            },
            {SiEStringResource.Problem_InvalidChecksum, "IDS_Portal_Problem_InvalidChecksum"},
            {
                SiEStringResource.Problem_InvalidDentalCaseFileId,
                "IDS_Portal_Problem_InvalidDentalCaseFileId"
            },
            {SiEStringResource.Problem_InvalidCompanyId, "IDS_Portal_Problem_InvalidCustomerId"},
            {SiEStringResource.Problem_InvalidFileId, "IDS_Portal_Problem_InvalidFileId"},
            {SiEStringResource.Problem_InvalidReceiverId, "IDS_Portal_Problem_InvalidReceiverId"},
            {SiEStringResource.Problem_InvalidOffset, "IDS_Portal_Problem_InvalidOffset"},
            {SiEStringResource.Problem_InvalidOrderId, "IDS_Portal_Problem_InvalidOrderId"},
            {SiEStringResource.Problem_InvalidOrderState, "IDS_Portal_Problem_InvalidOrderState"},
            {SiEStringResource.Problem_InvalidRestorationId, "IDS_Portal_Problem_InvalidRestorationId"},
            {SiEStringResource.Problem_InvalidSession, "IDS_Portal_Problem_InvalidSession"},
            {SiEStringResource.Problem_InvalidUser, "IDS_Portal_Problem_InvalidUser"},
            {SiEStringResource.Problem_IsArchived, "IDS_Portal_Problem_IsArchived"},
            {
                SiEStringResource.Problem_LabLockActivationFailed,
                "IDS_Portal_Problem_LabLockActivationFailed"
            },
            {
                SiEStringResource.Problem_LabLockAlreadyRemoved,
                "IDS_Portal_Problem_LabLockAlreadyRemoved"
            },
            {SiEStringResource.Problem_Login, "IDS_Portal_Problem_Login"},
            {
                SiEStringResource.Problem_LoginPortalClientTypeCerec,
                "IDS_Portal_Problem_LoginPortalClientTypeCerec"
            },
            {
                SiEStringResource.Problem_LoginPortalClientTypeChat,
                "IDS_Portal_Problem_LoginPortalClientTypeChat"
            },
            {
                SiEStringResource.Problem_LoginPortalClientTypeInLab,
                "IDS_Portal_Problem_LoginPortalClientTypeInLab"
            },
            {
                SiEStringResource.Problem_MessageSendingServiceTimeout,
                "IDS_Portal_Problem_MessageSendingServiceTimeout"
            },
            {
                SiEStringResource.Problem_MissingPartnerCredentials,
                "IDS_Portal_Problem_MissingPartnerCredentials"
            },
            {SiEStringResource.Problem_NoChatFound, "IDS_Portal_Problem_NoChatFound"},
            {SiEStringResource.Problem_NoDxdSlavesOnline, "IDS_Portal_Problem_NoDxdSlavesOnline"},
            {SiEStringResource.Problem_NoElementsInCart, "IDS_Portal_Problem_NoElementsInCart"},
            {SiEStringResource.Problem_NoInfiniDentLoginData, "IDS_Portal_Problem_NoInfiniDentLoginData"},
            {SiEStringResource.Problem_NoPermissionToLogin, "IDS_Portal_Problem_NoPermissionToLogin"},
            {SiEStringResource.Problem_NoRepository, "IDS_Portal_Problem_NoRepository"},
            {SiEStringResource.Problem_NoRestorationAttached, "IDS_Portal_Problem_NoRestorationAttached"},
            {SiEStringResource.Problem_OrderAlreadyInCart, "IDS_Portal_Problem_OrderAlreadyInCart"},
            {SiEStringResource.Problem_OrderNotInCart, "IDS_Portal_Problem_OrderNotInCart"},
            {SiEStringResource.Problem_OrderNotAccepted, "IDS_Portal_Problem_OrderNotAccepted"},
            {SiEStringResource.Problem_OrderValidForPartner, "IDS_Portal_Problem_OrderValidForPartner"},
            {SiEStringResource.Problem_PdfCreationError, "IDS_Portal_Problem_PdfCreationError"},
            {
                SiEStringResource.Problem_PartnerCredentialsExpired,
                "IDS_Portal_Problem_PartnerCredentialsExpired"
            },
            {SiEStringResource.Problem_PortalClientUpdate, "IDS_Portal_Problem_PortalClientUpdate"},
            {SiEStringResource.Problem_PrepareDownload, "IDS_Portal_Problem_PrepareDownload"},
            {SiEStringResource.Problem_PrepareDownloadFailed, "IDS_Portal_Problem_PrepareDownloadFailed"},
            {SiEStringResource.Problem_RemoveAdditionalFile, "IDS_Portal_Problem_RemoveAdditionalFile"},
            {SiEStringResource.Problem_RemoveFileFailed, "IDS_Portal_Problem_RemoveFileFailed"},
            {SiEStringResource.Problem_RemoveOrderFromCart, "IDS_Portal_Problem_RemoveOrderFromCart"},
            {
                SiEStringResource.Problem_RemoveOrderFromCartFailed,
                "IDS_Portal_Problem_RemoveOrderFromCartFailed"
            },
            {SiEStringResource.Problem_SaveFile, "IDS_Portal_Problem_SaveFile"},
            {SiEStringResource.Problem_SaveOrderComment, "IDS_Portal_Problem_SaveOrderComment"},
            {
                SiEStringResource.Problem_SaveOrderCommentFailed,
                "IDS_Portal_Problem_SaveOrderCommentFailed"
            },
            {
                SiEStringResource.Problem_SaveAdditionalOrderInfo,
                "IDS_Portal_Problem_SaveAdditionalOrderInfo"
            },
            {SiEStringResource.Problem_SendChat, "IDS_PortalChat_Problem_SendChat"},
            {SiEStringResource.Problem_SendFileMessage, "IDS_Portal_Problem_SendFileMessage"},
            {SiEStringResource.Problem_SendMessage, "IDS_Portal_Problem_SendMessage"},
            {SiEStringResource.Problem_SendMessageFailed, "IDS_Portal_Problem_SendMessageFailed"},
            {SiEStringResource.Problem_SetChatHistory, "IDS_Portal_Problem_SetChatHistory"},
            {SiEStringResource.Problem_SetChatHistoryFailed, "IDS_Portal_Problem_SetChatHistoryFailed"},
            {SiEStringResource.Problem_SetChatReadState, "IDS_Portal_Problem_SetChatReadState"},
            {
                SiEStringResource.Problem_SetChatReadStateFailed,
                "IDS_Portal_Problem_SetChatReadStateFailed"
            },
            {
                SiEStringResource.Problem_SetLastSelectedFavoriteReceiver,
                "IDS_Portal_Problem_SetLastSelectedFavoriteReceiver"
            },
            {
                SiEStringResource.Problem_SetLastSelectedFavoriteReceiverFailed,
                "IDS_Portal_Problem_SetLastSelectedFavoriteReceiverFailed"
            },
            {SiEStringResource.Problem_SetOnlineState, "IDS_Portal_Problem_SetOnlineState"},
            {SiEStringResource.Problem_SetOnlineStateFailed, "IDS_Portal_Problem_SetOnlineStateFailed"},
            {
                SiEStringResource.Problem_SetSavePasswordForSubmit,
                "IDS_Portal_Problem_SetSavePasswordForSubmit"
            },
            {
                SiEStringResource.Problem_SetSavePasswordForSubmitFailed,
                "IDS_Portal_Problem_SetSavePasswordForSubmitFailed"
            },
            {SiEStringResource.Problem_SetSessionCulture, "IDS_Portal_Problem_SetSessionCulture"},
            {
                SiEStringResource.Problem_SetSessionCultureFailed,
                "IDS_Portal_Problem_SetSessionCultureFailed"
            },
            {SiEStringResource.Problem_SetUserHasSeenChat, "IDS_Portal_Problem_SetUserHasSeenChat"},
            {SiEStringResource.Problem_SubmitCart, "IDS_Portal_Problem_SubmitCart"},
            {SiEStringResource.Problem_SubmitCartFailed, "IDS_Portal_Problem_SubmitCartFailed"},
            {
                SiEStringResource.Problem_SubmitSelectedOrdersFromCart,
                "IDS_Portal_Problem_SubmitSelectedOrdersFromCart"
            },
            {SiEStringResource.Problem_Subscribe, "IDS_Portal_Problem_Subscribe"},
            {SiEStringResource.Problem_SubscriptionFailed, "IDS_Portal_Problem_SubscriptionFailed"},
            {SiEStringResource.Problem_Unknown, "IDS_Portal_Problem_Unknown"},
            {SiEStringResource.Problem_UnknownError, "IDS_Portal_Problem_UnknownError"},
            {SiEStringResource.Problem_Unsubscribe, "IDS_Portal_Problem_Unsubscribe"},
            {SiEStringResource.Problem_UnsubscriptionFailed, "IDS_Portal_Problem_UnsubscriptionFailed"},
            {SiEStringResource.Problem_UpdateOrder, "IDS_Portal_Problem_UpdateOrder"},
            {SiEStringResource.Problem_UpdateOrderFailed, "IDS_Portal_Problem_UpdateOrderFailed"},
            {
                SiEStringResource.Problem_UpdateOrder_InvalidOrderState,
                "IDS_Portal_Problem_UpdateOrderFailed_InvalidOrderState"
            },
            {SiEStringResource.Problem_UpdateUserAccount, "IDS_Portal_ProblemUpdateUserAccount"},
            {SiEStringResource.Problem_UploadFailed, "IDS_Portal_Problem_UploadFailed"},
            {SiEStringResource.Problem_UploadFile, "IDS_Portal_Problem_UploadFile"},
            {SiEStringResource.Problem_UploadFileFailed, "IDS_Portal_Problem_UploadFileFailed"},
            {SiEStringResource.Problem_UploadInfiniDentFile, "IDS_Portal_Problem_UploadInfiniDentFile"},
            {SiEStringResource.Problem_UserLogout, "IDS_Portal_Problem_UserLogout"},
            {
                SiEStringResource.Problem_UsernameOrPasswordIncorrect,
                "IDS_Portal_Problem_UsernameOrPasswordIncorrect"
            },
            {
                SiEStringResource.Problem_UserShouldResetPassword,
                "IDS_Portal_Problem_UserShouldResetPassword"
            },
            {
                SiEStringResource.Problem_WorkstationInitializationFailed,
                "IDS_Portal_Problem_WorkstationInitializationFailed"
            },
            {
                SiEStringResource.Problem_WorkstationUpdateFailed,
                "IDS_Portal_Problem_WorkstationUpdateFailed"
            },
            {SiEStringResource.Problem_WorkstationLoginChat, "IDS_Portal_Problem_WorkstationLoginChat"},
            {
                SiEStringResource.Problem_WorkstationLoginFailed,
                "IDS_Portal_Problem_WorkstationLoginFailed"
            },
            {
                SiEStringResource.Problem_WorkstationLoginPortalClient,
                "IDS_Portal_Problem_WorkstationLoginPortalClient"
            },
            {SiEStringResource.Problem_WorkstationLogout, "IDS_Portal_Problem_WorkstationLogout"},
            {SiEStringResource.Problem_WrongCredentials, "IDS_Portal_Problem_WrongCredentials"},
            {
                SiEStringResource.Problem_WrongWebserviceVersion,
                "IDS_Portal_Problem_WrongWebserviceVersion"
            },
            {SiEStringResource.Purchaser, "IDS_Portal_Purchaser"},
            {SiEStringResource.QuestionHistory, "IDS_PortalChat_QuestionHistory"},
            {SiEStringResource.RegisterToEvvovikConnect, "IDS_Portal_RegisterToEvvovikConnect"},
            {SiEStringResource.RemainingTimeLeft, "IDS_Portal_RemainingTime_Left"},
            {SiEStringResource.Rejected, "IDS_Portal_Rejected"},
            {SiEStringResource.Recipient, "IDS_Portal_Recipient"},
            {SiEStringResource.Remove_Order_failed, "IDS_Portal_Remove_Order_failed"},
            {SiEStringResource.Restoration_Files, "IDS_Portal_Restoration_Files"},
            {SiEStringResource.RestorationInfoTitle, "IDS_Portal_Restoration_Info_Title"},
            {
                SiEStringResource.RestorationInfoTitleWithoutPatient,
                "IDS_Portal_Restorations_Header"
            },
            {SiEStringResource.RestorationType, "IDS_Portal_RestorationType"},
            {SiEStringResource.Return_Date, "IDS_Portal_Return_Date"},
            {SiEStringResource.ReturnDate_Header, "IDS_Portal_Return_Date_Header"},
            {SiEStringResource.second_short, "IDS_Portal_second_short"},
            {SiEStringResource.second, "IDS_Portal_second"},
            {SiEStringResource.seconds_remaining, "IDS_Portal_seconds_remaining"},
            {SiEStringResource.seconds, "IDS_Portal_seconds"},
            {SiEStringResource.Select_a_Restoration_File, "IDS_Portal_Select_a_Restoration_File"},
            {SiEStringResource.Select_case_file, "IDS_Portal_Select_case_file"},
            {SiEStringResource.SelectChatFile, "IDS_PortalChat_SelectChatFile"},
            {SiEStringResource.Shipping_Address, "IDS_Portal_Shipping_Address"},
            {SiEStringResource.EvvovikConnectPortal, "IDS_Portal_EvvovikConnect"},
            {
                SiEStringResource.statutory_health_insurance,
                "IDS_Portal_statutory_health_insurance"
            },
            {SiEStringResource.Stump_Shade, "IDS_Portal_Stump_Shade"},
            {SiEStringResource.SubmitOrderCartWindowTitle, "IDS_Portal_SubmitCart_WindowTitle"},
            {SiEStringResource.Time, "IDS_Portal_Time"},
            {SiEStringResource.Today, "IDS_Portal_Today"},
            {SiEStringResource.Tomorrow, "IDS_Portal_Tomorrow"},
            {SiEStringResource.TooManyFilesSelected, "IDS_Portal_TooManyFilesSelected"},
            {SiEStringResource.ToothNumber, "IDS_Portal_ToothNumber"},
            {SiEStringResource.Unknown_Error, "IDS_Portal_Unknown_Error"},
            {SiEStringResource.unknown, "IDS_Portal_unknown"},
            {SiEStringResource.Update_Order_List, "IDS_Portal_UpdateOrderList"},
            {SiEStringResource.UploadRemainingTimeLeft, "IDS_Portal_UploadRemainingTimeLeft"},
            {SiEStringResource.UserName, "IDS_Portal_UserName"},
            {SiEStringResource.Verification, "IDS_Portal_Verification"},
            {SiEStringResource.VerifyUpload, "IDS_Portal_VerifyUpload"},
            {SiEStringResource.WaitForConversion, "IDS_Portal_WaitForConversion"},
            {SiEStringResource.WorkstationLoginFailed, "IDS_Portal_WorkstationLoginFailed"},
            {SiEStringResource.Workticket, "IDS_Portal_Workticket"},
            {SiEStringResource.WorkticketTitle, "IDS_Portal_Workticket_Title"},
            {SiEStringResource.WrongCameraScan, "IDS_Portal_WrongCameraScan"},
            {SiEStringResource.Your_Comment, "IDS_Portal_Comment_Header"},
            {SiEStringResource.YourPassword, "IDS_Portal_YourPassword"},
            {SiEStringResource.YourUserName, "IDS_Portal_YourUserName"},
            {SiEStringResource.Yes, "IDS_Portal_Yes"},
            {SiEStringResource.FullNameWithTitle, "IDS_Portal_FullNameWithTitle"},
            {
                SiEStringResource.Problem_AddImageCatalogs, "IDS_Portal_Problem_AddImageCatalogs"
            }
            };

                }
            }
            catch (Exception ex)
            {
                // Logging is skipped when no handler was set. The failure then shows only as
                // GetResourceString returning member names instead of texts.
                if (messageHandler != null)
                {
                    // Only the exception message is passed on, without its type or stack trace.
                    // Because each lookup calls the init method again, a failure that persists is
                    // retried and logged once per lookup.
                    messageHandler.LogError(string.Format("Error Init Dictionary: Exception in InitDictEnumtoString: {0}", ex.Message));
                }
            }
        }

        /// <summary>
        /// Builds the bitmap table in one collection initializer. Each value is TryFindResource's
        /// result with an as cast, so a key the application's resources do not hold, or hold with
        /// another type, is stored as null rather than throwing. There is no catch here: a
        /// duplicate key or a null Application.Current ends the build with an exception that
        /// propagates to the caller and leaves the field null.
        /// </summary>
        private void initDictEnumtoImage()
        {
            // The resources are looked up only here. A bitmap added to the application resources
            // later is seen only after Close drops this table and the next image request rebuilds
            // it.
            dictEnumtoImage = new Dictionary<ImageResource, BitmapImage>
                                  {
									   {ImageResource.PortalCommon_Error, Application.Current.TryFindResource("IDI_PortalCommon_Error") as BitmapImage},
									   {ImageResource.PortalCommon_PDF, Application.Current.TryFindResource("IDI_PortalCommon_PDF") as BitmapImage},
									   {ImageResource.PortalCommon_AddBridgeElement32, Application.Current.TryFindResource("IDI_PortalCommon_AddBridgeElement32") as BitmapImage},
									   {ImageResource.PortalCommon_BridgeFramework32, Application.Current.TryFindResource("IDI_PortalCommon_BridgeFramework32") as BitmapImage},
									   {ImageResource.PortalCommon_AddExtraInformation45, Application.Current.TryFindResource("IDI_PortalCommon_AddExtraInformation45") as BitmapImage},
									   {ImageResource.PortalCommon_AddToCart45, Application.Current.TryFindResource("IDI_PortalCommon_AddToCart45") as BitmapImage},
									   {ImageResource.PortalCommon_AidApply45, Application.Current.TryFindResource("IDI_PortalCommon_AidApply45") as BitmapImage},
									   {ImageResource.PortalCommon_CheckboxOff, Application.Current.TryFindResource("IDI_PortalCommon_CheckboxOff") as BitmapImage},
									   {ImageResource.PortalCommon_CheckboxOn, Application.Current.TryFindResource("IDI_PortalCommon_CheckboxOn") as BitmapImage},
									   {ImageResource.PortalCommon_CheckOrder45, Application.Current.TryFindResource("IDI_PortalCommon_CheckOrder45") as BitmapImage},
									   {ImageResource.PortalCommon_ColorShade45, Application.Current.TryFindResource("IDI_PortalCommon_ColorShade45") as BitmapImage},
									   {ImageResource.PortalCommon_ColorSystem45, Application.Current.TryFindResource("IDI_PortalCommon_ColorSystem45") as BitmapImage},
									   {ImageResource.PortalCommon_Connect100PercentIcon, Application.Current.TryFindResource("IDI_PortalCommon_Connect100PercentIcon") as BitmapImage},
									   {ImageResource.PortalCommon_Connect45, Application.Current.TryFindResource("IDI_PortalCommon_Connect45") as BitmapImage},
									   {ImageResource.PortalCommon_ConnectCopyIcon, Application.Current.TryFindResource("IDI_PortalCommon_ConnectCopyIcon") as BitmapImage},
									   {ImageResource.PortalCommon_ConnectIconHover, Application.Current.TryFindResource("IDI_PortalCommon_ConnectIconHover") as BitmapImage},
									   {ImageResource.PortalCommon_ConnectInstallFail, Application.Current.TryFindResource("IDI_PortalCommon_ConnectInstallFail") as BitmapImage},
									   {ImageResource.PortalCommon_ConnectInstallIntroduction, Application.Current.TryFindResource("IDI_PortalCommon_ConnectInstallIntroduction") as BitmapImage},
									   {ImageResource.PortalCommon_ConnectInstallLicense, Application.Current.TryFindResource("IDI_PortalCommon_ConnectInstallLicense") as BitmapImage},
									   {ImageResource.PortalCommon_ConnectInstallNumber1, Application.Current.TryFindResource("IDI_PortalCommon_ConnectInstallNumber1") as BitmapImage},
									   {ImageResource.PortalCommon_ConnectInstallNumber2, Application.Current.TryFindResource("IDI_PortalCommon_ConnectInstallNumber2") as BitmapImage},
									   {ImageResource.PortalCommon_ConnectInstallNumber3, Application.Current.TryFindResource("IDI_PortalCommon_ConnectInstallNumber3") as BitmapImage},
									   {ImageResource.PortalCommon_ConnectInstallNumber4, Application.Current.TryFindResource("IDI_PortalCommon_ConnectInstallNumber4") as BitmapImage},
									   {ImageResource.PortalCommon_ConnectInstallNumber5, Application.Current.TryFindResource("IDI_PortalCommon_ConnectInstallNumber5") as BitmapImage},
									   {ImageResource.PortalCommon_ConnectInstallOK, Application.Current.TryFindResource("IDI_PortalCommon_ConnectInstallOK") as BitmapImage},
									   {ImageResource.PortalCommon_ConnectPageWidthIcon, Application.Current.TryFindResource("IDI_PortalCommon_ConnectPageWidthIcon") as BitmapImage},
									   {ImageResource.PortalCommon_ConnectPrintIcon, Application.Current.TryFindResource("IDI_PortalCommon_ConnectPrintIcon") as BitmapImage},
									   {ImageResource.PortalCommon_ConnectQuit45, Application.Current.TryFindResource("IDI_PortalCommon_ConnectQuit45") as BitmapImage},
									   {ImageResource.PortalCommon_ConnectSinglePageIcon, Application.Current.TryFindResource("IDI_PortalCommon_ConnectSinglePageIcon") as BitmapImage},
									   {ImageResource.PortalCommon_ConnectTwoPagesIcon, Application.Current.TryFindResource("IDI_PortalCommon_ConnectTwoPagesIcon") as BitmapImage},
									   {ImageResource.PortalCommon_ConnectZoomInIcon, Application.Current.TryFindResource("IDI_PortalCommon_ConnectZoomInIcon") as BitmapImage},
									   {ImageResource.PortalCommon_ConnectZoomOutIcon, Application.Current.TryFindResource("IDI_PortalCommon_ConnectZoomOutIcon") as BitmapImage},
									   {ImageResource.PortalCommon_CreateOrder45, Application.Current.TryFindResource("IDI_PortalCommon_CreateOrder45") as BitmapImage},
									   {ImageResource.PortalCommon_CrownCap45, Application.Current.TryFindResource("IDI_PortalCommon_CrownCap45") as BitmapImage},
									   {ImageResource.PortalCommon_DummyIcon45, Application.Current.TryFindResource("IDI_PortalCommon_DummyIcon45") as BitmapImage},
									   {ImageResource.PortalCommon_EnterOrderData45, Application.Current.TryFindResource("IDI_PortalCommon_EnterOrderData45") as BitmapImage},
									   {ImageResource.PortalCommon_ExtraInformation45, Application.Current.TryFindResource("IDI_PortalCommon_ExtraInformation45") as BitmapImage},
									   {ImageResource.PortalCommon_FilterOpen45, Application.Current.TryFindResource("IDI_PortalCommon_FilterOpen45") as BitmapImage},
									   {ImageResource.PortalCommon_FilterAccepted45, Application.Current.TryFindResource("IDI_PortalCommon_FilterAccepted45") as BitmapImage},
									   {ImageResource.PortalCommon_FilterRejected45, Application.Current.TryFindResource("IDI_PortalCommon_FilterRejected45") as BitmapImage},
									   {ImageResource.PortalCommon_LoadPatient45, Application.Current.TryFindResource("IDI_PortalCommon_LoadPatient45") as BitmapImage},
									   {ImageResource.PortalCommon_Login45, Application.Current.TryFindResource("IDI_PortalCommon_Login45") as BitmapImage},
									   {ImageResource.PortalCommon_Network45, Application.Current.TryFindResource("IDI_PortalCommon_Network45") as BitmapImage},
									   {ImageResource.PortalCommon_Order45, Application.Current.TryFindResource("IDI_PortalCommon_Order45") as BitmapImage},
									   {ImageResource.PortalCommon_OrderData45, Application.Current.TryFindResource("IDI_PortalCommon_OrderData45") as BitmapImage},
									   {ImageResource.PortalCommon_OrderInfo45, Application.Current.TryFindResource("IDI_PortalCommon_OrderInfo45") as BitmapImage},
									   {ImageResource.PortalCommon_OrderList45, Application.Current.TryFindResource("IDI_PortalCommon_OrderList45") as BitmapImage},
									   {ImageResource.PortalCommon_Patient45, Application.Current.TryFindResource("IDI_PortalCommon_Patient45") as BitmapImage},
									   {ImageResource.PortalCommon_PatientsIndex45, Application.Current.TryFindResource("IDI_PortalCommon_PatientsIndex45") as BitmapImage},
									   {ImageResource.PortalCommon_Print45, Application.Current.TryFindResource("IDI_PortalCommon_Print45") as BitmapImage},
									   {ImageResource.PortalCommon_Restoration45, Application.Current.TryFindResource("IDI_PortalCommon_Restoration45") as BitmapImage},
									   {ImageResource.PortalCommon_RestorationTypeCrownCaninus32, Application.Current.TryFindResource("IDI_PortalCommon_RestorationTypeCrownCaninus32") as BitmapImage},
									   {ImageResource.PortalCommon_RestorationTypeCrownIncisivus32, Application.Current.TryFindResource("IDI_PortalCommon_RestorationTypeCrownIncisivus32") as BitmapImage},
									   {ImageResource.PortalCommon_RestorationTypeCrownMolar32, Application.Current.TryFindResource("IDI_PortalCommon_RestorationTypeCrownMolar32") as BitmapImage},
									   {ImageResource.PortalCommon_RestorationTypeCrownPremolar32, Application.Current.TryFindResource("IDI_PortalCommon_RestorationTypeCrownPremolar32") as BitmapImage},
									   {ImageResource.PortalCommon_RestorationTypeCrown32, Application.Current.TryFindResource("IDI_PortalCommon_RestorationTypeCrown32") as BitmapImage},
									   {ImageResource.PortalCommon_RestorationTypeInlay32, Application.Current.TryFindResource("IDI_PortalCommon_RestorationTypeInlay32") as BitmapImage},
									   {ImageResource.PortalCommon_RestorationTypeVeneer32, Application.Current.TryFindResource("IDI_PortalCommon_RestorationTypeVeneer32") as BitmapImage},
									   {ImageResource.PortalCommon_RestorationTypeAbutmentCaninus32, Application.Current.TryFindResource("IDI_PortalCommon_RestorationTypeAbutmentFrameworkCaninus32") as BitmapImage},
									   {ImageResource.PortalCommon_RestorationTypeAbutmentIncisivus32, Application.Current.TryFindResource("IDI_PortalCommon_RestorationTypeAbutmentFrameworkIncisivus32") as BitmapImage},
									   {ImageResource.PortalCommon_RestorationTypeAbutmentMolar32, Application.Current.TryFindResource("IDI_PortalCommon_RestorationTypeAbutmentFrameworkMolar32") as BitmapImage},
									   {ImageResource.PortalCommon_RestorationTypeAbutmentPremolar32, Application.Current.TryFindResource("IDI_PortalCommon_RestorationTypeAbutmentFrameworkPremolar32") as BitmapImage},
									   {ImageResource.PortalCommon_RestorationTypeFrameworkCaninus32, Application.Current.TryFindResource("IDI_PortalCommon_RestorationTypeFrameworkCaninus32") as BitmapImage},
									   {ImageResource.PortalCommon_RestorationTypeFrameworkMolar32, Application.Current.TryFindResource("IDI_PortalCommon_RestorationTypeFrameworkMolar32") as BitmapImage},
									   {ImageResource.PortalCommon_RestorationTypeAbutmentFrameworkCaninus32, Application.Current.TryFindResource("IDI_PortalCommon_RestorationTypeAbutmentFrameworkCaninus32") as BitmapImage},
									   {ImageResource.PortalCommon_RestorationTypeAbutmentFrameworkIncisivus32, Application.Current.TryFindResource("IDI_PortalCommon_RestorationTypeAbutmentFrameworkIncisivus32") as BitmapImage},
									   {ImageResource.PortalCommon_RestorationTypeAbutmentFrameworkMolar32, Application.Current.TryFindResource("IDI_PortalCommon_RestorationTypeAbutmentFrameworkMolar32") as BitmapImage},
									   {ImageResource.PortalCommon_RestorationTypeAbutmentFrameworkPremolar32, Application.Current.TryFindResource("IDI_PortalCommon_RestorationTypeAbutmentFrameworkPremolar32") as BitmapImage},
									   {ImageResource.PortalCommon_RestorationTypePonticFrameworkCaninus32, Application.Current.TryFindResource("IDI_PortalCommon_RestorationTypePonticFrameworkCaninus32") as BitmapImage},
									   {ImageResource.PortalCommon_RestorationTypePonticFrameworkIncisivus32, Application.Current.TryFindResource("IDI_PortalCommon_RestorationTypePonticFrameworkIncisivus32") as BitmapImage},
									   {ImageResource.PortalCommon_RestorationTypePonticFrameworkMolar32, Application.Current.TryFindResource("IDI_PortalCommon_RestorationTypePonticFrameworkMolar32") as BitmapImage},
									   {ImageResource.PortalCommon_RestorationTypePonticFrameworkPremolar32, Application.Current.TryFindResource("IDI_PortalCommon_RestorationTypePonticFrameworkPremolar32") as BitmapImage},
									   {ImageResource.PortalCommon_RestorationTypeFrameworkPremolar32, Application.Current.TryFindResource("IDI_PortalCommon_RestorationTypeFrameworkPremolar32") as BitmapImage},
									   {ImageResource.PortalCommon_RestorationTypeFrameworkIncisivus32, Application.Current.TryFindResource("IDI_PortalCommon_RestorationTypeFrameworkIncisivus32") as BitmapImage},
									   {ImageResource.PortalCommon_RestorationTypePonticCaninus32, Application.Current.TryFindResource("IDI_PortalCommon_RestorationTypePonticCaninus32") as BitmapImage},
									   {ImageResource.PortalCommon_RestorationTypePonticIncisivus32, Application.Current.TryFindResource("IDI_PortalCommon_RestorationTypePonticIncisivus32") as BitmapImage},
									   {ImageResource.PortalCommon_RestorationTypePonticMolar32, Application.Current.TryFindResource("IDI_PortalCommon_RestorationTypePonticMolar32") as BitmapImage},
									   {ImageResource.PortalCommon_RestorationTypePonticPremolar32, Application.Current.TryFindResource("IDI_PortalCommon_RestorationTypePonticPremolar32") as BitmapImage},
									   {ImageResource.PortalCommon_RestorationTypeVeneerCaninus32, Application.Current.TryFindResource("IDI_PortalCommon_RestorationTypeVeneerCaninus32") as BitmapImage},
									   {ImageResource.PortalCommon_RestorationTypeVeneerPremolar32, Application.Current.TryFindResource("IDI_PortalCommon_RestorationTypeVeneerPremolar32") as BitmapImage},
									   {ImageResource.PortalCommon_RestorationTypeVeneerIncisivus32, Application.Current.TryFindResource("IDI_PortalCommon_RestorationTypeVeneerIncisivus32") as BitmapImage},
									   {ImageResource.PortalCommon_RestorationTypeImplant45, Application.Current.TryFindResource("IDI_PortalCommon_SiRScanbodyTiscan45") as BitmapImage},
									   {ImageResource.PortalCommon_ScrollArrowsSLeft, Application.Current.TryFindResource("IDI_PortalCommon_ScrollArrowsSLeft") as BitmapImage},
									   {ImageResource.PortalCommon_ScrollArrowsSRight, Application.Current.TryFindResource("IDI_PortalCommon_ScrollArrowsSRight") as BitmapImage},
									   {ImageResource.PortalCommon_ScrollArrowsWLeft, Application.Current.TryFindResource("IDI_PortalCommon_ScrollArrowsWLeft") as BitmapImage},
									   {ImageResource.PortalCommon_ScrollArrowsWRight, Application.Current.TryFindResource("IDI_PortalCommon_ScrollArrowsWRight") as BitmapImage},
									   {ImageResource.PortalCommon_StartScreenConnect, Application.Current.TryFindResource("IDI_PortalCommon_StartScreenConnect") as BitmapImage},
									   {ImageResource.PortalCommon_SubmitCart45, Application.Current.TryFindResource("IDI_PortalCommon_SubmitCart45") as BitmapImage},
									   {ImageResource.PortalCommon_ViewOrder45, Application.Current.TryFindResource("IDI_PortalCommon_ViewOrder45") as BitmapImage},
									   {ImageResource.PortalCommon_WorkTicket45, Application.Current.TryFindResource("IDI_PortalCommon_WorkTicket45") as BitmapImage},
									   {ImageResource.PortalCommon_Word, Application.Current.TryFindResource("IDI_PortalCommon_Word") as BitmapImage},
									   {ImageResource.PortalCommon_WorkingTicket, Application.Current.TryFindResource("IDI_PortalCommon_WorkingTicket") as BitmapImage},
									   {ImageResource.PortalCommon_XLS, Application.Current.TryFindResource("IDI_PortalCommon_XLS") as BitmapImage},
									   {ImageResource.PortalCommon_SiRSingleTooth, Application.Current.TryFindResource("IDI_PortalCommon_SiRSingleTooth45") as BitmapImage},
									   {ImageResource.PortalChat_AvatarMale, Application.Current.TryFindResource("IDI_PortalChat_SiRChatAvatarMale") as BitmapImage},
									   {ImageResource.PortalChat_AvatarFemale, Application.Current.TryFindResource("IDI_PortalChat_SiRChatAvatarFemale") as BitmapImage},
									   {ImageResource.PortalChat_AvatarCompany, Application.Current.TryFindResource("IDI_PortalChat_SiRChatAvatarCustomer") as BitmapImage},
									   {ImageResource.PortalChat_ChatLab32, Application.Current.TryFindResource("IDI_PortalChat_SiRChatLab32") as BitmapImage},
                                  };

        }

        /// <summary>
        /// Follows the bitmap-table pattern, but the table is static and holds ImageBrush values;
        /// unresolved or differently typed resources are stored as null. Its entries stop at
        /// PortalCommon_ScrollBarVThumbTHover (59). Members from Camera onward and the
        /// SubMenuOrderCart alias therefore get an empty brush, while SubMenuOrderData and
        /// SubMenuSendOrder hit existing entries.
        /// </summary>
        private static void InitDictEnumtoImageBrush()
        {
            // An exception here, for example from a duplicate key, propagates out of the
            // DictEnumtoImageBrush getter and leaves the static field null. The next brush request
            // then retries the build.
            dictEnumtoImageBrush = new Dictionary<PortalClientResourceManager.SiEImageBrushResource, ImageBrush>
            {
                
			    {SiEImageBrushResource.PortalStepMenu_Login, Application.Current.TryFindResource("IDI_PortalStepMenu_Login") as ImageBrush},
			    {SiEImageBrushResource.PortalStepMenu_CreateOrder, Application.Current.TryFindResource("IDI_PortalStepMenu_CreateOrder") as ImageBrush},
			    {SiEImageBrushResource.PortalStepMenu_CheckRestorationData, Application.Current.TryFindResource("IDI_PortalStepMenu_CheckRestorationData") as ImageBrush},
			    {SiEImageBrushResource.PortalStepMenu_EnterOrderData, Application.Current.TryFindResource("IDI_PortalStepMenu_EnterOrderData") as ImageBrush},
			    {SiEImageBrushResource.PortalStepMenu_AddExtraInformation, Application.Current.TryFindResource("IDI_PortalStepMenu_AddExtraInformation") as ImageBrush},
			    {SiEImageBrushResource.PortalStepMenu_AddToCart, Application.Current.TryFindResource("IDI_PortalStepMenu_AddToCart") as ImageBrush},
			    {SiEImageBrushResource.PortalStepMenu_UpdateCart, Application.Current.TryFindResource("IDI_PortalStepMenu_UpdateCart") as ImageBrush},
			    {SiEImageBrushResource.PortalStepMenu_SubmitCart, Application.Current.TryFindResource("IDI_PortalStepMenu_SubmitCart") as ImageBrush},
			    {SiEImageBrushResource.PortalStepMenu_ViewOrderList, Application.Current.TryFindResource("IDI_PortalStepMenu_ViewOrderList") as ImageBrush},
			    {SiEImageBrushResource.PortalStepMenu_ViewOrder, Application.Current.TryFindResource("IDI_PortalStepMenu_ViewOrder") as ImageBrush},
			    {SiEImageBrushResource.PortalStepMenu_ViewWorkTicket, Application.Current.TryFindResource("IDI_PortalStepMenu_ViewWorkTicket") as ImageBrush},
			    {SiEImageBrushResource.PortalStepMenu_PrintWorkTicket, Application.Current.TryFindResource("IDI_PortalStepMenu_PrintWorkTicket") as ImageBrush},
			    {SiEImageBrushResource.PortalStepMenu_ViewRestorationData, Application.Current.TryFindResource("IDI_PortalStepMenu_ViewRestorationData") as ImageBrush},
			    {SiEImageBrushResource.PortalStepMenu_ViewOrderData, Application.Current.TryFindResource("IDI_PortalStepMenu_ViewOrderData") as ImageBrush},
			    {SiEImageBrushResource.PortalStepMenu_ViewExtraInformation, Application.Current.TryFindResource("IDI_PortalStepMenu_ViewExtraInformation") as ImageBrush},
			    {SiEImageBrushResource.PortalStepMenu_ChangeUser, Application.Current.TryFindResource("IDI_PortalStepMenu_ChangeUser") as ImageBrush},
			    {SiEImageBrushResource.PortalStepMenu_NewUser, Application.Current.TryFindResource("IDI_PortalStepMenu_NewUser") as ImageBrush},
			    {SiEImageBrushResource.PortalStepMenu_Close, Application.Current.TryFindResource("IDI_PortalStepMenu_Close") as ImageBrush},
			    {SiEImageBrushResource.PortalStepMenu_RestorationData, Application.Current.TryFindResource("IDI_PortalStepMenu_RestorationData") as ImageBrush},
			    {SiEImageBrushResource.PortalStepMenu_OrderData, Application.Current.TryFindResource("IDI_PortalStepMenu_OrderData") as ImageBrush},
			    {SiEImageBrushResource.PortalStepMenu_ExtraInformation, Application.Current.TryFindResource("IDI_PortalStepMenu_ExtraInformation") as ImageBrush},
			    {SiEImageBrushResource.PortalStepMenu_Back, Application.Current.TryFindResource("IDI_PortalStepMenu_Back") as ImageBrush},
			    {SiEImageBrushResource.PortalStepMenu_Next, Application.Current.TryFindResource("IDI_PortalStepMenu_Next") as ImageBrush},
			    {SiEImageBrushResource.PortalStepMenu_WaitIndicator, Application.Current.TryFindResource("IDI_PortalStepMenu_WaitIndicator") as ImageBrush},
			    {SiEImageBrushResource.PortalStepMenu_Accept, Application.Current.TryFindResource("IDI_PortalStepMenu_Accept") as ImageBrush},
			    {SiEImageBrushResource.PortalStepMenu_RequestModel, Application.Current.TryFindResource("IDI_PortalStepMenu_RequestModel") as ImageBrush},
			    {SiEImageBrushResource.PortalStepMenu_CheckModel, Application.Current.TryFindResource("IDI_PortalStepMenu_CheckModel") as ImageBrush},
			    {SiEImageBrushResource.PortalStepMenu_Confirm, Application.Current.TryFindResource("IDI_PortalStepMenu_Confirm") as ImageBrush},
			    {SiEImageBrushResource.PortalStepMenu_Cancel, Application.Current.TryFindResource("IDI_PortalStepMenu_Cancel") as ImageBrush},
			    {SiEImageBrushResource.PortalStepMenu_DownloadProgress, Application.Current.TryFindResource("IDI_PortalStepMenu_RestorationData") as ImageBrush},
			    {SiEImageBrushResource.PortalStepMenu_SiRCheckCaseview, Application.Current.TryFindResource("IDI_PortalStepMenu_SiRCheckCaseview") as ImageBrush},
			    {SiEImageBrushResource.PortalStepMenu_SiRDataCasedownload, Application.Current.TryFindResource("IDI_PortalStepMenu_SiRDataCasedownload") as ImageBrush},
			    {SiEImageBrushResource.PortalStepMenu_SiROverview, Application.Current.TryFindResource("IDI_PortalStepMenu_SiROverview") as ImageBrush},
			    {SiEImageBrushResource.PortalStepMenu_SiRViewCart, Application.Current.TryFindResource("IDI_PortalStepMenu_SiRViewCart") as ImageBrush},
			    {SiEImageBrushResource.PortalStepMenu_SiRUpdatelist, Application.Current.TryFindResource("IDI_PortalStepMenu_SiRUpdatelist") as ImageBrush},
			    {SiEImageBrushResource.PortalStepMenu_SiRSearch, Application.Current.TryFindResource("IDI_PortalStepMenu_SiRSearch") as ImageBrush},
			    {SiEImageBrushResource.PortalCommon_ScrollBarHScrollC, Application.Current.TryFindResource("IDI_PortalCommon_ScrollBarHScrollC") as ImageBrush},
			    {SiEImageBrushResource.PortalCommon_ScrollBarHScrollCHover, Application.Current.TryFindResource("IDI_PortalCommon_ScrollBarHScrollCHover") as ImageBrush},
			    {SiEImageBrushResource.PortalCommon_ScrollBarHScrollL, Application.Current.TryFindResource("IDI_PortalCommon_ScrollBarHScrollL") as ImageBrush},
			    {SiEImageBrushResource.PortalCommon_ScrollBarHScrollLHover, Application.Current.TryFindResource("IDI_PortalCommon_ScrollBarHScrollLHover") as ImageBrush},
			    {SiEImageBrushResource.PortalCommon_ScrollBarHScrollR, Application.Current.TryFindResource("IDI_PortalCommon_ScrollBarHScrollR") as ImageBrush},
			    {SiEImageBrushResource.PortalCommon_ScrollBarHScrollRHover, Application.Current.TryFindResource("IDI_PortalCommon_ScrollBarHScrollRHover") as ImageBrush},
			    {SiEImageBrushResource.PortalCommon_ScrollBarHThumbC, Application.Current.TryFindResource("IDI_PortalCommon_ScrollBarHThumbC") as ImageBrush},
			    {SiEImageBrushResource.PortalCommon_ScrollBarHThumbCHover, Application.Current.TryFindResource("IDI_PortalCommon_ScrollBarHThumbCHover") as ImageBrush},
			    {SiEImageBrushResource.PortalCommon_ScrollBarHThumbL, Application.Current.TryFindResource("IDI_PortalCommon_ScrollBarHThumbL") as ImageBrush},
			    {SiEImageBrushResource.PortalCommon_ScrollBarHThumbLHover, Application.Current.TryFindResource("IDI_PortalCommon_ScrollBarHThumbLHover") as ImageBrush},
			    {SiEImageBrushResource.PortalCommon_ScrollBarHThumbR, Application.Current.TryFindResource("IDI_PortalCommon_ScrollBarHThumbR") as ImageBrush},
			    {SiEImageBrushResource.PortalCommon_ScrollBarHThumbRHover, Application.Current.TryFindResource("IDI_PortalCommon_ScrollBarHThumbRHover") as ImageBrush},
			    {SiEImageBrushResource.PortalCommon_ScrollBarVScrollB, Application.Current.TryFindResource("IDI_PortalCommon_ScrollBarVScrollB") as ImageBrush},
			    {SiEImageBrushResource.PortalCommon_ScrollBarVScrollBHover, Application.Current.TryFindResource("IDI_PortalCommon_ScrollBarVScrollBHover") as ImageBrush},
			    {SiEImageBrushResource.PortalCommon_ScrollBarVScrollC, Application.Current.TryFindResource("IDI_PortalCommon_ScrollBarVScrollC") as ImageBrush},
			    {SiEImageBrushResource.PortalCommon_ScrollBarVScrollCHover, Application.Current.TryFindResource("IDI_PortalCommon_ScrollBarVScrollCHover") as ImageBrush},
			    {SiEImageBrushResource.PortalCommon_ScrollBarVScrollT, Application.Current.TryFindResource("IDI_PortalCommon_ScrollBarVScrollT") as ImageBrush},
			    {SiEImageBrushResource.PortalCommon_ScrollBarVScrollTHover, Application.Current.TryFindResource("IDI_PortalCommon_ScrollBarVScrollTHover") as ImageBrush},
			    {SiEImageBrushResource.PortalCommon_ScrollBarVThumbB, Application.Current.TryFindResource("IDI_PortalCommon_ScrollBarVThumbB") as ImageBrush},
			    {SiEImageBrushResource.PortalCommon_ScrollBarVThumbBHover, Application.Current.TryFindResource("IDI_PortalCommon_ScrollBarVThumbBHover") as ImageBrush},
			    {SiEImageBrushResource.PortalCommon_ScrollBarVThumbC, Application.Current.TryFindResource("IDI_PortalCommon_ScrollBarVThumbC") as ImageBrush},
			    {SiEImageBrushResource.PortalCommon_ScrollBarVThumbCHover, Application.Current.TryFindResource("IDI_PortalCommon_ScrollBarVThumbCHover") as ImageBrush},
			    {SiEImageBrushResource.PortalCommon_ScrollBarVThumbT, Application.Current.TryFindResource("IDI_PortalCommon_ScrollBarVThumbT") as ImageBrush},
			    {SiEImageBrushResource.PortalCommon_ScrollBarVThumbTHover, Application.Current.TryFindResource("IDI_PortalCommon_ScrollBarVThumbTHover") as ImageBrush},
                
            };
        }

        /// <summary>
        /// The key check separates two cases. A member with no table entry gets a fresh empty
        /// BitmapImage. A member whose resource was not found returns the stored null, which
        /// GetResourceImage then replaces as well. Each call for a member without an entry
        /// allocates a new BitmapImage.
        /// </summary>
        private BitmapImage translateEnumtoImage(ImageResource enumImage)
        {
            // DictEnumtoImage is read twice here, but only the first read can build the table; the
            // second finds the field already set.
            return DictEnumtoImage.ContainsKey(enumImage) ? DictEnumtoImage[enumImage] : new BitmapImage();
        }

        /// <summary>
        /// Follows the same rule as translateEnumtoImage with the test inverted: no entry gives a
        /// new ImageBrush, and an entry gives the stored value, which may be null. For
        /// SubMenuOrderCart (77) the first branch applies; for SubMenuOrderData (3) the second
        /// returns the stored step-menu brush.
        /// </summary>
        private static ImageBrush TranslateEnumtoImageBrush(SiEImageBrushResource EnumImage)
        {
            return !DictEnumtoImageBrush.ContainsKey(EnumImage) ? new ImageBrush() : DictEnumtoImageBrush[EnumImage];
        }
        /// <summary>
        /// An instance method, so callers go through Instance, unlike GetResourceImageBrush. Every
        /// path ends in a non-null BitmapImage: a stored bitmap, a new empty one for an absent
        /// entry or an unresolved resource, or a new empty one when building the table throws. A
        /// null check therefore cannot tell an empty result from a real image.
        /// </summary>
        public BitmapImage GetResourceImage(ImageResource enumImage)
        {
            try
            {
                var image = translateEnumtoImage(enumImage);
                // Replaces the null stored for keys that TryFindResource did not find, or found
                // with a type other than BitmapImage.
                return image ?? new BitmapImage();
            }
            catch
            {
                // Reached when building the bitmap table throws, for example when there is no
                // running WPF Application. A failed build is not cached, so the next call tries
                // again.
                return new BitmapImage();
            }
        }

        /// <summary>
        /// Static counterpart for brushes, callable without Instance. It does not return null: it
        /// returns a stored brush, a new empty ImageBrush for a member without an entry or with an
        /// unresolved resource, or a new one when the build throws. Empty results are fresh objects
        /// on every call, while found brushes are the cached objects shared by all callers.
        /// </summary>
        public static ImageBrush GetResourceImageBrush(SiEImageBrushResource EnumImage)
        {
            try
            {
                var image = TranslateEnumtoImageBrush(EnumImage);
                // The null coalescing covers entries whose resource was not resolved at build
                // time, for example when no resource named IDI_PortalStepMenu_SiRSearch exists.
                return image ?? new ImageBrush();
            }
            catch 
            {
                // The catch is untyped, so it covers build failures and any other exception. The
                // next call rebuilds, because nothing was cached.
                return new ImageBrush();
            }
        }
        #endregion

        #endregion

        #region cleanup

        /// <summary>
        /// Drops the string and bitmap caches so their next use rebuilds them; the brush cache and
        /// the singleton itself remain. Clear runs before the null assignment, so a string
        /// dictionary obtained earlier from DictEnumtoString is emptied too, which ResetDictionary
        /// does not do. Every exception is swallowed, so Close returns normally even if clearing
        /// fails.
        /// </summary>
        public void Close()
        {
            try
            {
                // Guarded because the string table may never have been built, or a failed build
                // may have left it null.
                if (_dictEnumtoString != null)
                    _dictEnumtoString.Clear();
                // Setting the field to null after Clear makes the next string lookup run
                // initDictEnumToString in full, including its AddResourceDictionary call.
                _dictEnumtoString = null;

                // The bitmap table belongs to this instance. Because the singleton is kept, its
                // next GetResourceImage call rebuilds the table from the application resources
                // present at that time.
                if (dictEnumtoImage != null)
                    dictEnumtoImage.Clear();
                dictEnumtoImage = null;
            }
            catch { }
        }
        #endregion
    }
}
