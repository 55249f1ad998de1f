using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using PortalClientResourceManager = Evvovik.PortalClient.Domain.PortalClientResourceManager;
using AdditionalOrderInformation = Evvovik.PortalClient.Domain.Model.AdditionalOrderInformation;
using AdditionalOrderInformationEntry = Evvovik.PortalClient.Domain.Model.AdditionalOrderInformationEntry;
using Evvovik.PortalClient.Domain.Model.Enum;
using FenraNo.CustomControls;
using FenraNo.Commands;
using LanreLixFlatIconsExtensions = Evvovik.PortalClient.Domain.LanreLixFlatIconsExtensions;
using SiEFlatIcons = Evvovik.PortalClient.Domain.SiEFlatIcons;

namespace Evvovik.PortalClient.NavigationService.ViewModels
{
    /// <summary>
    /// View model for an additional order information entry.
    /// </summary>
    public class AdditionalOrderInformationEntryViewModel : LanreLixMultiButtonListBoxItemBase, IDataErrorInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AdditionalOrderInformationEntryViewModel"/> class.
        /// </summary>
        /// <param name="additionalInfo">The additional information.</param>
        /// <param name="selectionCommand">The selection command.</param>
        /// <param name="changeCommand">The change command.</param>
        /// <param name="showVersionForEdit">True if the view is a view for edit.</param>
        public AdditionalOrderInformationEntryViewModel(AdditionalOrderInformationEntry additionalInfo, ICommand selectionCommand, ICommand changeCommand, bool showVersionForEdit)
        {
            // The flag stays set for the whole of initialization, so the value callbacks fired by
            // the property assignments below update the subsidiary text but never run the change
            // command or rebuild the header.
            isInitializing = true;
            this.selectionCommand = selectionCommand;
            this.changeCommand = changeCommand;
            initialize(additionalInfo, showVersionForEdit);
            isInitializing = false;
        }

        /// <summary>
        /// Identifies the <see cref="SelectedValue"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedValueProperty =
            DependencyProperty.Register(nameof(SelectedValue), typeof(string), typeof(AdditionalOrderInformationEntryViewModel), new PropertyMetadata("", valueChangedCallback));

        /// <summary>
        /// Identifies the <see cref="Name"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty NameProperty =
            DependencyProperty.Register(nameof(Name), typeof(string), typeof(AdditionalOrderInformationEntryViewModel), new PropertyMetadata(""));

        /// <summary>
        /// Identifies the <see cref="Id"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IdProperty =
            DependencyProperty.Register(nameof(Id), typeof(string), typeof(AdditionalOrderInformationEntryViewModel), new PropertyMetadata(""));

        /// <summary>
        /// Identifies the <see cref="Type"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TypeProperty =
            DependencyProperty.Register(nameof(Type), typeof(AdditionalOrderInformationType), typeof(AdditionalOrderInformationEntryViewModel), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="IsExpanded"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsExpandedProperty =
            DependencyProperty.Register(nameof(IsExpanded), typeof(bool), typeof(AdditionalOrderInformationEntryViewModel), new PropertyMetadata(false));

        /// <summary>
        /// Identifies the <see cref="CheckboxIsYesChecked"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CheckboxIsYesCheckedProperty =
            DependencyProperty.Register(nameof(CheckboxIsYesChecked), typeof(bool), typeof(AdditionalOrderInformationEntryViewModel), new PropertyMetadata(false, yesNoValueChangedCallback));

        /// <summary>
        /// Identifies the <see cref="CheckboxIsNoChecked"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CheckboxIsNoCheckedProperty =
            DependencyProperty.Register(nameof(CheckboxIsNoChecked), typeof(bool), typeof(AdditionalOrderInformationEntryViewModel), new PropertyMetadata(false, yesNoValueChangedCallback));

        /// <summary>
        /// Identifies the <see cref="PossibleValues"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PossibleValuesProperty =
            DependencyProperty.Register(nameof(PossibleValues), typeof(string), typeof(AdditionalOrderInformationEntryViewModel), new PropertyMetadata(""));

        /// <summary>
        /// Identifies the <see cref="HeaderName"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderNameProperty =
            DependencyProperty.Register(nameof(HeaderName), typeof(string), typeof(AdditionalOrderInformationEntryViewModel), new PropertyMetadata(""));

        /// <summary>
        /// Gets or sets the position.
        /// </summary>
        /// <value>
        /// The position.
        /// </value>
        public int Position { get; set; }

        /// <summary>
        /// Gets or sets the information UID.
        /// </summary>
        /// <value>
        /// The information UID.
        /// </value>
        public Guid InformationUid { get; set; }

        /// <summary>
        /// Gets or sets the order UID.
        /// </summary>
        /// <value>
        /// The order UID.
        /// </value>
        public Guid OrderUid { get; set; }

        /// <summary>
        /// Determines whether the data is valid.
        /// </summary>
        public virtual bool DataIsValid => !IsMandatory || !string.IsNullOrWhiteSpace(SelectedValue);

        /// <summary>
        /// Determines whether there are pending changes.
        /// </summary>
        public virtual bool HasPendingChanges => SelectedValue != originalSelectedValue;

        /// <summary>
        /// Gets or sets the selected value.
        /// </summary>
        /// <value>
        /// The selected value.
        /// </value>
        public string SelectedValue
        {
            get => (string)GetValue(SelectedValueProperty);
            set => SetValue(SelectedValueProperty, value);
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name
        {
            get => (string)GetValue(NameProperty);
            set => SetValue(NameProperty, value);
        }

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public string Id
        {
            get => (string)GetValue(IdProperty);
            set => SetValue(IdProperty, value);
        }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public AdditionalOrderInformationType Type
        {
            get => (AdditionalOrderInformationType)GetValue(TypeProperty);
            set => SetValue(TypeProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this view is expanded.
        /// </summary>
        /// <value>
        ///   <c>True</c> if this view is expanded; otherwise, <c>false</c>.
        /// </value>
        public bool IsExpanded
        {
            get => (bool)GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the yes radio button is checked.
        /// </summary>
        /// <value>
        /// True if the yes radio button is checked.
        /// </value>
        public bool CheckboxIsYesChecked
        {
            get => (bool)GetValue(CheckboxIsYesCheckedProperty);
            set => SetValue(CheckboxIsYesCheckedProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the no radio button is checked.
        /// </summary>
        /// <value>
        /// True if the no radio button is checked.
        /// </value>
        public bool CheckboxIsNoChecked
        {
            get => (bool)GetValue(CheckboxIsNoCheckedProperty);
            set => SetValue(CheckboxIsNoCheckedProperty, value);
        }

        /// <summary>
        /// Gets or sets the possible values.
        /// </summary>
        /// <value>
        /// The possible values.
        /// </value>
        public string PossibleValues
        {
            get => (string)GetValue(PossibleValuesProperty);
            set => SetValue(PossibleValuesProperty, value);
        }

        /// <summary>
        /// Gets or sets the name of the header.
        /// </summary>
        /// <value>
        /// The name of the header.
        /// </value>
        public string HeaderName
        {
            get => (string)GetValue(HeaderNameProperty);
            set => SetValue(HeaderNameProperty, value);
        }

        /// <summary>
        /// Gets the possible values as splitted array.
        /// </summary>
        public string[] PossibleValuesList => PossibleValues != null ? PossibleValues.Split(';') : new string[] { };

        /// <summary>
        /// Gets the header clicked command.
        /// </summary>
        public ICommand HeaderClickedCommand => headerClickedCommand ?? (headerClickedCommand = new LanreLixRelayCommand(onHeaderClicked));

        /// <summary>
        /// Updates the selected value.
        /// </summary>
        /// <param name="newSelectedValue">The new selected value.</param>
        public void UpdateSelectedValue(string newSelectedValue)
        {
            // The previous flag is kept and restored afterwards, so a call made while
            // initialization is already running does not clear the flag too early.
            var currentInitializingState = isInitializing;

            // New data is loaded, it's okay to just initialize.
            isInitializing = true;

            // With the flag set, the value callback does not run the change command, so loading
            // new data is not reported as a user edit.
            SelectedValue = newSelectedValue;
            // The loaded value becomes the new baseline, so HasPendingChanges is false right after
            // this call.
            originalSelectedValue = newSelectedValue;
            isInitializing = currentInitializingState;
        }

        #region IDataErrorInfo

        /// <summary>
        /// Gets the validation error message with the name <paramref name="columnName"/>.
        /// </summary>
        /// <param name="columnName">The name of the value.</param>
        /// <returns>The validation error message.</returns>
        public string this[string columnName]
        {
            get
            {
                string result = null;
                // Unknown entries never report an error, even when they are mandatory and empty.
                if (columnName == "SelectedValue" && IsMandatory && string.IsNullOrWhiteSpace(SelectedValue) && Type != AdditionalOrderInformationType.Unknown)
                {
                    // A single space counts as an error, so the binding marks the field invalid
                    // without showing any message text.
                    result = " ";
                }

                return result;
            }
        }

        /// <summary>
        /// Gets an object global error message.
        /// </summary>
        public string Error => string.Empty;
        #endregion

        /// <summary>
        /// Initializes the view model with the configuration values.
        /// </summary>
        /// <param name="additionalInfo">The additional information.</param>
        /// <param name="showVersionForEdit">True if the view is a view for edit.</param>
        private void initialize(AdditionalOrderInformationEntry additionalInfo, bool showVersionForEdit)
        {
            Name = additionalInfo.Name;
            Id = additionalInfo.Id;
            Type = additionalInfo.Type;
            PossibleValues = additionalInfo.PossibleValues;
            IsExpanded = additionalInfo.Type == AdditionalOrderInformationType.RadioButtons;
            // Yes and no are matched without regard to case, so "Yes" and "YES" both tick the yes
            // box; any other value leaves both boxes unticked.
            CheckboxIsYesChecked = additionalInfo.SelectedValue != null && additionalInfo.SelectedValue.ToLower().Equals("yes");
            CheckboxIsNoChecked = additionalInfo.SelectedValue != null && additionalInfo.SelectedValue.ToLower().Equals("no");
            // The value is set early so that the callbacks fired by the assignments below already
            // see it, and it is narrowed again further down.
            IsMandatory = additionalInfo.IsMandatory;
            Position = additionalInfo.Position;

            InformationUid = additionalInfo.Uid;
            OrderUid = additionalInfo.OrderUid;
            // This assignment fires the value callback; because isInitializing is still true, it
            // only refreshes the subsidiary text.
            SelectedValue = additionalInfo.SelectedValue;

            // This is the baseline that HasPendingChanges compares against.
            originalSelectedValue = additionalInfo.SelectedValue;

            setSubsidiaryTextByType(additionalInfo.Type);

            // Outside the edit view no entry is mandatory, so DataIsValid holds and no required
            // marker or validation error is shown.
            IsMandatory = showVersionForEdit && additionalInfo.IsMandatory;

            IsOnlyMainButtonDisabled = false;
            IsMainGeometryIconVisible = false;
            IsSubsidiaryButton2Visible = false;

            MainText = additionalInfo.Name;
            // The header is built only after MainText and IsMandatory have their final values,
            // because the required marker depends on IsMandatory.
            setHeader();

            switch (additionalInfo.Type)
            {
                case AdditionalOrderInformationType.Unknown:
                    //No special vars to initialize
                    break;
                case AdditionalOrderInformationType.Calendar:
                case AdditionalOrderInformationType.Contact:
                    IsSubsidiaryButton1Visible = false;
                    IsSubsidiaryTextVisible = true;
                    break;
                case AdditionalOrderInformationType.List:
                case AdditionalOrderInformationType.ConnectedTiles:
                    // In the edit view an edit icon is shown instead of the text, but it is not
                    // hit-test visible, so clicks reach the main button and its selection command.
                    if (showVersionForEdit)
                    {
                        IsSubsidiaryButton1Visible = true;
                        IsSubsidiaryButton1HitTestVisible = false;
                        SubsidiaryIcon1 = LanreLixFlatIconsExtensions.GetGeometry(SiEFlatIcons.Edit);
                        IsSubsidiaryTextVisible = false;
                    }
                    else
                    {
                        IsSubsidiaryButton1Visible = false;
                        IsSubsidiaryTextVisible = true;
                    }

                    break;
                case AdditionalOrderInformationType.RadioButtons:
                    IsSubsidiaryButton1Visible = false;
                    IsSubsidiaryTextVisible = true;
                    break;
                case AdditionalOrderInformationType.CheckBox:
                    // A checkbox entry shows a fixed resource text as its main text instead of its
                    // name; the name is still used for the header.
                    MainText = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.str_OrderInfo_Checkbox);
                    IsSubsidiaryButton1Visible = false;
                    IsSubsidiaryTextVisible = true;
                    break;
            }
        }

        /// <summary>
        /// Called when the header has been clicked.
        /// </summary>
        /// <param name="obj">Triggering object.</param>
        private void onHeaderClicked(object obj = null)
        {
            IsExpanded = !IsExpanded;
        }

        /// <summary>
        /// Sets the text for the subsidiary text block depending on the <see cref="Type"/> and selection.
        /// </summary>
        protected virtual void setSubsidiaryTextByType(AdditionalOrderInformationType type)
        {
            switch (type)
            {
                // When neither yes nor no is ticked, the previous subsidiary text is left
                // unchanged.
                case AdditionalOrderInformationType.CheckBox:
                    if (CheckboxIsYesChecked)
                    {
                        SubsidiaryText = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.str_CheckBoxValueYes);
                    }
                    else if (CheckboxIsNoChecked)
                    {
                        SubsidiaryText = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.str_CheckBoxValueNo);
                    }

                    break;
                case AdditionalOrderInformationType.List:
                case AdditionalOrderInformationType.ConnectedTiles:
                case AdditionalOrderInformationType.RadioButtons:
                case AdditionalOrderInformationType.Calendar:
                case AdditionalOrderInformationType.Contact:
                    SubsidiaryText = SelectedValue;
                    break;
            }
        }

        /// <summary>
        /// A callback to notify if a value property has changed.
        /// </summary>
        /// <param name="dependencyObject">The object with the changed property.</param>
        /// <param name="e">The event arguments containing the old and new value.</param>
        protected static new void valueChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            if (dependencyObject is AdditionalOrderInformationEntryViewModel entryViewModel)
            {
                // For radio buttons, the localized "unselected" choice, wrapped in parentheses, is
                // stored as null. This assignment fires the callback a second time with null
                // before this call continues.
                if (entryViewModel.Type == AdditionalOrderInformationType.RadioButtons && e.NewValue as string == "(" + PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.str_Unselected) + ")")
                {
                    entryViewModel.SelectedValue = null;
                }

                entryViewModel.setSubsidiaryTextByType(entryViewModel.Type);

                // During initialization or UpdateSelectedValue, no change is reported; every later
                // edit runs the change command, which must not be null.
                if (!entryViewModel.isInitializing)
                {
                    entryViewModel.setHeader();
                    entryViewModel.changeCommand.Execute(entryViewModel);
                }
            }
        }

        /// <summary>
        /// A callback to notify if the yes or no value property has changed.
        /// </summary>
        /// <param name="dependencyObject">The object with the changed property.</param>
        /// <param name="e">The event arguments containing the old and new value.</param>
        protected static void yesNoValueChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            if (dependencyObject is AdditionalOrderInformationEntryViewModel entryViewModel)
            {
                // Only a box that becomes ticked writes a value. Unticking a box leaves
                // SelectedValue as it was, so clearing both boxes never empties the value.
                if (Equals(e.Property, CheckboxIsYesCheckedProperty) && e.NewValue is bool && (bool)e.NewValue)
                {
                    // Writing SelectedValue also fires the value callback, which reports the
                    // change unless initialization is running.
                    entryViewModel.SelectedValue = "yes";
                }
                else if (Equals(e.Property, CheckboxIsNoCheckedProperty) && e.NewValue is bool && (bool)e.NewValue)
                {
                    entryViewModel.SelectedValue = "no";
                }

                entryViewModel.setSubsidiaryTextByType(AdditionalOrderInformationType.CheckBox);
            }
        }

        /// <summary>
        /// Called when the main button has been clicked.
        /// </summary>
        /// <param name="obj">Triggering object.</param>
        protected override void onMainButtonClicked(object obj)
        {
            selectionCommand?.Execute(this);
        }

        protected virtual void setHeader()
        {
            // The required marker checks for null or empty only, while DataIsValid also treats
            // whitespace as missing.
            if (IsMandatory && string.IsNullOrEmpty(SelectedValue))
                HeaderName = Name + "   [" + PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.Required) + "]";
            else
                HeaderName = Name;
        }

        private readonly ICommand selectionCommand;
        private readonly ICommand changeCommand;
        private string originalSelectedValue;
        protected bool isInitializing;
        private ICommand headerClickedCommand;
    }
}
