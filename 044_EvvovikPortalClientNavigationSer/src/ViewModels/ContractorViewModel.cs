/*
 * Shows a contractor company as an item in a multi-button list and forwards its button clicks to
 * commands supplied by the caller. The constructor decides once, from the company's external
 * partner data, whether the main button is disabled and whether a warning text or the subsidiary
 * button appears. Nothing is recalculated later. The main button passes the company to the
 * selection command, and the first subsidiary button passes it to the validation command. Each
 * button's enabled state comes from its command's CanExecute.
 */
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model;
using FenraNo.CustomControls;
using System.Windows.Input;

namespace Evvovik.PortalClient.NavigationService.ViewModels
{
    /// <summary>
    /// Control for the added information of an order
    /// </summary>
    public class ContractorViewModel : LanreLixMultiButtonListBoxItemBase
    {

        #region Constructor

        /// <summary>
        /// The contractor and both commands must be non-null, because they are dereferenced here or
        /// in the click handlers.
        /// </summary>
        public ContractorViewModel(Company contractor, ICommand selectionCommand, ICommand validationCommand)
        {
            this.contractor = contractor;
            this.selectionCommand = selectionCommand;
            this.validationCommand = validationCommand;

            this.IsMandatory = false;
            this.IsMainGeometryIconVisible = true;
            this.IsProgressBarVisible = false;

            // A company without an external partner is always selectable. With a partner, an
            // invalid partner disables selection and shows a warning text. A valid partner whose
            // connection status is invalid also disables selection, and the subsidiary button is
            // offered only if the user may link.
            if (contractor.ExternalPartner != null)
            {
                if (!contractor.ExternalPartner.ValidForOrder)
                {
                    this.IsOnlyMainButtonDisabled = true;
                    this.IsSubsidiaryTextVisible = true;
                    this.SubsidiaryText = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.EXT_PARTNER_NOT_VALID);
                }
                else
                {
                    if (!contractor.IsConnectionStatusValid)
                    {
                        this.IsOnlyMainButtonDisabled = true;
                        this.IsSubsidiaryTextVisible = false;
                        // This button carries the error icon set below and runs the validation
                        // command.
                        this.IsSubsidiaryButton1Visible = contractor.ExternalPartner.UserAllowedToLink;
                    }
                    else
                    {
                        this.IsOnlyMainButtonDisabled = false;
                        this.IsSubsidiaryTextVisible = false;
                    }
                }
            }
            else
            {
                this.IsOnlyMainButtonDisabled = false;
                this.IsSubsidiaryTextVisible = false;
            }
            this.IsSubsidiaryButton2Visible = false;

            this.MainText = contractor.Name;

            this.MainImageIcon = contractor.CompanyImage;
            // Replaces the earlier true: the geometry icon appears only when the company has no
            // image, and the image icon otherwise.
            this.IsMainGeometryIconVisible = contractor.CompanyImage == null;
            this.IsMainImageIconVisible = contractor.CompanyImage != null;

            this.MainGeometryIcon = SiEFlatIcons.Archive.GetGeometry();

            this.SubsidiaryIcon1 = SiEFlatIcons.Error.GetGeometry();
        }


        #endregion

        #region Fields

        private readonly Company contractor;
        private readonly ICommand selectionCommand;
        private readonly ICommand validationCommand;

        #endregion

        #region Properties
        public Company Contractor
        {
            get { return contractor; }
        }

        #endregion

        #region Methods

        protected override void onMainButtonClicked(object obj)
        {
            this.selectionCommand.Execute(contractor);
        }

        protected override void onSubsidiaryButton1Clicked(object obj)
        {
            this.validationCommand.Execute(contractor);
        }

        protected override bool onCanMainButtonClicked(object obj)
        {
            return this.selectionCommand.CanExecute(contractor);
        }

        protected override bool onCanSubsidiaryButton1Clicked(object obj)
        {
            return this.validationCommand.CanExecute(contractor);
        }

        /// <summary>
        /// Double clicks on the main button are never enabled.
        /// </summary>
        protected override bool onCanMainButtonDoubleClicked(object obj)
        {
            return false;
        }

        #endregion
    }
}
