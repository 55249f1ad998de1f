/*
 * Entity row for a link owned by a Client through the nullable Clientid, with child Item rows; the
 * controller looks links up by Name ("self", "configuration") and by the Registered flag.
 */
using System;
using System.Collections.Generic;

namespace Evvovik.Registry.Server.Plugin.ServiceRegistry.Database
{
    public class Link
    {
        public Link()
        {
            this.Item = new HashSet<Item>();
        }
    
        public long Id { get; set; }
        public Nullable<bool> Registered { get; set; }
        public string Href { get; set; }
        public string Name { get; set; }
        public string Title { get; set; }
        public Nullable<long> Clientid { get; set; }
    
        public virtual Client Client { get; set; }
        public virtual ICollection<Item> Item { get; set; }
    }
}
