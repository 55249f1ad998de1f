/*
 * Work ticket document formats: XPS is 0 and the default, and PDF is 1.
 */
namespace Evvovik.PortalClient.Domain.Model.Enum
{
    public enum WorkTicketType
    {
        XPS = 0,
        PDF = 1,
    }
}
