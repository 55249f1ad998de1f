/*
 * Abstract WPF view model behind an order list screen. It exposes bindable properties for the
 * filter toggles, search text, header and footer text, sort state and the user's avatar and logout
 * text, and creates async commands on demand. Every load in this class ends in the abstract
 * LoadOrdersAsync. It is given either just the InCart state or the list that
 * GetCurrentFilterSettings returns. User data is read from runtimeData: UpdateCurrentUser replaces
 * runtimeData.User and Company with the server's copy, and the logout text, nickname, avatar and
 * list-range footer text are built from that user. Derived classes provide logout, cart handling,
 * submission, initialization and the actual loading.
 */
using Microsoft.Practices.Unity;
using FenraNo;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Event;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.Domain.StateMachine;
using Evvovik.PortalClient.NavigationService.Commands;
using Evvovik.PortalClient.NavigationService.ViewModels.Helper.Interfaces;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace Evvovik.PortalClient.NavigationService.ViewModels
{
    /// <summary>
    /// Derived classes must implement logout, setCreatedOrder and the members in the abstract block
    /// at the end. Every dependency property below is stored per instance through GetValue and
    /// SetValue.
    /// </summary>
    public abstract class OrderListViewModel : ViewModelBase, IOrderListViewModel
    {
        #region Properties

        #region Dependency Properties

        /// <summary>
        /// Defaults to an empty string, not null, so string operations on an untouched search box
        /// need no null check.
        /// </summary>
        public static readonly DependencyProperty SearchStringProperty =
                    DependencyProperty.Register("SearchString", typeof(string), typeof(OrderListViewModel),
                    new UIPropertyMetadata(""));

        /// <summary>
        /// This toggle and the two that follow default to false. This class never reads them
        /// directly; turning them into an OrderState list is left to GetCurrentFilterSettings.
        /// </summary>
        public static readonly DependencyProperty OrderedOrdersIsCheckedProperty =
            DependencyProperty.Register("OrderedOrdersIsChecked", typeof(bool), typeof(OrderListViewModel),
                new PropertyMetadata(false));


        public static readonly DependencyProperty DeclinedOrdersIsCheckedProperty =
            DependencyProperty.Register("DeclinedOrdersIsChecked", typeof(bool), typeof(OrderListViewModel),
            new PropertyMetadata(false));

        public static readonly DependencyProperty AcceptedOrdersIsCheckedProperty =
            DependencyProperty.Register("AcceptedOrdersIsChecked", typeof(bool), typeof(OrderListViewModel),
                new PropertyMetadata(false));


        /// <summary>
        /// Also defaults to false, so at construction no filter toggle is set.
        /// </summary>
        public static readonly DependencyProperty AllOrdersIsCheckedProperty =
            DependencyProperty.Register("AllOrdersIsChecked", typeof(bool), typeof(OrderListViewModel),
                new PropertyMetadata(false));

        /// <summary>
        /// searchOrdersAsync reads this flag to choose between reloading the cart and reloading by
        /// filter. loadOrdersAccordingToFilterSettingsAsync clears it.
        /// </summary>
        public static DependencyProperty CartOrdersIsCheckedProperty =
            DependencyProperty.Register("CartOrdersIsChecked", typeof(bool), typeof(OrderListViewModel),
            new UIPropertyMetadata(false));

        /// <summary>
        /// Defaults to true, unlike the other boolean toggles, so the cart button is shown until
        /// something hides it.
        /// </summary>
        public static DependencyProperty IsCartOrdersButtonVisibleProperty =
            DependencyProperty.Register("IsCartOrdersButtonVisible", typeof(bool), typeof(OrderListViewModel),
            new UIPropertyMetadata(true));

        /// <summary>
        /// Typed as object so that either the submitted list or the cart list view model can be
        /// assigned. It stays null until something sets it.
        /// </summary>
        public static readonly DependencyProperty CurrentOrderListViewModelProperty =
           DependencyProperty.Register("CurrentOrderListViewModel", typeof(object), typeof(OrderListViewModel),
               new PropertyMetadata(null));

        public static readonly DependencyProperty SubmittedOrderListViewModelProperty =
            DependencyProperty.Register("SubmittedOrderListViewModel", typeof(ISubmittedOrderListViewModel), typeof(OrderListViewModel),
               new PropertyMetadata(null));

        /// <summary>
        /// Filled in the constructor from the cartOrderListViewModel argument.
        /// </summary>
        public static readonly DependencyProperty CartOrderListViewModelProperty =
           DependencyProperty.Register("CartOrderListViewModel", typeof(object), typeof(OrderListViewModel),
               new PropertyMetadata(null));

        public static readonly DependencyProperty HeaderTextProperty =
            DependencyProperty.Register("HeaderText", typeof(string), typeof(OrderListViewModel),
                new PropertyMetadata(null));

        /// <summary>
        /// Bindings look up the registered name string, not the name of the static field.
        /// </summary>
        public static readonly DependencyProperty OrderCountWithListRangeTexteProperty =
            DependencyProperty.Register("OrderCountWithListRangeText", typeof(string), typeof(OrderListViewModel),
                new PropertyMetadata(null));

        public static readonly DependencyProperty IsSubmitButtonVisibleProperty =
        DependencyProperty.Register("IsSubmitButtonVisible", typeof(bool), typeof(OrderListViewModel),
            new PropertyMetadata(false));

        public static readonly DependencyProperty AvatarImageProperty =
                  DependencyProperty.Register("AvatarImage", typeof(BitmapImage), typeof(OrderListViewModel), new PropertyMetadata(null));

        public static readonly DependencyProperty LogoutTextProperty =
            DependencyProperty.Register("LogoutText", typeof(string), typeof(OrderListViewModel), new PropertyMetadata(""));

        /// <summary>
        /// The default sort is by placing date, and together with the next property it is
        /// descending, so the newest orders come first.
        /// </summary>
        public static readonly DependencyProperty CurrentSortColumnProperty =
            DependencyProperty.Register("CurrentSortColumn", typeof(OrderListColumn), typeof(OrderListViewModel), new PropertyMetadata(OrderListColumn.PlacingDate));

        public static readonly DependencyProperty CurrentListSortDirectionProperty =
            DependencyProperty.Register("CurrentListSortDirection", typeof(ListSortDirection), typeof(OrderListViewModel), new PropertyMetadata(ListSortDirection.Descending));

        public static readonly DependencyProperty CurrentUserNicknameProperty =
            DependencyProperty.Register("CurrentUserNickname", typeof(string), typeof(OrderListViewModel), new PropertyMetadata(null));

        #endregion

        public string SearchString
        {
            get { return (string)GetValue(SearchStringProperty); }
            set { SetValue(SearchStringProperty, value); }
        }

        public bool OrderedOrdersIsChecked
        {
            get { return (bool)GetValue(OrderedOrdersIsCheckedProperty); }
            set { SetValue(OrderedOrdersIsCheckedProperty, value); }
        }

        public bool DeclinedOrdersIsChecked
        {
            get { return (bool)GetValue(DeclinedOrdersIsCheckedProperty); }
            set { SetValue(DeclinedOrdersIsCheckedProperty, value); }
        }

        public bool AcceptedOrdersIsChecked
        {
            get { return (bool)GetValue(AcceptedOrdersIsCheckedProperty); }
            set { SetValue(AcceptedOrdersIsCheckedProperty, value); }
        }

        public bool AllOrdersIsChecked
        {
            get { return (bool)GetValue(AllOrdersIsCheckedProperty); }
            set { SetValue(AllOrdersIsCheckedProperty, value); }
        }

        public virtual bool CartOrdersIsChecked
        {
            get { return (bool)GetValue(CartOrdersIsCheckedProperty); }
            set { SetValue(CartOrdersIsCheckedProperty, value); }
        }

        public virtual bool IsCartOrdersButtonVisible
        {
            get { return (bool)GetValue(IsCartOrdersButtonVisibleProperty); }
            set { SetValue(IsCartOrdersButtonVisibleProperty, value); }
        }

        /// <summary>
        /// Das gerade eingeblendete ViewModell
        /// </summary>
        public virtual object CurrentOrderListViewModel
        {
            get { return GetValue(CurrentOrderListViewModelProperty); }
            set { SetValue(CurrentOrderListViewModelProperty, value); }
        }

        /// <summary>
        /// Das ViewModel fuer Aufträge
        /// </summary>
        public ISubmittedOrderListViewModel SubmittedOrderListViewModel
        {
            get { return (ISubmittedOrderListViewModel)GetValue(SubmittedOrderListViewModelProperty); }
            set { SetValue(SubmittedOrderListViewModelProperty, value); }
        }

        /// <summary>
        /// Das ViewModel fuer Aufträge im Warenkorb
        /// </summary>
        public object CartOrderListViewModel
        {
            get { return GetValue(CartOrderListViewModelProperty); }
            set { SetValue(CartOrderListViewModelProperty, value); }
        }

        public string HeaderText
        {
            get { return (string)GetValue(HeaderTextProperty); }
            set { SetValue(HeaderTextProperty, value); }
        }

        public virtual string OrderCountWithListRangeText
        {
            get { return (string)GetValue(OrderCountWithListRangeTexteProperty); }
            set { SetValue(OrderCountWithListRangeTexteProperty, value); }
        }

        public bool IsSubmitButtonVisible
        {
            get { return (bool)GetValue(IsSubmitButtonVisibleProperty); }
            set { SetValue(IsSubmitButtonVisibleProperty, value); }
        }

        public BitmapImage AvatarImage
        {
            get { return (BitmapImage)GetValue(AvatarImageProperty); }
            set { SetValue(AvatarImageProperty, value); }
        }

        public string LogoutText
        {
            get { return (string)GetValue(LogoutTextProperty); }
            set { SetValue(LogoutTextProperty, value); }
        }

        public OrderListColumn CurrentSortColumn
        {
            get { return (OrderListColumn)GetValue(CurrentSortColumnProperty); }
            set { SetValue(CurrentSortColumnProperty, value); }
        }

        public ListSortDirection CurrentListSortDirection
        {
            get { return (ListSortDirection)GetValue(CurrentListSortDirectionProperty); }
            set { SetValue(CurrentListSortDirectionProperty, value); }
        }

        public string CurrentUserNickname
        {
            get { return (string)GetValue(CurrentUserNicknameProperty); }
            set { SetValue(CurrentUserNicknameProperty, value); }
        }

        /// <summary>
        /// The getter returns the createdOrder field directly. The setter hands the value to
        /// setCreatedOrder, so a derived class decides whether and how that field is stored.
        /// </summary>
        public Order CreatedOrder
        {
            get { return createdOrder; }
            set { setCreatedOrder(value); }
        }

        #endregion
        #region Commands


        public ICommand LoadOrdersInCartCommand
        {
            get
            {
                // Built on first access and then cached, so bindings that read the property again
                // get the same command instance. The other command getters follow the same
                // pattern.
                if (loadOrdersInCartCommand == null)
                {
                    loadOrdersInCartCommand = new AsyncRelayCommand(loadOrdersInCartAsync);
                }
                return loadOrdersInCartCommand;
            }
        }

        public ICommand ExitCommand
        {
            get
            {
                if (exitCommand == null)
                {
                    exitCommand = new AsyncRelayCommand(CloseViewAsync);
                }
                return exitCommand;
            }
        }

        public ICommand SubmitOrdersCommand
        {
            get
            {
                if (submitOrdersCommand == null)
                {
                    // Whether submitting is allowed depends entirely on the derived class's
                    // CanSubmitCartExecute.
                    submitOrdersCommand = new AsyncRelayCommand(SubmitCartAsync, CanSubmitCartExecute);
                }
                return submitOrdersCommand;
            }
        }

        public ICommand LoadOrdersAccordingToFilterSettingsCommand
        {
            get
            {
                if (loadOrdersAccordingToFilterSettingsCommand == null)
                {
                    loadOrdersAccordingToFilterSettingsCommand = new AsyncRelayCommand(loadOrdersAccordingToFilterSettingsAsync);
                }
                return loadOrdersAccordingToFilterSettingsCommand;
            }
        }

        public ICommand SearchCommand
        {
            get
            {
                if (searchCommand == null)
                {
                    // canStartSearch returns false while searchActive is set, so the command
                    // reports itself unavailable during a running search.
                    searchCommand = new AsyncRelayCommand(searchOrdersAsync, canStartSearch);
                }
                return searchCommand;
            }
        }

        public ICommand LogoutCommand
        {
            get
            {
                if (logoutCommand == null)
                {
                    logoutCommand = new AsyncRelayCommand(logout);
                }
                return logoutCommand;
            }
        }

        private  ICommand logoutCommand;

        private  ICommand loadOrdersAccordingToFilterSettingsCommand;

        private  ICommand loadOrdersInCartCommand;

        private  ICommand exitCommand;

        private  ICommand submitOrdersCommand;

        private  ICommand searchCommand;

        /// <summary>
        /// The avatar thumbnail is requested as a 44 by 44 square, since the same value is passed
        /// for width and height.
        /// </summary>
        private readonly int avatarSize = 44;

        protected readonly IOrderListHelper orderListHelper;

        protected readonly IFileTransferData fileTransferData;

        protected readonly IUnityContainer unityContainer;

        protected readonly IPortalClientData portalClientData;
        protected readonly IUserData userData;
        protected Order createdOrder;

        /// <summary>
        /// Set only while searchOrdersAsync is awaiting a load. It is both the re-entrancy guard
        /// and the source of canStartSearch.
        /// </summary>
        private bool searchActive;

        #endregion

        protected abstract Task logout(object parameter);

        #region Constructor

        /// <summary>
        /// messageHandler and runtimeData go to the base class. The container and portal client
        /// data are copied from submittedOrderListViewModel, so that argument must not be null. It
        /// is not stored in the SubmittedOrderListViewModel property here.
        /// </summary>
        public OrderListViewModel(IMessageHandler messageHandler, IRuntimeData runtimeData
            , ISubmittedOrderListViewModel submittedOrderListViewModel, object cartOrderListViewModel
            , IOrderListHelper orderListHelper
            , IFileTransferData fileTransferData, IUserData userData)
            : base(runtimeData, messageHandler)
        {
            this.orderListHelper = orderListHelper;
            this.fileTransferData = fileTransferData;
            this.unityContainer = submittedOrderListViewModel.UnityContainer;
            this.portalClientData = submittedOrderListViewModel.PortalClientData;
            this.userData = userData;
            CartOrderListViewModel = cartOrderListViewModel;
        }

        #endregion

        #region Internal methods

        #region Commands

        private async Task loadOrdersInCartAsync(object parameter)
        {
            // Loading the cart ignores every filter toggle and asks only for the InCart state.
            List<OrderState> orderStates = new List<OrderState>() { OrderState.InCart };

            await LoadOrdersAsync(orderStates);
        }

        protected abstract void setCreatedOrder(Order order);

        /// <summary>
        /// If a search is already running, a second call returns at once without loading. The
        /// finally block resets the flag even when the load throws, so a failed search does not
        /// leave search blocked.
        /// </summary>
        private async Task searchOrdersAsync(object parameter)
        {
            if (!searchActive)
            {
                searchActive = true;
                try
                {
                if (CartOrdersIsChecked)
                {
                    // im Warenkorb wird nur per Backend-Search sortiert wenn man auf Suche drückt (und nicht bei jeder Eingabe eines Suchbuchstabens)
                    await loadOrdersInCartAsync(parameter);
                }
                else
                {
                    // This branch goes through the filter path, which also clears
                    // CartOrdersIsChecked before it reads the filters.
                    await loadOrdersAccordingToFilterSettingsAsync(parameter);
                }
                }
                finally
                {
                    searchActive = false;
                }
            }

        }


        private bool canStartSearch(object parameter)
        {
            return !searchActive;
        }



        #endregion

        #region Column header controls



        protected void setLogoutText()
        {
            // The resource string holds a {NICKNAME} placeholder that the next line replaces. For
            // example, the template "Logout {NICKNAME}" with the nickname "abc" becomes "Logout
            // abc". runtimeData.User must be set before this call.
            string displayName = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.Logout);
            LogoutText = displayName.Replace("{NICKNAME}", runtimeData.User.Nickname);

            CurrentUserNickname = runtimeData.User.Nickname;

        }

        #endregion

        /// <summary>
        /// download the user avatar from the server
        /// </summary>
        protected void downloadUserAvatar()
        {
            // This local is captured by both lambdas. The background task writes it, and the
            // continuation reads it after that task has finished.
            BitmapImage image = null;

            // The download runs on the thread pool and the method does not wait for it, so callers
            // return before the avatar changes. Any exception is swallowed, so a failed download
            // reaches the continuation as a null image.
            Task.Run(async () =>
            {
                try
                {
                    // The last argument is true only when the SirTouch control style is active.
                    image = await fileTransferData.DownloadAvatarThumbnailAsync(runtimeData.User.Uid, avatarSize, avatarSize, LanreLixThemeSettings.CurrentControlStyle == EControlStyle.SirTouch);
                }
                catch (Exception) { }
            }).ContinueWith((Task assignThumbnailPreview) =>
            {
                // The continuation runs on the synchronization context that was current when this
                // method was called, so AvatarImage is set on that thread. The method must be
                // called from a thread that has such a context, otherwise
                // TaskScheduler.FromCurrentSynchronizationContext throws.
                if (image != null)
                {
                    AvatarImage = image;
                }
                else
                {

                    // The built-in fallback images are used only outside the SirTouch style. In
                    // SirTouch, a failed download leaves AvatarImage as it was.
                    if (LanreLixThemeSettings.CurrentControlStyle != EControlStyle.SirTouch)
                    {
                        // The gender value is turned into lower-case text. Only "m" selects the
                        // male image; any other value, including an empty one, selects the female
                        // image.
                        string gender = runtimeData.User.Gender.ToString(CultureInfo.InvariantCulture).ToLower();
                        {
                            if (gender == "m")
                            {
                                AvatarImage = PortalClientResourceManager.Instance.GetResourceImage(PortalClientResourceManager.ImageResource.Avatar_Man_Img);
                            }
                            else
                            {
                                AvatarImage = PortalClientResourceManager.Instance.GetResourceImage(PortalClientResourceManager.ImageResource.Avatar_Woman_Img);
                            }
                        }
                    }
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Clearing the cart toggle first makes the UI leave cart mode before the filter-based
        /// state list is read and loaded.
        /// </summary>
        protected virtual async Task loadOrdersAccordingToFilterSettingsAsync(object parameter)
        {
            CartOrdersIsChecked = false;

            List<OrderState> orderStates = GetCurrentFilterSettings();

            await LoadOrdersAsync(orderStates);
        }
        #region Wait Handling

        /// <summary>
        /// Thin wrappers around the base class's waiting indicator, for derived classes to call
        /// around their loads.
        /// </summary>
        protected void ordersLoading()
        {
            ShowWaitingIndicator();
        }

        protected void ordersLoadingCompleted()
        {
            HideWaitingIndicator(true);
        }

        #endregion


        #endregion

        public async Task CloseViewAsync(object obj = null)
        {
            // Asks the state machine to exit the application, with no extra parameter. The obj
            // argument is there only to fit the command's delegate signature.
            await requestStateMachineActionAsync(StateMachineActionRequest.ExitApplication, null);
        }

        /// <summary>
        /// wird aufgerufen, wenn ueber die in den Details angezeitge Listrange oder die über den Schalter im hamburger Menue die Listrange geaendert
        /// denn hier wird die Listrage aus TextView im Footer aktualisiert.
        /// </summary>
        /// <param name="type">Zahnarzt / Techniker</param>
        public async Task<string> CreateOrderCountWithUpdatedListRangeText(int orderCount, List<OrderState> selectedOrderStates, PortalClientType type, bool useCerecNames = false)
        {
            // The user is fetched again first, so the list range in the text reflects the server's
            // current value. If runtimeData.User is null, Listrange.NotSpecified is used instead.
            await UpdateCurrentUser();

            //Listrange anzeigen
            return orderListHelper.CreateOrderCountWithListRangeText(orderCount, selectedOrderStates, runtimeData.User?.GetListrange() ?? Listrange.NotSpecified, type, useCerecNames);
        }

        /// <summary>
        /// Aktualisiert den Nutzer aus aktuellem User-Information mit fehlenden Details 
        /// </summary>
        public async Task UpdateCurrentUser()
        {
            // If the fetch throws, this default result is kept, so the status check below decides
            // from its default Status value after the error has already been shown.
            GetUserDetailResult userResult = new GetUserDetailResult();
            try
            {
                // user Informationen vom Server holen
                userResult = await userData.GetUserAsync();
            }
            catch (Exception e)
            {

                messageHandler.HandleException(e, true, Domain.Model.Enum.MessageBoxEnums.PortalMessageBoxType.Tray, PortalClientResourceManager.SiEStringResource.Error, PortalClientResourceManager.SiEStringResource.GetListRangeFailedMessage, PortalClientResourceManager.SiEStringResource.OK, true, true);
            }

            // Only a successful result replaces runtimeData.User, and the company is taken from
            // that new user object. Any other status keeps the previous user and only logs a
            // warning.
            if (userResult.Status == GetUserResultCode.Successful)
            {
                runtimeData.User = userResult.User;
                runtimeData.Company = userResult.User.Company;
            }
            else
            {
                messageHandler.LogWarn($"updateCurrentUser  - GetUserAsync failed: {userResult.Status}");
            }
        }

        /// <summary>
        /// Logout Text und andere Anzeigeparamter setzen (nach Benutzerwechsel)
        /// </summary>
        public virtual void SetUserData()
        {
            // The logout text is set synchronously. The avatar download starts without being
            // awaited, so the avatar may change after this method returns.
            setLogoutText();
            downloadUserAvatar();
        }

        public async Task RefreshUIAsync()
        {
            // Unlike the filter command, this reload does not clear CartOrdersIsChecked. It uses
            // whatever GetCurrentFilterSettings returns at this moment.
            setLogoutText();

            List<OrderState> selectedOrderState = GetCurrentFilterSettings();

            await LoadOrdersAsync(selectedOrderState);
        }

        #region EventHandler

        /// <summary>
        /// wird aufgerufen, wenn ein Order aus dem WK gelöscht wurde (Papierkorb Icon)
        /// </summary>
        public virtual void OrderDeletedFromCart(object sender, EntityPropertyChangedEventArgs args)
        {
            // args.NewValue must be a boxed int, or the cast throws. The count is labeled with the
            // InCart and DeletedInCart states and the current client type. Unlike
            // CreateOrderCountWithUpdatedListRangeText, the user is not fetched again first, so
            // the cached list range is used.
            OrderCountWithListRangeText = orderListHelper.CreateOrderCountWithListRangeText((int)args.NewValue, new List<OrderState>() { OrderState.InCart, OrderState.DeletedInCart }, runtimeData.User?.GetListrange() ?? Listrange.NotSpecified, runtimeData.ClientType);
        }

        #endregion

        #region Abstract Methoden
        abstract public Task GetCart(CancellationToken ct = default);
        abstract public Task SubmitCartAsync(object obj = null);
        abstract public bool CanSubmitCartExecute(object obj = null);
        abstract public void Initialize();
        abstract public Task ShowSubmittedOrdersAsync(List<Order> submittedOrderList);
        /// <summary>
        /// The load that every loading path in this class ends in: the cart command, the filter
        /// command, the search command through either of those, and RefreshUIAsync.
        /// </summary>
        abstract public Task LoadOrdersAsync(List<OrderState> orderStates, CancellationToken ct = default);
        /// <summary>
        /// Supplies the state list for both the filter command and RefreshUIAsync. The filter
        /// toggles above are expected to be mapped here.
        /// </summary>
        abstract public List<OrderState> GetCurrentFilterSettings();
        abstract public Task UpdateOrderListAsync();

        #endregion
    }
}
