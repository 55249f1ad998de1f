using System;
using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model.Results
{
    /// <summary>
    /// Result of reading a company (the logged-on user's or one by id); 041's CompanyRepository maps
    /// the server's customer result to it. No file held it.
    /// </summary>
    public class GetCompanyResult
    {
        public GetCompanyResultCode Status { get; set; }

        public Company Company { get; set; }

        public Guid SessionId { get; set; }

        public bool OperationSuccessful { get; set; }
    }
}
