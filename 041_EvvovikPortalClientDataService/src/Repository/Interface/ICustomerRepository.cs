/*
 * Declares the three customer lookups, dentist, lab and lab by id, each taking the session id and
 * returning a status-bearing result.
 */
using Evvovik.PortalClient.Domain.Model.Results;
using System;
using System.Threading.Tasks;

namespace Evvovik.PortalClient.DataService.Repository.Interface
{
    public interface ICustomerRepository
    {
        Task<GetDentistResult> GetDentistAsync(Guid sessionId);

        Task<GetLabResult> GetLabAsync(Guid sessionId);

        Task<GetLabResult> GetLabByIdAsync(Guid sessionId, Guid labId);
    }
}
