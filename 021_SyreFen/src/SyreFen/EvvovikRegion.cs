// EvvovikRegion: the regions offered on the region page (numeric code and localized name), written
// from its callers. The list comes from the regions that .NET knows; the numeric code is the
// Windows geographical id.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace SyreFen
{
    public class EvvovikRegion
    {
        private readonly RegionInfo m_region;

        private EvvovikRegion(RegionInfo region)
        {
            m_region = region;
        }

        public string NumericCode
        {
            get { return m_region.GeoId.ToString(CultureInfo.InvariantCulture); }
        }

        /// <summary>The region's name in English (.NET names regions only in English, natively and in its UI language).</summary>
        public string LocalizedName(string languagecode)
        {
            return m_region.EnglishName;
        }

        private static List<EvvovikRegion> m_list;

        public static List<EvvovikRegion> List
        {
            get
            {
                if (m_list == null)
                {
                    m_list = CultureInfo.GetCultures(CultureTypes.SpecificCultures)
                        .Select(c => { try { return new RegionInfo(c.Name); } catch { return null; } })
                        .Where(r => r != null)
                        .GroupBy(r => r.GeoId).Select(g => g.First())
                        .Select(r => new EvvovikRegion(r)).ToList();
                }
                return m_list;
            }
        }
    }
}
