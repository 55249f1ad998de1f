using System;
using System.Collections.Generic;
using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model.Results
{
    /// <summary>
    /// Represents result object for call GetFavoriteLabsSelectList
    /// </summary>
    public class GetFavoriteLabsSelectListResult
    {
        #region -- Properties --

        /// <summary>
        /// Gets or sets operation status
        /// </summary>
        public GetFavoriteLabsResultCode Status { get; set; }

        /// <summary>
        /// Gets or sets the favorite labs
        /// </summary>
        public List<Lab> LabList { get; set; }

        /// <summary>
       /// Gets or sets LabLock 
        /// </summary>
        public bool LabLock { get; set; }

        /// <summary>
        /// Gets or sets the session id
        /// </summary>
        public Guid SessionId { get; set; }

        #endregion

        #region -- Constructors --

        /// <summary>
        /// Initializes a new instance of the <see cref="GetFavoriteLabsSelectListResult" /> class.
        /// </summary>
        public GetFavoriteLabsSelectListResult()
        {
            this.Status = GetFavoriteLabsResultCode.unknown;
            // LabList starts as an empty list rather than null, so callers can enumerate it even
            // if nothing assigns it.
            this.LabList = new List<Lab>();
            // A fresh result reports status unknown, no lab lock and Guid.Empty as the session id
            // until these are set.
            this.LabLock = false;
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
                                   "LabList = " + this.LabList + " | " +
                                   "LabLock = " + this.LabLock + " | " +
                                   "SessionId = " + this.SessionId + " | ";
            return serializedResult;
        }

        #endregion
    }
}
