using System.Collections.Generic;
using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model
{
    /// <summary>
    /// A role of a user, the client's form of the server's wsRoleComplete; RoleIndex is the server's
    /// role type as a number (041's profile). No file held it.
    /// </summary>
    public class Role : Entity
    {
        public string Name { get; set; }
        public List<Workflow> Workflows { get; set; } = new List<Workflow>();
        public VisibilityFilter VisibilityFilter { get; set; }
        public string MasterName { get; set; }
        public string Description { get; set; }
        public bool IsDefaultRole { get; set; }
        public int RoleIndex { get; set; }
    }
}
