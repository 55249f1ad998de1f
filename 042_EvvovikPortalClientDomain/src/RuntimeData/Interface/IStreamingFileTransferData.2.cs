/*
 * Declares file download, upload with cancellation and a retry count defaulting to zero,
 * downloaded-byte and local-name queries, and closing the connection. File here is the domain
 * Model type, not System.IO.File.
 */
using System.Threading;
using System.Threading.Tasks;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Results;

namespace Evvovik.PortalClient.Domain.RuntimeData.Interface
{
  public interface IStreamingFileTransferData
  {
    long GetDownloadedBytes(File file);
    Task DownloadFileAsync(File file);
    Task<UploadFileResult> UploadFileAsync(File file, Order order, CancellationToken cancellationToken, int retryCount = 0);
    Task UploadInfiniDentFileAsync(File file, Order order);
    string GetLocalFileName(File file);
    void CloseConnection();
  }
}
