/*
 * Entity row for a child link under a Link row, joined by the nullable Linkid; the controller may
 * use the first registered item's Href as a fallback address.
 */
using System;

namespace Evvovik.Registry.Server.Plugin.ServiceRegistry.Database
{
    public class Item
    {
        public long Id { get; set; }
        public Nullable<bool> Registered { get; set; }
        public string Href { get; set; }
        public string Name { get; set; }
        public string Title { get; set; }
        public Nullable<long> Linkid { get; set; }
    
        public virtual Link Link { get; set; }
    }
}
