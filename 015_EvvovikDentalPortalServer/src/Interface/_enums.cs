/*
 * Defines the result and state codes that the portal server reports to callers, mostly one enum
 * per service operation, plus a few state enums such as session and overlay types. Most enums
 * carry DataContractAttribute, and DataContractSerializer writes such an enum by member name
 * rather than by number, so renaming a member changes what clients receive while reordering does
 * not. Numeric values still matter wherever a code is cast to or from int. Many enums use -1 for
 * an unexpected error, 0 for unknown, 1 for success, 2 for failure and higher values for specific
 * rejections. A member without an explicit value takes the previous value plus one, so inserting a
 * member shifts every later one.
 */
using System.Runtime.Serialization;
namespace Evvovik.DentalPortal.Server.Interface
{
	/// <summary>
	/// unknown takes 0 implicitly after -1, so the pairs run CreateOrder 1/2, UpdateOrder 3/4,
	/// AddOrder 5/6 and GetOrder 7/8, with InvalidSession at 9; one code set covers several order
	/// operations.
	/// </summary>
	[DataContractAttribute]
	public enum OrderResultCode
	{
		[EnumMember]
		unknownError = -1,
		[EnumMember]
		unknown,
		[EnumMember]
		CreateOrderSuccessful,
		[EnumMember]
		CreateOrderFailed,
		[EnumMember]
		UpdateOrderSuccessful,
		[EnumMember]
		UpdateOrderFailed,
		[EnumMember]
		AddOrderSuccessful,
		[EnumMember]
		AddOrderFailed,
		[EnumMember]
		GetOrderSuccessful,
		[EnumMember]
		GetOrderFailed,
		[EnumMember]
		InvalidSession
	}

	/// <summary>
	/// Visible is 0, so a field of this type that is never assigned reads as Visible rather than
	/// Pending.
	/// </summary>
	[DataContractAttribute]
	public enum OverlayVisibilityType
	{
		[EnumMember()]
		Visible = 0,
		[EnumMember()]
		Pending = 1,
	}

	/// <summary>
	/// Implicit values run PrepareDownloadSuccessful 1, PrepareDownloadFailed 2, InvalidSession 3,
	/// InvalidFileId 4, NoDxdSlavesOnline 5, InsufficientPermission 6 and IsArchived 7.
	/// </summary>
	public enum PrepareDownloadResultCode
	{
		[EnumMember]
		unknownError = -1,
		[EnumMember]
		unknown = 0,
		[EnumMember]
		PrepareDownloadSuccessful,
		[EnumMember]
		PrepareDownloadFailed,
		[EnumMember]
		InvalidSession,
		[EnumMember]
		InvalidFileId,
		[EnumMember]
		NoDxdSlavesOnline,
		[EnumMember]
		InsufficientPermission,
		[EnumMember]
		IsArchived
	}

	[DataContractAttribute]
	public enum RemoveFavoriteLabsResultCode
	{
		[EnumMember]
		unknownError = -1,
		[EnumMember]
		unknown = 0,
		[EnumMember]
		RemoveFavoriteLabsSuccessful,
		[EnumMember]
		RemoveFavoriteLabsFailed,
		[EnumMember]
		InvalidSession,
		[EnumMember]
		InvalidDentistId,
		[EnumMember]
		InsufficientPermission
	}

	/// <summary>
	/// DeleteDBError (5) and DeleteFilesystemError (6) are separate codes, so a caller can tell a
	/// database delete failure from a file-system delete failure; InvalidOrderId is 7 and
	/// InsufficientPermission 8.
	/// </summary>
	[DataContractAttribute]
	public enum RemoveFileResultCode
	{
		[EnumMember]
		unknownError = -1,
		[EnumMember]
		unknown = 0,
		[EnumMember]
		RemoveFileSuccessful,
		[EnumMember]
		RemoveFileFailed,
		[EnumMember]
		InvalidSession,
		[EnumMember]
		InvalidFileId,
		[EnumMember]
		DeleteDBError,
		[EnumMember]
		DeleteFilesystemError,
		[EnumMember]
		InvalidOrderId,
		[EnumMember]
		InsufficientPermission
	}

	/// <summary>
	/// OrderNotInCart (5) is distinct from InvalidOrderId (4): the first names an order that is not
	/// in the cart, the second an order id that is rejected.
	/// </summary>
	[DataContractAttribute]
	public enum RemoveOrderFromCartResultCode
	{
		[EnumMember]
		unknownError = -1,
		[EnumMember]
		unknown = 0,
		[EnumMember]
		RemoveOrderFromCartSuccessful,
		[EnumMember]
		RemoveOrderFromCartFailed,
		[EnumMember]
		InvalidSession,
		[EnumMember]
		InvalidOrderId,
		[EnumMember]
		OrderNotInCart,
		[EnumMember]
		InsufficientPermission
	}

	[DataContractAttribute]
	public enum RemoveRestorationResultCode
	{
		[EnumMember]
		unknownError = -1,
		[EnumMember]
		unknown = 0,
		[EnumMember]
		RemoveRestorationSuccessful,
		[EnumMember]
		RemoveRestoartionFailed,
		[EnumMember]
		InvalidSession,
		[EnumMember]
		InvalidOrderId,
		[EnumMember]
		InvalidRestorationId,
		[EnumMember]
		InsufficientPermission
	}

	[DataContractAttribute]
	public enum ReplaceRestorationResultCode
	{
		[EnumMember]
		unknownError = -1,
		[EnumMember]
		unknown = 0,
		[EnumMember]
		ReplaceRestorationSuccessful,
		[EnumMember]
		ReplaceRestorationFailed,
		[EnumMember]
		InvalidSession,
		[EnumMember]
		InsufficientPermission,
		[EnumMember]
		InvalidOrderId
	}

    /// <summary>
    /// Reports the outcome of a resend as a mail result, SendEmailSuccessfull 1 and SendEmailFailed
    /// 2, followed by InvalidLabLockUid at 4.
    /// </summary>
    [DataContractAttribute]
    public enum ResendLabLockInformationResultCode
    {
        [EnumMember]
        unknownError = -1,
        [EnumMember]
        unknown = 0,
        [EnumMember]
        SendEmailSuccessfull,
        [EnumMember]
        SendEmailFailed,
        [EnumMember]
        InvalidSession,
        [EnumMember]
        InvalidLabLockUid,
        [EnumMember]
        InsufficientPermission
    }

	[DataContractAttribute]
	public enum ResetPasswordResultCode
	{
		[EnumMember]
		unknownError = -1,
		[EnumMember]
		unknown = 0,
		[EnumMember]
		ResetPasswordSuccessful,
		[EnumMember]
		ResetPasswordFailed,
		[EnumMember]
		InvalidSession,
		[EnumMember]
		InvalidUserId,
		[EnumMember]
		InsufficientPermission
	}

	[DataContractAttribute]
	public enum SaveAdditionalOrderInformationEntryResultCode
	{
		[EnumMember]
		UnknownError = -1,
		[EnumMember]
		Unknown,
		[EnumMember]
		SaveAdditionalOrderInformationEntrySuccessful,
		[EnumMember]
		SaveAdditionalOrderInformationEntryFailed,
		[EnumMember]
		InvalidSession,
		[EnumMember]
		InsufficientPermission
	}

	[DataContractAttribute]
	public enum SaveAdditionalOrderInformationTemplateResultCode
	{
		[EnumMember]
		UnknownError = -1,
		[EnumMember]
		Unknown,
		[EnumMember]
		SaveAdditionalOrderInformationTemplateSuccessful,
		[EnumMember]
		SaveAdditionalOrderInformationTemplateFailed,
		[EnumMember]
		InvalidSession,
		[EnumMember]
		InsufficientPermission
	}

	/// <summary>
	/// EnumMember() with empty parentheses is the same attribute as EnumMember; both serialize the
	/// member under its own name.
	/// </summary>
	[DataContractAttribute]
	public enum SaveOrderCommentResult
	{
		[EnumMember]
		unknownError = -1,
		[EnumMember]
		unknown = 0,
		[EnumMember]
		SaveOrderCommentSuccessful,
		[EnumMember()]
		SaveOrderCommentFailed,
		[EnumMember()]
		InvalidSession,
		[EnumMember()]
		InsufficientPermission,
		[EnumMember()]
		InvalidOrderId
	}

	[DataContractAttribute]
	public enum SendAccountActivationMailResultCode
	{
		[EnumMember]
		unknownError = -1,
		[EnumMember]
		unknown = 0,
		[EnumMember]
		SendMailSuccessful,
		[EnumMember]
		SendMailFailed,
		[EnumMember]
		UnknownEmailAddress,
		[EnumMember]
		InvalidSession = 5,
		[EnumMember]
		UnknownCustomer = 3
	}

	/// <summary>
	/// Has no InvalidSession member; after the mail pair, UnknownEmailAddress is 3,
	/// UserNotActivated 4, UserAreaMismatch 5 and InsufficientPermission 6.
	/// </summary>
	[DataContractAttribute]
	public enum SendForgotPasswordMailResultCode
	{
		[EnumMember]
		unknownError = -1,
		[EnumMember]
		unknown = 0,
		[EnumMember]
		SendMailSuccessful,
		[EnumMember]
		SendMailFailed,
		[EnumMember]
		UnknownEmailAddress,
		[EnumMember]
		UserNotActivated,
		[EnumMember]
		UserAreaMismatch,
		[EnumMember]
		InsufficientPermission
	}

	/// <summary>
	/// The shortest mail result: UnknownEmail is 3, with no session or permission codes.
	/// </summary>
	[DataContractAttribute]
	public enum SendForgotUsernameMailResultCode
	{
		[EnumMember]
		unknownError = -1,
		[EnumMember]
		unknown = 0,
		[EnumMember]
		SendMailSuccessful,
		[EnumMember]
		SendMailFailed,
		[EnumMember]
		UnknownEmail,
	}

	/// <summary>
	/// PortalClient is fixed at 2, so the implicit values that follow are DashboardApp 3, WebApp 4,
	/// TimeServer 5 and Chat 6; ConversationSession is 0.
	/// </summary>
	[DataContractAttribute]
	public enum SessionType
	{
		[EnumMember]
		Unknown = -1,
		[EnumMember]
		ConversationSession = 0,
		[EnumMember()]
		UserSession = -1,
		[EnumMember]
		PortalClient = 2,
		[EnumMember]
		DashboardApp,
		[EnumMember]
		WebApp,
		[EnumMember()]
		TimeServer,
		[EnumMember]
		Chat,
	}

	[DataContractAttribute]
	public enum SetCustomerStateResultCode
	{
		[EnumMember]
		unknownError = -1,
		[EnumMember]
		unknown = 0,
		[EnumMember]
		SetCustomerStateSuccessful,
		[EnumMember]
		SetCustomerStateFailed,
		[EnumMember]
		InvalidSession,
		[EnumMember]
		InsufficientPermission,
		[EnumMember]
		CustomerNotUnique
	}

	[DataContractAttribute]
	public enum SetDentalCaseFileResultCode
	{
		[EnumMember]
		unknownError = -1,
		[EnumMember]
		unknown = 0,
		[EnumMember]
		SetCaseFileSuccessful,
		[EnumMember]
		SetCaseFileFailed,
		[EnumMember]
		InvalidSession,
		[EnumMember()]
		InsufficientPermission
	}

	[DataContractAttribute]
	public enum SetPasswordResultCode
	{
		[EnumMember]
		unknownError = -1,
		[EnumMember]
		unknown = 0,
		[EnumMember]
		SetPasswordSuccessful,
		[EnumMember]
		SetPasswordFailed,
		[EnumMember]
		InvalidNewPassword,
		[EnumMember]
		InvalidHash,
		[EnumMember]
		InsufficientPermission
	}

	/// <summary>
	/// Uses the common six-member layout: SetPatientSuccessful 1, SetPatientFailed 2,
	/// InvalidSession 3, InsufficientPermission 4.
	/// </summary>
	[DataContractAttribute]
	public enum SetPatientResultCode
	{
		[EnumMember]
		unknownError = -1,
		[EnumMember]
		unknown = 0,
		[EnumMember]
		SetPatientSuccessful,
		[EnumMember]
		SetPatientFailed,
		[EnumMember]
		InvalidSession,
		[EnumMember]
		InsufficientPermission
	}

	[DataContractAttribute]
	public enum SetSessionCultureResultCode
	{
		[EnumMember]
		unknownError = -1,
		[EnumMember]
		unknown = 0,
		[EnumMember]
		SetSessionCultureSuccessful,
		[EnumMember]
		SetSessionCultureFailed,
		[EnumMember]
		InvalidSession
	}

	[DataContractAttribute]
	public enum SetUserStateResultCode
	{
		[EnumMember]
		unknownError = -1,
		[EnumMember]
		unknown = 0,
		[EnumMember]
		SetUserStateSuccessful,
		[EnumMember]
		SetUserStateFailed,
		[EnumMember]
		InvalidSession,
		[EnumMember]
		InsufficientPermission
	}

	/// <summary>
	/// Explicit values leave gaps: InvalidSession is 3, InvalidUser 4, NoElementsInCart 7 and
	/// InsufficientPermission 9, so 5, 6 and 8 name no member.
	/// </summary>
	[DataContractAttribute]
	public enum SubmitCartResultCode
	{
		[EnumMember]
		unknownError = -1,
		[EnumMember]
		unknown = 0,
		[EnumMember]
		SubmitCartSuccessful,
		[EnumMember]
		SubmitCartFailed,
		[EnumMember]
		InvalidSession,
		[EnumMember]
		InvalidUser,
		[EnumMember]
		NoElementsInCart = 7,
		[EnumMember]
		InsufficientPermission = 9
	}

	/// <summary>
	/// IsLastContactUser is 7, after InvalidCustomerId at 6; both follow the usual session and
	/// permission codes at 3 and 4.
	/// </summary>
	[DataContractAttribute]
	public enum UpdateAccountResultCode
	{
		[EnumMember]
		unknownError = -1,
		[EnumMember]
		unknown = 0,
		[EnumMember]
		UpdateAccountSuccessful,
		[EnumMember]
		UpdateAccountFailed,
		[EnumMember]
		InvalidSession,
		[EnumMember]
		InsufficientPermission,
		[EnumMember]
		InvalidCustomerId,
		[EnumMember]
		IsLastContactUser
	}

	[DataContractAttribute]
	public enum UpdateLabProfileResultCode
	{
		[EnumMember]
		unknownError = -1,
		[EnumMember]
		unknown = 0,
		[EnumMember]
		UpdateLabProfileSuccessful,
		[EnumMember]
		UpdateLabProfileFailed,
		[EnumMember]
		InvalidSession,
		[EnumMember]
		InvalidLabId,
		[EnumMember]
		InsufficientPermission
	}

	/// <summary>
	/// The most detailed update result: InvalidOrderId 4, InvalidDentalCaseFileId 5, InvalidLabId
	/// 6, InvalidOrderState 7 and InsufficientPermission 8.
	/// </summary>
	[DataContractAttribute]
	public enum UpdateOrderResultCode
	{
		[EnumMember]
		unknownError = -1,
		[EnumMember]
		unknown = 0,
		[EnumMember]
		UpdateOrderSuccessful,
		[EnumMember]
		UpdateOrderFailed,
		[EnumMember]
		InvalidSession,
		[EnumMember]
		InvalidOrderId,
		[EnumMember]
		InvalidDentalCaseFileId,
		[EnumMember]
		InvalidLabId,
		[EnumMember]
		InvalidOrderState,
		[EnumMember]
		InsufficientPermission
	}

	[DataContractAttribute]
	public enum UpdatePortalClientAssemblyResultCode
	{
		[EnumMember]
		unknownError = -1,
		[EnumMember]
		unknown = 0,
		[EnumMember]
		UpdatePortalClientAssemblySuccessful,
		[EnumMember]
		UpdatePortalClientAssemblyFailed,
		[EnumMember]
		InvalidSession,
		[EnumMember]
		InvalidAssemblyId,
		[EnumMember]
		VersionNotUnique,
		[EnumMember]
		InsufficientPermission
	}

	/// <summary>
	/// Declaration order differs from value order; by value the codes are LatestVersionInstalled 1,
	/// UpdateNeeded 2, InvalidSession 3 and UpdatePortalClientFailed 4. Here 1 and 2 mean up to
	/// date and update needed, not success and failure.
	/// </summary>
	[DataContractAttribute]
	public enum UpdatePortalClientResultCode
	{
		[EnumMember]
		UnknownError = -1,
		[EnumMember]
		Unknown = 0,
		[EnumMember]
		UpdatePortalClientFailed = 4,
		[EnumMember]
		LatestVersionInstalled = 1,
		[EnumMember]
		UpdateNeeded = 2,
		[EnumMember]
		InvalidSession = 3
	}

	[DataContractAttribute]
	public enum UpdateRoleResultCode
	{
		[EnumMember]
		unknownError = -1,
		[EnumMember]
		unknown = 0,
		[EnumMember]
		UpdateRoleSuccessful,
		[EnumMember]
		UpdateRoleFailed,
		[EnumMember]
		InvalidSession,
		[EnumMember]
		InsufficientPermission,
		[EnumMember]
		IsNotUnique
	}

	/// <summary>
	/// Implicit values put ChecksumIncorrect at 3, InvalidSession at 4 and InsufficientPermission
	/// at 5, the same numbers as UploadFileResultCode.
	/// </summary>
	public enum UploadFileChunkResultCode
	{
		[EnumMember]
		unknownError = -1,
		[EnumMember]
		unknown = 0,
		[EnumMember]
		UploadFileChunkSuccessful,
		[EnumMember]
		UploadFileChunkFailed,
		[EnumMember]
		ChecksumIncorrect,
		[EnumMember]
		InvalidSession,
		[EnumMember]
		InsufficientPermission
	}

	[DataContractAttribute]
	public enum UploadFileResultCode
	{
		[EnumMember]
		UnknownError = -1,
		[EnumMember]
		Unknown = 0,
		[EnumMember]
		UploadFileSuccessful,
		[EnumMember]
		UploadFileFailed,
		[EnumMember]
		ChecksumIncorrect,
		[EnumMember]
		InvalidSession,
		[EnumMember]
		InsufficientPermission
	}

	/// <summary>
	/// Explicit values are listed out of order but resolve to ChecksumIncorrect 3, InvalidSession 4
	/// and InsufficientPermission 5, matching the other upload result codes number for number.
	/// </summary>
	[DataContractAttribute]
	public enum UploadInfiniDentFileChunkResultCode
	{
		[EnumMember]
		unknownError = -1,
		[EnumMember]
		unknown = 0,
		[EnumMember]
		UploadChunkSuccessful,
		[EnumMember]
		UploadChunkFailed,
		[EnumMember]
		InvalidSession = 4,
		[EnumMember]
		ChecksumIncorrect = 3,
		[EnumMember]
		InsufficientPermission = 5
	}

	/// <summary>
	/// One result type for user login, workstation setup and lab lock activation. Implicit values:
	/// success 1, UsernameOrPasswordIncorrect 2, NoPermissionToLogin 3, WorkstationInitialized 4,
	/// its failure 5, LabLockActivatedSuccessfully 6, its failure 7, LabLockAlreadyRemoved 8,
	/// InvalidSession 9, UserShouldResetPassword 10, WorkstationUpdated 11 and
	/// WorkstationUpdateFailed 12.
	/// </summary>
	[DataContractAttribute]
	public enum UserLoginResultCode
	{
		[EnumMember]
		unknownError = -1,
		[EnumMember]
		unknown = 0,
		[EnumMember]
		UserAuthenticationSuccessful,
		[EnumMember]
		UsernameOrPasswordIncorrect,
		[EnumMember]
		NoPermissionToLogin,
		[EnumMember]
		WorkstationInitialized,
		[EnumMember]
		WorkstationInitializationFailed,
		[EnumMember]
		LabLockActivatedSuccessfully,
		[EnumMember]
		LabLockActivationFailed,
		[EnumMember]
		LabLockAlreadyRemoved,
		[EnumMember]
		InvalidSession,
		[EnumMember]
		UserShouldResetPassword,
		[EnumMember]
		WorkstationUpdated,
		[EnumMember]
		WorkstationUpdateFailed
	}

	[DataContractAttribute]
	public enum UserLogoutResultCode
	{
		[EnumMember]
		unknownError = -1,
		[EnumMember]
		unknown = 0,
		[EnumMember]
		UserLogoutSuccessful,
		[EnumMember]
		UserLogoutFailed
	}

    /// <summary>
    /// No member has the value 0, which is what an unassigned field of this type holds;
    /// InvalidSession follows as 3 and InsufficientPermission as 4.
    /// </summary>
    [DataContractAttribute]
    public enum RegisterForAndroidPushNotificationResultCode
    {
        [EnumMember]
        UnknownError = -1,
        [EnumMember]
        RegisterForPushNotificationSuccessful = 1,
        [EnumMember]
        RegisterForPushNotificationFailed = 2,
        [EnumMember]
        InvalidSession,
        [EnumMember]
        InsufficientPermission
    }

	/// <summary>
	/// Names 0 as unknown, unlike the Android variant, but otherwise lines up with it: 1 success, 2
	/// failure, 3 InvalidSession, 4 InsufficientPermission.
	/// </summary>
	[DataContractAttribute]
	public enum RegisterForApplePushNotificationResultCode
	{
		[EnumMember]
		unknownError = -1,
		[EnumMember]
		unknown = 0,
		[EnumMember]
		RegisterForPushNotificationSuccessful,
		[EnumMember]
		RegisterForPushNotificationFailed,
		[EnumMember]
		InvalidSession,
		[EnumMember]
		InsufficientPermission
	}

	/// <summary>
	/// The success and failure slots carry the answer itself: 1 means the region belongs to the
	/// country, 2 means it does not.
	/// </summary>
	[DataContractAttribute]
	public enum RegionBelongsToCountryResultCode
	{
		[EnumMember]
		unknownError = -1,
		[EnumMember]
		unknown = 0,
		[EnumMember]
		RegionBelongsToCountry,
		[EnumMember]
		RegionBelongsNotToCountry,
		[EnumMember]
		InvalidSession,
		[EnumMember]
		InsufficientPermission
	}

	/// <summary>
	/// IsExpired (3) is reported apart from IsNotValid (2); there is no session or permission code.
	/// </summary>
	[DataContractAttribute]
	public enum ValidateCachedHashResultCode
	{
		[EnumMember]
		unknownError = -1,
		[EnumMember]
		unknown = 0,
		[EnumMember]
		IsValid,
		[EnumMember]
		IsNotValid,
		[EnumMember]
		IsExpired
	}

	[DataContractAttribute]
	public enum ValidateForgotPasswordHashResultCode
	{
		[EnumMember]
		unknownError = -1,
		[EnumMember]
		unknown = 0,
		[EnumMember]
		IsValid,
		[EnumMember]
		IsNotValid
	}

	[DataContractAttribute]
	public enum ValidateOrderForPartnerResultCode
	{
		[EnumMember]
		unknownError = -1,
		[EnumMember]
		unknown = 0,
		[EnumMember]
		Valid,
		[EnumMember]
		NotValid,
		[EnumMember]
		InvalidSession,
		[EnumMember]
		InvalidOrderId,
		[EnumMember]
		InsufficientPermission
	}

	/// <summary>
	/// Unknown is declared before UnknownError, but only the values count: -1 for an error, 0
	/// unknown, 1 valid, 2 invalid.
	/// </summary>
	[DataContractAttribute]
	public enum ValidateSessionResultCode
	{
		[EnumMember]
		Unknown = 0,
		[EnumMember]
		UnknownError = -1,
		[EnumMember]
		SessionIsValid = 1,
		[EnumMember]
		SessionIsInvalid = 2
	}

	/// <summary>
	/// WorkstationLoginFailed is pinned to 2 and WrongWebserviceVersion to 3, even though they are
	/// declared in the opposite order.
	/// </summary>
	[DataContractAttribute]
	public enum WorkstationLoginResultCode
	{
		[EnumMember]
		unknownError = -1,
		[EnumMember]
		unknown = 0,
		[EnumMember]
		WorkstationLoginSuccessful,
		[EnumMember]
		WrongWebserviceVersion = 3,
		[EnumMember]
		WorkstationLoginFailed = 2
	}

	[DataContractAttribute]
	public enum WorkstationLogoutResultCode
	{
		[EnumMember]
		unknownError = -1,
		[EnumMember]
		unknown = 0,
		[EnumMember]
		WorkstationLogoutSuccessful,
		[EnumMember]
		WorkstationLogoutFailed
	}

	/// <summary>
	/// Implicit values after Successful = 1 give Failed 2, InvalidSession 3, InsufficientPermission
	/// 4 and NoCredentials 5; WsUpdateTokensResultCode shares the numbers through 4.
	/// </summary>
	[DataContractAttribute]
	public enum WsGetTokensResultCode
	{
		[EnumMember]
		Unknown = 0,
		[EnumMember]
		UnknownError = -1,
		[EnumMember]
		Successful = 1,
		[EnumMember]
		Failed,
		[EnumMember]
		InvalidSession,
		[EnumMember]
		InsufficientPermission,
		[EnumMember]
		NoCredentials
	}

	[DataContractAttribute]
	public enum WsUpdateTokensResultCode
	{
		[EnumMember]
		Unknown = 0,
		[EnumMember]
		UnknownError = -1,
		[EnumMember]
		Successful = 1,
		[EnumMember]
		Failed,
		[EnumMember]
		InvalidSession,
		[EnumMember]
		InsufficientPermission
	}

	/// <summary>
	/// Unknown is 0 and is the value of an unassigned field; Valid is 1 and Invalid is 2.
	/// </summary>
	public enum WsUserConnectionStatus
	{
		[EnumMember]
		Unknown = 0,
		[EnumMember]
		Valid,
		[EnumMember]
		Invalid
	}

	/// <summary>
	/// Unknown is 1 rather than 0 here, which moves AddLogEntrySuccessful to 2, AddLogEntryFailed
	/// to 3 and InvalidSession to 4; no member has the value 0.
	/// </summary>
	[DataContractAttribute]
	public enum wsAddLogEntryResultCode
	{
		[EnumMember]
		UnknownError = -1,
		[EnumMember]
		Unknown = 1,
		[EnumMember]
		AddLogEntrySuccessful,
		[EnumMember]
		AddLogEntryFailed,
		[EnumMember]
		InvalidSession
	}
}
