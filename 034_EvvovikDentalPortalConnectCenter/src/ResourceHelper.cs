using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media.Imaging;
using Evvovik.DentalPortal.ConnectCenter.GuiPrototype.Properties;

namespace Evvovik.DentalPortal.ConnectCenter.GuiPrototype
{
    /// <summary>
    /// The tray program's images and the check whether its texts exist in a culture.
    /// </summary>
    public class ResourceHelper
    {
        private const string ResourceBase = "pack://application:,,,/Evvovik.DentalPortal.ConnectCenter.GuiPrototype;component/Resources/";

        /// <summary>Header image of the balloons (frozen, as a dependency property default must be).</summary>
        public static BitmapImage SiRAutoUpdateBadge45Icon
        {
            get
            {
                var image = new BitmapImage(new Uri(ResourceBase + "SiRAutoUpdateBadge45.png"));
                image.Freeze();
                return image;
            }
        }

        /// <summary>The tray icon.</summary>
        public System.Drawing.Icon SiRAutoUpdateIcon
        {
            get
            {
                using (var stream = Application.GetResourceStream(new Uri(ResourceBase + "SiRAutoUpdate.ico")).Stream)
                {
                    return new System.Drawing.Icon(stream);
                }
            }
        }

        /// <summary>
        /// True when the program's texts (Strings) exist in the named culture or in its language;
        /// false for an empty or unknown name.
        /// </summary>
        public bool TranslationsAvailable(string cultureName)
        {
            if (string.IsNullOrWhiteSpace(cultureName))
            {
                return false;
            }
            try
            {
                var culture = CultureInfo.GetCultureInfo(cultureName);
                return Strings.ResourceManager.GetResourceSet(culture, true, false) != null
                       || (!culture.IsNeutralCulture && Strings.ResourceManager.GetResourceSet(culture.Parent, true, false) != null);
            }
            catch (CultureNotFoundException)
            {
                return false;
            }
        }
    }
}
