/*
 * Extends File with an assembly identifier, an assembly kind and a version string, and tags itself
 * as an assembly file when constructed. Its setters go through the inherited setProperty like the
 * other model types. ToString mixes its own fields with FileSize and Checksum from the base before
 * appending the base class text.
 */
using Evvovik.PortalClient.Domain.Helper;
using Evvovik.PortalClient.Domain.Model.Enum;
using System;
using System.Text;

namespace Evvovik.PortalClient.Domain.Model
{
    public class AssemblyFile : File
    {
        #region member vars

        /// <summary>
        /// The identifier starts as Guid.Empty until a setter assigns a real one, and assemblyType
        /// starts at the enum's zero value.
        /// </summary>
        private Guid assemblyFileId = Guid.Empty;
        private AssemblyTypes assemblyType;
        private string version = string.Empty;

        #endregion member vars

        #region properties

        public virtual Guid AssemblyFileId
        {
            get
            {
                return assemblyFileId;
            }
            set
            {
                setProperty(ref assemblyFileId, value, "AssemblyFileId");
            }
        }

        public virtual AssemblyTypes AssemblyType
        {
            get
            {
                return assemblyType;
            }
            set
            {
                setProperty(ref assemblyType, value, "AssemblyType");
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
        /// Setting FileType here means every AssemblyFile built through this constructor reports
        /// FileType.AssemblyFile without callers having to set it.
        /// </summary>
        public AssemblyFile()
        {
            this.FileType = FileType.AssemblyFile;
        }

        public override string ToString()
        {
            // build string with tostring of the members
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("AssemblyFileId = {0} | ", AssemblyFileId);
            sb.AppendFormat("AssemblyType = {0} | ", AssemblyType);
            sb.AppendFormat("FileSize = {0} | ", FileSize);
            sb.AppendFormat("Checksum = {0} | ", Checksum.ToLogString());
            // Only Checksum and Version go through ToLogString; the Guid, the enum and FileSize
            // use their default formatting.
            sb.AppendFormat("Version = {0} | ", Version.ToLogString());
            sb.AppendFormat("{0}", base.ToString());

            return sb.ToString();
        }
    }
}
