/*
 * Describes an application by name and version on an Entity subclass. Both values start as empty
 * strings and are written through the inherited setProperty.
 */
using Evvovik.PortalClient.Domain.Helper;

namespace Evvovik.PortalClient.Domain.Model
{
    public class Application : Entity
    {
        #region member vars

        private string name = string.Empty;
        private string version = string.Empty;

        #endregion member vars

        #region properties

        public virtual string Name
        {
            get
            {
                return name;
            }
            set
            {
                setProperty(ref name, value, "Name");
            }
        }

        public virtual string Version
        {
            get
            {
                return version;
            }
            set
            {
                setProperty(ref version, value, "Version");
            }
        }

        #endregion properties

        /// <summary>
        /// Produces "Name = x | Version = y | " followed by the base class text, running both
        /// strings through ToLogString first.
        /// </summary>
        public override string ToString()
        {
            // build string with tostring of the members
            return string.Format("Name = {0} | Version = {1} | {2}",
                Name.ToLogString(),
                Version.ToLogString(),
                base.ToString());
        }
    }
}
