/*
 * Drives the cart's submit dialog. SetSelectedOrders supplies the orders and
 * RetrieveRememberedLoginData loads a saved password hash. SubmitCommand sends the order Uids, the
 * username and a password hash to the order data service, and a typed password is hashed and takes
 * precedence over the remembered hash. On success the submitted flag blocks further submits,
 * SavePassword decides whether the stored hash is kept or cleared, and the state machine is asked
 * to continue with the orders. CancelCommand asks the state machine to cancel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.Domain.StateMachine;
using Evvovik.PortalClient.NavigationService.Commands;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;

namespace Evvovik.PortalClient.NavigationService.ViewModels
{
    /// <summary>
    /// The submit dialog of the cart: the purchaser's name and addresses, the selected orders and
    /// the password that the server checks before it places them.
    /// </summary>
    public class SubmitCartViewModel : ViewModelBase, ISubmitCartViewModel
    {
        public static readonly DependencyProperty PurchaserCompanyNameProperty =
            DependencyProperty.Register("PurchaserCompanyName", typeof(string), typeof(SubmitCartViewModel), new PropertyMetadata(null));

        public static readonly DependencyProperty PurchaserShippingAddressProperty =
            DependencyProperty.Register("PurchaserShippingAddress", typeof(Address), typeof(SubmitCartViewModel), new PropertyMetadata(null));

        public static readonly DependencyProperty PurchaserBillingAddressProperty =
            DependencyProperty.Register("PurchaserBillingAddress", typeof(Address), typeof(SubmitCartViewModel), new PropertyMetadata(null));

        public static readonly DependencyProperty PasswordProperty =
            DependencyProperty.Register("Password", typeof(string), typeof(SubmitCartViewModel), new PropertyMetadata(null));

        public static readonly DependencyProperty SavePasswordProperty =
            DependencyProperty.Register("SavePassword", typeof(bool), typeof(SubmitCartViewModel), new PropertyMetadata(false));

        private readonly IOrderData orderData;
        private ICommand submitCommand;
        private ICommand cancelCommand;

        /// <summary>
        /// The stored hash, used while the password box is left empty.
        /// </summary>
        private string rememberedPasswordHash;

        public SubmitCartViewModel(IRuntimeData runtimeData, IMessageHandler messageHandler, IOrderData orderData) : base(runtimeData, messageHandler)
        {
            this.orderData = orderData;
        }

        public string PurchaserCompanyName
        {
            get => (string)GetValue(PurchaserCompanyNameProperty);
            set => SetValue(PurchaserCompanyNameProperty, value);
        }

        public Address PurchaserShippingAddress
        {
            get => (Address)GetValue(PurchaserShippingAddressProperty);
            set => SetValue(PurchaserShippingAddressProperty, value);
        }

        public Address PurchaserBillingAddress
        {
            get => (Address)GetValue(PurchaserBillingAddressProperty);
            set => SetValue(PurchaserBillingAddressProperty, value);
        }

        public string Password
        {
            get => (string)GetValue(PasswordProperty);
            set => SetValue(PasswordProperty, value);
        }

        public bool SavePassword
        {
            get => (bool)GetValue(SavePasswordProperty);
            set => SetValue(SavePasswordProperty, value);
        }

        public List<Order> OrderList { get; private set; } = new List<Order>();

        public bool OrdersHaveBeenSubmitted { get; private set; }

        /// <summary>
        /// Both commands are created on first read and then reused, so every binding sees the same
        /// instance; CanSubmit is the submit command's enabling check.
        /// </summary>
        public ICommand SubmitCommand => submitCommand ?? (submitCommand = new AsyncRelayCommand(SubmitAsync, CanSubmit));

        public ICommand CancelCommand => cancelCommand ?? (cancelCommand = new AsyncRelayCommand(CancelAsync));

        /// <summary>
        /// Resets the submitted flag, so a dialog reused for a new selection can submit again; null
        /// becomes an empty list, which keeps CanSubmit false.
        /// </summary>
        public void SetSelectedOrders(List<Order> selectedOrderList)
        {
            OrderList = selectedOrderList ?? new List<Order>();
            OrdersHaveBeenSubmitted = false;
        }

        /// <summary>
        /// Takes the stored password hash when the user chose to keep it for submitting.
        /// </summary>
        public void RetrieveRememberedLoginData()
        {
            // All three conditions must hold: a signed-in user, that user's option to save the
            // password for submitting, and a non-empty stored hash. Otherwise the remembered hash
            // is cleared and the save option is unchecked.
            bool saved = runtimeData.User != null && runtimeData.User.SavePasswordForSubmit && !string.IsNullOrEmpty(runtimeData.UserPasswordHash);
            rememberedPasswordHash = saved ? runtimeData.UserPasswordHash : null;
            SavePassword = saved;
        }

        /// <summary>
        /// Requires at least one order, no completed submit for this selection, and either a typed
        /// password or a remembered hash; for example, two orders with an empty password box and no
        /// saved hash keep the command disabled.
        /// </summary>
        public bool CanSubmit(object parameter)
        {
            return OrderList.Count > 0 && !OrdersHaveBeenSubmitted && (!string.IsNullOrEmpty(Password) || !string.IsNullOrEmpty(rememberedPasswordHash));
        }

        /// <summary>
        /// Submits the orders with the user's name and password hash; on success the hash is kept
        /// when the user asked for it, and the dialog is closed.
        /// </summary>
        public async Task SubmitAsync(object parameter)
        {
            // A typed password always wins, so typing into the box replaces the remembered hash
            // for this submit.
            string passwordHash = string.IsNullOrEmpty(Password) ? rememberedPasswordHash : hashPassword(Password);
            ShowWaitingIndicator();
            try
            {
                SubmitCartResult result = await orderData.SubmitSelectedOrdersFromCartAsync(runtimeData.User?.Username, passwordHash, OrderList.Select(o => o.Uid).ToArray());
                if (result.Status == SubmitCartResultCode.SubmitCartSuccessful)
                {
                    OrdersHaveBeenSubmitted = true;
                    // Only a successful submit writes the stored hash: it stores the hash just
                    // used when SavePassword is set, and otherwise null, which removes any earlier
                    // saved hash.
                    runtimeData.UserPasswordHash = SavePassword ? passwordHash : null;
                    await requestStateMachineActionAsync(StateMachineActionRequest.SubmitCartSubmitted, OrderList);
                }
                else
                {
                    // A failed status only logs a warning and requests no state machine action;
                    // OrdersHaveBeenSubmitted stays false, so the user can submit again.
                    messageHandler.LogWarn(string.Format("Submitting the cart failed: {0}", result));
                }
            }
            catch (Exception ex)
            {
                messageHandler.HandleException(ex, true);
            }
            finally
            {
                // This runs after success, after failure and after a handled exception alike, so
                // the waiting indicator shown before the request is always hidden.
                HideWaitingIndicator(true);
            }
        }

        public async Task CancelAsync(object parameter)
        {
            await requestStateMachineActionAsync(StateMachineActionRequest.SubmitCartCanceled, OrderList);
        }

        /// <summary>
        /// SHA1 of the UTF-8 text as upper-case hex, the form the login keeps.
        /// </summary>
        private static string hashPassword(string password)
        {
            // The 20-byte SHA1 digest becomes 40 characters, two upper-case hex digits per byte;
            // an empty Password never reaches this method, because SubmitAsync then uses the
            // remembered hash.
            using (SHA1 sha1 = SHA1.Create())
            {
                return string.Concat(sha1.ComputeHash(Encoding.UTF8.GetBytes(password)).Select(b => b.ToString("X2")));
            }
        }
    }
}
