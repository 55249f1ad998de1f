using Evvovik.PortalClient.Domain.Logging;

namespace Evvovik.PortalClient.Domain.Helper
{
    using static Logging.ApplicationLogging;

    public interface IScreenshotHelper
    {
        bool SaveScreenshot(string fileName);
    }
}
