using System;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;

namespace Evvovik.PortalClient.NavigationService.ViewModels
{
    /// <summary>
    /// View model for time input.</summary>
    public class TimeViewModel : AdditionalOrderInformationEntryViewModel
    {
        #region Members
        /// <summary>
        /// DeliveryTimeMinutesProperty dependency property.
        /// </summary>
        public static readonly DependencyProperty DeliveryTimeMinutesProperty = DependencyProperty.Register("DeliveryTimeMinutes", typeof(double), typeof(TimeViewModel),
            new PropertyMetadata(420.0d,
                                 timeChanged,
                                 checkTime));

        /// <summary>
        /// ShownDeliveryTimeProperty dependency property.
        /// </summary>
        public static readonly DependencyProperty ShownDeliveryTimeProperty = DependencyProperty.Register("ShownDeliveryTime", typeof(string), typeof(TimeViewModel),
            new PropertyMetadata(null));
        #endregion Members

        #region Value members
        /// <summary>
        /// Holds a reference to the runtime data interface.</summary>
        private readonly IRuntimeData runtimeData;

        /// <summary>
        /// Contains the default time of the corresponding editor.</summary>
        private readonly double defaultTime;

        /// <summary>
        /// Contains the orginal return date and time (if set).</summary>
        private DateTime? initializingReturnDate;
        #endregion Value members

        #region Method members
        /// <summary>
        /// Holds a reference to the method that will check the delivery time for validity.</summary>
        private readonly Func<object,object> checkValue;

        /// <summary>
        /// Controls the validation for the time.</summary>
        protected bool skipTimeValidation;
        #endregion Method members

        #region Dependency properties
        /// <summary>
        /// Gets or sets a value indicating whether the information contained in the
        /// viewmodel has been changed by the user (and if the changes are not yet confirmed).</summary>
        public override bool HasPendingChanges
        {
            get
            {
                // With a stored return date the baseline is its time of day, else the editor
                // default; for example 14:30 compares against 870 minutes.
                if (initializingReturnDate.HasValue)
                    return DeliveryTimeMinutes.CompareTo(initializingReturnDate.Value.TimeOfDay.TotalMinutes) != 0;
                else
                    return DeliveryTimeMinutes.CompareTo(defaultTime) != 0;
            }
        }

        /// <summary>
        /// Gets or sets the delivery time.</summary>
        public virtual double DeliveryTimeMinutes { get { return (double)GetValue(DeliveryTimeMinutesProperty); } set { SetValue(DeliveryTimeMinutesProperty, value); } }

        /// <summary>
        /// Gets or sets the shown delivery time.</summary>
        public string ShownDeliveryTime { get { return (string)GetValue(ShownDeliveryTimeProperty); } set { SetValue(ShownDeliveryTimeProperty, value); } }
        #endregion Dependency properties

        #region Constructor
        /// <summary>
        /// Constructor.</summary>
        public TimeViewModel(IRuntimeData runtimeData, AdditionalOrderInformationEntry additionalInfo, ICommand selectionCommand, ICommand changeCommand,
                             Func<object,object> checkValue, TimeSpan defaultTime, bool showVersionForEdit) 
            : base(additionalInfo, selectionCommand, changeCommand, showVersionForEdit)
        {
            this.runtimeData = runtimeData;
            this.checkValue = checkValue;
            // Stored as minutes so it compares directly with DeliveryTimeMinutes; 7 hours becomes
            // 420, the same as the property default.
            this.defaultTime = defaultTime.TotalMinutes;
        }
        #endregion Constructor

        #region Methods
        /// <summary>
        /// Used to update the time value without applying the minimum/maximum time check. This
        /// is used after a user confirmed a manual time entry that is outside the min/max boundaries.</summary>
        /// <param name="time">The time to set.</param>
        public virtual void UpdateTimeWithoutCheck(TimeSpan time)
        {
            // The flag is read by checkTime during coercion, so it must be set before the
            // assignment and cleared right after for later edits to be checked again.
            this.skipTimeValidation = true;
            DeliveryTimeMinutes = time.TotalMinutes;
            this.skipTimeValidation = false;
        }

        /// <summary>
        /// Initializes the value in this viewmodel.</summary>
        /// <param name="deliveryDate">The delivery date to initialize with.</param>
        /// <param name="returnTimeMandatory">Specifies whether the time is mandatory or not.</param>
        public void Initialize(DateTime? deliveryDate, bool returnTimeMandatory)
        {
            // prevent some actions due to changing values during initialization
            isInitializing = true;

            // update initialization fields
            initializingReturnDate = returnTimeMandatory ? deliveryDate : deliveryDate?.Date.Add(TimeSpan.FromMinutes(defaultTime));

            // Without a date the time is reset to the default and shown as not specified, whatever
            // returnTimeMandatory says.
            if (deliveryDate.HasValue)
            {
                // set culture
                CultureInfo cultureInformation = new CultureInfo(this.runtimeData.EnvironmentData.Culture);

                // initialize time
                DeliveryTimeMinutes = returnTimeMandatory ? deliveryDate.Value.TimeOfDay.TotalMinutes : defaultTime;

                // initialize shown time
                ShownDeliveryTime = DeliveryTimeMinutes.CompareTo(defaultTime) == 0 ? PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.NotSpecified) : (DateTime.Today.Add(TimeSpan.FromMinutes(DeliveryTimeMinutes))).ToString(cultureInformation.DateTimeFormat.ShortTimePattern, cultureInformation.DateTimeFormat);
            }
            else
            {
                // initialize time
                DeliveryTimeMinutes = defaultTime;

                // initialize shown time
                ShownDeliveryTime = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.NotSpecified);
            }

            // Set while isInitializing is still true, so property callbacks in the base class that
            // test the flag see initialization.
            IsExpanded = false;

            // prevent some actions due to changing values during initialization
            isInitializing = false;
        }
        #endregion Methods

        #region Method members
        /// <summary>
        /// Coerces (corrects) the delivery time to a valid value.</summary>
        protected static object checkTime(DependencyObject dependencyObject, object newValue)
        {
            // set values
            TimeViewModel timeViewModel = dependencyObject as TimeViewModel;
            // Coercion hands the value to checkValue, which may return a corrected value; during
            // initialization or after a confirmed entry the value passes unchanged.
            double deliveryTimeMinutes = (double)newValue;

            // check if all data is set
            if (timeViewModel != null && !timeViewModel.skipTimeValidation && !timeViewModel.isInitializing)
                return timeViewModel.checkValue(deliveryTimeMinutes);
            else
                return newValue;
        }

        /// <summary>
        /// A callback for timeChanged, called when the delivery time changes.</summary> 
        protected static void timeChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            // set values
            TimeViewModel timeViewModel = dependencyObject as TimeViewModel;
            // A time equal to the default is shown as not specified rather than as a clock time,
            // so the default doubles as the empty marker.
            double deliveryTimeMinutes = (double)e.NewValue;

            // check if all data is set
            if (timeViewModel != null && !timeViewModel.isInitializing)
            {
                // set culture
                CultureInfo cultureInformation = new CultureInfo(timeViewModel.runtimeData.EnvironmentData.Culture);

                // update shown time
                timeViewModel.ShownDeliveryTime = deliveryTimeMinutes.CompareTo(timeViewModel.defaultTime) != 0 ? (DateTime.Today.Add(TimeSpan.FromMinutes(deliveryTimeMinutes))).ToString(cultureInformation.DateTimeFormat.ShortTimePattern, cultureInformation.DateTimeFormat) : PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.NotSpecified);

                // update selection-value
                if (timeViewModel.SelectedValue != timeViewModel.ShownDeliveryTime)
                    timeViewModel.SelectedValue = timeViewModel.ShownDeliveryTime;
            }
        }
        #endregion Method members
    }
}
