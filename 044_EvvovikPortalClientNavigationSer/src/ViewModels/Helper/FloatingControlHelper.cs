/*
 * Saves and restores the floating chat panel's screen position and size as per-user integer
 * settings, through the runtime data's configuration manager. Each getter returns a value it is
 * given unchanged. Otherwise it reads the stored integers, checks them against the virtual screen
 * bounds and falls back to a default. The save methods write the integers back under the same keys
 * the getters read.
 */
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.NavigationService.ViewModels.Helper.Interfaces;
using System;
using System.Windows;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;

namespace Evvovik.PortalClient.NavigationService.ViewModels.Helper
{
    public class FloatingControlHelper : IFloatingControlHelper
    {
        private readonly IRuntimeData runtimeData;

        /// <summary>
        /// Keys shared by the getters and savers; renaming one makes values stored under the old
        /// key unreachable.
        /// </summary>
        private const string regChatLeft = "PositionChatLeft";
        private const string regChatTop = "PositionChatTop";
        private const string regChatHeight = "SizeChatHeight";
        private const string regChatWidth = "SizeChatWidth";

        public FloatingControlHelper(IRuntimeData runtimeData)
        {
            this.runtimeData = runtimeData;
        }

        #region floating position and size

        /// <summary>
        /// Default position for the panel: x 8 when the product string contains "inlab" in any
        /// letter case, otherwise 368 from the main window's right edge. For example, a 1280-wide
        /// main window gives (912, 80). Requires Application.Current.MainWindow to be set.
        /// </summary>
        private Point? ResetFloatingLocation()
        {
            Point? floatingLocation;
            if (this.runtimeData.ControlData.ComProductInfo.Product.ToLower().Contains("inlab"))
            {
                floatingLocation = new Point(8, 80);
            }
            else
            {
                floatingLocation = new Point(Application.Current.MainWindow.Width - 360 - 8, 80);
            }
            return floatingLocation;
        }

        public Point? GetFloatingLocation(Point? floatingLocation)
        {
            if (!floatingLocation.HasValue)
            {
                // Int32.MinValue is the "nothing stored" default, so a stored position is used
                // only when both coordinates were read back.
                int lLeft = this.runtimeData.NovaConfigurationManager.CallGetPortalConfigInt(ConfigScope.User, regChatLeft, Int32.MinValue);
                int lTop = this.runtimeData.NovaConfigurationManager.CallGetPortalConfigInt(ConfigScope.User, regChatTop, Int32.MinValue);
                // Only upper bounds are checked, so negative coordinates are accepted. For
                // example, with a virtual screen 1920 wide, a left of 1915 is rejected because
                // 1915 is not below 1912, and the default position is used instead.
                if ((lLeft != Int32.MinValue) && (lLeft < SystemParameters.VirtualScreenWidth - 8) && (lTop != Int32.MinValue) && (lTop < SystemParameters.VirtualScreenHeight - 8))
                {
                    floatingLocation = new Point(lLeft, lTop);
                }
                else
                {
                    floatingLocation = this.ResetFloatingLocation();
                }
            }
            return floatingLocation;
        }
        
        public void SaveFloatingLocation(Point? floatingLocation)
        {
            // Expects a value; .Value on an empty Point? throws InvalidOperationException.
            // Convert.ToInt32 rounds the double to the nearest integer, with halves going to the
            // even neighbour.
            int left = Convert.ToInt32(floatingLocation.Value.X);
            int top = Convert.ToInt32(floatingLocation.Value.Y);
            this.runtimeData.NovaConfigurationManager.CallSetPortalConfigInt(ConfigScope.User, regChatLeft, left);
            this.runtimeData.NovaConfigurationManager.CallSetPortalConfigInt(ConfigScope.User, regChatTop, top);
        }
        
        
        public void SaveFloatingSize(Size? floatingSize)
        {
            int width = Convert.ToInt32(floatingSize.Value.Width);
            int height = Convert.ToInt32(floatingSize.Value.Height);
            this.runtimeData.NovaConfigurationManager.CallSetPortalConfigInt(ConfigScope.User, regChatWidth, width);
            this.runtimeData.NovaConfigurationManager.CallSetPortalConfigInt(ConfigScope.User, regChatHeight, height);
        }

        public Size? GetFloatingSize(Size? floatingSize)
        {
            if (!floatingSize.HasValue)
            {
                // -1 is the "nothing stored" default, so a stored 0 still passes the >= 0 check.
                int lHeight = this.runtimeData.NovaConfigurationManager.CallGetPortalConfigInt(ConfigScope.User, regChatHeight, -1);
                int lWidth = this.runtimeData.NovaConfigurationManager.CallGetPortalConfigInt(ConfigScope.User, regChatWidth, -1);

                if ((lWidth >= 0) && (lWidth < SystemParameters.VirtualScreenWidth - 8) && (lHeight >= 0) && (lHeight < SystemParameters.VirtualScreenHeight - 8))
                {
                    floatingSize = new Size(lWidth, lHeight);
                }
                else
                {
                    // Applied when either dimension is missing or too large; both dimensions are
                    // replaced together, never just one.
                    floatingSize = new Size(346, 500);
                }
            }
            return floatingSize;
        }

        #endregion
    }
}
