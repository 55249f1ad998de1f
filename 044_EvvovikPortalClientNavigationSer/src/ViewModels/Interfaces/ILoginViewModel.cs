using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Results;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace Evvovik.PortalClient.NavigationService.ViewModels.Interfaces
{
    /// <summary>
    /// Defines a viewmodel for the login dialog. Its floating position and size use Point? and
    /// Size?, the same nullable types that IFloatingControlHelper saves and returns, so null is a
    /// valid value for both. The credential check is a settable Func rather than a method, so the
    /// owner of the instance supplies it. Login takes a flag that separates automatic logins from
    /// user-started ones.
    /// </summary>
    public interface ILoginViewModel : IViewModelBase
    {

        #region Properties

        /// <summary>
        /// Gets the LoginCommand property.
        /// Relays the LoginCommand; tries to login the user with the given name and password.
        /// </summary>
        ICommand LoginCommand { get; }

        /// <summary>
        /// Gets the CancelCommand property.
        /// Relays the CancelCommand; closes the login dialog requesting a shutDown.
        /// </summary>
        ICommand CancelCommand { get; }

        /// <summary>
        /// Gets the ForgotPasswordCommand property.
        /// Relays the ForgotPasswordCommand; opens the primary email client with a new email comprising the receiver email as 'To'.
        /// </summary>
        ICommand ForgotPasswordCommand { get; }

        /// <summary>
        /// Gets the RegisterCommand property.
        /// Relays the RegisterCommand; opens the primary email client with a new email comprising the specified receiver email unit (orderPortal, uploadPortal, receiverPortal) as 'To'.
        /// </summary>
        ICommand RegisterCommand { get; }

        /// <summary>
        /// Gets or sets the username.
        /// </summary>
        /// <value>The username.</value>
        string Username { get; set; }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>The password.</value>
        string Password { get; set; }

        /// <summary>
        /// Gets or sets the password for UI.
        /// </summary>
        /// <value>The password for UI.</value>
        string PasswordForUi { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [remember password].
        /// </summary>
        /// <value><c>true</c> if [remember password]; otherwise, <c>false</c>.</value>
        bool RememberPassword { get; set; }

        /// <summary>
        /// Gets or sets floating location of login dialog
        /// </summary>
        Point? FloatingLocation { get; set; }

        /// <summary>
        /// Gets or sets the floating size.
        /// </summary>
        /// <value>The floating size.</value>
        Size? FloatingSize { set; get; }

        #endregion



        #region Methods

        /// <summary>
        /// Executes a login user request. User will be checked.
        /// </summary>
        /// <param name="isAutomaticLogin">True if this is an automatically performed login; otherwise false.</param>
        Task<UserLoginResult> Login(bool isAutomaticLogin);

        /// <summary>
        /// Gets or sets the function which is responsible for checking the user credentials on WCF in the background.
        /// </summary>
        Func<UserLoginResult, Task<UserLoginResult>> CheckUserCredentialsAsync { get; set; }


        /// <summary>
        /// Sets the current Floating Location of this ViewUser
        /// </summary>
        void SetFloatingLocation();

        /// <summary>
        /// Sets the floating size.
        /// </summary>
        void SetFloatingSize();

        /// <summary>
        /// Subscribe flag if this view is Floating
        /// </summary>
        /// <value><c>true</c> if this instance is floating; otherwise, <c>false</c>.</value>
        bool IsFloating { set; get; }

        /// <summary>
        /// Enable/Disable UI controls
        /// </summary>
        /// <param name="enabled">if set to <c>true</c> controls are enabled.</param>
        void EnableControls(bool enabled);

        /// <summary>
        /// Initializes login.
        /// </summary>
        /// <param name="clientType">Type of the client.</param>
        /// <param name="userChangeRequired">If set to <c>true</c> the current user can be switched.</param>
        void Initialize(PortalClientType clientType, bool userChangeRequired);

        #endregion
    }
}
