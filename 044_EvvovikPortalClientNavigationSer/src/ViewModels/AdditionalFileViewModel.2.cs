using System.Linq;
using System.Threading.Tasks;
using Runtimedata = Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.Domain.Model.Enum.MessageBoxEnums;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.NavigationService.Commands;
using System;
using System.IO;
using File = Evvovik.PortalClient.Domain.Model.File;

namespace Evvovik.PortalClient.NavigationService.ViewModels
{
    /// <summary>
    /// Implements view model for additional files
    /// </summary>
    public class AdditionalFileViewModel : ViewModelBase, IAdditionalFileViewModel
    {
        private bool editorCurrentlyVisible;
        private File file;
        private readonly Runtimedata.IStreamingFileTransferData streamingFileTransferData;

        /// <summary>
        /// Initializes a new instance of the <see cref="AdditionalFileViewModel"/> class.
        /// </summary>
        /// <param name="runtimeData">The runtime data.</param>
        /// <param name="messageHandler">The message handler.</param>
        /// <param name="streamingFileTransferData">The streaming file transfer data.</param>
        public AdditionalFileViewModel(Runtimedata.IRuntimeData runtimeData, Domain.IMessageHandler messageHandler,
            Runtimedata.IStreamingFileTransferData streamingFileTransferData) : base(runtimeData, messageHandler)
        {
            this.streamingFileTransferData = streamingFileTransferData;
            // The order is captured once at construction, so a later change of the current order
            // in runtimeData is not picked up.
            currentOrder = runtimeData.CurrentOrder;
        }

        /// <summary>
        /// Gets the Show additional file command.
        /// </summary>
        public System.Windows.Input.ICommand ShowAdditionalFileCommand =>
            showAdditionalFileCommand ?? (showAdditionalFileCommand = new AsyncRelayCommand(ShowAdditionalFileAsync, CanShowAdditionalFile));

        /// <summary>
        /// Gets or sets if the file editor is currently visible.
        /// </summary>
        public virtual bool EditorCurrentlyVisible
        {
            get => editorCurrentlyVisible;
            set => setProperty(ref editorCurrentlyVisible, value);
        }

        /// <summary>
        /// Gets or sets the file.
        /// </summary>
        public virtual File File
        {
            get => file;
            set
            {
                setProperty(ref file, value);
                // A null value or a value with no file name leaves FileIsDownloadFile at its
                // previous value.
                if (value != null && !string.IsNullOrWhiteSpace(value.FileName))
                {
                    string extension = Path.GetExtension(value.FileName);
                    if (!string.IsNullOrWhiteSpace(extension) && !string.IsNullOrWhiteSpace(runtimeData.DownloadFileExtensions))
                    {
                        // This is a case-insensitive substring test on the whole extension string,
                        // so ".st" matches a list containing ".stl".
                        FileIsDownloadFile = runtimeData.DownloadFileExtensions.ToLower().Contains(extension.ToLower());
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the file is of a type that can be downloaded
        /// </summary>
        public bool FileIsDownloadFile { get; set; }

        /// <summary>
        /// Determines if the Additional file Command can be executed
        /// </summary>
        /// <returns>True if the command can be executed</returns>
        public bool CanShowAdditionalFile(object parameter)
        {
            bool result = false;
            if (File != null)
            {
                result = File.CurrentFileState == FileState.NotDownloaded ||
                         File.CurrentFileState == FileState.Downloaded ||
                         File.CurrentFileState == FileState.AdditionalFileModified;
                // A dentist filtering by the laboratory role is checked against the laboratory
                // workflow; every other role is checked against the dentist workflow.
                if (runtimeData.UserRole == UserRole.Laboratory || (runtimeData.UserRole == UserRole.Dentist && runtimeData.UserRoleFilter == UserRole.Laboratory))
                {
                    result &= runtimeData.UserWorkflows.Contains("Lab_Order_AdditionalFiles_Download");
                }
                else
                {
                    result &= runtimeData.UserWorkflows.Contains("Dentist_Order_AdditionalFiles_Download");
                }
                }
            return result;
        }

        /// <summary>
        /// Handles additional 3D files, determines the state of the specified file 
        /// and depending on this state determines further proceeding.
        /// </summary>
        /// <param name="parameter"></param>
        public virtual async Task ShowAdditionalFileAsync(object parameter)
        {
            if (File != null)
            {
                // While any additional file of the order is still downloading, this call does
                // nothing, so only one download runs at a time.
                if (!currentOrder.AdditionalFiles.Where(additionalFile => additionalFile.CurrentFileState == FileState.Downloading).Any())
                {
                    try
                    {
                        //Extra image should be downloaded
                        await streamingFileTransferData.DownloadFileAsync(File);
                    }
                    catch (Exception exception)
                    {
                        // A cancelled download is silent; any other failure is reported. In both
                        // cases execution falls through to the state check below.
                        if (exception.GetType() != typeof(TaskCanceledException))
                        {
                            messageHandler.HandleException(exception, true, PortalMessageBoxType.Error,
                            PortalClientResourceManager.SiEStringResource.Error,
                            PortalClientResourceManager.SiEStringResource.Failed_To_Download_File,
                            PortalClientResourceManager.SiEStringResource.Check_File_Path);
                        }
                    }

                    // The file is shown only if the download really completed, so a failed or
                    // cancelled download never opens the file.
                    if (File.CurrentFileState == FileState.Downloaded)
                    {
                        //Extra image is now downloaded, it's safe to show it
                        showFile(File);
                    }
                }
            }
        }

        private System.Windows.Input.ICommand showAdditionalFileCommand;
    }
}
