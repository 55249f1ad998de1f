/*
 * Bundles paging, sorting and filter values with the inherited session id. These are the same
 * values GetCartAsync and GetOrderListAsync receive as separate arguments.
 */
using System.Collections.Generic;
using Evvovik.DentalPortal.Server.Interface;

namespace Evvovik.DentalPortal.Server.WebService.SoapService.RestModels.ParameterDefinitions
{
    public class GetListParameters : BaseParameters
    {
        public bool OnlyTotalCount { get; set; }
        public int PageIndex { get; set; }
        public int ResultsPerPage { get; set; }
        public string OrderBy { get; set; }
        public wsSortDirection SortDirection { get; set; }
        public List<wsWhereFilter> WhereFilters { get; set; }
    }
}
