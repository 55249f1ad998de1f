/*
 * Maps a portal client mode value to a portal client type, and reads the product string only to
 * split the PortalClient mode into InLab or User. Unknown and CaseServer both give Unknown, and
 * any value outside the listed cases throws.
 */
using Evvovik.PortalClient.Domain.Model.Enum;
using System;

namespace Evvovik.PortalClient.DataService.Helper
{
    public static class EnumConverter
    {
        /// <summary>
        /// Converts <see cref="LanreLixPortalControlData.SiEPortalClientModus"/> to <see cref="SiCommonPortalInterface.SiEPortalClientType"/>
        /// </summary>
        /// <param name="modus">Modus to convert</param>
        /// <returns>Response <see cref="SiCommonPortalInterface.SiEPortalClientType"/></returns>
        public static SiCommonPortalInterface.SiEPortalClientType ConvertModusToType(
            SiCommonPortalInterface.LanreLixPortalControlData.SiEPortalClientModus modus,
            string product)
        {
            // Unknown is the starting value, so the cases that only break (Unknown and CaseServer)
            // return it.
            var result = SiCommonPortalInterface.SiEPortalClientType.Unknown;
            switch (modus)
            {
                case SiCommonPortalInterface.LanreLixPortalControlData.SiEPortalClientModus.Unknown:
                    break;
                case SiCommonPortalInterface.LanreLixPortalControlData.SiEPortalClientModus.PortalClient:
                    // The match is a lowercase substring test: a product of "Foo InLab 5" becomes
                    // "foo inlab 5", contains "inlab", and gives InLab, while "Portal" gives User.
                    // The product string is dereferenced only in this case, so a null product
                    // throws a NullReferenceException only for PortalClient.
                    result = product.ToLower().Contains("inlab") ? SiCommonPortalInterface.SiEPortalClientType.InLab : SiCommonPortalInterface.SiEPortalClientType.User;
                    break;
                case SiCommonPortalInterface.LanreLixPortalControlData.SiEPortalClientModus.ConnectDirect:
                    result = SiCommonPortalInterface.SiEPortalClientType.ConnectDirect;
                    break;
                case SiCommonPortalInterface.LanreLixPortalControlData.SiEPortalClientModus.ConnectCom:
                    result = SiCommonPortalInterface.SiEPortalClientType.ConnectCom;
                    break;
                case SiCommonPortalInterface.LanreLixPortalControlData.SiEPortalClientModus.ConnectLive:
                    result = SiCommonPortalInterface.SiEPortalClientType.ConnectLive;
                    break;
                // CaseServer has no matching type and falls back to Unknown.
                case SiCommonPortalInterface.LanreLixPortalControlData.SiEPortalClientModus.CaseServer:
                    break;
                case SiCommonPortalInterface.LanreLixPortalControlData.SiEPortalClientModus.InLab:
                    result = SiCommonPortalInterface.SiEPortalClientType.InLab;
                    break;
                case SiCommonPortalInterface.LanreLixPortalControlData.SiEPortalClientModus.DateTime:
                    result = SiCommonPortalInterface.SiEPortalClientType.DateTimeService;
                    break;
                case SiCommonPortalInterface.LanreLixPortalControlData.SiEPortalClientModus.Chat:
                    result = SiCommonPortalInterface.SiEPortalClientType.Chat;
                    break;
                default:
                    // A value not listed above, such as an integer cast to the enum, throws
                    // instead of returning Unknown.
                    throw new ArgumentOutOfRangeException(nameof(modus));
            }

            return result;
        }
    }
}
