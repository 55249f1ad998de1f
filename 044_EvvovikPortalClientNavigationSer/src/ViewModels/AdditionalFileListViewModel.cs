/*
 * Shows one attached file as an item in a multi-button list box, wired to three injected commands:
 * the main button runs the select command, the first side button runs the show command (eye or
 * floppy icon), and the second runs the delete command (remove icon, or stop while downloading).
 * The constructor sets the first icons and button visibility from the file model and the
 * editor-visible flag, and routes the file's progress callback into the progress bar. Callers keep
 * the item in step through SetState as transfers proceed, UpdateButtonVisibility when the editor
 * toggles, and UpdateFile when an add-file result arrives.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain;
using FenraNo.CustomControls;

namespace Evvovik.PortalClient.NavigationService.ViewModels
{
    public class AdditionalFileListViewModel : LanreLixMultiButtonListBoxItemBase
    {
        private readonly AdditionalFileViewModel viewModel;
        private readonly ICommand selectCommand;
        private readonly ICommand showCommand;
        private readonly ICommand deleteCommand;

        public AdditionalFileViewModel FileViewModel => viewModel;

        public AdditionalFileListViewModel(AdditionalFileViewModel viewModel, ICommand selectCommand, ICommand showCommand, ICommand deleteCommand)
        {
            this.viewModel = viewModel;
            this.selectCommand = selectCommand;
            this.showCommand = showCommand;
            this.deleteCommand = deleteCommand;

            IsMandatory = false;
            IsOnlyMainButtonDisabled = false;
            IsMainGeometryIconVisible = true;
            MainGeometryIcon = SiEFlatIcons.FILE_TEXT_O.GetGeometry();
            // Each side button is shown only when its command was supplied and the editor is
            // visible, so a null command keeps its button hidden.
            IsSubsidiaryButton1Visible = showCommand != null && viewModel.EditorCurrentlyVisible;
            // Files flagged as download files get a floppy icon; all others get an eye icon.
            SubsidiaryIcon1 = (viewModel.FileIsDownloadFile) ? SiEFlatIcons.FLOPPY_O.GetGeometry() : SiEFlatIcons.EYE.GetGeometry();
            IsSubsidiaryButton2Visible = deleteCommand != null && viewModel.EditorCurrentlyVisible;
            SubsidiaryIcon2 = SiEFlatIcons.REMOVE.GetGeometry();
            MainText = this.viewModel.File.FileName;
            IsProgressBarVisible = false;
            ProgressBarValue = 0;

            // Assigning replaces any earlier callback on the file model, so only the most recently
            // built item for a file receives its progress.
            viewModel.File.OnProgressChanged = new Action<int>(p => ProgressBarValue = p);
        }

        public void SetState(FileState state)
        {
            switch (state)
            {
                // While downloading, the show button is hidden and the second button shows a stop
                // icon; clicking it still runs the delete command.
                case FileState.Downloading:
                {
                    IsProgressBarVisible = true;
                    IsSubsidiaryButton1Visible = false;
                    SubsidiaryIcon2 = SiEFlatIcons.STOP.GetGeometry();
                    break;
                }
                // Uploading only reveals the progress bar and leaves the buttons as they are; any
                // state not listed here leaves the item unchanged.
                case FileState.Uploading:
                {
                    IsProgressBarVisible = true;
                    break;
                }
                case FileState.UploadCompleted:
                {
                    // Same visibility rule as the constructor, read again because
                    // EditorCurrentlyVisible may have changed since then.
                    IsSubsidiaryButton1Visible = showCommand != null && viewModel.EditorCurrentlyVisible;
                    IsProgressBarVisible = false;
                    SubsidiaryIcon2 = SiEFlatIcons.REMOVE.GetGeometry();
                    break;
                }
                case FileState.UploadCanceled:
                {
                    IsProgressBarVisible = false;
                    break;
                }
            }
        }

        public void UpdateButtonVisibility(bool areButtonsVisible)
        {
            // The flag is stored on the file view model so that a later SetState(UploadCompleted)
            // uses the current value.
            viewModel.EditorCurrentlyVisible = areButtonsVisible;
            // Even when buttons are shown, the show button stays hidden while the file is
            // downloading.
            IsSubsidiaryButton1Visible = viewModel.File.CurrentFileState != FileState.Downloading && showCommand != null && areButtonsVisible;
            IsSubsidiaryButton2Visible = deleteCommand != null && areButtonsVisible;
        }

        public void UpdateFile(Domain.Model.Results.AddFileResult result)
        {
            // MainText was copied from the file name at construction and does not follow it, so it
            // is set here along with the model's id and name.
            MainText = result.FileName;
            this.viewModel.File.Uid = result.FileId;
            this.viewModel.File.FileName = result.FileName;
        }

        protected override void onMainButtonClicked(object obj)
        {
            // Select passes this list item, while delete and all the can-execute checks pass
            // FileViewModel.
            selectCommand.Execute(this);
        }

        protected override void onSubsidiaryButton1Clicked(object obj)
        {
            showCommand.Execute(this);
        }

        protected override void onSubsidiaryButton2Clicked(object obj)
        {
            deleteCommand.Execute(FileViewModel);
        }

        protected override void onMainButtonDoubleClicked(object obj)
        {
            // A double-click behaves as a click on the show button and is enabled under the same
            // check.
            onSubsidiaryButton1Clicked(obj);
        }

        protected override bool onCanMainButtonClicked(object obj)
        {
            return selectCommand.CanExecute(FileViewModel);
        }

        protected override bool onCanSubsidiaryButton1Clicked(object obj)
        {
            return showCommand.CanExecute(FileViewModel);
        }

        protected override bool onCanSubsidiaryButton2Clicked(object obj)
        {
            // With no delete command, the button reports that it cannot execute.
            return deleteCommand?.CanExecute(FileViewModel) ?? false;
        }

        protected override bool onCanMainButtonDoubleClicked(object obj)
        {
            return onCanSubsidiaryButton1Clicked(obj);
        }
    }
}
