/*
 * Looks up strings and bitmap images by the SiEStringResource and ImageResource enums, and offers
 * Close; the delegate takes no arguments.
 */
using System.Windows.Media.Imaging;

namespace Evvovik.PortalClient.Domain
{
    using static PortalClientResourceManager;

    public delegate void OwnStateChangedEventHandler();

    public interface IPortalClientResourceManager
    {
        void Close();
        string GetResourceString(SiEStringResource enumString);
        BitmapImage GetResourceImage(ImageResource enumImage);
    }
}
