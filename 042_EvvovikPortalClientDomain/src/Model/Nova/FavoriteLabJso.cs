namespace Evvovik.PortalClient.Domain.Model.Nova
{
    #region -- Usings --

    using System.Collections.Generic;
    #endregion
    /// <summary>
    /// Represents a lab user account object to send to CerecConnect
    /// </summary>
    public class FavoriteReceiversJso
    {
        #region -- Properties --
        /// <summary>
        /// Gets or sets name of the lab
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the external UID of the lab
        /// </summary>
        public string ExternalUid { get; set; }

        /// <summary>
        /// Gets or sets material classes of the lab
        /// </summary>
        public List<int> MaterialClasses { get; set; }

        /// <summary>
        /// Gets or sets restoration types of the lab
        /// </summary>
        public List<string> RestorationTypes { get; set; }

        /// <summary>
        /// Gets or sets shades of the lab
        /// </summary>
        public List<int> ShadeGuides { get; set; }

        #endregion
    }
}
