using Evvovik.PortalClient.Domain.Model.Enum;
using System;
using System.Collections.Generic;

namespace Evvovik.PortalClient.Domain.Helper
{
    public static class WorkflowMapper
    {
        /// <summary>
        /// Order of first appearance is kept; a null list throws.
        /// </summary>
        public static List<Workflows> MapWorkflowList(List<string> receivedWorkflows)
        {
            Workflows workflow;
            List<Workflows> workflows = new List<Workflows>();

            foreach (string w in receivedWorkflows)
            {
                // Case-sensitive; numeric strings also parse, so "15" yields Dentist_Order_Create.
                if (Enum.TryParse(w, out workflow))
                {
                    if (!workflows.Contains(workflow))
                    {
                        workflows.Add(workflow);
                    }
                }
            }

            return workflows;
        }
    }
}
