using Evvovik.PortalClient.Domain;
using FenraNo.CustomControls;
using System.Windows.Input;

namespace Evvovik.PortalClient.NavigationService.ViewModels
{
    /// <summary>
    /// View model for the AdditionalFileList items.</summary>
    public class AdditionalFileListViewModel : LanreLixMultiButtonListBoxItemBase
    {
        #region Members
        private readonly ICommand selectCommand;
        private readonly ICommand showCommand;
        private readonly ICommand deleteCommand;
        #endregion Members

        #region Properties
        /// <summary>
        /// Gets the file view model.</summary>
        public AdditionalFileViewModel FileViewModel => viewModel;

        /// <summary>
        /// Holds a reference to the FileViewModel.</summary>
        private readonly AdditionalFileViewModel viewModel;
        #endregion Properties

        #region Constructor
        /// <summary>
        /// Constructor.</summary>
        public AdditionalFileListViewModel(AdditionalFileViewModel viewModel, ICommand selectCommand, ICommand showCommand, ICommand deleteCommand)
        {
            this.viewModel = viewModel;
            this.selectCommand = selectCommand;
            this.showCommand = showCommand;
            this.deleteCommand = deleteCommand;

            IsMandatory = false;
            IsOnlyMainButtonDisabled = false;

            IsMainGeometryIconVisible = true;
            MainGeometryIcon = SiEFlatIcons.Attachment.GetGeometry();
            // Both subsidiary buttons show only while the editor is visible and a matching command
            // was supplied, so a null command never gets a visible button to trigger it.
            IsSubsidiaryButton1Visible = showCommand != null && viewModel.EditorCurrentlyVisible;
            // A download file gets the save icon; any other file gets the show icon, while the
            // same show command handles both.
            SubsidiaryIcon1 = viewModel.FileIsDownloadFile ? SiEFlatIcons.Save.GetGeometry(): SiEFlatIcons.Show.GetGeometry();
            IsSubsidiaryButton2Visible = deleteCommand != null && viewModel.EditorCurrentlyVisible;
            SubsidiaryIcon2 = SiEFlatIcons.Delete.GetGeometry();
            MainText = viewModel.File.FileName;
        }
        #endregion Constructor

        #region Methods
        /// <summary>
        /// Updates the button visibility.</summary>
        public void UpdateButtonVisibility(bool areButtonsVisible)
        {
            // The flag is stored on the file view model too, so a list item built later from it
            // starts with the same visibility.
            viewModel.EditorCurrentlyVisible = areButtonsVisible;
            // The non-short-circuit & gives the same result as && here, since both operands are
            // plain bools with no side effects.
            IsSubsidiaryButton1Visible = showCommand != null & areButtonsVisible;
            IsSubsidiaryButton2Visible = deleteCommand != null & areButtonsVisible;
        }

        /// <summary>
        /// OnMainButtonClicked is called when the MainButton is clicked.</summary>
        protected override void onMainButtonClicked(object obj)
        {
            // The item passes itself, not the file view model, so the command receives the whole
            // list entry.
            selectCommand.Execute(this);
        }

        /// <summary>
        /// OnSubsidiaryButton1Clicked is called when the first subsidiary Button is clicked.</summary>
        protected override void onSubsidiaryButton1Clicked(object obj)
        {
            showCommand.Execute(this);
        }

        /// <summary>
        /// OnSubsidiaryButton2Clicked is called when the second subsidiary Button is clicked.</summary>
        protected override void onSubsidiaryButton2Clicked(object obj)
        {
            deleteCommand.Execute(this);
        }
        #endregion Methods
    }
}
