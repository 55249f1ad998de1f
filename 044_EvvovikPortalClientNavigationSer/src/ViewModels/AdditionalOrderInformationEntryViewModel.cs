/*
 * Represents one additional-information field of an order as an item in a multi-button list. It
 * copies a domain entry into WPF dependency properties, shows its value as subsidiary text and its
 * name, plus a mandatory marker, as header, and reports edits through the injected change command.
 * Changes to SelectedValue and to the yes/no checkboxes arrive in static property-changed
 * callbacks. The checkbox callback writes "yes" or "no" into SelectedValue, which in turn
 * refreshes the text and header. The isInitializing flag keeps these callbacks from running the
 * change command while values are loaded. Mandatory fields are validated through IDataErrorInfo.
 */
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using FenraNo.CustomControls;
using FenraNo.Commands;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace Evvovik.PortalClient.NavigationService.ViewModels
{
    /// <summary>
    /// Control for the added information of an order
    /// </summary>
    public class AdditionalOrderInformationEntryViewModel : LanreLixMultiButtonListBoxItemBase, IDataErrorInfo
    {
        #region Fields

        /// <summary>
        /// The default is the empty string, so assigning "" to a fresh item fires no callback.
        /// Every other change runs valueChangedCallback.
        /// </summary>
        public static readonly DependencyProperty SelectedValueProperty = DependencyProperty.Register("SelectedValue", typeof(string), typeof(AdditionalOrderInformationEntryViewModel), new PropertyMetadata("", valueChangedCallback));
        public static readonly DependencyProperty NameProperty = DependencyProperty.Register("Name", typeof(string), typeof(AdditionalOrderInformationEntryViewModel), new PropertyMetadata(""));
        public static readonly DependencyProperty IdProperty = DependencyProperty.Register("Id", typeof(string), typeof(AdditionalOrderInformationEntryViewModel), new PropertyMetadata(""));
        public static readonly DependencyProperty TypeProperty = DependencyProperty.Register("Type", typeof(AdditionalOrderInformationType), typeof(AdditionalOrderInformationEntryViewModel), new PropertyMetadata((PropertyChangedCallback)null));
        public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register("IsExpanded", typeof(bool), typeof(AdditionalOrderInformationEntryViewModel), new PropertyMetadata(false));

        /// <summary>
        /// Both checkboxes share one callback, which tells them apart by e.Property.
        /// </summary>
        public static readonly DependencyProperty CheckboxIsYesCheckedProperty = DependencyProperty.Register("CheckboxIsYesChecked", typeof(bool), typeof(AdditionalOrderInformationEntryViewModel), new PropertyMetadata(false, yesNoValueChangedCallback));
        public static readonly DependencyProperty CheckboxIsNoCheckedProperty = DependencyProperty.Register("CheckboxIsNoChecked", typeof(bool), typeof(AdditionalOrderInformationEntryViewModel), new PropertyMetadata(false, yesNoValueChangedCallback));
        public static readonly DependencyProperty PossibleValuesProperty = DependencyProperty.Register("PossibleValues", typeof(string), typeof(AdditionalOrderInformationEntryViewModel), new PropertyMetadata(""));
        public static readonly DependencyProperty HeaderNameProperty = DependencyProperty.Register("HeaderName", typeof(string), typeof(AdditionalOrderInformationEntryViewModel), new PropertyMetadata(""));

        /// <summary>
        /// Executed with this item when the main button is clicked. If it is null, the main button
        /// is disabled.
        /// </summary>
        private readonly ICommand selectionCommand;
        /// <summary>
        /// Executed with this item from valueChangedCallback for each SelectedValue change made
        /// outside initialization.
        /// </summary>
        private readonly ICommand changeCommand;
        /// <summary>
        /// Baseline for HasPendingChanges. It is set only from the domain entry and by
        /// UpdateSelectedValue.
        /// </summary>
        private string originalSelectedValue;
        /// <summary>
        /// While true, SelectedValue changes still update the subsidiary text but skip the header
        /// refresh and the change command.
        /// </summary>
        protected bool isInitializing;
        private ICommand headerClickedCommand;
        #endregion

        #region Constructor

        public AdditionalOrderInformationEntryViewModel(AdditionalOrderInformationEntry additionalInfo, ICommand selectionCommand, ICommand changeCommand, bool showVersionForEdit)
        {
            // Set before initialize so that the assignments inside it, including those made by the
            // checkbox callback, do not execute the change command.
            this.isInitializing = true;
            this.selectionCommand = selectionCommand;
            this.changeCommand = changeCommand;
            this.initialize(additionalInfo, showVersionForEdit);
            this.isInitializing = false;
            
            this.IsProgressBarVisible = false;
        }


        #endregion

        #region Properties

        public int Position { get; set; }

        public Guid InformationUid { get; set; }

        public Guid OrderUid { get; set; }

        /// <summary>
        /// A non-mandatory entry is always valid. A mandatory one needs a value that is not null,
        /// empty or only whitespace.
        /// </summary>
        public virtual bool DataIsValid => !IsMandatory || !string.IsNullOrWhiteSpace(SelectedValue);
        /// <summary>
        /// This is an ordinal, case-sensitive comparison: changing "Yes" to "yes" counts as a
        /// pending change, and null versus "" also differs.
        /// </summary>
        public virtual bool HasPendingChanges => SelectedValue != originalSelectedValue;

        public string SelectedValue
        {
            get
            {
                return (string)GetValue(SelectedValueProperty);
            }
            set
            {
                SetValue(SelectedValueProperty, value);
            }
        }

        public string Name
        {
            get
            {
                return (string)GetValue(NameProperty);
            }
            set
            {
                SetValue(NameProperty, value);
            }
        }

        public string Id
        {
            get
            {
                return (string)GetValue(IdProperty);
            }
            set
            {
                SetValue(IdProperty, value);
            }
        }

        public AdditionalOrderInformationType Type
        {
            get
            {
                return (AdditionalOrderInformationType)GetValue(TypeProperty);
            }
            set
            {
                SetValue(TypeProperty, value);
            }
        }

        public bool IsExpanded
        {
            get
            {
                return (bool)GetValue(IsExpandedProperty);
            }
            set
            {
                this.SetValue(IsExpandedProperty, value);
            }
        }

        public bool CheckboxIsYesChecked
        {
            get { return (bool)GetValue(CheckboxIsYesCheckedProperty); }
            set { SetValue(CheckboxIsYesCheckedProperty, value); }
        }

        public bool CheckboxIsNoChecked
        {
            get { return (bool)GetValue(CheckboxIsNoCheckedProperty); }
            set { SetValue(CheckboxIsNoCheckedProperty, value); }
        }


        public string PossibleValues
        {
            get
            {
                return (string)GetValue(PossibleValuesProperty);
            }
            set
            {
                SetValue(PossibleValuesProperty, value);
            }
        }

        public string HeaderName
        {
            get
            {
                return (string)GetValue(HeaderNameProperty);
            }
            set
            {
                SetValue(HeaderNameProperty, value);
            }
        }

        public string[] PossibleValuesList
        {
            get
            {
                if (PossibleValues != null)
                {
                    // Split keeps empty parts: "a;b;" yields "a", "b" and "". The default empty
                    // string yields one empty entry.
                    return PossibleValues.Split(';');
                }
                else
                {
                    return new string[0];
                }
            }
        }

        public ICommand HeaderClickedCommand
        {
            // Created on first read. Each click toggles IsExpanded.
            get { return headerClickedCommand ?? (headerClickedCommand = new LanreLixRelayCommand(onHeaderClicked)); }
        }            


        #endregion

        #region Methods

        private void initialize(AdditionalOrderInformationEntry additionalInfo, bool showVersionForEdit)
        {
            this.Name = additionalInfo.Name;
            this.Id = additionalInfo.Id;
            this.Type = additionalInfo.Type;
            this.PossibleValues = additionalInfo.PossibleValues;
            // Text entries start expanded and all other types collapsed.
            this.IsExpanded = additionalInfo.Type == AdditionalOrderInformationType.Text;
            // The checkboxes are set before SelectedValue. Checking one triggers
            // yesNoValueChangedCallback, which writes lower-case "yes" or "no" into SelectedValue.
            this.CheckboxIsYesChecked = additionalInfo.SelectedValue != null && additionalInfo.SelectedValue.ToLower().Equals("yes");
            this.CheckboxIsNoChecked = additionalInfo.SelectedValue != null && additionalInfo.SelectedValue.ToLower().Equals("no");
            this.IsMandatory = additionalInfo.IsMandatory;
            this.Position = additionalInfo.Position;
            this.InformationUid = additionalInfo.Uid;
            this.OrderUid = additionalInfo.OrderUid;
            // Assigned after the checkboxes so the entry's own spelling, such as "Yes", replaces
            // the value the callback wrote. originalSelectedValue gets the same value, so
            // HasPendingChanges starts false.
            this.SelectedValue = additionalInfo.SelectedValue;
            this.originalSelectedValue = additionalInfo.SelectedValue;

            this.setSubsidiaryTextByType(additionalInfo.Type);

            // IsMandatory was first copied unchanged. From here on it holds only in the editable
            // version, so read-only entries never show the mandatory marker or fail DataIsValid.
            this.IsMandatory = showVersionForEdit && additionalInfo.IsMandatory;
            this.IsOnlyMainButtonDisabled = false;
            
            this.IsMainGeometryIconVisible = false;
            
            this.IsSubsidiaryButton2Visible = false;
            
            this.MainText = additionalInfo.Name;
            // Called here because the callbacks skip setHeader while isInitializing is true.
            this.setHeader();

            switch (additionalInfo.Type)
            {

                case AdditionalOrderInformationType.YesNo:
                case AdditionalOrderInformationType.DeliveryDate:
                    {
                        this.IsSubsidiaryButton1Visible = false;
                        this.IsSubsidiaryTextVisible = true;
                        break;
                    }
                case AdditionalOrderInformationType.Dropdown:
                    {
                        // In edit mode a dropdown shows an expand arrow that is excluded from hit
                        // testing and hides the value text. Read-only, it shows the value as text
                        // instead.
                        if (showVersionForEdit)
                        {
                            this.IsSubsidiaryButton1Visible = true;
                            this.IsSubsidiaryButton1HitTestVisible = false;
                            this.SubsidiaryIcon1 = SiEFlatIcons.ExpandArrow.GetGeometry();
                            this.IsSubsidiaryTextVisible = false;
                        }
                        else
                        {
                            this.IsSubsidiaryButton1Visible = false;
                            this.IsSubsidiaryTextVisible = true;
                        }
                        break;
                    }
                case AdditionalOrderInformationType.Text:
                    {
                        this.IsSubsidiaryButton1Visible = false;
                        this.IsSubsidiaryTextVisible = true;
                        // For text entries the main text is replaced by a resource placeholder, so
                        // the entry's name remains only in the header.
                        this.MainText = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.MULTILINE_TEXTBOXDEFAULT);
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }

        private void onHeaderClicked(object obj = null)
        {
            this.IsExpanded = !this.IsExpanded;
        }

        public void UpdateSelectedValue(string newSelectedValue)
        {
            // The previous flag is restored rather than cleared, so a call made during
            // initialization keeps suppression on. Resetting originalSelectedValue makes
            // HasPendingChanges false for the new value, and the change command is not executed.
            var wasInitializing = this.isInitializing;
            this.isInitializing = true;
            this.SelectedValue = newSelectedValue;
            this.originalSelectedValue = newSelectedValue;
            this.isInitializing = wasInitializing;
        }

        protected virtual void setSubsidiaryTextByType(AdditionalOrderInformationType type)
        {
            switch (type)
            {
                case AdditionalOrderInformationType.YesNo:
                    {
                        // If neither checkbox is checked, the existing SubsidiaryText is left as
                        // it is.
                        if (this.CheckboxIsYesChecked)
                        {
                            this.SubsidiaryText = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.YES);
                           

                        }
                        else if (this.CheckboxIsNoChecked)
                        {
                            this.SubsidiaryText = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.NO);
                        }
                        break;
                    }
                case AdditionalOrderInformationType.Dropdown:
                case AdditionalOrderInformationType.Text:
                case AdditionalOrderInformationType.DeliveryDate:
                    {
                        this.SubsidiaryText = this.SelectedValue;
                      
                        break;
                    }
                // DeliveryTime leaves SubsidiaryText unchanged, as does any type not listed.
                case AdditionalOrderInformationType.DeliveryTime:
                {
                    break;
                }
            }
        }

        protected static void valueChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            var viewModel = dependencyObject as AdditionalOrderInformationEntryViewModel;
            if (viewModel != null)
            {
                // A DeliveryDate value equal to the please-select resource text in parentheses is
                // cleared to null. That assignment re-enters this callback with null before the
                // rest of this call runs.
                if (viewModel.Type == AdditionalOrderInformationType.DeliveryDate && e.NewValue as string == "(" + PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.SETUP_PLEASE_SELECT) + ")")
                {
                    viewModel.SelectedValue = null;
                }
                
                viewModel.setSubsidiaryTextByType(viewModel.Type);

                // Outside initialization the header is refreshed, because the mandatory marker
                // depends on the value being empty. The change command then receives this item.
                if (!viewModel.isInitializing)
                {
                    viewModel.setHeader();

                    viewModel.changeCommand.Execute(viewModel);
                }
            }
        }

        protected static void yesNoValueChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            var viewModel = dependencyObject as AdditionalOrderInformationEntryViewModel;
            if (viewModel != null)
            {
                if (e.Property == AdditionalOrderInformationEntryViewModel.CheckboxIsYesCheckedProperty)
                {
                    // Only a check sets SelectedValue. Unchecking a box leaves the value as it
                    // was.
                    var newChecked = e.NewValue as bool?;
                    if (newChecked != null && (bool)newChecked)
                    {
                        viewModel.SelectedValue = "yes";
                    }
                }
                else if (e.Property == AdditionalOrderInformationEntryViewModel.CheckboxIsNoCheckedProperty)
                {
                    var newChecked = e.NewValue as bool?;
                    if (newChecked != null && (bool)newChecked)
                    {
                        viewModel.SelectedValue = "no";
                    }
                }

                // Uses YesNo whatever the Type, so the text follows the checkbox state.
                viewModel.setSubsidiaryTextByType(AdditionalOrderInformationType.YesNo);
            }
        }

        protected override void onMainButtonClicked(object obj)
        {
            if (this.selectionCommand != null)
            {
                this.selectionCommand.Execute(this);
            }
        }

        protected override bool onCanMainButtonClicked(object obj)
        {
            if (this.selectionCommand != null)
            {
                return this.selectionCommand.CanExecute(this);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Double clicks on the main button are never enabled for these entries.
        /// </summary>
        protected override bool onCanMainButtonDoubleClicked(object obj)
        {
            return false;
        }

        protected virtual void setHeader()
        {
            // The marker is shown only while the field is mandatory and the value is null or
            // empty. The header is then the name, three spaces and the bracketed mandatory text.
            if (this.IsMandatory && string.IsNullOrEmpty(this.SelectedValue))
            {
                this.HeaderName = Name + "   [" + PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.MANDATORY_FIELD) + "]";
            }
            else
            {
                this.HeaderName = Name;
            }
        }

        #endregion

        /// <summary>
        /// IDataErrorInfo indexer consulted by WPF binding validation. Only the SelectedValue
        /// column is checked.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                string result = null;
                if (columnName == "SelectedValue")
                {
                    if (this.IsMandatory && string.IsNullOrWhiteSpace(this.SelectedValue) && this.Type != AdditionalOrderInformationType.Text)
                    {
                        // A single space is a non-empty error text, so WPF marks the field invalid
                        // while no message is visible. Text entries are exempt even when mandatory
                        // and blank.
                        result = " ";
                    }
                }
                return result;
            }
        }

        public string Error
        {
            // No object-level error is reported. Validation is done per property through the
            // indexer.
            get { return string.Empty; }
        }
    }
}
