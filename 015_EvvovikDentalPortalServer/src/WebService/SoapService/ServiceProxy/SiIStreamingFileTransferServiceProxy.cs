/*
 * Client-side WCF proxy for SiIStreamingFileTransfer. Each operation passes one request object to
 * the channel and returns its result object, with no local checks. Whether file contents are
 * streamed or buffered depends on the binding chosen through the constructors, either by
 * configuration name or passed in code. The proxy itself does not alter messages.
 */
using Evvovik.DentalPortal.Server.Interface;
using System.ServiceModel;

namespace Evvovik.DentalPortal.Server.WebService.SoapService.ServiceProxy
{
    public class SiIStreamingFileTransferServiceProxy : ClientBase<SiIStreamingFileTransfer>, SiIStreamingFileTransfer
    {
        public SiIStreamingFileTransferServiceProxy()
        {
        }

        public SiIStreamingFileTransferServiceProxy(string endpointConfigurationName) :
                base(endpointConfigurationName)
        {
        }

        public SiIStreamingFileTransferServiceProxy(string endpointConfigurationName, string remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public SiIStreamingFileTransferServiceProxy(string endpointConfigurationName, EndpointAddress remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public SiIStreamingFileTransferServiceProxy(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress) :
                base(binding, remoteAddress)
        {
        }

		public wsDownloadFileResult DownloadFile(wsDownloadFileRequest downloadRequest)
		{
			return this.Channel.DownloadFile(downloadRequest);
		}

		public wsUploadFileResult UploadFile(wsUploadFileRequest uploadRequest)
		{
			return this.Channel.UploadFile(uploadRequest);
		}

		/// <summary>
		/// Same request and result types as UploadFile, but it calls a separate service operation.
		/// </summary>
		public wsUploadFileResult UploadInfiniDentFile(wsUploadFileRequest uploadRequest)
        {
            return this.Channel.UploadInfiniDentFile(uploadRequest);
        }
		public wsDownloadFileResult DownloadAssemblyFile(wsDownloadFileRequest downloadRequest)
		{
			return this.Channel.DownloadAssemblyFile(downloadRequest);
		}


	}
}
