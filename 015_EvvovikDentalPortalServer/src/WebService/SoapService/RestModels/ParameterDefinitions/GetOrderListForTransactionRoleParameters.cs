/*
 * Adds order states, a search string and a transaction role, so together with its bases it holds
 * every argument of GetOrderListWithFinderAsync plus two role values.
 */
using System.Collections.Generic;
using Evvovik.DentalPortal.Server.Interface;

namespace Evvovik.DentalPortal.Server.WebService.SoapService.RestModels.ParameterDefinitions
{
    public class GetOrderListForTransactionRoleParameters : GetListForRoleParameters
    {
        public List<wsOrderState> OrderStates { get; set; }
        public string SearchString { get; set; }
        public UserTransactionRole TransactionRole { get; set; }
    }
}
