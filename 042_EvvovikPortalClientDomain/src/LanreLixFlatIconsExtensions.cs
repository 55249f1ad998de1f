/*
 * Looks up the Geometry resource named after each SiEFlatIcons value in the running application
 * and caches it per value.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Evvovik.PortalClient.Domain
{
    public static class LanreLixFlatIconsExtensions
    {
        private static readonly Dictionary<SiEFlatIcons, Geometry> geometryCache;

        static LanreLixFlatIconsExtensions()
        {
            geometryCache = new Dictionary<SiEFlatIcons, Geometry>();
        }

        public static Geometry GetGeometry(this SiEFlatIcons e)
        {
            Geometry g = null;
            if (!geometryCache.ContainsKey(e))
            {
                // With no application, returns null without caching, so later calls retry.
                if (Application.Current != null)
                {
                    g = Application.Current.TryFindResource(e.ToString()) as Geometry;
                    // Null results from missing or non-Geometry resources are cached too, so they
                    // are never looked up again.
                    geometryCache.Add(e, g);
                }
            }
            else
            {
                g = geometryCache[e];
            }
            return g;
        }
    }
}
