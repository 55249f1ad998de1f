/*
 * Nested enums describe a portal message box: its option flags, the button pressed or other
 * outcome, and a type value that combines a button set, an icon and a default button.
 */
using System;

namespace Evvovik.PortalClient.Domain.Model.Enum
{
    public class MessageBoxEnums
    {
        /// <summary>
        /// Each flag is its own bit, so options can be OR-ed together; for example, AutoClose |
        /// HideButtons gives 0x0012.
        /// </summary>
        public enum PortalMessageBoxFlags
        {
            eMBF_RememberAnswer = 0x0001,
            eMBF_AutoClose = 0x0002,
            eMBF_HideErrorCode = 0x0004,
            eMBF_HideSendTo = 0x0008,
            eMBF_HideButtons = 0x0010,
            eMBF_Flush = 0x0020
        }

        public enum PortalMessageBoxResult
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
            /// <summary>
            /// Timeout lies far outside the 1 to 11 range used by the button results.
            /// </summary>
            eMBR_Timeout = 32000
        }

        /// <summary>
        /// The low hex digit picks the buttons, the second the icon, the third the default button;
        /// aliases share values, so printing one may show another name.
        /// </summary>
        public enum PortalMessageBoxType
        {
            eMBT_DefaultButton1 = 0x0000,
            /// <summary>
            /// DefaultButton1 and Ok are both zero, so a plain OK box with the first button as
            /// default needs no bits set.
            /// </summary>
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
            /// <summary>
            /// Question icon plus Yes/No buttons, giving 0x0024.
            /// </summary>
            eMBT_IconQuestionYesNo = 0x0020 | 0x0004,
            eMBT_IconExclamation = 0x0030,
            eMBT_IconWarning = 0x0030,
            eMBT_IconWarningOk = 0x0030,
            eMBT_IconAsterisk = 0x0040,
            eMBT_IconInformationOk = 0x0040,
            eMBT_IconInformation = 0x0040,
            eMBT_DefaultButton2 = 0x0100,
            eMBT_DefaultButton3 = 0x0200,
            eMBT_DefaultButton4 = 0x0300,

            // Other names the portal client plugins (011, 014, 045, 046) give the same boxes.
            Warning = eMBT_IconWarning,
            /// <summary>
            /// These aliases add no new values; for example, Error equals 0x0010 and RetryCancel
            /// equals 0x0005.
            /// </summary>
            Error = eMBT_IconError,
            Information = eMBT_IconInformation,
            OK_Warning = eMBT_IconWarningOk,
            RetryCancel = eMBT_RetryCancel
        }
    }
}
