/*
 * Contract with one method that opens Skype for a given partner name.
 */
namespace Evvovik.PortalClient.Domain.Helper
{
    public interface ISkypeHelper
    {
        void OpenSkype(string partnerName);
    }
}
