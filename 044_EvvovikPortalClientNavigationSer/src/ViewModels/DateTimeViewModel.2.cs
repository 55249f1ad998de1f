using System;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using FenraNo;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;

namespace Evvovik.PortalClient.NavigationService.ViewModels
{
    /// <summary>
    /// View model for date and time input.</summary>
    public class DateTimeViewModel : AdditionalOrderInformationEntryViewModel
    {
        #region Members
        /// <summary>
        /// DeliveryDateProperty dependency property.</summary>
        public static readonly DependencyProperty DeliveryDateProperty = DependencyProperty.Register("DeliveryDate", typeof(DateTime?), typeof(DateTimeViewModel),
            new PropertyMetadata(null,
                                 dateChanged,
                                 checkDate));

        /// <summary>
        /// BlackoutDateProperty dependency property.</summary>
        public static readonly DependencyProperty BlackoutDateProperty = DependencyProperty.Register("BlackoutDate", typeof(DateTime), typeof(DateTimeViewModel),
            new PropertyMetadata(DateTime.Now.Date));

        /// <summary>
        /// DeliveryTimeProperty dependency property.</summary>
        public static readonly DependencyProperty DeliveryTimeProperty = DependencyProperty.Register("DeliveryTime", typeof(TimeSpan), typeof(DateTimeViewModel),
            new PropertyMetadata(new TimeSpan(7, 0, 0),
                                 timeChanged,
                                 checkTime));
        #endregion Members

        #region Value members
        /// <summary>
        /// Holds a reference to the runtime data interface.</summary>
        private readonly IRuntimeData runtimeData;


        /// <summary>
        /// Holds a reference to the message handler.</summary>
        private readonly IMessageHandler messageHandler;

        /// <summary>
        /// Contains the default time of the corresponding editor.</summary>
        private readonly TimeSpan defaultTime;

        /// <summary>
        /// Contains the orginal return date and time (if set).</summary>
        private DateTime? initializingReturnDate;
        #endregion Value members

        #region Method members
        /// <summary>
        /// Holds a reference to the method that will check the delivery time for validity.</summary>
        private readonly Func<object,object> checkTimeValue;

        /// <summary>
        /// Controls the validation for the time.</summary>
        protected bool skipTimeValidation;

        /// <summary>
        /// Controls the validation for the date.</summary>
        protected bool skipDateValidation;
        #endregion Method members

        #region Dependency properties
        /// <summary>
        /// Gets or sets the original return date and time, which mark the boundaries of selection.</summary>
        public virtual DateTime? OriginalReturnDate { get; protected set; }

        /// <summary>
        /// Gets or sets the original time mandatory value.</summary>
        public virtual bool OriginalReturnTimeMandatory { get; protected set; }

        /// <summary>
        /// Gets or sets value indicating whether the return time is mandatory or not.</summary>
        public virtual bool ReturnTimeMandatory { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the information contained in the
        /// viewmodel has been changed by the user (and if the changes are not yet confirmed).</summary>
        public override bool HasPendingChanges
        {
            // Dates compare only the date part of the stored return date and times only its time
            // of day, so a change in either part counts as pending.
            get
            {
                // These locals hide the static callbacks of the same names inside this getter
                // only.
                bool dateChanged = false;
                bool timeChanged = false;

                // check if date was changed
                if (DeliveryDate.HasValue && initializingReturnDate.HasValue)
                    dateChanged = DeliveryDate.Value.CompareTo(initializingReturnDate.Value.Date) != 0;
                else
                    dateChanged = (DeliveryDate.HasValue || initializingReturnDate.HasValue);

                // check if time was changed
                if (initializingReturnDate != null)
                    timeChanged = (DeliveryTime.CompareTo(initializingReturnDate.Value.TimeOfDay) != 0);
                else
                    timeChanged = (DeliveryTime != defaultTime);

                // A null date on both sides counts as unchanged for the date; the time is then
                // checked against the editor default.
                return timeChanged || dateChanged;
            }
        }

        /// <summary>
        /// Gets or sets the delivery date.</summary>
        public virtual DateTime? DeliveryDate { get { return (DateTime?)GetValue(DeliveryDateProperty); } set { SetValue(DeliveryDateProperty, value); } }

        /// <summary>
        /// Gets or sets the blackout date. This is the earliest date that will be available
        /// in the calendar.</summary>
        public DateTime BlackoutDate { get { return (DateTime)GetValue(BlackoutDateProperty); } set { SetValue(BlackoutDateProperty, value); } }

        /// <summary>
        /// Gets or sets the delivery time.</summary>
        public virtual TimeSpan DeliveryTime { get { return (TimeSpan)GetValue(DeliveryTimeProperty); } set { SetValue(DeliveryTimeProperty, value); } }
        #endregion Dependency properties

        #region Constructor
        /// <summary>
        /// Constructor.</summary>
        public DateTimeViewModel(IRuntimeData runtimeData, IMessageHandler messageHandler, AdditionalOrderInformationEntry additionalInfo, ICommand selectionCommand, ICommand changeCommand, 
                                 TimeSpan defaultTime, Func<object,object> checkTimeValue, bool showVersionForEdit) 
            : base(additionalInfo, selectionCommand, changeCommand, showVersionForEdit)
        {
            // Culture strings are built per call from the runtime data, so a culture change takes
            // effect on the next formatting.
            this.runtimeData = runtimeData;
            this.messageHandler = messageHandler;
            this.defaultTime = defaultTime;
            this.checkTimeValue = checkTimeValue;
        }
        #endregion Constructor

        #region Methods
        /// <summary>
        /// Initializes the value in this viewmodel.</summary>
        /// <param name="deliveryDate">The delivery date to initialize with.</param>
        /// <param name="returnTimeMandatory">Specifies whether the time is mandatory or not.</param>
        /// <param name="originalDate">The original path date (used to check the boundaries).</param>
        /// <param name="originalTimeMandatory">Specifies whether the time is mandatory or not, in the original path.</param>
        public void Initialize(DateTime? deliveryDate, bool returnTimeMandatory, DateTime? originalDate = null, bool originalTimeMandatory = false)
        {
            // prevent some actions due to changing values during initialization
            isInitializing = true;

            // update display settings
            ReturnTimeMandatory = LanreLixThemeSettings.CurrentControlStyle == EControlStyle.IPhone || returnTimeMandatory;

            // With a date, the shown text is "long date / time", and the time part reads not
            // specified when the time is not mandatory.
            if (deliveryDate.HasValue)
            {
                // set culture
                CultureInfo cultureInformation = new CultureInfo(this.runtimeData.EnvironmentData.Culture);

                // create strings to display
                string deliveryTimeString = !ReturnTimeMandatory ? PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.NotSpecified) : deliveryDate.Value.ToString(cultureInformation.DateTimeFormat.ShortTimePattern, cultureInformation.DateTimeFormat);

                // update input fields
                UpdateSelectedValue((deliveryDate.Value).ToString(cultureInformation.DateTimeFormat.LongDatePattern, cultureInformation.DateTimeFormat) + " / " + deliveryTimeString);
                // The time is set before DeliveryDate, so when the date is assigned later its
                // change callback is suppressed anyway, and the stored baseline matches this time.
                DeliveryTime = !ReturnTimeMandatory ? defaultTime : deliveryDate.Value.TimeOfDay;
                // A past return date moves the earliest selectable calendar day back to it, so the
                // existing value stays selectable.
                BlackoutDate = deliveryDate.Value >= DateTime.Now ? DateTime.Now : deliveryDate.Value;
            }
            else
            {
                // update input fields
                UpdateSelectedValue(string.Empty);
                // Without a date the calendar starts today and the time falls back to the editor
                // default.
                DeliveryTime = defaultTime;
                BlackoutDate = DateTime.Now;
            }

            // update initialization fields
            DeliveryDate = deliveryDate?.Date;
            // When the time is not mandatory the baseline carries the default time, matching the
            // DeliveryTime set above, so HasPendingChanges starts false.
            initializingReturnDate = !ReturnTimeMandatory ? deliveryDate?.Date.Add(defaultTime) : deliveryDate;
            // The original date and its time-mandatory flag set the bounds that checkDate tests
            // against; null turns the boundary checks off.
            OriginalReturnDate = originalDate;
            OriginalReturnTimeMandatory = originalTimeMandatory;

            // Unlike the time-only editor, this one opens expanded after initialization.
            IsExpanded = true;

            // prevent some actions due to changing values during initialization
            isInitializing = false;
        }

        /// <summary>
        /// Used to update the time value without applying the minimum/maximum time check. This
        /// is used after a user confirmed a manual time entry that is outside the min/max boundaries.</summary>
        /// <param name="time">The time to set.</param>
        public virtual void UpdateTimeWithoutCheck(TimeSpan time)
        {
            // The flag must wrap the assignment because checkTime reads it during coercion;
            // checkDate relies on this to set a time past the bounds without a second check.
            this.skipTimeValidation = true;
            DeliveryTime = time;
            this.skipTimeValidation = false;
        }

        /// <summary>
        /// Used to update the date value without applying the valid date checks. This
        /// is used after a user confirmed a manual date entry that is outside the min/max boundaries.</summary>
        /// <param name="date">The date to set.</param>
        public virtual void UpdateDateWithoutCheck(DateTime? date)
        {
            this.skipDateValidation = true;
            // The blackout date is lowered first so that a confirmed date before the current
            // earliest day stays selectable; a null date keeps the old blackout date.
            BlackoutDate = date.HasValue && date.Value < BlackoutDate ? date.Value : BlackoutDate;
            DeliveryDate = date;
            this.skipDateValidation = false;
        }
        #endregion Methods

        #region Method members
        /// <summary>
        /// Coerces (corrects) the delivery date to a valid value.</summary>
        protected static object checkDate(DependencyObject dependencyObject, object newValue)
        {
            // set values
            DateTimeViewModel dateTimeViewModel = dependencyObject as DateTimeViewModel;
            // A null date skips all boundary checks and is returned as is.
            DateTime? deliveryDate = newValue as DateTime?;

            // check for boundaries
            if (dateTimeViewModel != null && !dateTimeViewModel.skipDateValidation && !dateTimeViewModel.isInitializing && deliveryDate.HasValue)
            {
                // check if original return time is existing
                if (dateTimeViewModel.OriginalReturnDate != null)
                {
                    // split up date and time for further boundary checks
                    DateTime originalReturnDate = dateTimeViewModel.OriginalReturnDate.Value.Date;
                    // The original time counts only when OriginalReturnTimeMandatory is set;
                    // otherwise any time on the original day is accepted.
                    TimeSpan originalReturnTime = dateTimeViewModel.OriginalReturnDate.Value.TimeOfDay;

                    // A later day asks the user; declining moves the date back to the original day
                    // and, with a mandatory original time, pulls a later time back to it.
                    if (deliveryDate.Value.Date > originalReturnDate) // aftermath return date
                    {
                        // ask user for confirmation
                        if (!dateTimeViewModel.messageHandler.ShowYesNoMessageBox(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.Question), string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.QuestionNewReturnDateAfterOriginal), (deliveryDate.Value.Add(dateTimeViewModel.DeliveryTime)), dateTimeViewModel.OriginalReturnDate)))
                        {
                            // set new delivery date
                            deliveryDate = originalReturnDate;

                            // adapt time, if necessary
                            if (dateTimeViewModel.OriginalReturnTimeMandatory && dateTimeViewModel.DeliveryTime > originalReturnTime)
                                dateTimeViewModel.UpdateTimeWithoutCheck(originalReturnTime);
                        }
                    }
                    else if ((deliveryDate.Value.Date == originalReturnDate) && dateTimeViewModel.OriginalReturnTimeMandatory && dateTimeViewModel.DeliveryTime > originalReturnTime) // aftermath return time
                    {
                        // ask user for confirmation
                        if (!dateTimeViewModel.messageHandler.ShowYesNoMessageBox(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.Question), string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.QuestionNewReturnDateAfterOriginal), (deliveryDate.Value.Add(dateTimeViewModel.DeliveryTime)), dateTimeViewModel.OriginalReturnDate)))
                        {
                            // On the original day only the time is too late, so declining keeps
                            // the date and pulls the time back to the original time, bypassing the
                            // time check.
                            dateTimeViewModel.UpdateTimeWithoutCheck(originalReturnTime);
                        }
                    }
                }
            }

            // return valid value
            return deliveryDate;
        }

        /// <summary>
        /// A callback for dateChanged, called when the delivery date changes.</summary> 
        protected static void dateChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            // set values
            DateTimeViewModel dateTimeViewModel = dependencyObject as DateTimeViewModel;
            // A null or cleared date still updates the selected value, to an empty string, unless
            // initializing.
            DateTime? deliveryDate = e.NewValue as DateTime?;
            string shownValue = string.Empty;
            bool dateTimeOk = false;

            // check if delivery time is available
            if (dateTimeViewModel != null && !dateTimeViewModel.isInitializing && deliveryDate.HasValue)
            {
                // set culture
                CultureInfo cultureInformation = new CultureInfo(dateTimeViewModel.runtimeData.EnvironmentData.Culture);

                // build shown time
                shownValue = deliveryDate.Value.ToString(cultureInformation.DateTimeFormat.LongDatePattern, cultureInformation.DateTimeFormat) + " / " + (DateTime.Today.Add(dateTimeViewModel.DeliveryTime)).ToString(cultureInformation.DateTimeFormat.ShortTimePattern, cultureInformation.DateTimeFormat);

                // update control
                dateTimeOk = true;
            }
            else if (dateTimeViewModel != null && !dateTimeViewModel.isInitializing)
            {
                // update control
                dateTimeOk = true;
            }

            // update selection-value
            if (dateTimeOk)
            {
                // Assigning only on a real difference avoids raising a change for an identical
                // text.
                if (dateTimeViewModel.SelectedValue != shownValue)
                    dateTimeViewModel.SelectedValue = shownValue;
            }
        }

        /// <summary>
        /// Coerces (corrects) the delivery time to a valid value.</summary>
        protected static object checkTime(DependencyObject dependencyObject, object newValue)
        {
            // set values
            DateTimeViewModel dateTimeViewModel = dependencyObject as DateTimeViewModel;
            // This always receives a TimeSpan, so the value is handed to checkTimeValue, whose
            // result becomes the stored time unless validation is skipped or initializing.
            TimeSpan? deliveryTime = newValue as TimeSpan?;

            // check if all data is set
            if (dateTimeViewModel != null && !dateTimeViewModel.skipTimeValidation && !dateTimeViewModel.isInitializing && deliveryTime.HasValue)
                return dateTimeViewModel.checkTimeValue(deliveryTime.Value);
            else
                return deliveryTime;
        }

        /// <summary>
        /// A callback for timeChanged, called when the delivery time changes.</summary> 
        protected static void timeChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            // set values
            DateTimeViewModel dateTimeViewModel = dependencyObject as DateTimeViewModel;
            // Without a date the shown text is empty even though a time exists, since the text
            // always pairs date and time.
            TimeSpan? deliveryTime = e.NewValue as TimeSpan?;

            // check if all data is set
            if (dateTimeViewModel != null && !dateTimeViewModel.isInitializing && deliveryTime.HasValue)
            {
                // set culture
                CultureInfo cultureInformation = new CultureInfo(dateTimeViewModel.runtimeData.EnvironmentData.Culture);

                // update shown time
                string shownValue = dateTimeViewModel.DeliveryDate == null ? string.Empty : dateTimeViewModel.DeliveryDate.Value.ToString(cultureInformation.DateTimeFormat.LongDatePattern, cultureInformation.DateTimeFormat) + " / " + (DateTime.Today.Add(deliveryTime.Value)).ToString(cultureInformation.DateTimeFormat.ShortTimePattern, cultureInformation.DateTimeFormat);

                // update selection-value
                if (dateTimeViewModel.SelectedValue != shownValue)
                    dateTimeViewModel.SelectedValue = shownValue;
            }
        }

        /// <summary>
        /// Sets the header for current control style.</summary>
        protected override void setHeader()
        {
            // use special title for Iphone style, since we don't have a seperate edit control anymore
            if (LanreLixThemeSettings.CurrentControlStyle == EControlStyle.IPhone)
                Name = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.DeliveryDateAndTime);

            // The iPhone name is set before the base call so the base header logic uses it.
            base.setHeader();
        }
        #endregion Method members
    }
}
