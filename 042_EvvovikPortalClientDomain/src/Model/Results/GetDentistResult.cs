using System;
using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model.Results
{
    /// <summary>
    /// Represents result object for call GetDentist
    /// </summary>
    public class GetDentistResult
    {
        #region -- Properties --

        /// <summary>
        /// Gets or sets operation status
        /// </summary>
        public GetDentistResultCode Status { get; set; }

        /// <summary>
        /// Gets or sets the dentist
        /// </summary>
        public Dentist Dentist { get; set; }

        /// <summary>
        /// Gets or sets the session id
        /// </summary>
        public Guid SessionId { get; set; }

        #endregion

        #region -- Constructors --

        /// <summary>
        /// Initializes a new instance of the <see cref="GetDentistResult" /> class.
        /// </summary>
        public GetDentistResult()
        {
            // A fresh result has status unknown, no dentist and Guid.Empty as the session id.
            // Check Status before reading Dentist, which stays null unless it is assigned.
            this.Status = GetDentistResultCode.unknown;
            this.Dentist = null;
            this.SessionId = Guid.Empty;
        }

        #endregion

        #region -- Methods --

        /// <summary>
        /// Convert object fields to string
        /// </summary>
        /// <returns>A string with object fields</returns>
        public override string ToString()
        {
            // serialize result
            var serializedResult = "Status = " + this.Status + " | " +
                                   "Dentist = " + this.Dentist + " | " +
                                   "SessionId = " + this.SessionId + " | ";
            // A null Dentist appears as an empty string in this concatenation.
            return serializedResult;
        }

        #endregion
    }
}
