/*
 * Numbers each notification template and each localized text block in one data contract enum, so
 * both travel between server and client under a single type. Values 0 to 34 name whole messages,
 * mail and push, and values from 1000 up fall in the l10n template placeholder region. The remarks
 * forbid renumbering, and since the serializer writes members by name, renaming a member also
 * changes what is sent.
 */
namespace Evvovik.DentalPortal.Server.Interface
{
    using System.Runtime.Serialization;

    /// <remarks>!!! Do not change numbered definitions!!!</remarks>
    /// <remarks>This enum can also be found in the client assemblies. If changes are made here they must also be applied there. 
    /// ( Client assemblies are not allowed to have this enum as dependency) </remarks> 
    [DataContract]
    public enum NotificationTemplateType
    {
        #region Notification template types

        /// <summary>
        /// 0 is the default of an unassigned field, so a template type that was never set reads as
        /// Unknown rather than as a real template.
        /// </summary>
        [EnumMember]
        Unknown = 0,

        [EnumMember]
        OrderPlacedNotificationDentist = 1,

        [EnumMember]
        OrderPlacedNotificationLab = 2,

        [EnumMember]
        OrderAccpetedNotificationDentist = 3,

        /// <summary>
        /// No member takes 4, so numbering jumps from 3 to 5; casting 4 to this type gives a value
        /// the data contract serializer cannot write.
        /// </summary>
        [EnumMember]
        OrderDeclinedNotificationDentist = 5,

        [EnumMember]
        FavoriteLabInformation = 6,

        [EnumMember]
        ConfirmRegistrationDentist = 7,

        [EnumMember]
        ConfirmRegistrationLab = 8,

        [EnumMember]
        AdminConfirmRegistrationDentist = 9,

        [EnumMember]
        AdminConfirmRegistrationLab = 10,

        [EnumMember]
        ConfirmActivationLabAccount = 11,

        [EnumMember]
        ForgotPasswordMail = 12,

        [EnumMember]
        LabLockAcceptInfoDentist = 13,

        [EnumMember]
        ConfirmActivationLabLockDentist = 14,

        [EnumMember]
        ConfirmActivationLabLockLab = 15,

        [EnumMember]
        ConfirmDeactivationLabLockDentist = 16,

        [EnumMember]
        LabLockAcceptInfoLab = 17,

        [EnumMember]
        LabLockActivationInfoDentist = 18,

        [EnumMember]
        ActivationLinkDentistAccount = 19,

        [EnumMember]
        ActivationLinkLabAccount = 20,

        [EnumMember]
        ConfirmActivationDentistAccount = 21,

        [EnumMember]
        LabLockReminderDentist = 22,

        /// <summary>
        /// The three Push_ members share their suffixes with OrderAccpetedNotificationDentist (3),
        /// OrderDeclinedNotificationDentist (5) and OrderPlacedNotificationLab (2) but hold their
        /// own numbers, so a Push_ member and its plain counterpart never compare equal.
        /// </summary>
        [EnumMember]
        Push_OrderAccpetedNotificationDentist = 23,

        [EnumMember]
        Push_OrderDeclinedNotificationDentist = 24,

        [EnumMember]
        Push_OrderPlacedNotificationLab = 25,

        /// <summary>
        /// By name, these two are the lab-side counterparts of the dentist members at 3 and 5.
        /// </summary>
        [EnumMember]
        OrderAcceptedNotificationLab = 26,

        [EnumMember]
        OrderDeclinedNotificationLab = 27,

        /// <summary>
        /// 28 is skipped; the member after 27 is 29.
        /// </summary>
        [EnumMember]
        ForgotUsernameMail = 29,

        [EnumMember]
        AdminDentistUserCreationInfo = 30,

        [EnumMember]
        AdminLabUserCreationInfo = 31,

        /// <summary>
        /// The Notifications_ members 32 to 34 mirror 2, 3 and 5 by suffix, a third set beside the
        /// plain and Push_ ones; since the numbers are unrelated, code handling one variant must
        /// list the others explicitly.
        /// </summary>
        [EnumMember]
        Notifications_OrderPlacedNotificationLab = 32,

        [EnumMember]
        Notifications_OrderAccpetedNotificationDentist = 33,

        [EnumMember]
        Notifications_OrderDeclinedNotificationDentist = 34,

        #endregion

        #region l10notemplate definition numbers

        #region Placeholders

        /// <summary>
        /// Placeholder numbering starts at 1000, far above the last template type, so both groups
        /// share one enum without colliding; template types can grow below 1000 and placeholders
        /// above 1094.
        /// </summary>
        [EnumMember]
        RestorationTableHeader = 1000,

        [EnumMember]
        ContactHeader = 1001,

        [EnumMember]
        DentistOrderPlacedText = 1002,

        [EnumMember]
        LabAddressHeader = 1003,

        [EnumMember]
        LabAdditionalInfoHeader = 1004,

        [EnumMember]
        SignatureClause = 1005,

        [EnumMember]
        OrderPlaced = 1006,

        [EnumMember]
        OrderPlacedHeaderText = 1007,

        [EnumMember]
        FooterText = 1008,

        [EnumMember]
        VersionText = 1009,

        [EnumMember]
        EvvovikSignatureText = 1010,

        [EnumMember]
        LabOrderPlacedText = 1011,

        [EnumMember]
        DentistAddressHeader = 1012,

        [EnumMember]
        DentistAdditionalInfoHeader = 1013,

        [EnumMember]
        OrderReceived = 1014,

        [EnumMember]
        OrderReceivedHeaderText = 1015,

        [EnumMember]
        LabOrderPlacedConclusion = 1016,

        [EnumMember]
        DentistOrderAcceptedText = 1017,

        [EnumMember]
        LabCommentHeader = 1018,

        [EnumMember]
        DentistContactLab = 1019,

        [EnumMember]
        DentistOrderDeclinedText = 1020,

        [EnumMember]
        OrderDeclined = 1021,

        [EnumMember]
        OrderAccepted = 1022,

        [EnumMember]
        OrderAcceptedOrDeclinedHeaderText = 1023,

        [EnumMember]
        FavoriteLabAddedText = 1024,

        [EnumMember]
        FavoriteLabAdded = 1025,

        [EnumMember]
        FavoriteLabAddedHeaderText = 1026,

        [EnumMember]
        FavoriteLabAddedConclusion = 1027,

        [EnumMember]
        AdminConfirmRegDentistAddressHeader = 1028,

        [EnumMember]
        AdminConfirmRegDentistText = 1029,

        [EnumMember]
        AdminConfirmRegDentistHeader = 1030,

        [EnumMember]
        AdminConfirmRegLabAddressHeader = 1031,

        [EnumMember]
        AdminConfirmRegLabText = 1032,

        [EnumMember]
        AdminConfirmRegLabHeader = 1033,

        [EnumMember]
        ActivationLinkAccountText = 1034,

        [EnumMember]
        ActivationLinkAccountDataHeader = 1035,

        /// <summary>
        /// Dentist and lab variants sit on consecutive numbers, 1036 and 1037, next to the shared
        /// text at 1034 and header at 1035.
        /// </summary>
        [EnumMember]
        ActivationLinkDentistAccountData = 1036,

        [EnumMember]
        ActivationLinkLabAccountData = 1037,

        [EnumMember]
        Address = 1038,

        [EnumMember]
        ActivationLinkAccountSuccess = 1039,

        [EnumMember]
        ConfirmEmail = 1040,

        [EnumMember]
        ConfirmActivationAccountHeader = 1041,

        [EnumMember]
        ConfirmActivationAccountText = 1042,

        [EnumMember]
        ConfirmActivationAccountNextStepsHeader = 1043,

        [EnumMember]
        ConfirmActivationAccountNextStepsDentistText = 1044,

        [EnumMember]
        ConfirmActivationAccountNextStepsLabText = 1045,

        [EnumMember]
        ForgotPasswordText = 1046,

        [EnumMember]
        ForgotPasswordHeader = 1047,

        [EnumMember]
        LabLockAcceptInfoHeader = 1048,

        [EnumMember]
        LabLockAcceptInfoText = 1049,

        [EnumMember]
        SerialNumber = 1050,

        [EnumMember]
        Laboratory = 1051,

        [EnumMember]
        LabLockActivationInfoDentistHeader = 1052,

        [EnumMember]
        LabLockActivationInfoDentistText = 1053,

        [EnumMember]
        LabLockActivationInfoDentistInstruction = 1054,

        [EnumMember]
        LabLockActivationInfoDentistNextSteps = 1055,

        [EnumMember]
        LabLockActivationInfoDentistConclusion = 1056,

        [EnumMember]
        LabLockSucessfullyActivated = 1057,

        [EnumMember]
        ConfirmActivationLabLockDentistText = 1058,

        [EnumMember]
        ConfirmDeactivationLabLockDentistHeader = 1059,

        [EnumMember]
        ConfirmDeactivationLabLockDentistText = 1060,

        [EnumMember]
        LabLockActivationInfoLabText = 1061,

        /// <summary>
        /// Subject placeholders are not contiguous: 1062 to 1067 and 1070 here, then 1076, 1080,
        /// 1081, 1083 and 1094 further down.
        /// </summary>
        [EnumMember]
        DentistOrderPlacedSubject = 1062,

        [EnumMember]
        LabOrderPlacedSubject = 1063,

        [EnumMember]
        DentistOrderAcceptedSubject = 1064,

        [EnumMember]
        FavoriteLabInfoSubject = 1065,

        [EnumMember]
        LabRegisteredSubject = 1066,

        [EnumMember]
        DentistRegisteredSubject = 1067,

        [EnumMember]
        CerecConnectAC = 1068,

        [EnumMember]
        LabLockAcceptInfoLabText = 1069,

        [EnumMember]
        DentistOrderDeclinedSubject = 1070,

        [EnumMember]
        LabLockReminderDentistText = 1071,

        [EnumMember]
        FooterLink = 1072,

        [EnumMember]
        EmailAdressChanged = 1073,

        [EnumMember]
        ForgaotUsernameDeprecated = 1074,

        [EnumMember]
        ForgotUserNameText = 1075,

        [EnumMember]
        ForgotUserNameSubject = 1076,

        [EnumMember]
        AdminDentistUserCreationText = 1077,

        [EnumMember]
        AdminLabUserCreationText = 1078,

        [EnumMember]
        AdminUserCreationUserDataHeader = 1079,

        [EnumMember]
        AdminDentistUserCreationSubject = 1080,

        [EnumMember]
        AdminLabUserCreationSubject = 1081,
        
        [EnumMember]
        ActivationLinkAccountTextPreReg = 1082,

        [EnumMember]
        PreRegEmailConfirmedSubject = 1083,

        [EnumMember]
        PreRegEmailConfirmedText = 1084,

        /// <summary>
        /// From 1085 the Recipient and Purchaser placeholders parallel earlier Lab and Dentist
        /// ones, such as RecipientAddressHeader beside LabAddressHeader at 1003 and
        /// PurchaserAddressHeader beside DentistAddressHeader at 1012, while the older members keep
        /// their numbers.
        /// </summary>
        [EnumMember]
        RecipientAddressHeader = 1085,

        [EnumMember]
        RecipientAdditionalInfoHeader = 1086,

        [EnumMember]
        PurchaserAddressHeader = 1087,

        [EnumMember]
        PurchaserAdditionalInfoHeader = 1088,

        [EnumMember]
        RecipientCommentHeader = 1089,

        [EnumMember]
        PurchaserContactRecipient = 1090,

        [EnumMember]
        FavoriteRecipientAddedText = 1091,

        [EnumMember]
        FavoriteRecipientAdded = 1092,

        [EnumMember]
        FavoriteRecipientAddedConclusion = 1093,

        /// <summary>
        /// 1094 is the highest value in the enum, so any new placeholder needs a number above it to
        /// stay unique.
        /// </summary>
        [EnumMember]
        FavoriteRecipientInfoSubject = 1094,

        #endregion

        #endregion
    }
}
