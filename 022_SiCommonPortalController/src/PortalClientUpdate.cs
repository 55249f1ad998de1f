using System;

namespace SiCommonPortalController
{
    /// <summary>An update a portal client handed to the host to install (AddUpdateToInstall).</summary>
    public class PortalClientUpdate
    {
        public byte[] RawData { get; set; }
        public String Uri { get; set; }
    }
}
