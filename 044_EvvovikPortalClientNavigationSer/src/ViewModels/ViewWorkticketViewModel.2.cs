/*
 * Downloads an order's complete work ticket as XPS and shows it in a bound document viewer.
 * SetOrderAsync stores the order, builds a title containing the order number, and then awaits
 * downloadWorkticketAsync. That method fetches the ticket bytes through the injected file transfer
 * service, writes them to a temp file named after the order number, and loads that file into
 * WorkticketDocument. The waiting indicator is shown while the download runs, and
 * WaitingIndicatorVisible mirrors it as a bindable flag.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Annotations;
using System.Windows.Documents;
using System.Windows.Xps.Packaging;
using System.Windows.Xps.Serialization;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Helper;
using Evvovik.PortalClient.Domain.Interface;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.Domain.RadControls;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;
using Evvovik.PortalClient.Domain.Model;

namespace Evvovik.PortalClient.NavigationService.ViewModels
{
    public class ViewWorkticketViewModel : ViewModelBase, IViewWorkticketViewModel
    {
        /// <summary>
        /// No default value is given, so the document stays null until a download succeeds.
        /// </summary>
        public static readonly DependencyProperty WorkticketDocumentProperty = DependencyProperty.Register(nameof(WorkticketDocument),
            typeof(FixedDocumentSequence), typeof(ViewWorkticketViewModel),
            new PropertyMetadata()
        );
        public FixedDocumentSequence WorkticketDocument
        {
            get => (FixedDocumentSequence)GetValue(WorkticketDocumentProperty);
            set => SetValue(WorkticketDocumentProperty, value);
        }


        private readonly IFileTransferData fileTransferData;

        public static readonly DependencyProperty WaitingIndicatorVisibleProperty = DependencyProperty.Register(nameof(WaitingIndicatorVisible),
            typeof(bool), typeof(ViewWorkticketViewModel),
            new PropertyMetadata(false)
        );

        public bool WaitingIndicatorVisible
        {
            get => (bool)GetValue(WaitingIndicatorVisibleProperty);
            set => SetValue(WaitingIndicatorVisibleProperty, value);
        }

        public ViewWorkticketViewModel(IMessageHandler messageHandler, IRuntimeData runtimeData, IFileTransferData fileTransferData)
            : base(runtimeData, messageHandler)
        {
            this.fileTransferData = fileTransferData;
        }

        private async Task downloadWorkticketAsync()
        {
            ShowWaitingIndicator();

            // Created up front so that the status check below still has an object if the call
            // throws.
            GetWorkTicketResult result = new GetWorkTicketResult();
            try
            {
                result = await this.fileTransferData.GetWorkTicketAsync(currentOrder.Uid, WorkTicketType.CompleteWorkTicket);
            }
            catch (Exception ex)
            {
                iv.HandleException(
                    ex,
                    true,
                    Domain.Model.Enum.MessageBoxEnums.PortalMessageBoxType.OK,
                    PortalClientResourceManager.SiEStringResource.ERROR,
                    PortalClientResourceManager.SiEStringResource.ERROR_WORKTICKET_LOADING_DATA_FAILED,
                    PortalClientResourceManager.SiEStringResource.ORDERHANDLING_ORDERLOADINGPROBLEMS_TITLE,
                    true, // onlyOnce
                    true  // LogEvent
                );
            }
            // Only an OK status saves and displays the file. Any other status, including the one
            // left in place after a caught exception, is only logged together with the order Uid.
            if (result.Status == GetWorkTicketResultCode.OK)
            {
                // For order number 1234 the file is 1234.xps in the portal client temp directory,
                // so a later download for the same order overwrites it.
                var fileName = Path.Combine(DirectoryHelper.GetPortalClientTempDirectory(this.iw), $"{currentOrder.OrderNumber}.xps");
                saveFile(fileName, result.WorkTicket);
                assignDocumentToViewer(fileName);
            }
            else 
            {
                iv.LogErrorFormat("Downloading workticket failed: {0}, order: {1}",LogHelper.Args(result.Status, currentOrder.Uid));
            }

            // Runs after either branch, so the indicator is hidden whether or not the ticket
            // arrived.
            HideWaitingIndicator();
        }

        protected virtual void assignDocumentToViewer(string fileName)
        {
            // The package is opened read-only and closed once the fixed document sequence has been
            // taken from it.
            XpsDocument xpsDocument = new XpsDocument(fileName, FileAccess.Read);
            WorkticketDocument = xpsDocument.GetFixedDocumentSequence();
            xpsDocument.Close();
        }

        protected virtual void saveFile(string fileName, byte[] workticketData)
        {
            try
            {
                var path = Path.GetDirectoryName(fileName);
                // The temp directory may not exist yet; CreateDirectory also creates any missing
                // parent folders.
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                File.WriteAllBytes(fileName, workticketData);
            }
            catch (Exception ex)
            {
                // Write errors are logged and not rethrown, so the caller carries on and tries to
                // load the file.
                iv.LogError("Workticket could not be written", ex);
            }
        }

        public override void ShowWaitingIndicator()
        {
            base.ShowWaitingIndicator();
            // Keeps the bindable flag in step with the base indicator.
            WaitingIndicatorVisible = true;
        }

        public override void HideWaitingIndicator(bool calledInternally = true)
        {
            base.HideWaitingIndicator(calledInternally);
            WaitingIndicatorVisible = false;
        }

        public async Task SetOrderAsync(Order order)
        {
            base.setOrder(order);
            
            if (base.currentOrder != null)
            {
                string headline = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ORDERHANDLING_HEADLINE_VIEW_WORKTICKET);
                // Replaces every {ORDERNUMBER} placeholder with the order number as text before
                // the title is set.
                headline = headline.Replace("{ORDERNUMBER}", currentOrder.OrderNumber.ToString());
                TitleText = headline;
                await downloadWorkticketAsync();
            }
        }

    }
}
