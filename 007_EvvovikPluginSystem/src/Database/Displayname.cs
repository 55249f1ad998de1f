/*
 * Entity for the stored display name; the controller uses only its first row.
 */
namespace Evvovik.Plugin.System.Database
{
    public class Displayname
    {
        public long Id { get; set; }

        public string Name { get; set; }
    }
}
