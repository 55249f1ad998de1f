/*
 * Adds no members, so it serializes exactly the fields inherited from wsFlatListOrder under its
 * own contract name.
 */
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsFlatCustomerFEOrder : wsFlatListOrder
    {
        public wsFlatCustomerFEOrder()
        {
        }
    }
}
