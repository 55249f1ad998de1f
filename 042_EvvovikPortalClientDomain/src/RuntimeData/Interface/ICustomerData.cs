/*
 * Declares asynchronous customer lookups: GetDentistAsync and GetLabAsync take no arguments, and
 * GetLabByIdAsync selects a lab by Guid. Each returns a task of a result object.
 */
namespace Evvovik.PortalClient.Domain.RuntimeData.Interface
{
    #region -- Usings --

    using System;
    using System.Threading.Tasks;
    using Evvovik.PortalClient.Domain.Model.Results;

    #endregion

    /// <summary>
    /// Provides access to customer data
    /// </summary>
    public interface ICustomerData
    {
        Task<GetDentistResult> GetDentistAsync();

        Task<GetLabResult> GetLabAsync();

        Task<GetLabResult> GetLabByIdAsync(Guid labId);
    }
}
