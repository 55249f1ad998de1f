
/*
 * Saves a screenshot to the given file name and returns a success flag.
 */
namespace Evvovik.PortalClient.Domain.Helper
{

    public interface IScreenshotHelper
    {
        bool SaveScreenshot(string fileName);
    }
}
