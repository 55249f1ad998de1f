using System.Linq;

namespace Evvovik.PortalClient.Domain.Model
{
    /// <summary>
    /// What kind of portal user the logged-on user is, read from the workflows that the user's
    /// roles grant (the server names them "Dentist_...", "Lab_..." and "Chat..."; 041 checks
    /// "Dentist_Order_Create", "Lab_Order_List_Show" and the like at login). 041's login check,
    /// 043's states manager and 044's view models call these. No file held them; written from
    /// their callers.
    /// </summary>
    public static class UserExtensions
    {
        public static bool IsDentistUser(this User user)
        {
            return hasWorkflowStartingWith(user, "Dentist_");
        }

        public static bool IsLabUser(this User user)
        {
            return hasWorkflowStartingWith(user, "Lab_");
        }

        public static bool IsChatUser(this User user)
        {
            return hasWorkflowStartingWith(user, "Chat");
        }

        private static bool hasWorkflowStartingWith(User user, string prefix)
        {
            return user?.Roles != null && user.Roles.Any(role => role?.Workflows != null
                && role.Workflows.Any(workflow => workflow?.Name != null && workflow.Name.StartsWith(prefix, System.StringComparison.Ordinal)));
        }
    }
}
