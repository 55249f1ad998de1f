/*
 * A Config table row. ApiController.LoadConfig uses only the first row, creating it when the table
 * is empty, and copies its values into the controller's properties.
 */
namespace Evvovik.Registry.Server.Plugin.Api.Database
{
    using System;
    
    public class Config
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Requesturi { get; set; }
        public string Guid { get; set; }
        public string Versionnumber { get; set; }
        public System.DateTime Createdate { get; set; }
        public Nullable<System.DateTime> Modifieddate { get; set; }
    }
}
