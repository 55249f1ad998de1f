/*
 * WCF contract for moving files, where each operation takes one request object and returns one
 * result object. Its XML namespace comes from the SiISoapService constant.
 */
using System.ServiceModel;

namespace Evvovik.DentalPortal.Server.Interface
{
	[ServiceContract(Namespace = Namespace.ServiceContract.SiISoapService)]
    public interface SiIStreamingFileTransfer
    {
        [OperationContract]
        wsDownloadFileResult DownloadFile(wsDownloadFileRequest downloadRequest);

        [OperationContract]
        wsUploadFileResult UploadFile(wsUploadFileRequest uploadRequest);

		/// <summary>
		/// Uses the same request and result types as UploadFile but is a separate operation.
		/// </summary>
		[OperationContract]
        wsUploadFileResult UploadInfiniDentFile(wsUploadFileRequest uploadRequest);

		[OperationContract]
		wsDownloadFileResult DownloadAssemblyFile(wsDownloadFileRequest downloadRequest);
	}
}
