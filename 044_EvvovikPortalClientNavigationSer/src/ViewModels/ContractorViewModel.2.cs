/*
 * Turns a company into a selectable list item whose look depends on its external partner state.
 * The constructor sets the item's flags, text and icons once from the company. Clicking the main
 * button sends the stored company to the selection command, and clicking subsidiary button 1 sends
 * it to the validation command.
 */
using Evvovik.PortalClient.Domain.Model;
using FenraNo.CustomControls;

namespace Evvovik.PortalClient.NavigationService.ViewModels
{
    public class ContractorViewModel : LanreLixMultiButtonListBoxItemBase
    {
        private readonly Company contactor;
        private readonly System.Windows.Input.ICommand selectionCommand;
        private readonly System.Windows.Input.ICommand validationCommand;

        public ContractorViewModel(Company contractor, System.Windows.Input.ICommand selectionCommand, System.Windows.Input.ICommand validationCommand)
        {
            this.contactor = contractor;
            this.selectionCommand = selectionCommand;
            this.validationCommand = validationCommand;
            IsMandatory = false;
            IsMainGeometryIconVisible = true;
            // A company with no external partner stays enabled. A partner not valid for the order
            // disables the item and explains why in the subsidiary text. A partner with an invalid
            // connection status disables the item and may offer button 1. Otherwise the item stays
            // enabled.
            if (contractor.ExternalPartner != null)
            {
                if (!contractor.ExternalPartner.ValidForOrder)
                {
                    IsOnlyMainButtonDisabled = true;
                    IsSubsidiaryTextVisible = true;
                    SubsidiaryText = Domain.PortalClientResourceManager.Instance.GetResourceString(Domain.PortalClientResourceManager.SiEStringResource.str_NoConnectionExternalPartner);
                }
                else if (!contractor.IsConnectionStatusValid)
                {
                    IsOnlyMainButtonDisabled = true;
                    IsSubsidiaryTextVisible = false;
                    // Button 1 is shown here only when the user may link to the partner. No other
                    // branch sets it.
                    IsSubsidiaryButton1Visible = contractor.ExternalPartner.UserAllowedToLink;
                }
                else
                {
                    IsOnlyMainButtonDisabled = false;
                    IsSubsidiaryTextVisible = false;
                }
            }
            else
            {
                IsOnlyMainButtonDisabled = false;
                IsSubsidiaryTextVisible = false;
            }
            IsSubsidiaryButton2Visible = false;

            MainText = contractor.Name;
            MainImageIcon = contractor.CompanyImage;
            // Exactly one main icon shows: the company image when present, or the generic company
            // geometry when CompanyImage is null. This replaces the value set earlier in the
            // constructor.
            IsMainGeometryIconVisible = contractor.CompanyImage == null;
            IsMainImageIconVisible = contractor.CompanyImage != null;

            MainGeometryIcon = Domain.LanreLixFlatIconsExtensions.GetGeometry(Domain.SiEFlatIcons.Company);
            SubsidiaryIcon1 = Domain.LanreLixFlatIconsExtensions.GetGeometry(Domain.SiEFlatIcons.Search);
        }

        public Company Contractor
        {
            get
            {
                return contactor;
            }
        }

        /// <summary>
        /// Called when the main button has been clicked.
        /// </summary>
        /// <param name="obj">Triggering object.</param>
        protected override void onMainButtonClicked(object obj)
        {
            // The company is passed to the command, not this item.
            selectionCommand.Execute(contactor);
        }

        /// <summary>
        /// Called when button 1 has been clicked.
        /// </summary>
        /// <param name="obj">Triggering object.</param>
        protected override void onSubsidiaryButton1Clicked(object obj)
        {
            // Only reachable when button 1 was made visible, which happens only for a partner
            // whose connection status is invalid.
            validationCommand.Execute(contactor);
        }
    }
}
