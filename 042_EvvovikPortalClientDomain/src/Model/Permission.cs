/*
 * Describes one permission entry: a controller and action name pair, an admin-only flag and the
 * Guid of the company it applies to. It is a change-notifying Entity whose setters pass their
 * names to setProperty. ToString lists the four values and then the base entity's text on one
 * pipe-separated line.
 */
using System;
using Evvovik.PortalClient.Domain.Helper;

namespace Evvovik.PortalClient.Domain.Model
{
    public class Permission : Entity
    {
        // Init with string.Empty for WebSerialization!
        private string controller = string.Empty;
        private string action = string.Empty;
        private bool adminOnly = false;
        /// <summary>
        /// Stores the company as a Guid key, not a Company object, starting at Guid.Empty.
        /// </summary>
        private Guid company = Guid.Empty;

        /// <summary>
        /// Name of controller
        /// </summary>
        public virtual string Controller
        {
            get
            {
                return controller;
            }
            set
            {
                setProperty(ref controller, value, "Controller");
            }
        }

        /// <summary>
        /// Name of action
        /// </summary>
        public virtual string Action
        {
            get
            {
                return action;
            }
            set
            {
                setProperty(ref action, value, "Action");
            }
        }

        /// <summary>
        /// Permission only for admin
        /// </summary>
        public virtual bool AdminOnly
        {
            get
            {
                return adminOnly;
            }
            set
            {
                setProperty(ref adminOnly, value, "AdminOnly");
            }
        }

        /// <summary>
        /// Company that have permission
        /// </summary>
        public virtual Guid Company
        {
            get
            {
                return company;
            }
            set
            {
                setProperty(ref company, value, "Company");
            }
        }

        public override string ToString()
        {
            // Only the two strings go through ToLogString; the flag and the Guid use their default
            // formatting.
            return String.Format("Controller = {0} | Action = {1} | AdminOnly = {2} | Company = {3} | {4}",
                                    Controller.ToLogString(),
                                    Action.ToLogString(),
                                    AdminOnly,
                                    Company,
                                    base.ToString());
        }
    }
}
