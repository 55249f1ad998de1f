/*
 * Makes the AutoMapper profile report its runtime class name as its profile name.
 */
using AutoMapper;

namespace Evvovik.PortalClient.DataService.RuntimeData.Mapping
{
    public partial class SoapServiceInterfaceProfile : Profile
    {
        #region Public Properties

        /// <summary>
        /// name of the profile
        /// </summary>
        public override string ProfileName
        {
            get
            {
                // GetType() returns the runtime type, so a derived profile reports its own class
                // name instead of "SoapServiceInterfaceProfile".
                return GetType().Name;
            }
        }

        #endregion
    }
}
