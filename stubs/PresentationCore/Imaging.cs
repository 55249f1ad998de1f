// Stand-in for WPF's image types (PresentationCore), which Mono lacks: only the types that the
// portal client's domain and data types name in their members (Company.CompanyImage, File.Thumbnail,
// MessagingUser.Avatar, IPortalManagerHub's step menu items), so that those types load under Mono. No
// image is decoded or drawn.
namespace System.Windows.Media
{
    /// <summary>An image that WPF can draw; here only the base of BitmapImage.</summary>
    public abstract class ImageSource
    {
    }

    /// <summary>A brush that paints an image (a step menu item's icon); here it holds nothing.</summary>
    public class ImageBrush
    {
    }
}

namespace System.Windows.Media.Imaging
{
    /// <summary>A bitmap image; here only the base of BitmapImage.</summary>
    public abstract class BitmapSource : ImageSource
    {
    }

    /// <summary>A bitmap read from a stream or address; here it holds nothing.</summary>
    public class BitmapImage : BitmapSource
    {
    }
}
