/*
 * Edits a time-only entry of additional order information as minutes since midnight, held in the
 * DeliveryTimeMinutes dependency property. The value is mirrored as text in ShownDeliveryTime and
 * SelectedValue, and the default time shows as the "any" resource string rather than a clock time.
 * Initialize loads a value with isInitializing set so the callbacks stay idle. Afterwards each
 * change is coerced by the injected checkValue hook and then refreshes both texts.
 * HasPendingChanges compares the current minutes with the value Initialize recorded.
 */
using System;
using System.Globalization;
using System.Windows;

using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;

namespace Evvovik.PortalClient.NavigationService.ViewModels
{
    public class TimeViewModel : AdditionalOrderInformationEntryViewModel
    {
        private readonly IRuntimeData runtimeData;
        /// <summary>
        /// Default time in minutes; for example, 07:00 is 420.
        /// </summary>
        private readonly double defaultTime;
        private DateTime? initializingReturnDate;
        private readonly Func<object, object> checkValue;

        protected bool skipTimeValidation;

        public override bool HasPendingChanges
        {
            get
            {
                // Example: a mandatory loaded 14:30 is 870 minutes, and any other value counts as
                // a change; with nothing loaded, only leaving defaultTime counts.
                if (initializingReturnDate.HasValue)
                {
                    return DeliveryTimeMinutes.CompareTo(initializingReturnDate.Value.TimeOfDay.TotalMinutes) != 0;
                }
                else
                {
                    return DeliveryTimeMinutes.CompareTo(defaultTime) != 0;
                }
            }
        }

        public virtual double DeliveryTimeMinutes
        {
            get
            {
                return (double)GetValue(DeliveryTimeMinutesProperty);
            }
            set
            {
                SetValue(DeliveryTimeMinutesProperty, value);
            }
        }

        public string ShownDeliveryTime
        {
            get
            {
                return (string)GetValue(ShownDeliveryTimeProperty);
            }
            set
            {
                SetValue(ShownDeliveryTimeProperty, value);
            }
        }

        public TimeViewModel(IRuntimeData runtimeData, Domain.Model.AdditionalOrderInformationEntry additionalInfo, System.Windows.Input.ICommand selectionCommand, System.Windows.Input.ICommand changeCommand, Func<object, object> checkValue,
            TimeSpan defaultTime, bool showVersionForEdit) : base(additionalInfo, selectionCommand, changeCommand, showVersionForEdit)
        {
            this.runtimeData = runtimeData;
            this.checkValue = checkValue;

            // The default TimeSpan is converted to minutes once here.
            this.defaultTime = defaultTime.TotalMinutes;
        }

        public virtual void UpdateTimeWithoutCheck(TimeSpan time)
        {
            skipTimeValidation = true;
            // Only the check is skipped; timeChanged still rewrites ShownDeliveryTime and
            // SelectedValue.
            DeliveryTimeMinutes = time.TotalMinutes;
            skipTimeValidation = false;
        }

        public void Initialize(DateTime? deliveryDate, bool returnTimeMandatory)
        {
            isInitializing = true;

            // Without a mandatory time, the recorded value uses defaultTime, so HasPendingChanges
            // compares against the default.
            initializingReturnDate = returnTimeMandatory ? deliveryDate : deliveryDate?.Date.Add(TimeSpan.FromMinutes(defaultTime));

            if (deliveryDate.HasValue)
            {
                var culture = new CultureInfo(runtimeData.EnvironmentData.Culture);
                DeliveryTimeMinutes = returnTimeMandatory ? deliveryDate.Value.TimeOfDay.TotalMinutes : defaultTime;
                // A loaded time equal to the default still shows "any", for example a mandatory
                // 07:00 when defaultTime is 420.
                ShownDeliveryTime = DeliveryTimeMinutes.CompareTo(defaultTime) == 0 ? PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.BAVRentIdc_Text_Any) : DateTime.Today.Add(TimeSpan.FromMinutes(DeliveryTimeMinutes)).ToString(culture.DateTimeFormat.ShortTimePattern, culture.DateTimeFormat);
            }
            else
            {
                DeliveryTimeMinutes = defaultTime;
                ShownDeliveryTime = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.BAVRentIdc_Text_Any);
            }

            // The entry is left collapsed, and SelectedValue is not touched because timeChanged
            // does nothing during initialization.
            IsExpanded = false;
            isInitializing = false;
        }

        protected static object checkTime(DependencyObject dependencyObject, object newValue)
        {
            var viewModel = dependencyObject as TimeViewModel;
            var time = (double)newValue;
            if (viewModel != null && !viewModel.skipTimeValidation && !viewModel.isInitializing)
            {
                // The hook receives the minutes as a double, and its result is stored as
                // DeliveryTimeMinutes, so it must return a double.
                return viewModel.checkValue.Invoke(time);
            }

            return newValue;
        }

        protected static void timeChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            var returnTime = dependencyObject as TimeViewModel;
            var newValue = (double)e.NewValue;
            if (returnTime != null && !returnTime.isInitializing)
            {
                var culture = new CultureInfo(returnTime.runtimeData.EnvironmentData.Culture);
                // Non-default minutes are added to today and formatted with the short time
                // pattern, so 870 formats as 14:30 in that culture's style; the default shows
                // "any".
                returnTime.ShownDeliveryTime = newValue.CompareTo(returnTime.defaultTime) != 0 ? DateTime.Today.Add(TimeSpan.FromMinutes(newValue)).ToString(culture.DateTimeFormat.ShortTimePattern, culture.DateTimeFormat) : PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.BAVRentIdc_Text_Any);

                if (returnTime.SelectedValue != returnTime.ShownDeliveryTime)
                {
                    // SelectedValue mirrors ShownDeliveryTime and is written only when the two
                    // differ.
                    returnTime.SelectedValue = returnTime.ShownDeliveryTime;
                }
            }
        }

        /// <summary>
        /// Minutes default to 420. ShownDeliveryTime has no metadata, so it starts as null until
        /// Initialize sets it.
        /// </summary>
        public static readonly DependencyProperty DeliveryTimeMinutesProperty = DependencyProperty.Register("DeliveryTimeMinutes", typeof(double), typeof(TimeViewModel), new PropertyMetadata(420.0, timeChanged, checkTime));
        public static readonly DependencyProperty ShownDeliveryTimeProperty = DependencyProperty.Register("ShownDeliveryTime", typeof(string), typeof(TimeViewModel));
    }
}
