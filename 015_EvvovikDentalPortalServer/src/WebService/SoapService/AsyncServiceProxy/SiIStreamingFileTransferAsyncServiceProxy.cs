/*
 * Forwards file download and upload operations to a remote WCF service. Each operation takes one
 * request object and returns a single result, so all parameters travel inside that object instead
 * of as separate arguments. Every method passes its request unchanged to base.Channel and returns
 * that task unawaited. The constructors only choose how ClientBase finds the endpoint.
 */
namespace Evvovik.DentalPortal.Server.WebService.SoapService.AsyncServiceProxy
{
    public class SiIStreamingFileTransferAsyncServiceProxy : System.ServiceModel.ClientBase<SiIStreamingFileTransferAsync>, SiIStreamingFileTransferAsync
    {


        /// <summary>
        /// Reads the endpoint for the contract from configuration; ClientBase throws if there is
        /// none or more than one.
        /// </summary>
        public SiIStreamingFileTransferAsyncServiceProxy()
        {
        }

        public SiIStreamingFileTransferAsyncServiceProxy(string endpointConfigurationName) : base(endpointConfigurationName)
        {
        }

        public SiIStreamingFileTransferAsyncServiceProxy(string endpointConfigurationName, string remoteAddress) :
            base(endpointConfigurationName, remoteAddress)
        {
        }

        public SiIStreamingFileTransferAsyncServiceProxy(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) :
            base(endpointConfigurationName, remoteAddress)
        {
        }

        /// <summary>
        /// Builds the endpoint in code without a configuration entry.
        /// </summary>
        public SiIStreamingFileTransferAsyncServiceProxy(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
            base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// The request object goes through untouched; the proxy neither opens nor closes any stream
        /// the result carries, so that is left to the caller.
        /// </summary>
        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsDownloadFileResult> DownloadFileAsync(Evvovik.DentalPortal.Server.Interface.wsDownloadFileRequest downloadRequest)
        {
            return base.Channel.DownloadFileAsync(downloadRequest);
        }

        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsUploadFileResult> UploadFileAsync(Evvovik.DentalPortal.Server.Interface.wsUploadFileRequest uploadRequest)
        {
            return base.Channel.UploadFileAsync(uploadRequest);
        }

        /// <summary>
        /// Uses the same request and result types as UploadFileAsync; only the operation called on
        /// the channel differs.
        /// </summary>
        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsUploadFileResult> UploadInfiniDentFileAsync(Evvovik.DentalPortal.Server.Interface.wsUploadFileRequest uploadRequest)
        {
            return base.Channel.UploadInfiniDentFileAsync(uploadRequest);
        }

        /// <summary>
        /// Shares its request and result types with DownloadFileAsync and calls a different
        /// operation with them.
        /// </summary>
        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsDownloadFileResult> DownloadAssemblyFileAsync(Evvovik.DentalPortal.Server.Interface.wsDownloadFileRequest downloadRequest)
        {
            return base.Channel.DownloadAssemblyFileAsync(downloadRequest);
        }
    }
}
