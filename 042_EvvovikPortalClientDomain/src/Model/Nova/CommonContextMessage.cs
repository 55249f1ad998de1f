/*
 * Progress states of a common context request, from None (0) to ReceiveFailed (3).
 */
namespace Evvovik.PortalClient.Domain.Model.Nova
{
    public enum CommonContextMessage
    {
        None,
        Requested,
        Received,
        ReceiveFailed,
    }
}
