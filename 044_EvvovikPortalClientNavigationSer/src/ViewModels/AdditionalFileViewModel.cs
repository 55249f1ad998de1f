/*
 * Backs a single additional file of the current order in the view. Setting File decides from the
 * file's extension whether it counts as a download file, and ShowAdditionalFileCommand lets the
 * user fetch and open it. The command can run only when the file is in a finished state (canceled,
 * failed or completed) and the user holds the download workflow that matches their role. Running
 * it downloads through the injected streaming transfer service and reports any failure other than
 * cancellation through the message handler. The file is opened only when its state ends as
 * DownloadCompleted. The current order is captured once, in the constructor, from the runtime
 * data.
 */
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.NavigationService.Commands;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

using System.IO;
using System.Runtime.CompilerServices;

namespace Evvovik.PortalClient.NavigationService.ViewModels
{
    /// <summary>
    /// View to editing and entering information about the order
    /// </summary>
    public class AdditionalFileViewModel : ViewModelBase, IAdditionalFileViewModel
    {
        #region Fields

        /// <summary>
        /// Created on the first read of ShowAdditionalFileCommand and reused afterwards.
        /// </summary>
        private ICommand showAdditionalFileCommand;
        private readonly IStreamingFileTransferData streamingFileTransferData;

        private bool editorCurrentlyVisible;
        private Domain.Model.File file;
        #endregion

        #region Methods

        public AdditionalFileViewModel(IRuntimeData runtimeData, IMessageHandler messageHandler, IStreamingFileTransferData streamingFileTransferData)
            : base(runtimeData, messageHandler)
        {
            this.streamingFileTransferData = streamingFileTransferData;
            // The order is read once here, so a later replacement of runtimeData.CurrentOrder is
            // not seen by this instance.
            this.currentOrder = runtimeData.CurrentOrder;
        }

        #endregion

        #region Properties


        public ICommand ShowAdditionalFileCommand
        {
            get { return showAdditionalFileCommand ?? (showAdditionalFileCommand = new AsyncRelayCommand(ShowAdditionalFileAsync, CanShowAdditionalFile)); }
        }

        /// <summary>
        /// Indicates if the radio button list is currently in edit mode or not
        /// </summary>
        public virtual bool EditorCurrentlyVisible
        {
            get { return this.editorCurrentlyVisible; }
            set { this.setProperty(ref this.editorCurrentlyVisible, value); }
        }

        /// <summary>
        /// The file to show in detail.
        /// </summary>
        public virtual Domain.Model.File File
        {
            get { return file; }
            set
            {
                // The new file is stored and announced before the extension check.
                // FileIsDownloadFile is an auto-property, so its update raises no change
                // notification of its own.
                setProperty(ref file, value);

                if (value != null && !string.IsNullOrWhiteSpace(value.FileName))
                {
                    string fileExtension = Path.GetExtension(value.FileName);
                    // The check is a case-insensitive substring search in the configured list: the
                    // name "crown.STL" gives ".stl", which is found in a list such as ".stl;.ply".
                    // If the name, its extension or the list is blank, FileIsDownloadFile keeps
                    // its previous value.
                    if (!string.IsNullOrWhiteSpace(fileExtension) && !string.IsNullOrWhiteSpace(runtimeData.DownloadFileExtensions))
                        FileIsDownloadFile = runtimeData.DownloadFileExtensions.ToLower().Contains(fileExtension.ToLower());
                }
            }
        }

        public bool FileIsDownloadFile
        {
            get;
            set;
        }


        #endregion

        public bool CanShowAdditionalFile(object parameter)
        {
            var canShowAdditionalFile = false;
            // With no file the result stays false. Any other file state, such as Downloading, also
            // gives false.
            if (File != null)
            {
                //abort/error/load => lab can re-show
                canShowAdditionalFile = File.CurrentFileState == FileState.DownloadCanceled
                                               || File.CurrentFileState == FileState.ErrorOccured
                                               || File.CurrentFileState == FileState.DownloadCompleted;


                // && binds tighter than ||. The lab workflow therefore applies to pure
                // contractors, and to users with both roles only while their role filter is
                // Contractor. Every other user needs the dentist workflow.
                if (runtimeData.UserRole == UserRole.Contractor || runtimeData.UserRole == UserRole.PurchaserAndContractor && runtimeData.UserRoleFilter == UserRole.Contractor)
                {
                    canShowAdditionalFile &= runtimeData.UserWorkflows.Contains("Lab_Order_AdditionalFiles_Download");
                }
                else
                {
                    canShowAdditionalFile &= runtimeData.UserWorkflows.Contains("Dentist_Order_AdditionalFiles_Download");
                }
            }
            return canShowAdditionalFile;
        }

        public virtual async Task ShowAdditionalFileAsync(object parameter)
        {
            if (this.File != null)
            {
                //haven't already loaded additional files for the order, load them now
                if (!currentOrder.AdditionalFiles.Where(additionalFile => additionalFile.CurrentFileState == FileState.Downloading).Any())
                {
                    // The download is reached only while no file of the order is in the
                    // Downloading state. A click made during any running download of the order
                    // does nothing.
                    try
                    {

                        await streamingFileTransferData.DownloadFileAsync(this.File);
                    }
                    catch (Exception e)
                    {
                        // The exact type is compared. A cancelled download stays silent, while any
                        // other exception, including other cancellation types, is shown as a
                        // warning box.
                        if (e.GetType() != typeof(TaskCanceledException))
                        {
                                this.messageHandler.HandleException(e, true,
                                    Domain.Model.Enum.MessageBoxEnums.PortalMessageBoxType.eMBT_Ok, 
                                    Domain.PortalClientResourceManager.SiEStringResource.WARNING, 
                                    Domain.PortalClientResourceManager.SiEStringResource.DOWNLOAD_ADD_FILES, 
                                    Domain.PortalClientResourceManager.SiEStringResource.DOWNLOAD_ADD_FILES_FAIL);
                        }
                    }

                    // Reached after a success or a handled failure. The file's state after the
                    // attempt decides whether it is opened.
                    if (File.CurrentFileState == FileState.DownloadCompleted)
                    {
                        showFile(this.File);
                    }
                }
            }
        }

    }
}
