using System.Linq;
using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model
{
    /// <summary>
    /// What kind of portal user the logged-on user is, read from the workflows that the user's
    /// roles grant (the server names them "Dentist_...", "Lab_..." and "Chat..."; 041 checks
    /// "Dentist_Order_Create", "Lab_Order_List_Show" and the like at login). 041's login check,
    /// 043's states manager and 044's view models call these, 044 also the list range and the
    /// company administrator check. No file held them; written from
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

        /// <summary>The user's own list range, else the company's.</summary>
        public static Listrange GetListrange(this User user)
        {
            return user.Listrange ?? user.Company?.Listrange ?? Listrange.all;
        }

        /// <summary>A company administrator is a user whose roles let them edit the company account.</summary>
        public static bool IsCompanyAdmin(this User user)
        {
            return hasWorkflowStartingWith(user, nameof(Workflows.Account_Company_Edit));
        }

        private static bool hasWorkflowStartingWith(User user, string prefix)
        {
            return user?.Roles != null && user.Roles.Any(role => role?.Workflows != null
                && role.Workflows.Any(workflow => workflow?.Name != null && workflow.Name.StartsWith(prefix, System.StringComparison.Ordinal)));
        }
    }
}
