/*
 * Abstract base view model for the order list screen. It exposes bindable dependency properties
 * for the filter toggles, sort state, header and count texts, and the user's logout text and
 * avatar, plus lazily created async commands. Search, filter and cart commands all end in the
 * abstract LoadOrdersAsync, with the order states chosen from the cart toggle or from
 * GetCurrentFilterSettings. The waiting-indicator overrides disable ControlsEnabled while the
 * indicator is shown. User-dependent steps (logout text, avatar, refresh) need runtimeData.User to
 * be set before they run.
 */
using Unity;
using FenraNo;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Event;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.Domain.StateMachine;
using Evvovik.PortalClient.NavigationService.Commands;
using Evvovik.PortalClient.NavigationService.ViewModels.Helper.Interfaces;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;


namespace Evvovik.PortalClient.NavigationService.ViewModels
{
    public abstract class OrderListViewModel : ViewModelBase, IOrderListViewModel
    {
        /// <summary>
        /// Starts as "" rather than null; search filters are built only for strings that differ
        /// from string.Empty.
        /// </summary>
        public static readonly DependencyProperty SearchStringProperty = DependencyProperty.Register("SearchString", typeof(string), typeof(OrderListViewModel), new UIPropertyMetadata(""));

        public string SearchString
        {
            get { return (string)GetValue(SearchStringProperty); }
            set { SetValue(SearchStringProperty, value); }
        }

        public static readonly DependencyProperty OrderedOrdersIsCheckedProperty = DependencyProperty.Register("OrderedOrdersIsChecked", typeof(bool), typeof(OrderListViewModel), new PropertyMetadata(false));

        public bool OrderedOrdersIsChecked
        {
            get { return (bool)GetValue(OrderedOrdersIsCheckedProperty); }
            set { SetValue(OrderedOrdersIsCheckedProperty, value); }
        }

        public static readonly DependencyProperty DeclinedOrdersIsCheckedProperty = DependencyProperty.Register("DeclinedOrdersIsChecked", typeof(bool), typeof(OrderListViewModel), new PropertyMetadata(false));

        public bool DeclinedOrdersIsChecked
        {
            get { return (bool)GetValue(DeclinedOrdersIsCheckedProperty); }
            set { SetValue(DeclinedOrdersIsCheckedProperty, value); }
        }

        public static readonly DependencyProperty AcceptedOrdersIsCheckedProperty = DependencyProperty.Register("AcceptedOrdersIsChecked", typeof(bool), typeof(OrderListViewModel), new PropertyMetadata(false));

        public bool AcceptedOrdersIsChecked
        {
            get { return (bool)GetValue(AcceptedOrdersIsCheckedProperty); }
            set { SetValue(AcceptedOrdersIsCheckedProperty, value); }
        }

        public static readonly DependencyProperty AllOrdersIsCheckedProperty = DependencyProperty.Register("AllOrdersIsChecked", typeof(bool), typeof(OrderListViewModel), new PropertyMetadata(false));

        public bool AllOrdersIsChecked
        {
            get { return (bool)GetValue(AllOrdersIsCheckedProperty); }
            set { SetValue(AllOrdersIsCheckedProperty, value); }
        }

        public static DependencyProperty CartOrdersIsCheckedProperty = DependencyProperty.Register("CartOrdersIsChecked", typeof(bool),typeof(OrderListViewModel), new UIPropertyMetadata(false));

        public virtual bool CartOrdersIsChecked
        {
            get { return (bool)GetValue(CartOrdersIsCheckedProperty); }
            set { SetValue(CartOrdersIsCheckedProperty, value); }
        }

        public static DependencyProperty IsCartOrdersButtonVisibleProperty = DependencyProperty.Register("IsCartOrdersButtonVisible", typeof(bool),typeof(OrderListViewModel), new UIPropertyMetadata(true));

        public virtual bool IsCartOrdersButtonVisible
        {
            get { return (bool)GetValue(IsCartOrdersButtonVisibleProperty); }
            set { SetValue(IsCartOrdersButtonVisibleProperty, value); }
        }

        /// <summary>
        /// Driven by the waiting indicator: false while it is shown, true after it is hidden.
        /// </summary>
        public static readonly DependencyProperty ControlsEnabledProperty = DependencyProperty.Register("ControlsEnabled", typeof(bool), typeof(OrderListViewModel), new PropertyMetadata(false));

        public bool ControlsEnabled
        {
            get { return (bool)GetValue(ControlsEnabledProperty); }
            set { SetValue(ControlsEnabledProperty, value); }
        }

        public static readonly DependencyProperty CurrentOrderListViewModelProperty = DependencyProperty.Register("CurrentOrderListViewModel", typeof(Object), typeof(OrderListViewModel));

        public virtual Object CurrentOrderListViewModel
        {
            get { return GetValue(CurrentOrderListViewModelProperty); }
            set { SetValue(CurrentOrderListViewModelProperty, value); }
        }

        public static readonly DependencyProperty SubmittedOrderListViewModelProperty = DependencyProperty.Register("SubmittedOrderListViewModel", typeof(ISubmittedOrderListViewModel), typeof(OrderListViewModel));

        public ISubmittedOrderListViewModel SubmittedOrderListViewModel
        {
            get { return (ISubmittedOrderListViewModel)GetValue(SubmittedOrderListViewModelProperty); }
            set { SetValue(SubmittedOrderListViewModelProperty, value); }
        }

        public static readonly DependencyProperty CartOrderListViewModelProperty = DependencyProperty.Register("CartOrderListViewModel", typeof(Object), typeof(OrderListViewModel));

        public object CartOrderListViewModel
        {
            get { return GetValue(CartOrderListViewModelProperty); }
            set { SetValue(CartOrderListViewModelProperty, value); }
        }

        public static readonly DependencyProperty HeaderTextProperty = DependencyProperty.Register("HeaderText", typeof(string), typeof(OrderListViewModel));

        public string HeaderText
        {
            get { return (string)GetValue(HeaderTextProperty); }
            set { SetValue(HeaderTextProperty, value); }
        }

        public static readonly DependencyProperty OrderCountWithListRangeTexteProperty = DependencyProperty.Register("OrderCountWithListRangeText", typeof(string), typeof(OrderListViewModel));
        
        public virtual string OrderCountWithListRangeText
        {
            get { return (string)GetValue(OrderCountWithListRangeTexteProperty); }
            set { SetValue(OrderCountWithListRangeTexteProperty, value); }
        }

        /// <summary>
        /// No metadata is given, so the default is false and the submit button starts hidden.
        /// </summary>
        public static readonly DependencyProperty IsSubmitButtonVisibleProperty = DependencyProperty.Register("IsSubmitButtonVisible", typeof(bool), typeof(OrderListViewModel));

        public bool IsSubmitButtonVisible
        {
            get { return (bool)GetValue(IsSubmitButtonVisibleProperty); }
            set { SetValue(IsSubmitButtonVisibleProperty, value); }
        }

        public static readonly DependencyProperty WaitingIndicatorVisibleProperty = DependencyProperty.Register("WaitingIndicatorVisible", typeof(bool), typeof(OrderListViewModel), new PropertyMetadata(false));

        public bool WaitingIndicatorVisible
        {
            get { return (bool)GetValue(WaitingIndicatorVisibleProperty); }
            set { SetValue(WaitingIndicatorVisibleProperty, value); }
        }

        public static readonly DependencyProperty AvatarImageProperty = DependencyProperty.Register("AvatarImage", typeof(BitmapImage), typeof(OrderListViewModel), new PropertyMetadata(null));
        
        public BitmapImage AvatarImage
        {
            get { return (BitmapImage)GetValue(AvatarImageProperty); }
            set { SetValue(AvatarImageProperty, value); }
        }

        public static readonly DependencyProperty LogoutTextProperty = DependencyProperty.Register("LogoutText", typeof(string), typeof(OrderListViewModel), new PropertyMetadata(""));
        
        public string LogoutText
        {
            get { return (string)GetValue(LogoutTextProperty); }
            set { SetValue(LogoutTextProperty, value); }
        }

        /// <summary>
        /// Used as both width and height when requesting the avatar thumbnail.
        /// </summary>
        private readonly int avatarSize = 44;

        /// <summary>
        /// Lists start sorted by order number, descending.
        /// </summary>
        public static readonly DependencyProperty CurrentSortColumnProperty = DependencyProperty.Register("CurrentSortColumn", typeof(OrderListColumn), typeof(OrderListViewModel), new PropertyMetadata(OrderListColumn.OrderNumber));
        
        public OrderListColumn CurrentSortColumn
        {
            get { return (OrderListColumn)GetValue(CurrentSortColumnProperty); }
            set { SetValue(CurrentSortColumnProperty, value); }
        }

        public static readonly DependencyProperty CurrentListSortDirectionProperty = DependencyProperty.Register("CurrentListSortDirection", typeof(ListSortDirection), typeof(OrderListViewModel), new PropertyMetadata(ListSortDirection.Descending));

        public ListSortDirection CurrentListSortDirection
        {
            get { return (ListSortDirection)GetValue(CurrentListSortDirectionProperty); }
            set { SetValue(CurrentListSortDirectionProperty, value); }
        }

        public static readonly DependencyProperty CurrentUserNicknameProperty = DependencyProperty.Register("CurrentUserNickname", typeof(string), typeof(OrderListViewModel));

        public string CurrentUserNickname
        {
            get { return (string)GetValue(CurrentUserNicknameProperty); }
            set { SetValue(CurrentUserNicknameProperty, value); }
        }

        protected readonly IOrderListHelper orderListHelper;

        protected readonly IFileTransferData fileTransferData;
        protected readonly IUnityContainer unityContainer;
        protected readonly IPortalClientData portalClientData;

        /// <summary>
        /// submittedOrderListViewModel must be non-null, because its container and portal data are
        /// copied into fields here.
        /// </summary>
        public OrderListViewModel(IMessageHandler messageHandler, IRuntimeData runtimeData, ISubmittedOrderListViewModel submittedOrderListViewModel,  object cartOrderListViewModel, IOrderListHelper orderListHelper, IFileTransferData fileTransferData) : base(runtimeData,messageHandler)
        {
            this.orderListHelper = orderListHelper;
            this.fileTransferData = fileTransferData;
            this.unityContainer = submittedOrderListViewModel.UnityContainer;
            this.portalClientData = submittedOrderListViewModel.PortalClientData;
            this.CartOrderListViewModel = cartOrderListViewModel;
        }

        protected abstract Task logout(object parameter);

        private ICommand logoutCommand;

        public ICommand LogoutCommand
        {
            // The command is created on first read and then reused, so every binding gets the same
            // instance; the same pattern holds for the other commands below.
            get {return this.logoutCommand ?? (this.logoutCommand = new AsyncRelayCommand(this.logout));}
        }

        protected abstract void setCreatedOrder(Order order);

        protected Order createdOrder;

        /// <summary>
        /// The setter does not assign createdOrder itself; it hands the value to the subclass's
        /// setCreatedOrder, which decides what is stored and what else happens.
        /// </summary>
        public Order CreatedOrder
        {
            get => createdOrder;
            set => setCreatedOrder(value);
        }

        private ICommand loadOrdersAccordingToFilterSettingsCommand;

        public ICommand LoadOrdersAccordingToFilterSettingsCommand
        {
            get {  return this.loadOrdersAccordingToFilterSettingsCommand ?? (this.loadOrdersAccordingToFilterSettingsCommand = new AsyncRelayCommand(this.loadOrdersAccordingToFilterSettingsAsync));}
        }
        
        private ICommand loadOrdersInCartCommand;
        
        public ICommand LoadOrdersInCartCommand
        {
            get { return this.loadOrdersInCartCommand ?? (this.loadOrdersInCartCommand = new AsyncRelayCommand(this.loadOrdersInCartAsync));}
        }

        private ICommand exitCommand;

        public ICommand ExitCommand
        {
            get { return this.exitCommand ?? (this.exitCommand = new AsyncRelayCommand(this.CloseViewAsync));}
        }

        /// <summary>
        /// The parameter is ignored. Closing is only requested from the state machine, which
        /// decides what follows.
        /// </summary>
        public async Task CloseViewAsync(Object obj = null)
        {
            await this.requestStateMachineActionAsync(StateMachineActionRequest.CloseRequested);
        }

        private ICommand submitOrdersCommand;

        public ICommand SubmitOrdersCommand
        {
            // Whether the command can run is delegated to the subclass's CanSubmitCartExecute.
            get {  return this.submitOrdersCommand ?? (this.submitOrdersCommand = new AsyncRelayCommand(this.SubmitCartAsync, this.CanSubmitCartExecute));}
        }

        private ICommand searchCommand;

        public ICommand SearchCommand
        {
            get => searchCommand ?? (searchCommand = new AsyncRelayCommand(this.searchOrdersAsync, this.canStartSearch));
        }

        /// <summary>
        /// Guards against starting a second search while one is still awaiting its load. It is also
        /// the can-execute result of SearchCommand.
        /// </summary>
        private bool searchActive = false;

        private async Task loadOrdersInCartAsync(object parameter)
        {
            await this.LoadOrdersAsync(new List<OrderState>() {OrderState.InCart});
        }

        /// <summary>
        /// Returns at once, doing nothing, when a search is already running. The cart toggle is
        /// read when the search starts: set, it loads only InCart orders; clear, it loads by the
        /// filter settings.
        /// </summary>
        private async Task searchOrdersAsync(object parameter)
        {
            if (!searchActive)
            {
                this.searchActive = true;

                try
                {
                    if (CartOrdersIsChecked)
                    {
                        await this.loadOrdersInCartAsync(parameter);
                    }
                    else
                    {
                        await this.loadOrdersAccordingToFilterSettingsAsync(parameter);
                    }
                }
                finally
                {
                    // Cleared even when a load throws, so later searches are not blocked through
                    // canStartSearch.
                    this.searchActive = false;
                }
            }
        }

        private bool canStartSearch(object parameter)
        {
            return !this.searchActive;
        }

        public abstract Task GetCart();

        public abstract Task SubmitCartAsync(object obj = null);

        public abstract bool CanSubmitCartExecute(object obj = null);

        public abstract void Initialize();

        public abstract Task ShowSubmittedOrdersAsync(List<Order> submittedOrderList);

        /// <summary>
        /// args.NewValue must be a boxed int or the cast throws. The count text is built for the
        /// InCart and Declined states. Without a user, the list range falls back to Listrange.all.
        /// </summary>
        public virtual void OrderDeletedFromCart(object sender, EntityPropertyChangedEventArgs args)
        {
            this.OrderCountWithListRangeText = this.orderListHelper.CreateOrderCountWithListRangeText((int)args.NewValue, new List<OrderState>() { OrderState.InCart, OrderState.Declined }, this.runtimeData.User?.GetListrange() ?? Listrange.all, this.runtimeData.ClientType, false);
        }

        public abstract Task LoadOrdersAsync(List<OrderState> orderStates);

        /// <summary>
        /// Needs runtimeData.User to be non-null. The resource text's {NICKNAME} placeholder is replaced
        /// with the nickname.
        /// </summary>
        protected void setLogoutText()
        {
            string str = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.MenuLogoutText);
            this.LogoutText = str.Replace("{NICKNAME}", this.runtimeData.User.Nickname);
            this.CurrentUserNickname = this.runtimeData.User.Nickname;
        }

        /// <summary>
        /// Fire-and-forget: the download runs on the thread pool and the method returns at once.
        /// Any download exception is swallowed, which leaves the bitmap null and sends the
        /// continuation to the fallback images. TaskScheduler.FromCurrentSynchronizationContext
        /// captures the caller's context, so this must be called on a thread that has one (the UI
        /// thread). Otherwise it throws InvalidOperationException.
        /// </summary>
        protected void downloadUserAvatar()
        {
            BitmapImage bitmapAvatarImage = null;

            Task.Run(async () =>
            {
                try
                {
                    // Requests a 44 by 44 thumbnail. The last argument is true only when the
                    // current control style is the one also tested in the continuation.
                    bitmapAvatarImage = await this.fileTransferData.DownloadAvatarThumbnailAsync(this.runtimeData.User.Uid, this.avatarSize, this.avatarSize, LanreLixThemeSettings.CurrentControlStyle == EControlStyle.SiHealth);
                }
                catch (Exception)
                {
                    // ignored
                }
            }).ContinueWith(assignThumbnailPreview =>
            {
                // The closure variable is written by the download task and read only after it
                // completes, because ContinueWith waits for the antecedent task.
                if (bitmapAvatarImage != null)
                {
                    this.AvatarImage = bitmapAvatarImage;
                    return;
                }

                // Under the tested control style, no fallback is set and AvatarImage keeps its
                // previous value. Otherwise a gender whose text lowercases to "m" gets the male
                // image, and any other value gets the female one.
                if (LanreLixThemeSettings.CurrentControlStyle != EControlStyle.SiHealth)
                {
                    if (this.runtimeData.User.Gender.ToString(CultureInfo.InvariantCulture).ToLower() == "m")
                    {
                        this.AvatarImage = PortalClientResourceManager.Instance.GetResourceImage(PortalClientResourceManager.ImageResource.PortalChat_AvatarMale);
                    }
                    else
                    {
                        this.AvatarImage = PortalClientResourceManager.Instance.GetResourceImage(PortalClientResourceManager.ImageResource.PortalChat_AvatarFemale);
                    }
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Clears the cart toggle first, so later searches take the filter path. Then it loads with
        /// whatever order states the subclass reports for the current filter settings.
        /// </summary>
        protected virtual async Task loadOrdersAccordingToFilterSettingsAsync(object parameter)
        {
            this.CartOrdersIsChecked = false;
            List<OrderState> orderStates = this.GetCurrentFilterSettings();
            
            await this.LoadOrdersAsync(orderStates);
        }

        public abstract List<OrderState> GetCurrentFilterSettings();
      
        protected void ordersLoading()
        {
            this.ShowWaitingIndicator();
        }

        protected void ordersLoadingCompleted()
        {
            this.HideWaitingIndicator();
        }

        /// <summary>
        /// Logout text is refreshed before the reload, so runtimeData.User must be set. The reload
        /// uses the current filter settings even if the cart toggle is set.
        /// </summary>
        public async Task RefreshUIAsync()
        {
            this.setLogoutText();

            List<OrderState> orderStates = this.GetCurrentFilterSettings();

            await this.LoadOrdersAsync(orderStates);
        }

        /// <summary>
        /// The avatar load is not awaited, so AvatarImage may change after this returns.
        /// </summary>
        public virtual void SetUserData()
        {
            this.setLogoutText();
            this.downloadUserAvatar();
        }

        public abstract Task UpdateOrderListAsync();


        /// <summary>
        /// Marks the view model as wanting the indicator through the base flag, then disables the
        /// controls while it shows.
        /// </summary>
        public override void ShowWaitingIndicator()
        {
            this.viewModelNeedsWaitingIndicatorVisible = true;
            this.ControlsEnabled = false;
            this.WaitingIndicatorVisible = true;
        }

        /// <summary>
        /// Passing false leaves the base flag set and only hides the visuals; the default true also
        /// clears the flag. Controls are re-enabled in both cases.
        /// </summary>
        public override void HideWaitingIndicator(bool calledInternally = true)
        {
            if(calledInternally)
                this.viewModelNeedsWaitingIndicatorVisible = false;
            this.ControlsEnabled = true;
            this.WaitingIndicatorVisible = false;
        }
    }

}
