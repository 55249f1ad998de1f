using System;
using System.Runtime.InteropServices;
using System.Windows.Media.Imaging;
using File = Evvovik.PortalClient.Domain.Model.File;

namespace Evvovik.PortalClient.Domain.Helper
{
    /// <summary>
    /// The file-type icon that 041 shows as a file's preview when no thumbnail can be had: the
    /// shell's icon for the file name's extension (SHGetFileInfo, filled into SHFILEINFO). No file
    /// held it; written from its callers and SHFILEINFO.
    /// </summary>
    public static class FileIconHelper
    {
        private const uint SHGFI_ICON = 0x100;
        private const uint SHGFI_LARGEICON = 0x0;
        private const uint SHGFI_USEFILEATTRIBUTES = 0x10;
        private const uint FILE_ATTRIBUTE_NORMAL = 0x80;

        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags);

        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);

        /// <summary>
        /// Null when the shell gives no icon for the file's extension.
        /// </summary>
        public static BitmapImage GetFileIcon(File file)
        {
            var info = new SHFILEINFO();
            SHGetFileInfo(System.IO.Path.GetExtension(file.FileName ?? file.LocalFileName ?? string.Empty), FILE_ATTRIBUTE_NORMAL, ref info,
                (uint)Marshal.SizeOf(info), SHGFI_ICON | SHGFI_LARGEICON | SHGFI_USEFILEATTRIBUTES);
            if (info.hIcon == IntPtr.Zero)
                return null;
            try
            {
                using (var icon = System.Drawing.Icon.FromHandle(info.hIcon))
                using (var bitmap = icon.ToBitmap())
                {
                    return bitmap.ToBitmapImage();
                }
            }
            finally
            {
                DestroyIcon(info.hIcon);
            }
        }
    }
}
