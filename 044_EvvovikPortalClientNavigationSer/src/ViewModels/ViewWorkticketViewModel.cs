/*
 * Downloads the XPS work ticket of the current order, saves it to the client's temporary directory
 * and exposes it as a FixedDocumentSequence for a document viewer. SetOrderAsync sets the order
 * and title and then awaits the download. The download method writes the bytes through saveFile
 * and loads them back through assignDocumentToViewer, both virtual so subclasses can replace disk
 * and viewer access. Download errors are reported through the message handler, and OnClose drops
 * the document when the view closes.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Xps.Packaging;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Helper;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.RuntimeData;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;

namespace Evvovik.PortalClient.NavigationService.ViewModels
{
    public class ViewWorkticketViewModel : ViewModelBase, IViewWorkticketViewModel
    {
        #region public dependency properties

        public static readonly DependencyProperty WorkticketDocumentProperty = System.Windows.DependencyProperty.Register( "WorkticketDocument", typeof( FixedDocumentSequence ), typeof( ViewWorkticketViewModel ), new PropertyMetadata( null ) );

        public FixedDocumentSequence WorkticketDocument
        {
            get
            {
                return (FixedDocumentSequence)GetValue( WorkticketDocumentProperty );
            }
            set
            {
                SetValue( WorkticketDocumentProperty, value );
            }
        }

        #endregion

        private readonly IFileTransferData fileTransferData;

        public ViewWorkticketViewModel( IMessageHandler messageHandler,
                                        IRuntimeData runtimeData,
                                        IFileTransferData fileTransferData )
            : base( runtimeData, messageHandler )
        {
            this.fileTransferData = fileTransferData;
        }

        private async Task downloadWorkticketAsync()
        {
            // Shown here and hidden at the end of the method after either the success or the
            // failure branch.
            ShowWaitingIndicator();

            // A fresh result is prepared so the status check below still has an object to read
            // when the transfer throws and the exception is only reported.
            var getWorkTicketResult = new Domain.Model.Results.GetWorkTicketResult();
            try
            {
                getWorkTicketResult = await fileTransferData.GetWorkTicketAsync( currentOrder.Uid, WorkTicketType.XPS );
            }
            catch ( Exception ex )
            {
                messageHandler.HandleException( ex, true, Domain.Model.Enum.MessageBoxEnums.PortalMessageBoxType.eMBT_IconWarning, PortalClientResourceManager.SiEStringResource.MessageBox_Warning_Header,
                                                           PortalClientResourceManager.SiEStringResource.ViewWorkticket_DownloadError,
                                                           PortalClientResourceManager.SiEStringResource.MessageBox_Warning_OK );
            }

            if ( getWorkTicketResult.Status == Domain.Model.Enum.GetWorkTicketResultCode.GetWorkTicketSuccessful )
            {
                // The file is named after the order number, e.g. order number 4711 gives 4711.xps
                // in the temp directory. WriteAllBytes overwrites an earlier file with that name.
                string filename = Path.Combine( DirectoryHelper.GetPortalClientTempDirectory( runtimeData ), string.Format( "{0}.xps", currentOrder.OrderNumber ) );
                saveFile( filename, getWorkTicketResult.WorkTicket );

                assignDocumentToViewer( filename );
            }
            else
            {
                messageHandler.LogErrorFormat( "Downloading workticket failed: {0}, order: {1}", LogHelper.Args( getWorkTicketResult.Status, currentOrder.Uid ) );
            }

            HideWaitingIndicator( true );
        }

        protected virtual void assignDocumentToViewer( string fileName )
        {
            // The package is opened read-only and closed right after the sequence is taken from
            // it.
            var xpsViewDoc = new XpsDocument( fileName, FileAccess.Read );
            WorkticketDocument = xpsViewDoc.GetFixedDocumentSequence();
            xpsViewDoc.Close();
        }

        protected virtual void saveFile( string fileName, Byte[] workticketData )
        {
            try
            {
                var directoryPath = Path.GetDirectoryName( fileName );
                // Creates the temp directory on first use so WriteAllBytes has somewhere to write.
                if ( !Directory.Exists( directoryPath ) )
                {
                    Directory.CreateDirectory( directoryPath );
                }

                System.IO.File.WriteAllBytes( fileName, workticketData );
            }
            catch ( Exception ex )
            {
                // A write failure is only logged, not rethrown, so the caller still goes on to
                // open the file.
                messageHandler.LogError( "Workticket could not be written", ex );
            }
        }

        public async Task SetOrderAsync( Order order )
        {
            base.setOrder( order );

            if ( currentOrder != null )
            {
                var titleString = PortalClientResourceManager.Instance.GetResourceString( PortalClientResourceManager.SiEStringResource.ViewWorkticket_Title );
                // The {ORDERNUMBER} placeholder is replaced before the download starts, so the
                // title is set even if the download fails.
                TitleText = titleString.Replace( "{ORDERNUMBER}", currentOrder.OrderNumber.ToString() );

                await downloadWorkticketAsync();
            }
        }

        public void OnClose()
        {
            // Dropping the reference to the loaded document leaves any viewer bound to this
            // property with nothing to show.
            WorkticketDocument = null;
        }
    }
}
