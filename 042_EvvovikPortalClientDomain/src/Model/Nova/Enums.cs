/*
 * Declares two status enumerations: the stages of a date-time request, and lab profile startup,
 * data-source and change outcomes.
 */
namespace Evvovik.PortalClient.Domain.Model.Nova
{
    public enum DateTimeMessage
    {
        /// <summary>
        /// None comes first, so it is value zero and the default of an unset field.
        /// </summary>
        None,
        Requested,
        Received,
        ReceiveFailed
    };

    public enum LabProfileMessage
    {
        None,
        StartupFailed,
        StartedSuccessfully,
        DataSelectionFailed,
        DataFromServer,
        DataFromFileSystem,
        // named by the portal client's states managers (043)
        LabProfileChanged,
    };
}
