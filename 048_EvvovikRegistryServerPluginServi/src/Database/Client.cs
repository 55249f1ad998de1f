/*
 * Entity row for a registered client, read through RegistryControllerEntities; the controller
 * searches its Link rows for the client's own address and its configuration URL.
 */
using System;
using System.Collections.Generic;

namespace Evvovik.Registry.Server.Plugin.ServiceRegistry.Database
{
    public class Client
    {
        public Client()
        {
            // An empty set means a newly constructed client never has a null Link collection.
            this.Link = new HashSet<Link>();
        }
    
        public long Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Null means unknown; the controller treats it as not registered.
        /// </summary>
        public Nullable<bool> Registered { get; set; }
        public string Guid { get; set; }
        public string Versionnumber { get; set; }
        public System.DateTime Createdate { get; set; }
        public System.DateTime Modifieddate { get; set; }
        public string Displayname { get; set; }
    
        public virtual ICollection<Link> Link { get; set; }
    }
}
