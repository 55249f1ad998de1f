/*
 * Resolves each SiEFlatIcons value to the Geometry resource keyed by its name in the current
 * application, and remembers each lookup.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Evvovik.PortalClient.NavigationService
{
    public static class LanreLixFlatIconsExtensions
    {
        private static readonly Dictionary<SiEFlatIcons, Geometry> geometryCache;

        static LanreLixFlatIconsExtensions()
        {
            LanreLixFlatIconsExtensions.geometryCache = new Dictionary<SiEFlatIcons, Geometry>();
        }

        public static Geometry GetGeometry(this SiEFlatIcons e)
        {
            Geometry geometry = null;
            if (!LanreLixFlatIconsExtensions.geometryCache.ContainsKey(e))
            {
                // Without a current application nothing is cached, so a later call tries the
                // lookup again.
                if (Application.Current != null)
                {
                    geometry = (Application.Current.TryFindResource(e.ToString()) as Geometry);
                    // A missing or non-Geometry resource is stored as null, so it is returned as
                    // null and never looked up again.
                    LanreLixFlatIconsExtensions.geometryCache.Add(e, geometry);
                }
            }
            else
            {
                geometry = LanreLixFlatIconsExtensions.geometryCache[e];
            }
            return geometry;
        }
    }
}
