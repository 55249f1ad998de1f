using System;
using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model.Results
{
    /// <summary>
    /// Represents result object for call GetLab
    /// </summary>
    public class GetLabResult
    {
        #region -- Properties --

        /// <summary>
        /// Gets or sets operation status
        /// </summary>
        public GetLabResultCode Status { get; set; }

        /// <summary>
        /// Gets or sets the lab
        /// </summary>
        public Lab Lab { get; set; }

        /// <summary>
        /// Gets or sets the session id
        /// </summary>
        public Guid SessionId { get; set; }

        #endregion

        #region -- Constructors --

        /// <summary>
        /// Initializes a new instance of the <see cref="GetLabResult" /> class.
        /// </summary>
        public GetLabResult()
        {
            // A fresh result has status unknown, Lab null and Guid.Empty as the session id. Check
            // Status before using Lab.
            this.Status = GetLabResultCode.unknown;
            this.Lab = null;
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
                                   "Lab = " + this.Lab + " | " +
                                   "SessionId = " + this.SessionId + " | ";
                // A null Lab appears as an empty string in this concatenation.
                return serializedResult;
        }

        #endregion
    }
}
