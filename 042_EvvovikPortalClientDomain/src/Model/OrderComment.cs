/*
 * Holds one comment on an order together with the author's title, first and last name and a
 * creation time. It is a change-notifying Entity whose setters pass their property name to
 * setProperty. ToString writes the fields as a pipe-separated log line, the strings and date
 * through ToLogString, followed by the base entity's text.
 */
using System;
using System.Text;
using Evvovik.PortalClient.Domain.Helper;

namespace Evvovik.PortalClient.Domain.Model
{
    public class OrderComment : Entity
    {
        // Init with string.Empty for WebSerialization!
        private string comment = string.Empty;
        private string userTitle = string.Empty;
        private string userFirstName = string.Empty;
        private string userLastName = string.Empty;
        /// <summary>
        /// CreationDate is not nullable, so a comment never given a date carries DateTime.MinValue.
        /// </summary>
        private DateTime creationDate = DateTime.MinValue;

        /// <summary>
        /// The comment
        /// </summary>
        public virtual string Comment
        {
            get { return comment; }
            set { setProperty(ref comment, value, "Comment"); }
        }

        /// <summary>
        /// The user title
        /// </summary>
        public virtual string UserTitle
        {
            get { return userTitle; }
            set { setProperty(ref userTitle, value, "UserTitle"); }
        }

        /// <summary>
        /// The user first name
        /// </summary>
        public virtual string UserFirstName
        {
            get { return userFirstName; }
            set { setProperty(ref userFirstName, value, "UserFirstName"); }
        }

        /// <summary>
        /// The user last name
        /// </summary>
        public virtual string UserLastName
        {
            get { return userLastName; }
            set { setProperty(ref userLastName, value, "UserLastName"); }
        }

        /// <summary>
        /// Created date
        /// </summary>
        public virtual DateTime CreationDate
        {
            get { return creationDate; }
            set { setProperty(ref creationDate, value, "CreationDate"); }
        }

        /// <summary>
        /// Fields appear in declaration order, with base.ToString last so the entity data closes
        /// the line.
        /// </summary>
        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();

            stringBuilder.AppendFormat("Comment = {0} | ", Comment.ToLogString());
            stringBuilder.AppendFormat("UserTitle = {0} | ", UserTitle.ToLogString());
            stringBuilder.AppendFormat("UserFirstName = {0} | ", UserFirstName.ToLogString());
            stringBuilder.AppendFormat("UserLastName = {0} | ", UserLastName.ToLogString());
            stringBuilder.AppendFormat("CreationDate = {0} | ", CreationDate.ToLogString());
            stringBuilder.AppendFormat("{0}", base.ToString());

            return stringBuilder.ToString();
        }
    }
}
