/*
 * Result that carries a download address as a plain string.
 */
namespace Evvovik.DentalPortal.ConnectCenter.InterfacesClientServer
{
    public class WsGetDownloadUrlResult : AbstractWsResult
    {
        public string DownloadUri { get; set; }
    }
}
