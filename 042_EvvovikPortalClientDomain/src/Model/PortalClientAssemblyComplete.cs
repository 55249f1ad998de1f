using System;
using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model
{
    /// <summary>
    /// A portal client assembly with its three files, the client's form of the server's
    /// wsPortalClientAssemblyComplete, which 041's SoapServiceInterfaceProfile maps to it. No file held it.
    /// </summary>
    public class PortalClientAssemblyComplete : Entity
    {
        public string Name { get; set; }
        public string Version { get; set; }
        public string AdditionalInformation { get; set; }
        public PortalClientAssemblyState State { get; set; }
        public AssemblyFile PortalClientAssemblyFile { get; set; }
        public AssemblyFile ResourceAssemblyFile { get; set; }
        public AssemblyFile SysResourceAssemblyFile { get; set; }
        public bool UpdateIsCritical { get; set; }
        public int UpdateWaitingPeriod { get; set; }
    }

    /// <summary>
    /// A portal client assembly naming its files by id, the client's form of the server's
    /// wsPortalClientAssemblyForUpdate, which 041's SoapServiceInterfaceProfile maps to it. No file held it.
    /// </summary>
    public class PortalClientAssemblyForUpdate : Entity
    {
        public string Name { get; set; }
        public string Version { get; set; }
        public string AdditionalInformation { get; set; }
        public PortalClientAssemblyState State { get; set; }
        public Guid PortalClientAssemblyFileId { get; set; }
        public Guid ResourceAssemblyFileId { get; set; }
        public Guid SysResourceAssemblyFileId { get; set; }
        public bool UpdateIsCritical { get; set; }
        public int UpdateWaitingPeriod { get; set; }
    }
}
