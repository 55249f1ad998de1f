using System;
using System.Collections.Generic;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model;

namespace Evvovik.PortalClient.Domain.Model.Results
{
    /// <summary>
    /// The client's form of the server's wsDownloadFileResult (015), which 041's profiles map to it; no file held it.
    /// </summary>
    public class DownloadFileResult
    {
        public Guid SessionId { get; set; }
        public string FileName { get; set; }
        public long FileLength { get; set; }
        public string Checksum { get; set; }
        public DownloadFileResultCode Status { get; set; }
        public bool OperationSuccessful { get; set; }
        // The streamed file body of the server's wsDownloadFileResult, which 041 saves to disk.
        public System.IO.Stream FileByteStream { get; set; }
    }
}
