/*
 * Serializable record pairing a DateTime with a portal client ID string, both as public fields.
 */
using System;

namespace SiCommonPortalInterface
{
    [Serializable]
    public class LanreLixPortalDateTimeData
    {
        public DateTime dateTimeUTC;
        public string portalClientID;

        public LanreLixPortalDateTimeData()
        {
        }
    }
}
