/*
 * States of a portal date-time request; None, value zero, is the default.
 */
namespace SiCommonPortalInterface
{
    public enum SiEPortalDateTimeMessage
    {
        None,
        Requested,
        Received,
        ReceiveFailed
    }
}
