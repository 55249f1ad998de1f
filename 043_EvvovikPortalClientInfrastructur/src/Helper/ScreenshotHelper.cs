using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows;
using Evvovik.PortalClient.Domain.Helper;

namespace Evvovik.PortalClient.InfrastructureService
{
    /// <summary>
    /// Saves a picture of the primary screen (the chat sends it as a file).
    /// </summary>
    public class ScreenshotHelper : IScreenshotHelper
    {
        /// <summary>
        /// Returns false when the screen cannot be copied or the file cannot be written.
        /// </summary>
        public bool SaveScreenshot(string fileName)
        {
            try
            {
                int width = (int)SystemParameters.PrimaryScreenWidth;
                int height = (int)SystemParameters.PrimaryScreenHeight;
                using (var bitmap = new Bitmap(width, height))
                {
                    using (var graphics = Graphics.FromImage(bitmap))
                    {
                        graphics.CopyFromScreen(0, 0, 0, 0, bitmap.Size);
                    }
                    bitmap.Save(fileName, ImageFormat.Png);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
