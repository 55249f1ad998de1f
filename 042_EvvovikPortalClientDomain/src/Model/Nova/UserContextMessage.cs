/*
 * User context states, numbered in declaration order from None (0) to DataFromFileSystem (5).
 */
namespace Evvovik.PortalClient.Domain.Model.Nova
{
    public enum UserContextMessage
    {
        None,
        StartupFailed,
        StartedSuccessfully,
        DataSelectionFailed,
        DataFromServer,
        DataFromFileSystem,
    }
}
