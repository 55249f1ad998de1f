/*
 * Carries a result code and the download URI string for a requested update.
 */
namespace Evvovik.DentalPortal.ConnectCenter.InterfacesClient
{
    public class GetDownloadUrlResult
    {
        public GetDownloadUrlResultCode ResultCode { get; set; }
        public string DownloadUri { get; set; }

        public enum GetDownloadUrlResultCode
        {
            /// <summary>
            /// Undefined is the enum default, so a ResultCode that was never set reads as
            /// Undefined.
            /// </summary>
            Undefined = 0,
            Ok = 1,
            UpdateNotAvailableAnymore = 2,
            TransientError = 3,
            FailedPermanent = 4,

            // Names that 034 and 037 use, each mapped to the result it stands for.
            NewUri = Ok,
            /// <summary>
            /// Aliases share numeric values, so a switch cannot list an alias and its target as
            /// separate case labels.
            /// </summary>
            AlreadyDelivered = UpdateNotAvailableAnymore, UpdateNotFound = UpdateNotAvailableAnymore,
            NullData = TransientError, Retry = TransientError,
            Error = FailedPermanent,
        }
    }
}
