using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Media.Imaging;

namespace Evvovik.PortalClient.Domain.Helper
{
    /// <summary>
    /// Small helpers that 041's thumbnail code calls: a GDI+ image as a frozen WPF image, and a
    /// case-insensitive lookup of a file extension in the preview filter list. No file held them;
    /// written from their callers.
    /// </summary>
    public static class ImageExtensions
    {
        public static BitmapImage ToBitmapImage(this System.Drawing.Image image)
        {
            using (var stream = new MemoryStream())
            {
                image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                stream.Position = 0;
                var bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.StreamSource = stream;
                bitmapImage.EndInit();
                bitmapImage.Freeze();
                return bitmapImage;
            }
        }

        /// <summary>
        /// True when an entry, trimmed, equals the value ignoring case.
        /// </summary>
        public static bool ContainsString(this List<string> list, string value)
        {
            return list != null && list.Any(entry => string.Equals(entry?.Trim(), value, System.StringComparison.OrdinalIgnoreCase));
        }
    }
}
