/*
 * Outcome codes for a work ticket request, which add PdfCreationError (5) to the session, order id
 * and permission cases.
 */
namespace Evvovik.PortalClient.Domain.Model.Enum
{
    public enum GetWorkTicketResultCode
    {
        unknownError = -1,
        unknown = 0,
        GetWorkTicketSuccessful = 1,
        GetWorkTicketFailed = 2,
        InvalidSession = 3,
        InvalidOrderId = 4,
        PdfCreationError = 5,
        InsufficientPermission = 6,
    }
}
