using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Nova;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.Domain.StateMachine;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;
using File = Evvovik.PortalClient.Domain.Model.File;

namespace Evvovik.PortalClient.NavigationService.ViewModels
{
    /// <summary>
    /// Base class for all ViewModels in application.
    /// </summary>
    public abstract class ViewModelBase : DependencyObject, IViewModelBase, INotifyPropertyChanged
    {
        #region Fields
        /// <summary>
        /// The message handler used for logging.
        /// </summary>
        protected readonly IMessageHandler messageHandler;
        /// <summary>
        /// The runtime data of the application.
        /// </summary>
        protected readonly IRuntimeData runtimeData;
        /// <summary>
        /// Indicates whether the last set order differed from the previous one.
        /// </summary>
        protected bool orderChanged;
        /// <summary>
        /// The current order.
        /// </summary>
        protected Order currentOrder;
        /// <summary>
        /// Indicates whether the current order is uploading.
        /// </summary>
        protected bool orderUploading;
        /// <summary>
        /// Indicates whether the current order is uploaded.
        /// </summary>
        protected bool orderUploaded;
        /// <summary>
        /// Event that notifies that a property changed.
        /// </summary>
        private event PropertyChangedEventHandler propertyChanged;
        /// <summary>
        /// Stores the requested StateMachineActionAsync.
        /// </summary>
        private Func<StateMachineActionRequest, object, Task> stateMachineActionRequested;
        /// <summary>
        /// Stores the requested updateStepMenuItemAction.
        /// </summary>
        private Action<StepMenuItemFunction, bool, bool, bool, bool, bool, bool> updateStepMenuItemActionRequested;
        /// <summary>
        /// Stores the action that shows the waiting indicator.
        /// </summary>
        private Action showWaitingIndicatorRequested;
        /// <summary>
        /// Stores the action that hides the waiting indicator.
        /// </summary>
        private Action hideWaitingIndicatorRequested;
        /// <summary>
        /// Stores the action that opens a file.
        /// </summary>
        private Action<File> openFileRequested;
        /// <summary>
        /// Stores the function that loads an order.
        /// </summary>
        private Func<Guid, Task<Order>> getOrderAsyncRequested;
        /// <summary>
        /// Stores the function that returns the current visibility mode.
        /// </summary>
        private Func<VisibilityMode> getCurrentVisibilityRequested;
        /// <summary>
        /// Stores the function that returns the current show order enabled flag.
        /// </summary>
        private Func<bool> getCurrentShowOrderEnabledFlagRequested;
        #endregion
        #region Members

        /// <summary>
        /// Gets or sets the ShowWaitingIndicatorRequested.
        /// </summary>
        public Action ShowWaitingIndicatorRequested
        {
            get =>
                this.showWaitingIndicatorRequested;
            set
            {
                this.showWaitingIndicatorRequested = value;
            }
        }
        /// <summary>
        /// Gets or sets the HideWaitingIndicatorRequested.
        /// </summary>
        public Action HideWaitingIndicatorRequested
        {
            get =>
                this.hideWaitingIndicatorRequested;
            set
            {
                this.hideWaitingIndicatorRequested = value;
            }
        }

        /// <summary>
        /// Remembers whether this view model itself asked for the waiting indicator, so it can be
        /// shown again after a message box hides it.
        /// </summary>
        protected virtual bool viewModelNeedsWaitingIndicatorVisible { get; set; }

        /// <summary>
        /// Gets or sets StateMachineActionAsync.
        /// </summary>
        public virtual Func<StateMachineActionRequest, object, Task> StateMachineActionRequested
        {
            get =>
                this.stateMachineActionRequested;
            set
            {
                // Setting goes through a virtual method so derived view models can react when the
                // state machine handler is attached or replaced.
                this.setStateMachineActionRequested(value);
            }
        }

        /// <summary>
        /// Gets or sets the updateStepMenuItemAction.
        /// </summary>
        public Action<StepMenuItemFunction, bool, bool, bool, bool, bool, bool> UpdateStepMenuItemActionRequested
        {
            get =>
                this.updateStepMenuItemActionRequested;
            set
            {
                // Setting goes through a virtual method so derived view models can react when the
                // step menu update action is attached or replaced.
                this.setUpdateStepMenuItemActionRequested(value);
            }
        }
        /// <summary>
        /// Gets or sets the OpenFileRequested.
        /// </summary>
        public Action<File> OpenFileRequested
        { 
            get => this.openFileRequested;
            set => this.openFileRequested = value;
        }
        /// <summary>
        /// Gets or sets the GetOrderAsyncRequested.
        /// </summary>
        public Func<Guid, Task<Order>> GetOrderAsyncRequested
        {
            get => this.getOrderAsyncRequested;
            set => this.getOrderAsyncRequested = value;
        }

        /// <summary>
        /// Gets or sets the PropertyChanged.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add => this.propertyChanged += value;
            remove => this.propertyChanged -= value;
        }
        /// <summary>
        /// Gets or sets the GetCurrentVisibilityRequested.
        /// </summary>
        public Func<VisibilityMode> GetCurrentVisibilityRequested { get => getCurrentVisibilityRequested; set => getCurrentVisibilityRequested = value; }

        /// <summary>
        /// Gets or sets the GetCurrentShowOrderEnabledFlagRequested.
        /// </summary>
        public Func<bool> GetCurrentShowOrderEnabledFlagRequested { get => getCurrentShowOrderEnabledFlagRequested; set => getCurrentShowOrderEnabledFlagRequested = value; }
        #region DependencyObjects
        /// <summary>
        /// Gets or sets the TitleText.
        /// </summary>
        public string TitleText
        {
            get { return (string)this.GetValue(TitleTextProperty); }
            set { this.SetValue(TitleTextProperty, value); }
        }

        /// <summary>
        /// Gets or sets the InputFinished.
        /// </summary>
        public bool InputFinished
        {
            get { return (bool)this.GetValue(InputFinishedProperty); }
            set { this.SetValue(InputFinishedProperty, value); }
        }

        /// <summary>
        /// Gets or sets the PreventMainInteractionDuringOverlay.
        /// </summary>
        public bool PreventMainInteractionDuringOverlay
        {
            get { return (bool)this.GetValue(PreventMainInteractionDuringOverlayProperty); }
            set { this.SetValue(PreventMainInteractionDuringOverlayProperty, value); }
        }

        /// <summary>
        /// Gets or sets the IsCloseable.
        /// </summary>
        public bool IsCloseable
        {
            get { return (bool)this.GetValue(IsCloseableProperty); }
            set { this.SetValue(IsCloseableProperty, value); }
        }

        /// <summary>
        /// Gets or sets the currentCulture.
        /// </summary>
        public string CurrentCulture
        {
            get { return (string)this.GetValue(CurrentCultureProperty); }
            set { this.SetValue(CurrentCultureProperty, value); }
        }
        /// <summary>
        /// Gets or sets the current order.
        /// </summary>
        public virtual Order CurrentOrder { get => this.currentOrder; set => this.setOrder(value); }

        #endregion
        #endregion
        #region Constructors
        protected ViewModelBase(IRuntimeData runtimeData, IMessageHandler messageHandler)
        {
            this.runtimeData = runtimeData;
            // When EnvironmentData is null, CurrentCulture is set to null, which replaces the
            // registered "en-US" default instead of keeping it.
            this.CurrentCulture = runtimeData.EnvironmentData?.Culture;
            // Subscribing here means every derived view model receives runtime data changes
            // through runtimeDataPropertyChanged, which overrides must keep calling to preserve
            // the culture update.
            this.runtimeData.PropertyChanged += this.runtimeDataPropertyChanged;
            this.messageHandler = messageHandler;
        }
        ~ViewModelBase()
        {
            // This detaches the handler from runtimeData when the instance is finalized.
            this.runtimeData.PropertyChanged -= this.runtimeDataPropertyChanged;
        }
        #endregion
        #region Methods

        /// <summary>
        /// Occurs, when something in RuntimeData changed.
        /// </summary>
        /// <param name="sender">The object that sends the event.</param>
        /// <param name="args">Parameter of the event.</param>
        protected virtual void runtimeDataPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (args.PropertyName == nameof(this.runtimeData.EnvironmentData))
            {
                // The update is moved off the raising call with Task.Run and then marshalled back
                // with Dispatcher.Invoke. This lets the setter that raised the event finish first,
                // and it writes CurrentCulture on the thread that owns this DependencyObject,
                // since the dependency property cannot be set from another thread.
                Task.Run(() =>
                {
                    // Invoke dispatcher using Invoke to make sure that the set-call have ended
                    this.Dispatcher.Invoke(() =>
                    {
                        // EnvironmentData is read again at this point rather than captured from
                        // the event, so the value applied is whatever is current when the
                        // dispatcher runs the delegate.
                        this.CurrentCulture = this.runtimeData.EnvironmentData.Culture;
                    });
                });
            }
        }
        /// <summary>
        /// Gets the order from main frame for preview.
        /// </summary>
        /// <returns>The requested order.</returns>
        protected virtual async Task<Order> getOrderAsync(Guid orderId)
        {
            // The result stays null when no loader is attached, so callers must handle a null
            // order.
            Order result = null;
            if (this.getOrderAsyncRequested != null)
                result = await this.getOrderAsyncRequested(orderId);
            return result;
        }

        /// <summary>
        /// Shows the requested file in application.
        /// </summary>
        /// <param name="file">The file to show.</param>
        protected virtual void showFile(File file)
        {
            // Opening a file does nothing when no handler is attached.
            if (this.OpenFileRequested != null)
                this.OpenFileRequested(file);
        }

        /// <summary>
        /// Starts an async action in statemachine.
        /// </summary>
        /// <param name="actionRequest">The requested action.</param>
        /// <param name="arg">Optional object to the action.</param>
        protected virtual async Task requestStateMachineActionAsync(StateMachineActionRequest actionRequest, object arg = null)
        {
            // Without an attached handler the action is not run, and the returned task completes
            // after only logging an error, so callers cannot tell from the task that nothing
            // happened.
            if (this.StateMachineActionRequested != null)
                await this.StateMachineActionRequested(actionRequest, arg);
            else
                this.messageHandler.LogError("viewModelActionEvent has no subscribers");
        }

        /// <summary>
        /// Sets the new order if the it differs from the old.
        /// </summary>
        /// <param name="newValue">New order.</param>
        protected virtual void setOrder(Order newValue)
        {
            // A null order or the same order is ignored, leaving currentOrder as it was and
            // orderChanged false. orderChanged therefore reflects only the most recent set call,
            // not whether the order ever changed.
            if (this.currentOrder != newValue && newValue != null)
            {
                this.currentOrder = newValue;
                this.orderChanged = true;
            }
            else
                this.orderChanged = false;
        }
        /// <summary>
        /// Updates the state variables of order upload.
        /// </summary>
        protected virtual void updateUploadState()
        {
            // This requires currentOrder and its OrderUploadInfo to be non-null. An order still in
            // export preprocessing counts as uploading, alongside a running upload.
            this.orderUploading = this.currentOrder.OrderUploadInfo.UploadState == FileState.Uploading
                || this.currentOrder.OrderUploadInfo.UploadState == FileState.UploadCompleted;
            // A null DentalCaseFile makes the comparison false, so the order is then treated as
            // not uploaded.
            this.orderUploaded = this.currentOrder.DentalCaseFile?.CurrentFileState == FileState.UploadCompleted;
            // Export preprocessing on the upload info without the same state on the case file
            // shows the wait-for-processing text. Once the case file reports that state, the
            // upload title text is used instead. In every other case the existing text is left
            // untouched.
            if (this.currentOrder.OrderUploadInfo.UploadState == FileState.UploadCompleted && !this.orderUploaded)
            {
                this.currentOrder.OrderUploadInfo.UploadProgressStateString =
                    PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.UPLOAD_WAIT_FOR_PROCESSING_INFO_TEXT);
            }
            else if (this.orderUploaded)
            {
                this.currentOrder.OrderUploadInfo.UploadProgressStateString =
                    PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.TITLE_ORDER_UPLOAD);
            }
        }

        /// <summary>
        /// Sets the StateMachineActionRequested.
        /// </summary>
        /// <param name="value">New value.</param>
        protected virtual void setStateMachineActionRequested(Func<StateMachineActionRequest, object, Task> value)
        {
            this.stateMachineActionRequested = value;
        }
        /// <summary>
        /// Sets the UpdateStepMenuItemActionRequested.
        /// </summary>
        /// <param name="value">New value.</param>
        protected virtual void setUpdateStepMenuItemActionRequested(Action<StepMenuItemFunction, bool, bool, bool, bool, bool, bool> value)
        {
            this.updateStepMenuItemActionRequested = value;
        }

        /// <summary>
        /// Gets the current visibility mode.
        /// </summary>
        /// <returns>The current visibility mode.</returns>
        protected virtual VisibilityMode getCurrentVisibilityMode()
        {
            // Work is the fallback mode when no provider is attached.
            VisibilityMode ret = VisibilityMode.Visible;
            if (getCurrentVisibilityRequested != null)
            {
                ret = getCurrentVisibilityRequested.Invoke();
            }
            return ret;
        }

        /// <summary>
        /// Gets the current show order enabled flag.
        /// </summary>
        /// <returns>The current show order enabled flag.</returns>
        protected virtual bool getCurrentShowOrderEnabledFlag()
        {
            // Showing the order counts as enabled when no provider is attached.
            bool ret = true;

            if(getCurrentShowOrderEnabledFlagRequested != null)
            {
                ret = getCurrentShowOrderEnabledFlagRequested.Invoke();
            }

            return ret;
        }

        /// <summary>
        /// Update the variable passed through ref for the first parameter and call all {<see cref="INotifyPropertyChanged"/>}-subscribers.
        /// If the old value is already <paramref name="value"/> <see cref="PropertyChanged"/> is <b>not</b> invoked.
        /// </summary>
        /// <typeparam name="T">Type of variable.</typeparam>
        /// <param name="storage">Ref to variable.</param>
        /// <param name="value">Value to set.</param>
        /// <param name="propertyName">Name of variable for calling <see cref="PropertyChanged"/>-Event.</param>
        protected void setProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            // The default equality comparer is used, so reference types without their own Equals
            // override are compared by reference, and an equal value raises no notification.
            if (!EqualityComparer<T>.Default.Equals(storage, value))
            {
                storage = value;
                this.onPropertyChanged(propertyName);
            }
        }
        /// <summary>
        /// Calls all <see cref="INotifyPropertyChanged"/>-subscribers.
        /// </summary>
        /// <param name="caller">The Name of the changed variable.</param>
        protected void onPropertyChanged([CallerMemberName]string caller = null)
        {
            // The event carries the caller's member name unless a name is passed explicitly.
            // Calling this from outside a property passes that method's name instead.
            this.propertyChanged?.Invoke(this, new PropertyChangedEventArgs(caller));
        }

        public virtual void ShowWaitingIndicator()
        {
            // The flag is set before the delegate is invoked and even when no delegate is
            // attached, so the request is still remembered for MessageBoxClosed.
            this.viewModelNeedsWaitingIndicatorVisible = true;
            if (this.showWaitingIndicatorRequested != null)
                this.showWaitingIndicatorRequested();
        }
        /// <summary>
        /// Passing false hides the indicator but keeps viewModelNeedsWaitingIndicatorVisible
        /// unchanged. MessageBoxShowing relies on this so the indicator can be restored afterwards.
        /// </summary>
        public virtual void HideWaitingIndicator(bool calledInternally = true)
        {
            if (calledInternally)
                viewModelNeedsWaitingIndicatorVisible = false;
            if (this.hideWaitingIndicatorRequested != null)
                this.hideWaitingIndicatorRequested();
        }
        /// <summary>
        /// A message box takes over the screen, so the indicator is hidden without forgetting that
        /// this view model still wants it.
        /// </summary>
        public virtual void MessageBoxShowing()
        {
            this.HideWaitingIndicator(false);
        }
        /// <summary>
        /// The indicator is shown again only if it was requested and not hidden internally in the
        /// meantime. For example, Show, then MessageBoxShowing, then MessageBoxClosed shows it
        /// again, while Show, then Hide, then MessageBoxClosed does not.
        /// </summary>
        public virtual void MessageBoxClosed()
        {
            if (viewModelNeedsWaitingIndicatorVisible)
                ShowWaitingIndicator();
        }
        #endregion

        #region DependencyPropertys
        /// <summary>
        /// Represents the TitleTextProperty.
        /// </summary>
        public static readonly DependencyProperty TitleTextProperty =
            DependencyProperty.Register(nameof(TitleText), typeof(string), typeof(ViewModelBase), new PropertyMetadata(""));
        /// <summary>
        /// Represents the InputFinishedProperty.
        /// </summary>
        public static readonly DependencyProperty InputFinishedProperty =
            DependencyProperty.Register(nameof(InputFinished), typeof(bool), typeof(ViewModelBase), new PropertyMetadata(false));
        /// <summary>
        /// Represents the PreventMainInteractionDuringOverlayProperty.
        /// </summary>
        public static readonly DependencyProperty PreventMainInteractionDuringOverlayProperty =
            DependencyProperty.Register(nameof(PreventMainInteractionDuringOverlay), typeof(bool), typeof(ViewModelBase), new PropertyMetadata(true));
        /// <summary>
        /// Represents the IsCloseableProperty.
        /// </summary>
        public static readonly DependencyProperty IsCloseableProperty =
            DependencyProperty.Register(nameof(IsCloseable), typeof(bool), typeof(ViewModelBase), new PropertyMetadata(true));
        /// <summary>
        /// Represents the CurrentCultureProperty.
        /// </summary>
        public static readonly DependencyProperty CurrentCultureProperty =
            DependencyProperty.Register(nameof(CurrentCulture), typeof(string), typeof(ViewModelBase), new PropertyMetadata("en-US"));
        #endregion

    }
}
