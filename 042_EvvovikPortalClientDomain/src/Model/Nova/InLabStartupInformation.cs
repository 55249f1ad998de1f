using System.Linq;
using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model.Nova
{
    public class InLabStartupInformation
    {
        /// <summary>
        /// Folder used to load the last PQ saved from the user (could be the XmlComFolder or a common folder across current user). If not specified, NovaCore will load a default PQ
        /// </summary>
        public string DownloadFolderRestoration
        {
            get { return downloadFolderRestoration; }
            set { downloadFolderRestoration = value; }
        }
        /// <summary>
        /// Starts empty rather than null, but the setter stores null if given one.
        /// </summary>
        private string downloadFolderRestoration = string.Empty;
    }
}
