using System;
using System.Linq;

namespace Evvovik.PortalClient.Domain.Model.Nova
{
    /// <summary>
    /// This class contains minor stuff that needs to be passed from Evvovik to Company
    /// </summary>
    public class EnvironmentData
    {
        // Odontogram type to set for the workstation.
        public OdontogramType Odontogram { get; private set; }

        [Serializable]
        public enum OdontogramType
        {
            /// <summary>
            /// As member 0, International is the enum's default value.
            /// </summary>
            International,
            USA
        }

        //culture string, need to be like a icu culture style "de-DE"
        public string Culture { get; private set; }

        public string Ignorestring { get; private set; }

        /// <summary>
        /// Values are stored as passed, without checks, and are fixed after construction.
        /// </summary>
        public EnvironmentData(OdontogramType odontogramType, string culture, string ignorestring)
        {
            Culture = culture;
            Ignorestring = ignorestring;
            Odontogram = odontogramType;
        }
    }
}
