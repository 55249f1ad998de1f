using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace SiCommonPortalInterface
{
    // Data that the portal client (039) passes to the host with its events. Serializable, as it is
    // passed by value.

    [Serializable]
    public class LanreLixPortalUserLoginData
    {
        public string Username;
        public string PasswordHash;
        public bool RememberPassword;
        public SiEPortalUserRole UserRole;
        public bool Success = true;
        public string ErrorMessage;
    }

    [Serializable]
    public class LanreLixPortalLoggedOut
    {
        public bool bSuccess;
        public string sErrorMessage;
    }

    [Serializable]
    public class LanreLixPortalCommonContextData
    {
        public SiEPortalCommonContextDataType Type;
        public string DataJson;
    }

    [Serializable]
    public class LanreLixPortalUserContextData
    {
        public string DataJson;
    }

    [Serializable]
    public class LanreLixPortalFavoriteLab
    {
        public string Name { get; set; }
        public string ExternalUid { get; set; }
        public List<int> MaterialClasses { get; set; }
        public List<string> RestorationTypes { get; set; }
        public List<int> ShadeGuides { get; set; }
    }

    [Serializable]
    public class LanreLixPortalLabProfileData
    {
        public List<LanreLixPortalFavoriteLab> FavoriteLabs;
    }

    [Serializable]
    public class LanreLixPortalWorkIndicatorMsgData
    {
        public SiEPortalWorkIndicatorEvent eEvent;
        public uint iProgress;
        public string sDescShort;
        public string sID;
    }

    /// <summary>A step menu item the client asks the host to add, update or delete (DoAction).</summary>
    public class LanreLixPortalStepMenuItem
    {
        public SiEPortalStepMenuItemAction DoAction { get; set; }
        public SiEPortalStepMenuItemFunction Type { get; set; }
        public string Text { get; set; }
        public ImageBrush ImageBrush { get; set; }
        public string ImageSource { get; set; }
        public string Group { get; set; }
        public bool? IsEnabled { get; set; }
        public bool? IsSelected { get; set; }
        public bool? IsDone { get; set; }
        public bool? IsStatebarVisible { get; set; }
        public bool? IsSelectable { get; set; }
        public bool? IsVisible { get; set; }
        public bool? IsOptional { get; set; }
        public object Data { get; set; }
        public bool? IsConfirmVisible { get; set; }
        public bool? IsConfirmOkEnabled { get; set; }
        public bool? IsConfirmCancelEnabled { get; set; }
        public SiEPortalStepMenuItemFunction OkCommand { get; set; }
        public string OkText { get; set; }
        public SiEPortalStepMenuItemFunction CancelCommand { get; set; }
        public string CancelText { get; set; }
    }

    /// <summary>A message box the client asks the host to show.</summary>
    [Serializable]
    public class SiSPortalMessageBoxData
    {
        public string sCaption;
        public string sText;
        public EPortalMessageBoxType eType;
        public EPortalMessageBoxFlags eFlags;
        public string sErrorCode;
        public string sExcHistoryTrace;
        public EPortalMessageBoxResult eResult;

        // Members of the client's MessageBoxEnums (042), which 041's NovaProfile maps these to.
        [Flags]
        public enum EPortalMessageBoxFlags
        {
            eMBF_RememberAnswer = 0x0001,
            eMBF_AutoClose = 0x0002,
            eMBF_HideErrorCode = 0x0004,
            eMBF_HideSendTo = 0x0008,
            eMBF_HideButtons = 0x0010,
            eMBF_Flush = 0x0020
        }

        public enum EPortalMessageBoxResult
        {
            eMBR_Ok = 1,
            eMBR_Cancel = 2,
            eMBR_Abort = 3,
            eMBR_Retry = 4,
            eMBR_Ignore = 5,
            eMBR_Yes = 6,
            eMBR_No = 7,
            eMBR_Close = 8,
            eMBR_Help = 9,
            eMBR_TryAgain = 10,
            eMBR_Continue = 11,
            eMBR_Timeout = 32000,
            ok = eMBR_Ok, // the spelling of 039's MessageBox
        }

        [Flags]
        public enum EPortalMessageBoxType
        {
            eMBT_DefaultButton1 = 0x0000,
            eMBT_Ok = 0x0000,
            eMBT_OkCancel = 0x0001,
            eMBT_AbortRetryIgnore = 0x0002,
            eMBT_YesNoCancel = 0x0003,
            eMBT_YesNo = 0x0004,
            eMBT_RetryCancel = 0x0005,
            eMBT_CancelRetryContinue = 0x0006,
            eMBT_IconStop = 0x0010,
            eMBT_IconHand = 0x0010,
            eMBT_IconErrorOk = 0x0010,
            eMBT_IconError = 0x0010,
            eMBT_IconQuestion = 0x0020,
            eMBT_IconQuestionYesNo = 0x0020 | 0x0004,
            eMBT_IconExclamation = 0x0030,
            eMBT_IconWarning = 0x0030,
            eMBT_IconWarningOk = 0x0030,
            eMBT_IconAsterisk = 0x0040,
            eMBT_IconInformationOk = 0x0040,
            eMBT_IconInformation = 0x0040,
            eMBT_DefaultButton2 = 0x0100,
            eMBT_DefaultButton3 = 0x0200,
            eMBT_DefaultButton4 = 0x0300
        }
    }
}
