/*
 * Entity Framework row for a configuration entry that owns a set of Service rows. The constructor
 * starts that set as an empty HashSet, so services can be added before anything is loaded.
 */
using System;
using System.Collections.Generic;

namespace Evvovik.Launcher.Plugin.CerecService.Database
{
    public class Config
    {
        public Config()
        {
            Service = new HashSet<Service>();
        }

        public long Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Requesturi { get; set; }
        public string Guid { get; set; }
        public string Versionnumber { get; set; }
        public DateTime Createdate { get; set; }
        public DateTime Modifieddate { get; set; }

        public virtual ICollection<Service> Service { get; set; }
    }
}
