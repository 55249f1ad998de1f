using Evvovik.PortalClient.Domain.Model.Results;
using System.Threading.Tasks;

namespace Evvovik.PortalClient.Domain.RuntimeData.Interface
{
    /// <summary>
    /// Interface for all kind of context related miscellaneous methods e.g. the restoration and the country context
    /// </summary>
    public interface ICommonContextData
    {
        /// <summary>
        /// Requests all data needed to fill the ConnectDirect restoration and the country context
        /// </summary>
        /// <returns><see cref="GetConnectDirectContextResult" />result</returns>
        Task<GetConnectDirectContextResult> GetConnectDirectContext();
    }
}
