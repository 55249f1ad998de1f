using System;
using System.Collections.Generic;

namespace Evvovik.DentalPortal.ConnectCenter.InterfacesClientServer
{
    /// <summary>
    /// One update as the update service lists it (written from its users: the REST client, the
    /// mapping to SoftwareUpdate and the sample data); the version travels as four numbers.
    /// </summary>
    public class WsSoftwareUpdate
    {
        public WsSoftwareUpdate()
        {
            Translations = new List<WsTranslation>();
        }

        public Guid Uid { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string ChecksumSha1 { get; set; }
        public string DownloadUri { get; set; }
        public string FileName { get; set; }
        public long FileSize { get; set; }
        public string InfoUrl { get; set; }
        public DateTime ReleaseDateTime { get; set; }

        /// <summary>Name of the product that this update brings to the version below.</summary>
        public string Product { get; set; }
        public int MajorVersion { get; set; }
        public int MinorVersion { get; set; }
        public int PatchVersion { get; set; }
        public int RevisionVersion { get; set; }

        public List<WsTranslation> Translations { get; set; }
        public bool UseBits { get; set; }
        public bool UseHttp { get; set; }

        /// <summary>The version as "Major.Minor.Patch.Revision".</summary>
        public string GetVersionString()
        {
            return string.Format("{0}.{1}.{2}.{3}", MajorVersion, MinorVersion, PatchVersion, RevisionVersion);
        }
    }
}
