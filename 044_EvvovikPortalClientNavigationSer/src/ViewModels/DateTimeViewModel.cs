/*
 * Edits a date-plus-time entry of additional order information, held as DeliveryDate and
 * DeliveryTime dependency properties. Their coerce callbacks check user edits, and their change
 * callbacks rebuild SelectedValue as "long date / short time" in the runtime culture. Initialize
 * loads a value with isInitializing set, so the callbacks neither check nor rewrite the display,
 * and it records the loaded value for HasPendingChanges. A date edit is checked against an
 * optional original return date: the message handler asks yes/no, and a No pulls the date and time
 * back. Time edits go through the injected checkTimeValue hook, and the WithoutCheck methods
 * bypass both checks.
 */
using System;
using System.Globalization;
using System.Windows;

using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;

namespace Evvovik.PortalClient.NavigationService.ViewModels
{
    public class DateTimeViewModel : AdditionalOrderInformationEntryViewModel
    {
        /// <summary>
        /// Time used when no time is mandatory or no value was loaded; it is also the baseline for
        /// HasPendingChanges when nothing was loaded.
        /// </summary>
        private readonly TimeSpan defaultTime;
        private readonly IMessageHandler messageHandler;
        private readonly IRuntimeData runtimeData;
        /// <summary>
        /// Value recorded by Initialize, with its time replaced by defaultTime unless a time is
        /// mandatory.
        /// </summary>
        private DateTime? initializingReturnDate;
        /// <summary>
        /// Coercion hook for new times; whatever it returns becomes the stored DeliveryTime.
        /// </summary>
        private readonly Func<object, object> checkTimeValue;

        public virtual DateTime? OriginalReturnDate { get; protected set; }
        public virtual bool OriginalReturnTimeMandatory { get; protected set; }

        /// <summary>
        /// Raised by the WithoutCheck methods only around a single assignment, so the matching
        /// coerce callback returns the value unchanged.
        /// </summary>
        protected bool skipTimeValidation;
        protected bool skipDateValidation;

        public virtual bool ReturnTimeMandatory { get; set; }

        public override bool HasPendingChanges
        {
            get
            {
                bool dateChanged = false;
                bool timeChanged = false;

                // Only the date parts are compared; if exactly one side has a value it counts as
                // changed, and both null counts as unchanged.
                if (DeliveryDate.HasValue && initializingReturnDate.HasValue)
                {
                    dateChanged = DeliveryDate.Value.CompareTo(initializingReturnDate.Value.Date) != 0;
                }
                else
                {
                    dateChanged = DeliveryDate.HasValue || initializingReturnDate.HasValue;
                }

                // Example: a loaded 14:30 with a mandatory time is unchanged while DeliveryTime
                // stays 14:30; without a mandatory time, the recorded time is defaultTime.
                if (initializingReturnDate.HasValue)
                {
                    timeChanged = DeliveryTime.CompareTo(initializingReturnDate.Value.TimeOfDay) != 0;
                }
                else
                {
                    timeChanged = DeliveryTime != defaultTime;
                }

                return timeChanged || dateChanged;
            }
        }

        public virtual DateTime? DeliveryDate
        {
            get
            {
                return (DateTime?)GetValue(DeliveryDateProperty);
            }
            set
            {
                SetValue(DeliveryDateProperty, value);
            }
        }

        /// <summary>
        /// Initialize sets this to the earlier of now and the loaded date, and
        /// UpdateDateWithoutCheck can only lower it.
        /// </summary>
        public DateTime BlackoutDate
        {
            get
            {
                return (DateTime)GetValue(BlackoutDateProperty);
            }
            set
            {
                SetValue(BlackoutDateProperty, value);
            }
        }

        public virtual TimeSpan DeliveryTime
        {
            get
            {
                return (TimeSpan)GetValue(DeliveryTimeProperty);
            }
            set
            {
                SetValue(DeliveryTimeProperty, value);
            }
        }

        public DateTimeViewModel(IRuntimeData runtimeData, IMessageHandler messageHandler, Domain.Model.AdditionalOrderInformationEntry additionalInfo, System.Windows.Input.ICommand selectionCommand, System.Windows.Input.ICommand changeCommand,
                                TimeSpan defaultTime, Func<object, object> checkTimeValue, bool showVersionForEdit) : base(additionalInfo, selectionCommand, changeCommand, showVersionForEdit)
        {
            this.runtimeData = runtimeData;
            this.messageHandler = messageHandler;
            this.defaultTime = defaultTime;
            this.checkTimeValue = checkTimeValue;
        }

        public void Initialize(DateTime? deliveryDate, bool returnTimeMandatory, DateTime? originalDate = null, bool originalTimeMandatory = false)
        {
            isInitializing = true;

            // The BAV_Rent_ibe20 control style forces a mandatory time, whatever the caller
            // passes.
            ReturnTimeMandatory = FenraNo.LanreLixThemeSettings.CurrentControlStyle == FenraNo.EControlStyle.BAV_Rent_ibe20  || returnTimeMandatory;

            if (deliveryDate.HasValue)
            {
                var culture = new CultureInfo(runtimeData.EnvironmentData.Culture);
                // Without a mandatory time, the text shows the "any" resource string instead of a
                // clock time.
                var shownTime = ReturnTimeMandatory ? deliveryDate.Value.ToString(culture.DateTimeFormat.ShortTimePattern, culture.DateTimeFormat) : PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.BAVRentIdc_Text_Any);
                UpdateSelectedValue(deliveryDate.Value.ToString(culture.DateTimeFormat.LongDatePattern, culture.DateTimeFormat) + " / " + shownTime);
                DeliveryTime = ReturnTimeMandatory ? deliveryDate.Value.TimeOfDay : defaultTime;
                // A loaded date in the past becomes the BlackoutDate; a future one leaves it at
                // the current moment.
                BlackoutDate = deliveryDate.Value >= DateTime.Now ? DateTime.Now : deliveryDate.Value;
            }
            else
            {
                UpdateSelectedValue(string.Empty);
                DeliveryTime = defaultTime;
                BlackoutDate = DateTime.Now;
            }

            // Set while isInitializing is still true, so dateChanged keeps the SelectedValue built
            // above and checkDate performs no prompts.
            DeliveryDate = deliveryDate?.Date;
            // Example: a loaded day at 10:15 with no mandatory time and a defaultTime of 07:00 is
            // recorded as that day at 07:00.
            initializingReturnDate = ReturnTimeMandatory ? deliveryDate :  deliveryDate?.Date.Add(defaultTime);

            OriginalReturnDate = originalDate;
            OriginalReturnTimeMandatory = originalTimeMandatory;

            IsExpanded = true;

            // Clearing the flag turns the checks and display updates back on for later edits.
            isInitializing = false;
        }

        public virtual void UpdateTimeWithoutCheck(TimeSpan time)
        {
            // Only the check is skipped; timeChanged still runs and refreshes SelectedValue.
            skipTimeValidation = true;
            DeliveryTime = time;
            skipTimeValidation = false;
        }

        public virtual void UpdateDateWithoutCheck(DateTime? date)
        {
            // Only checkDate is skipped; dateChanged still refreshes SelectedValue.
            skipDateValidation = true;
            // BlackoutDate is lowered first so that a confirmed date before it stays selectable.
            // A null or later date keeps the old BlackoutDate.
            BlackoutDate = date.HasValue && date.Value < BlackoutDate ? date.Value : BlackoutDate;
            DeliveryDate = date;
            skipDateValidation = false;
        }

        /// <summary>
        /// Coerce callback whose return value is what gets stored. It checks only after
        /// initialization, when not skipped, when the date is non-null and when an original return
        /// date exists.
        /// </summary>
        protected static object checkDate(DependencyObject dependencyObject, object newValue)
        {
            var viewModel = dependencyObject as DateTimeViewModel;
            var date = newValue as DateTime?;
            if (viewModel != null && !viewModel.skipDateValidation && !viewModel.isInitializing && date.HasValue)
            {
                if (viewModel.OriginalReturnDate.HasValue)
                {
                    var originalReturnDate = viewModel.OriginalReturnDate.Value.Date;
                    var originalReturnTime = viewModel.OriginalReturnDate.Value.TimeOfDay;

                    // A later day than the original prompts the user. Yes keeps the chosen date;
                    // No pulls the date back to the original day and, when the original time is
                    // mandatory and the current time is later, lowers the time to it without a
                    // check.
                    if (date.Value.Date > originalReturnDate)
                    {
                        if (!viewModel.messageHandler.ShowYesNoMessageBox(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.Siasl_Caption_ConfirmationMessageBox),
                                                    string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.DeliveryLessThanReturnTime), date.Value.Add(viewModel.DeliveryTime), viewModel.OriginalReturnDate)))
                        {
                            date = new DateTime?(originalReturnDate);

                            if (viewModel.OriginalReturnTimeMandatory && viewModel.DeliveryTime > originalReturnTime)
                            {
                                viewModel.UpdateTimeWithoutCheck(originalReturnTime);
                            }
                        }
                    }
                    else if (date.Value.Date == originalReturnDate && viewModel.OriginalReturnTimeMandatory && viewModel.DeliveryTime > originalReturnTime)
                    {
                        if (!viewModel.messageHandler.ShowYesNoMessageBox(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.Siasl_Caption_ConfirmationMessageBox),
                                                    string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.DeliveryLessThanReturnTime), date.Value.Add(viewModel.DeliveryTime), viewModel.OriginalReturnDate)))
                        {
                            viewModel.UpdateTimeWithoutCheck(originalReturnTime);
                        }
                    }
                }
            }

            return date;
        }

        /// <summary>
        /// Change callback that does nothing during initialization; afterwards, a null date clears
        /// SelectedValue to an empty string.
        /// </summary>
        protected static void dateChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            var returnDate = dependencyObject as DateTimeViewModel;
            var newValue = e.NewValue as DateTime?;
            var newSelectedValue = string.Empty;
            bool updateSelectedValue = false;
            if (returnDate != null && !returnDate.isInitializing && newValue.HasValue)
            {
                var culture = new CultureInfo(returnDate.runtimeData.EnvironmentData.Culture);
                // The time is added to today to get a DateTime the short time pattern can format.
                newSelectedValue = newValue.Value.ToString(culture.DateTimeFormat.LongDatePattern, culture.DateTimeFormat) + " / " + DateTime.Today.Add(returnDate.DeliveryTime).ToString(culture.DateTimeFormat.ShortTimePattern, culture.DateTimeFormat);
                updateSelectedValue = true;
            }
            else if (returnDate != null && !returnDate.isInitializing)
            {
                updateSelectedValue = true;
            }

            // SelectedValue is written only when the text actually differs.
            if (updateSelectedValue && returnDate.SelectedValue != newSelectedValue)
            {
                returnDate.SelectedValue = newSelectedValue;
            }
        }

        protected static object checkTime(DependencyObject dependencyObject, object newValue)
        {
            var viewModel = dependencyObject as DateTimeViewModel;
            var time = newValue as TimeSpan?;
            if (viewModel != null && !viewModel.skipTimeValidation && !viewModel.isInitializing && time != null)
            {
                // The hook's result replaces the time and is stored as DeliveryTime, so it must be
                // a TimeSpan.
                return viewModel.checkTimeValue.Invoke(time.Value);
            }

            return newValue;
        }

        protected static void timeChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            var returnTime = dependencyObject as DateTimeViewModel;
            var newValue = e.NewValue as TimeSpan?;
            if (returnTime != null && !returnTime.isInitializing && newValue.HasValue)
            {
                var culture = new CultureInfo(returnTime.runtimeData.EnvironmentData.Culture);
                // Without a date, SelectedValue becomes empty even though a time is set.
                var shownTime = returnTime.DeliveryDate.HasValue ? returnTime.DeliveryDate.Value.ToString(culture.DateTimeFormat.LongDatePattern, culture.DateTimeFormat) + " / " + DateTime.Today.Add(newValue.Value).ToString(culture.DateTimeFormat.ShortTimePattern, culture.DateTimeFormat) : string.Empty;

                if (returnTime.SelectedValue != shownTime)
                {
                    returnTime.SelectedValue = shownTime;
                }
            }
        }

        protected override void setHeader()
        {
            // Under this control style, the entry's name becomes the generic information label
            // before the base header logic runs.
            if (FenraNo.LanreLixThemeSettings.CurrentControlStyle == FenraNo.EControlStyle.BAV_Rent_ibe20)
            {
                Name = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.Id_LabelText_Information_Generic);
            }

            base.setHeader();
        }

        /// <summary>
        /// DeliveryDate defaults to null. BlackoutDate defaults to the date the type was loaded.
        /// DeliveryTime defaults to 07:00, and both callbacks are attached.
        /// </summary>
        public static readonly DependencyProperty DeliveryDateProperty = DependencyProperty.Register("DeliveryDate", typeof(DateTime?), typeof(DateTimeViewModel), new PropertyMetadata(null, dateChanged, checkDate));
        public static readonly DependencyProperty BlackoutDateProperty = DependencyProperty.Register("BlackoutDate", typeof(DateTime), typeof(DateTimeViewModel), new PropertyMetadata(DateTime.Now.Date));
        public static readonly DependencyProperty DeliveryTimeProperty = DependencyProperty.Register("DeliveryTime", typeof(TimeSpan), typeof(DateTimeViewModel), new PropertyMetadata(new TimeSpan(7, 0, 0), timeChanged, checkTime));
    }
}
