using System;
using System.Text;
using Evvovik.PortalClient.Domain.Helper;
using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model
{
    /// <summary>
    /// Version information for the portal client's assemblies and resource files. State tells
    /// whether the client is current or needs an update, a patch or a full install.
    /// </summary>
    public class PortalClientAssembly : Entity
    {
        // Init with string.Empty for WebSerialization!
        private string assemblyDllVersion = string.Empty;
        private string name = string.Empty;
        private string resourceDllVersion = string.Empty;
        /// <summary>
        /// Not initialized here, so it starts as the enum's default value.
        /// </summary>
        private PortalClientAssemblyState state;
        private string sysResourceDllVersion = string.Empty;
        private string version = string.Empty;

        /// <summary>
        /// the portal client assembly dll version
        /// </summary>
        public virtual string AssemblyDllVersion
        {
            get
            {
                return assemblyDllVersion;
            }
            set
            {
                setProperty(ref assemblyDllVersion, value, "AssemblyDllVersion");
            }
        }

        /// <summary>
        /// name of the portal client assembly
        /// </summary>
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

        /// <summary>
        /// the resource dll version name
        /// </summary>
        public virtual string ResourceDllVersion
        {
            get
            {
                return resourceDllVersion;
            }
            set
            {
                setProperty(ref resourceDllVersion, value, "ResourceDllVersion");
            }
        }

        /// <summary>
        /// the action state of the portal client. Used for recognize if portal client does not need any
        /// updates or must be updated, patched or a complete install must be done
        /// </summary>
        public virtual PortalClientAssemblyState State
        {
            get
            {
                return state;
            }
            set
            {
                setProperty(ref state, value, "State");
            }
        }

        /// <summary>
        /// the sys resource dll version number
        /// </summary>
        public virtual string SysResourceDllVersion
        {
            get
            {
                return sysResourceDllVersion;
            }
            set
            {
                setProperty(ref sysResourceDllVersion, value, "SysResourceDllVersion");
            }
        }

        /// <summary>
        /// Version number of the portal client (one of the assembly versions)
        /// </summary>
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

        /// <summary>
        /// Log line. Name and Version are written as they are, while the other version strings go
        /// through ToLogString. Entity's own output comes last.
        /// </summary>
        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();

            stringBuilder.AppendFormat("AssemblyDllVersion = {0} | ", AssemblyDllVersion.ToLogString());
            stringBuilder.AppendFormat("Name = {0} | ", Name);
            stringBuilder.AppendFormat("ResourceDllVersion = {0} | ", ResourceDllVersion.ToLogString());
            stringBuilder.AppendFormat("State = {0} | ", State);
            stringBuilder.AppendFormat("SysResourceDllVersion = {0} | ", SysResourceDllVersion.ToLogString());
            stringBuilder.AppendFormat("Version = {0} | ", Version);
            stringBuilder.AppendFormat("{0}", base.ToString());

            return stringBuilder.ToString();
        }
    }
}
