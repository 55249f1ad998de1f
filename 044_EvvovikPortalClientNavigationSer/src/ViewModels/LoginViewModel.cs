using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Evvovik.PortalClient.NavigationService.Commands;
using System.Diagnostics;
using Evvovik.PortalClient.Domain.Model;
using FenraNo;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using System.Security.Cryptography;
using System.Text;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.Domain.Model.Enum;
using System.Threading;
using Evvovik.PortalClient.NavigationService.ViewModels.Helper.Interfaces;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;
using System.Threading.Tasks;
using Evvovik.PortalClient.Domain;
using static Evvovik.PortalClient.Domain.Model.Enum.MessageBoxEnums;
using Evvovik.PortalClient.Domain.StateMachine;

namespace Evvovik.PortalClient.NavigationService.ViewModels
{
    /// <summary>
    /// View model for the login view. It restores the last or default user and an optional saved
    /// password hash from user config. It sends the hashed password through the state machine and
    /// authentication data, and stores or clears the remember-password defaults after a successful
    /// login.
    /// </summary>
    public class LoginViewModel : ViewModelBase, ILoginViewModel
    {
        #region Constants

        /// <summary>	
        ///  The string "******", which is displayed as a password for the User, if he has saved one.	
        /// </summary>	
        private const string passwordForView = "******";

        #endregion

        #region Dependency Properties

        #region UsernameHasInitialFocusProperty

        /// <summary>Identifies the <see cref="UsernameHasInitialFocus"/> dependency property.</summary>
        public static readonly DependencyProperty UsernameHasInitialFocusProperty = DependencyProperty.Register("UsernameHasInitialFocus", typeof(bool), typeof(LoginViewModel), new PropertyMetadata(false));

        #endregion

        #region PasswordHasInitialFocusProperty

        /// <summary>Identifies the <see cref="PasswordHasInitialFocus"/> dependency property.</summary>
        public static readonly DependencyProperty PasswordHasInitialFocusProperty = DependencyProperty.Register("PasswordHasInitialFocus", typeof(bool), typeof(LoginViewModel), new PropertyMetadata(false));

        #endregion

        #region RememberPasswordProperty

        /// <summary>Identifies the <see cref="RememberPassword"/> dependency property.</summary>
        public static readonly DependencyProperty RememberPasswordProperty = DependencyProperty.Register("RememberPassword", typeof(bool), typeof(LoginViewModel), new PropertyMetadata(false));

        #endregion

        #region AreControlsEnabledProperty

        /// <summary>Identifies the <see cref="AreControlsEnabled"/> dependency property.</summary>
        public static readonly DependencyProperty AreControlsEnabledProperty = DependencyProperty.Register("AreControlsEnabled", typeof(bool), typeof(LoginViewModel), new PropertyMetadata(false));

        #endregion

        #region PortalClientType

        /// <summary>Identifies the <see cref="PortalClientType"/> dependency property.</summary>
        public static readonly DependencyProperty PortalClientTypeProperty = DependencyProperty.Register("PortalClientType", typeof(PortalClientType), typeof(LoginViewModel), new PropertyMetadata(PortalClientType.Unknown));

        #endregion

        #region FloatingLocationProperty

        /// <summary>Identifies the <see cref="FloatingLocation"/> dependency property.</summary>
        public static readonly DependencyProperty FloatingLocationProperty = DependencyProperty.Register("FloatingLocation", typeof(Point?), typeof(LoginViewModel), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.None));

        #endregion

        #region FloatingSizeProperty

        /// <summary>Identifies the <see cref="FloatingSize"/> dependency property.</summary>
        public static readonly DependencyProperty FloatingSizeProperty = DependencyProperty.Register("FloatingSize", typeof(Size?), typeof(LoginViewModel), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.None));

        #endregion

        #region IsFloatingProperty

        /// <summary>Identifies the <see cref="IsFloating"/> dependency property.</summary>
        public static readonly DependencyProperty IsFloatingProperty = DependencyProperty.Register("IsFloating", typeof(bool), typeof(LoginViewModel), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        #endregion

        #region ServerAddressProperty

        /// <summary>Identifies the <see cref="ServerAddress"/> dependency property.</summary>
        public static readonly DependencyProperty ServerAddressProperty = DependencyProperty.Register("ServerAddress", typeof(string), typeof(LoginViewModel), new PropertyMetadata(""));

        #endregion

        #region WaitingIndicatorVisibleProperty

        /// <summary>Identifies the <see cref="WaitingIndicatorVisible"/> dependency property.</summary>
        public static readonly DependencyProperty WaitingIndicatorVisibleProperty = DependencyProperty.Register("WaitingIndicatorVisible", typeof(bool), typeof(LoginViewModel), new PropertyMetadata(false));

        #endregion

        #region UsernameProperty

        /// <summary>Identifies the <see cref="Username"/> dependency property.</summary>
        public static readonly DependencyProperty UsernameProperty = DependencyProperty.Register("Username", typeof(string), typeof(LoginViewModel), new PropertyMetadata(string.Empty, usernameChangedCallback));

        /// <summary>Callback for input validation when the property Username gets changed.</summary>
        private static void usernameChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            // A change of user name drops both the typed and the stored password, so a password
            // entered or restored for one account is not carried over to another. Clearing
            // PasswordForUi also fires its own callback when the value differs, which turns
            // useSavedPassword off.
            ILoginViewModel loginViewModel = (ILoginViewModel)dependencyObject;

            if (e.OldValue != e.NewValue)
            {
                loginViewModel.Password = string.Empty;
                loginViewModel.PasswordForUi = string.Empty;
            }
        }

        #endregion

        #region PasswordForUiProperty

        /// <summary>Identifies the <see cref="PasswordForUi"/> dependency property.</summary>
        public static readonly DependencyProperty PasswordForUiProperty = DependencyProperty.Register("PasswordForUi", typeof(string), typeof(LoginViewModel), new PropertyMetadata(null, passwordForUiChangedCallback));

        /// <summary>Callback for input validation when the property PasswordForUi gets changed.</summary>
        private static void passwordForUiChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            // the Property Password will no longer be used for this session
            ((LoginViewModel)dependencyObject).useSavedPassword = false;
        }

        #endregion

        #endregion

        #region Members

        /// <summary>	
        /// The logged in user's culture string as submitted by the server, e.g. "de-DE" for Germany,
        /// "en-GB" for UK and "en-US" for the USA.
        /// </summary>	
        protected string currentUiCulture = string.Empty;

        /// <summary>
        /// The url for the registration web page for Dentists as submitted by the server.
        /// </summary>
        protected string dentistRegistrationAddress = string.Empty;

        /// <summary>
        /// The url for the registration web page for Labs as submitted by the server.
        /// </summary>
        protected string labRegistrationAddress = string.Empty;

        /// <summary>
        /// The url for the forgot password web page.
        /// </summary>
        protected string forgotPasswordAddress = string.Empty;

        private readonly IAuthenticationData authenticationRuntimeData;
        private readonly IFloatingControlHelper floatingControlHelper;

        /// <summary>
        /// These are the names of user-scope config entries. Renaming one leaves values already
        /// stored under the old name unread.
        /// </summary>
        const string regDefaultUsername = "DefaultUsername";
        const string regDefaultPassword = "DefaultPassword";
        const string regLastUsername = "LastUsername";
        const string regAutoLogon = "AutoLogon";

        private ICommand loginCommand, cancelCommand, forgotPasswordCommand, registerCommand, minimizeDockCommand;

        private bool isInLabHost = false;

        /// <summary>
        /// Indicates whether the saved password is used for the login instead of the typed one.
        /// </summary>
        protected bool useSavedPassword;

        #endregion Members

        #region Properties

        public bool UsernameHasInitialFocus
        {
            get { return (bool)GetValue(UsernameHasInitialFocusProperty); }
            set { SetValue(UsernameHasInitialFocusProperty, value); }
        }

        public bool PasswordHasInitialFocus
        {
            get { return (bool)GetValue(PasswordHasInitialFocusProperty); }
            set { SetValue(PasswordHasInitialFocusProperty, value); }
        }

        public bool RememberPassword
        {
            get { return (bool)GetValue(RememberPasswordProperty); }
            set { SetValue(RememberPasswordProperty, value); }
        }

        public bool AreControlsEnabled
        {
            get { return (bool)GetValue(AreControlsEnabledProperty); }
            set { SetValue(AreControlsEnabledProperty, value); }
        }

        public PortalClientType PortalClientType
        {
            get { return (PortalClientType)GetValue(PortalClientTypeProperty); }
            set { SetValue(PortalClientTypeProperty, value); }
        }

        public Point? FloatingLocation
        {
            get { return (Point?)GetValue(FloatingLocationProperty); }
            set { SetValue(FloatingLocationProperty, value); }
        }

        public Size? FloatingSize
        {
            get { return (Size?)GetValue(FloatingSizeProperty); }
            set { SetValue(FloatingSizeProperty, value); }
        }

        public bool IsFloating
        {
            get { return (bool)GetValue(IsFloatingProperty); }
            set { SetValue(IsFloatingProperty, value); }
        }

        public string ServerAddress
        {
            get { return (string)GetValue(ServerAddressProperty); }
            set { SetValue(ServerAddressProperty, value); }
        }

        public bool WaitingIndicatorVisible
        {
            get { return (bool)GetValue(WaitingIndicatorVisibleProperty); }
            set { SetValue(WaitingIndicatorVisibleProperty, value); }
        }

        /// <summary>
        /// Holds the hashed form of the password that is sent to the server. An empty value means
        /// it is rebuilt at the next login.
        /// </summary>
        public string Password { get; set; }

        public ICommand MinimizeDockCommand
        {
            get { return (minimizeDockCommand) ?? (minimizeDockCommand = new AsyncRelayCommand(minimizeDockAsync)); }
        }
        #endregion Properties

        #region Commands
        public ICommand LoginCommand
        {
            get { return loginCommand ?? (loginCommand = new AsyncRelayCommand(callLoginAsync, canCallLogin)); }
        }

        public ICommand CancelCommand
        {
            get { return cancelCommand ?? (cancelCommand = new AsyncRelayCommand(callCancelLoginAsync)); }
        }


        public ICommand ForgotPasswordCommand
        {
            get { return forgotPasswordCommand ?? (forgotPasswordCommand = new RelayCommand(ForgotPassword)); }
        }

        public ICommand RegisterCommand
        {
            get { return registerCommand ?? (registerCommand = new RelayCommand(Register)); }
        }
        #endregion

        #region ILoginViewModel

        /// <summary>	
        /// Returns the value ChatViews.Login, which sets the chatActiveWindowsDisplayer
        /// control to its Login state.
        /// </summary>	
        public ChatViews ActiveView
        {
            get { return ChatViews.Login; }
        }

        /// <summary>	
        /// Gets - and sets the string that is on the user name text box.
        /// </summary>	
        public string Username
        {
            get { return (string)GetValue(UsernameProperty); }
            set { SetValue(UsernameProperty, value); }
        }

        /// <summary>	
        /// Gets - and sets the string that is on the password text box.
        /// </summary>	
        public string PasswordForUi
        {
            get { return (string)GetValue(PasswordForUiProperty); }
            set { SetValue(PasswordForUiProperty, value); }
        }

        public Func<UserLoginResult, Task<UserLoginResult>> CheckUserCredentialsAsync
        {
            // There is no separate backing store here; reading and writing go straight to
            // authenticationRuntimeData.
            get { return authenticationRuntimeData.CheckUserCredentialsAsync; }
            set { authenticationRuntimeData.CheckUserCredentialsAsync = value; }
        }


        public LoginViewModel(IRuntimeData runtimeData, IMessageHandler messageHandler, IAuthenticationData authenticationRuntimeData, IFloatingControlHelper floatingControlHelper) : base(runtimeData, messageHandler)
        {
            TitleText = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.LoginWindowTitle);
            this.authenticationRuntimeData = authenticationRuntimeData;
            this.floatingControlHelper = floatingControlHelper;
            // The URLs are read before the floating geometry is restored. Controls stay disabled
            // until Initialize turns them on.
            getServerAddressAndUrls();
            SetFloatingLocation();
            SetFloatingSize();
            EnableControls(false);
            PreventMainInteractionDuringOverlay = false;
            // The view can only be closed directly in the ControlElements style.
            IsCloseable = LanreLixThemeSettings.CurrentControlStyle == EControlStyle.ControlElements;
        }

        /// <summary>
        /// Reads the server address from the configuration and takes over the urls
        /// submitted by the server.
        /// </summary>
        private void getServerAddressAndUrls()
        {
            try
            {
                // If this fails, ServerAddress keeps its registered default of an empty string and
                // a warning is logged.
                ServerAddress = runtimeData.NovaConfigurationManager.CallGetPortalConfigString(ConfigScope.System, PortalClientConstants.WebServiceUrlKey, PortalClientConstants.WcfServiceDefaultBaseUrl);
            }
            catch (Exception)
            {
                messageHandler.LogWarn("ConfigString could not be retreived from Nova", null);
            }

            // A blank server value keeps the field empty, so the matching Get...String method
            // falls back to its built-in address.
            if (!string.IsNullOrWhiteSpace(runtimeData.ServerUrlForgotPassword))
            {
                forgotPasswordAddress = runtimeData.ServerUrlForgotPassword;
            }

            if (!string.IsNullOrWhiteSpace(runtimeData.ServerUrlCreateLabAccount))
            {
                labRegistrationAddress = runtimeData.ServerUrlCreateLabAccount;
            }

            if (!string.IsNullOrWhiteSpace(runtimeData.ServerUrlCreateDentistAccount))
            {
                dentistRegistrationAddress = runtimeData.ServerUrlCreateDentistAccount;
            }
        }

        private async Task callCancelLoginAsync(object parameter)
        {
            await CancelLoginAsync();
        }

        /// <summary>	
        /// This is called when the user clicks on the login button. It can only be called	
        /// if the user name and the password text boxes are not empty.	
        /// </summary>	
        private async Task callLoginAsync(object parameter)
        {
            await loginRequestedAsync();
        }

        private bool canCallLogin(object parameter)
        {
            // Whitespace-only input keeps Login disabled. The "******" placeholder counts as
            // input, so a restored password enables the button without any typing.
            return ((!string.IsNullOrWhiteSpace(Username) && (!string.IsNullOrWhiteSpace(PasswordForUi))));
        }

        /// <summary>	
        /// This is called when the user clicks on the cancel button. It saves the floating	
        /// size and location, requests closing the overlay and marks the input as finished.	
        /// </summary>	
        public async Task CancelLoginAsync()
        {
            // The size is saved only outside the ControlElements style. The location is saved in
            // both styles.
            if (LanreLixThemeSettings.CurrentControlStyle != EControlStyle.ControlElements)
            {
                floatingControlHelper.SaveFloatingSize(FloatingSize);
            }
            floatingControlHelper.SaveFloatingLocation(FloatingLocation);
            await requestStateMachineActionAsync(StateMachineActionRequest.CancelLoginRequested);
            // The input is marked finished only after the cancel request to the state machine has
            // completed.
            InputFinished = true;
        }

        /// <summary>	
        /// This method gets called when the user clicks on the Login button. The controls get	
        /// disabled and the login gets requested from the state machine.	
        /// </summary>	
        private async Task loginRequestedAsync()
        {
            EnableControls(false);

            await requestStateMachineActionAsync(StateMachineActionRequest.LoginRequested);
        }

        /// <summary>	
        /// Saves the floating size and location and requests leaving the view.	
        /// </summary>	
        private async Task minimizeDockAsync(object parameter)
        {
            // Same order as in CancelLoginAsync: size only outside ControlElements, location
            // always, then the state machine request.
            if (LanreLixThemeSettings.CurrentControlStyle != EControlStyle.ControlElements)
            {
                floatingControlHelper.SaveFloatingSize(FloatingSize);
            }
            floatingControlHelper.SaveFloatingLocation(FloatingLocation);
            await requestStateMachineActionAsync(StateMachineActionRequest.MinimizeChatRequested);
        }

        /// <summary>	
        /// This method is called, when the user clicks on 'Remember password' in the GUI view.	
        /// Here the value of the property RememberPassword is set by the new given value (true	
        /// or false).	
        /// </summary>	
        private void rememberPasswordChanged(bool value)
        {
            RememberPassword = value;

            // Unticking the option switches AutoLogon off at once, before any login happens.
            // Ticking it writes nothing here; AutoLogon is only set to true after a successful
            // login.
            if (value == false)
            {
                try
                {
                    runtimeData.NovaConfigurationManager.CallSetPortalConfigBool(ConfigScope.User, regAutoLogon, false);
                }
                catch
                {
                    messageHandler.LogInfo("Could not write AutoLogon Value to Registry.", null);
                }
            }
        }

        private async Task setSessionCultureAsync(string sessionCulture)
        {
            // An empty culture from the server leaves the session culture unchanged.
            if (!string.IsNullOrEmpty(sessionCulture))
            {
                try
                {
                    await authenticationRuntimeData.SetSessionCultureAsync(sessionCulture);
                }
                catch (Exception ex)
                {
                    // A failure is shown to the user but does not undo the successful login.
                    messageHandler.HandleException(ex, true, PortalMessageBoxType.eMBT_IconError,
                        PortalClientResourceManager.SiEStringResource.Error,
                        PortalClientResourceManager.SiEStringResource.DemandedLanguageNotFound,
                        PortalClientResourceManager.SiEStringResource.ContactServiceMessage);
                }
            }
        }

        /// <summary>	
        /// Counts occurrences of strings like "{0}", "{1}" in parameter.	
        /// </summary>	
        private int countStringParameters(string parametrizedString)
        {
            int parameterCount = 0;

            // Example: "a{0}b{1}" splits into "a", "0}b" and "1}", which gives 2. Only
            // single-digit placeholders count, so "{10}" is not counted. A substring must have '}'
            // at index 1, so First() is never reached on an empty piece. The argument must not be
            // null; every caller checks it with IsNullOrWhiteSpace first.
            string[] splittedString = parametrizedString.Split('{');

            foreach (string substring in splittedString)
            {
                if (substring.IndexOf('}') == 1 && "0123456789".Contains(substring.First()))
                {
                    ++parameterCount;
                }
            }

            return parameterCount;
        }

        /// <summary>	
        /// Provides a hash of the Password.	
        /// </summary>	
        protected virtual string encryptText(string textToCrypt)
        {

            // The result is 40 uppercase hex characters: 20 SHA-1 bytes, each formatted with "X2".
            // The loop always runs, so the result is never null. The text is encoded as UTF-8
            // before hashing, so the same input always gives the same string.
            SHA1CryptoServiceProvider cryptoTransformSha1 = new SHA1CryptoServiceProvider();
            string hash = null;

            byte[] textToCryptBytes = Encoding.UTF8.GetBytes(textToCrypt);

            foreach (byte b in cryptoTransformSha1.ComputeHash(textToCryptBytes))
            {
                hash += b.ToString("X2");
            }

            return hash;
        }
        #endregion ILoginViewModel

        #region Interface Methods
        /// <summary>	
        /// Calls the base method, to process common actions of all pages.	
        /// </summary>	
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // rememberPasswordChanged sets RememberPassword again with the same value. A
            // dependency property raises no change for an unchanged value, so this does not
            // recurse.
            if (e.Property.Name == "RememberPassword")
            {
                rememberPasswordChanged((bool)e.NewValue);
            }
        }


        #endregion

        /// <summary>
        /// Opens the registration web page for Labs when running in a lab host, otherwise
        /// the one for Dentists.
        /// </summary>
        public void Register(object parameter)
        {
            try
            {
                // isInLabHost is only set in Initialize. Before that, the dentist page is opened.
                if (isInLabHost)
                {
                    Process.Start(GetLabAccountString());
                }
                else
                {
                    Process.Start(GetDentistAccountString());
                }
            }
            catch (Exception ex)
            {
                messageHandler.LogWarn(string.Format("Could not execute Register action: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Opens the forgot password web page.
        /// </summary>
        public void ForgotPassword(object parameter)
        {
            try
            {
                // A failure to start the browser is only logged; the user gets no message.
                Process.Start(GetForgotPasswordString());
            }
            catch (Exception ex)
            {
                messageHandler.LogWarn(string.Format("Could not execute ForgotPassword action: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Retrieves a string for the registration url for Dentists with the, for the server
        /// submitted, languageCode.
        /// </summary>
        public string GetDentistAccountString()
        {
            // The server-supplied address is used only if it has exactly one "{n}" placeholder.
            // Otherwise the built-in address is used. The culture defaults to "en-US" until
            // Initialize has stored the thread's culture; for example, "de-DE" ends up as
            // "?culture=de-DE".
            string accountStringFormat = (!string.IsNullOrWhiteSpace(dentistRegistrationAddress) && countStringParameters(dentistRegistrationAddress) == 1) ? dentistRegistrationAddress : "https://portal.example/ConnectPortal4/customer/Customer/CreateDentist/?culture={0}";
            string languageCode = !string.IsNullOrWhiteSpace(currentUiCulture) ? currentUiCulture : "en-US";

            return string.Format(accountStringFormat, languageCode);
        }

        /// <summary>	
        /// Retrieves a string for the registration url for Labs with the for the server	
        /// submitted languageCode.	
        /// </summary>	
        public string GetLabAccountString()
        {
            string accountStringFormat = (!string.IsNullOrWhiteSpace(labRegistrationAddress) && countStringParameters(labRegistrationAddress) == 1) ? labRegistrationAddress : "https://portal.example/ConnectPortal4/customer/Customer/CreateLab/?culture={0}";
            string languageCode = !string.IsNullOrWhiteSpace(currentUiCulture) ? currentUiCulture : "en-US";

            return string.Format(accountStringFormat, languageCode);
        }
        /// <summary>	
        /// Retrieves a string for the forgot password url with the for the server	
        /// submitted languageCode.	
        /// </summary>	
        public string GetForgotPasswordString()
        {
            string accountStringFormat = (!string.IsNullOrWhiteSpace(forgotPasswordAddress) && countStringParameters(forgotPasswordAddress) == 1) ? forgotPasswordAddress : "https://portal.example/ConnectPortal4/customer/Authentication/ForgotPassword/?culture={0}";
            string languageCode = !string.IsNullOrWhiteSpace(currentUiCulture) ? currentUiCulture : "en-US";

            return string.Format(accountStringFormat, languageCode);
        }

        /// <summary>
        /// Opens the ResetPassword URL.
        /// </summary>
        public virtual void ResetPassword(string url, string hash)
        {
            try
            {
                var urlWithHash = GetResetPasswordString(url, hash);
                // Nothing is opened when the built URL is blank.
                if (!string.IsNullOrWhiteSpace(urlWithHash))
                {
                    Process.Start(urlWithHash);
                }
            }
            catch (Exception ex)
            {
                messageHandler.LogWarn(string.Format("Could not execute ResetPassword action: {0}", ex.Message));
            }
        }

        public string GetResetPasswordString(string url, string hashValue)
        {
            // A server-supplied URL needs exactly two placeholders: {0} receives the hash and {1}
            // the culture, in that order.
            string resetPasswordStringFormat = (!string.IsNullOrWhiteSpace(url) && countStringParameters(url) == 2) ? url : "https://portal.example/ConnectPortal4/customer/ResetExpiredPassword/{0}/?culture={1}";
            string languageCode = !string.IsNullOrWhiteSpace(currentUiCulture) ? currentUiCulture : "en-US";
            // A missing or blank hash yields an empty path segment in the formatted URL.
            string hashString = !string.IsNullOrWhiteSpace(hashValue) ? hashValue : string.Empty;
            return string.Format(resetPasswordStringFormat, hashString, languageCode);
        }

        /// <summary>	
        /// Retrieves the Floating Location of the window.	
        /// </summary>	
        public void SetFloatingLocation()
        {
            // IsFloating binds two-way by default, so setting it here also updates a bound view.
            IsFloating = true;
            // The helper receives the current value and returns the location to use.
            FloatingLocation = floatingControlHelper.GetFloatingLocation(FloatingLocation);
        }

        /// <summary>	
        /// Retrieves the Floating Size of the window.	
        /// </summary>	
        public void SetFloatingSize()
        {
            IsFloating = true;
            FloatingSize = floatingControlHelper.GetFloatingSize(FloatingSize);
        }

        #region WaitingIndicator

        public override void ShowWaitingIndicator()
        {
            viewModelNeedsWaitingIndicatorVisible = true;
            WaitingIndicatorVisible = true;
        }

        public override void HideWaitingIndicator(bool calledInternally = true)
        {
            // External calls hide the indicator but keep viewModelNeedsWaitingIndicatorVisible
            // set. Only an internal hide clears that flag.
            if (calledInternally)
            {
                viewModelNeedsWaitingIndicatorVisible = false;
            }
            WaitingIndicatorVisible = false;
        }

        #endregion

        public void Initialize(PortalClientType clientType, bool userChangeRequired)
        {
            PortalClientType = clientType;
            EnableControls(true);

            // The culture is captured here from the calling thread. It is used for every
            // registration, forgot-password and reset URL built later.
            currentUiCulture = Thread.CurrentThread.CurrentUICulture.ToString();

            // A product name containing "inlab", in any letter case, makes Register open the lab
            // page instead of the dentist page.
            isInLabHost = runtimeData.ControlData.ComProductInfo.Product.ToLower().Contains("inlab");
            Password = string.Empty;
            PasswordForUi = string.Empty;
            Username = string.Empty;

            // When a user change is required, the fields stay empty and the focus flags are left
            // as they are. No saved user or password is restored.
            if (userChangeRequired == false)
                try
                {
                    UsernameHasInitialFocus = true;
                    PasswordHasInitialFocus = false;

                    string userName = null;
                    bool rememberPassword = false;

                    // GuiLoginInfo, when present, replaces the LastUsername and AutoLogon values
                    // from the user config.
                    if (runtimeData.ControlData.GuiLoginInfo != null)
                    {
                        userName = runtimeData.ControlData.GuiLoginInfo.UserName;
                        rememberPassword = runtimeData.ControlData.GuiLoginInfo.RememberPassword;
                    }
                    else
                    {
                        userName = runtimeData.NovaConfigurationManager.CallGetPortalConfigString(ConfigScope.User, regLastUsername, string.Empty);
                        rememberPassword = runtimeData.NovaConfigurationManager.CallGetPortalConfigBool(ConfigScope.User, regAutoLogon, false);
                    }

                    if (!string.IsNullOrWhiteSpace(userName))
                    {
                        // The user name is set before any saved password is restored. The username
                        // callback clears Password and PasswordForUi, so doing it later would wipe
                        // the "******" placeholder.
                        this.Username = userName;
                        UsernameHasInitialFocus = false;
                        PasswordHasInitialFocus = true;
                    }

                    // This goes through rememberPasswordChanged and not a plain assignment, so a
                    // false value also writes AutoLogon = false. Any failure in this block does
                    // the same.
                    this.rememberPasswordChanged(rememberPassword);

                    if (this.RememberPassword)
                    {
                        if (!string.IsNullOrWhiteSpace(runtimeData.ControlData?.GuiLoginInfo?.PasswordHash))
                        {
                            this.PasswordForUi = passwordForView;
                            // This assignment must stay after the one above. Setting PasswordForUi
                            // fires its change callback, which resets useSavedPassword to false,
                            // so the flag has to be set again afterwards.
                            this.useSavedPassword = true;
                        }
                        else
                        {
                            string defaultUsername = runtimeData.NovaConfigurationManager.CallGetPortalConfigString(ConfigScope.User, regDefaultUsername, string.Empty);
                            if (defaultUsername != string.Empty)
                            {
                                // The default user name is only filled in when no last user name
                                // was found.
                                if (userName == string.Empty)
                                {
                                    this.Username = defaultUsername;
                                }
                            }

                            // password shall only be set, if username is also the one of default
                            // (login by nterusername could be another user then).
                            if (userName.Trim() == defaultUsername.Trim())
                            {
                                string defaultPassword = runtimeData.NovaConfigurationManager.CallGetPortalConfigString(ConfigScope.User, regDefaultPassword, string.Empty);
                                if (!string.IsNullOrEmpty(defaultPassword))
                                {
                                    this.PasswordForUi = passwordForView;
                                    // As above, this must come after PasswordForUi is set, because
                                    // that callback clears useSavedPassword.
                                    this.useSavedPassword = true;
                                }
                            }
                        }
                    }
                }
                catch
                {
                    //Error occurs with older dlls of SecureUserStore.dll  , that's why password is not saved.
                    this.rememberPasswordChanged(false);
                }
        }

        virtual public async Task<UserLoginResult> Login(bool isAutomaticLogin)
        {
            EnableControls(false);

            // A non-empty Password is sent as it is. It is cleared after every failed attempt, so
            // a retry always rebuilds it from the saved value or from the newly typed text.
            if (string.IsNullOrEmpty(Password))
            {
                if (useSavedPassword)
                {
                    // A password hash supplied through GuiLoginInfo takes precedence over the
                    // DefaultPassword config entry. Both are used unchanged, because they are
                    // already in the form the server receives. Only typed text goes through
                    // encryptText.
                    if (string.IsNullOrWhiteSpace(runtimeData.ControlData?.GuiLoginInfo?.PasswordHash))
                    {
                        Password = runtimeData.NovaConfigurationManager.CallGetPortalConfigString(ConfigScope.User, regDefaultPassword, string.Empty);
                    }
                    else
                    {
                        Password = runtimeData.ControlData.GuiLoginInfo.PasswordHash;
                    }
                }
                else
                {
                    Password = encryptText(PasswordForUi);
                }
            }

            // If the call below throws, this new result is what the switch evaluates after the
            // error message has been shown.
            UserLoginResult userLoginResult = new UserLoginResult();
            try
            {
                // try to perform the login and analyze the data
                userLoginResult = await authenticationRuntimeData.CryptedUserLoginAsync(Username.Trim(), Password, PortalClientType, isAutomaticLogin);
            }
            catch (Exception ex)
            {
                messageHandler.HandleException(ex, true, PortalMessageBoxType.eMBT_IconError,
                    PortalClientResourceManager.SiEStringResource.Error,
                    PortalClientResourceManager.SiEStringResource.NoConnectionToService,
                    PortalClientResourceManager.SiEStringResource.ContactServiceMessage);
            }


            /* Login is always unsuccessful when this is executed. */
            if (userLoginResult.Status != UserLoginResultCode.UserAuthenticationSuccessful)
            {
                // Clearing Password forces the next attempt to compute it again, so a rejected
                // hash is never resent on its own.
                Password = String.Empty;
            }

            try
            {
                // depending on the response, try to find the first reason that's not OK to set the according properties and show the
                // proper message
                switch (userLoginResult.Status)
                {
                    case UserLoginResultCode.UserAuthenticationSuccessful:
                        {
                            // do nothing here in case of automatic login ( should not occur )
                            if (!isAutomaticLogin)
                            {
                                // store analytics only on real login action for tracking purposes (we do not need it after refresh of cookie)
                                runtimeData.AnalyticsEnabled = userLoginResult.User.Company.AnalyticsEnabled;

                                // store all setting which only shall be processed at real login action
                                runtimeData.NovaConfigurationManager.CallSetPortalConfigString(ConfigScope.User, regLastUsername, Username);

                                // check if defaults shall be saved to enable automatic login
                                if (RememberPassword)
                                {
                                    try
                                    {
                                        // DefaultUsername is stored trimmed. Initialize compares
                                        // it trimmed against the last user name to decide whether
                                        // the saved password may be restored.
                                        runtimeData.NovaConfigurationManager.CallSetPortalConfigString(ConfigScope.User, regDefaultUsername, Username.Trim());

                                        // if we could not reapply the saved password we need to overwrite it with the new typed one
                                        if (!useSavedPassword)
                                        {
                                            // Here Password normally holds the hex hash built by
                                            // encryptText, so DefaultPassword stores the hash and
                                            // not the typed text. That is why a later login with
                                            // the saved password sends it unchanged.
                                            runtimeData.NovaConfigurationManager.CallSetPortalConfigString(ConfigScope.User, regDefaultPassword, Password);
                                        }
                                    }
                                    catch
                                    {
                                        // occurs with older dlls of SecureUserStore.dll  , that's why password is not saved.
                                        rememberPasswordChanged(false);
                                    }
                                }
                                else
                                {
                                    // clear stored values
                                    runtimeData.NovaConfigurationManager.CallSetPortalConfigString(ConfigScope.User, regDefaultUsername, string.Empty);
                                    // Both defaults are blanked so a later Initialize finds no
                                    // password to restore.
                                    runtimeData.NovaConfigurationManager.CallSetPortalConfigString(ConfigScope.User, regDefaultPassword, string.Empty);
                                }
                                // this value must always be set because someone might have logged in, chanced his username and logged in or logged in and pressed logout manually
                                runtimeData.NovaConfigurationManager.CallSetPortalConfigBool(ConfigScope.User, regAutoLogon, RememberPassword);

                                // Set session culture
                                await setSessionCultureAsync(userLoginResult.User.Culture);
                            }
                            break;
                        }
                    case UserLoginResultCode.UserShouldResetPassword:
                        {
                            // gets called for one of the 3 following reasons: old password expired, first login or admin changed password
                            if (userLoginResult.Hash != null)
                            {
                                ResetPassword(userLoginResult.Hash.ActivationUrl, userLoginResult.Hash.HashValue);
                            }
                            // Every outcome except success turns the controls back on. After a
                            // successful login they stay disabled.
                            EnableControls(true);

                            break;
                        }
                    case UserLoginResultCode.UsernameOrPasswordIncorrect:
                    case UserLoginResultCode.NoPermissionToLogin:
                    case UserLoginResultCode.InvalidSession:
                        {
                            // Clearing Username also clears both password properties through the
                            // username callback.
                            Username = string.Empty;
                            PasswordForUi = string.Empty;
                            EnableControls(true);

                            break;
                        }
                    default:
                        {
                            EnableControls(true);
                            break;
                        }
                }

            }
            catch (Exception e)
            {
                messageHandler.LogWarn(string.Format("Error during Login: {0}", e.Message));
                // The exception is rethrown after logging, so callers see the failure. Password
                // has already been cleared unless the login succeeded.
                throw;
            }

            return userLoginResult;
        }

        /// <summary>	
        /// Disables / Enables the Controls after the Login process.	
        /// </summary>	
        public void EnableControls(bool enable)
        {
            AreControlsEnabled = enable;
        }
    }

}
