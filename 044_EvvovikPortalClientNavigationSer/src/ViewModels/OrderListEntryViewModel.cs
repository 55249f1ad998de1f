/*
 * Represents one order list row as a dependency object. It records the attached order's Uid,
 * exposes the check and fade flags as dependency properties, and owns eight action button view
 * models whose commands the owning list assigns. A change of IsChecked reaches the
 * IsCheckedChanged action through the static property callback, so the owning list can react to
 * each row's check mark.
 */
using System;
using System.Windows;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;

namespace Evvovik.PortalClient.NavigationService.ViewModels
{
    /// <summary>
    /// One row of an order list: the order, its check mark and its action buttons.
    /// </summary>
    public class OrderListEntryViewModel : ViewModelBase, IOrderListEntryViewModel
    {
        /// <summary>
        /// WPF invokes the registered callback only when the effective value really changes, so
        /// setting IsChecked to its current value does not call IsCheckedChanged.
        /// </summary>
        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.Register("IsChecked", typeof(bool), typeof(OrderListEntryViewModel), new PropertyMetadata(false, isCheckedChangedCallback));

        public static readonly DependencyProperty SetFadingSwitchProperty =
            DependencyProperty.Register("SetFadingSwitch", typeof(bool), typeof(OrderListEntryViewModel), new PropertyMetadata(false));

        public OrderListEntryViewModel(IRuntimeData runtimeData, IMessageHandler messageHandler) : base(runtimeData, messageHandler)
        {
        }

        public Guid AttachedOrderUid { get; set; }

        public bool IsChecked
        {
            get => (bool)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }

        public bool SetFadingSwitch
        {
            get => (bool)GetValue(SetFadingSwitchProperty);
            set => SetValue(SetFadingSwitchProperty, value);
        }

        /// <summary>
        /// Called after each change of the check mark (the cart updates its "all checked" marker).
        /// </summary>
        public Action IsCheckedChanged { get; set; }

        /// <summary>
        /// Each action starts without a command and is therefore invisible; only the actions that a
        /// list gives a command appear in the row.
        /// </summary>
        public IOrderListActionViewModel ChatActionViewModel { get; } = new OrderListActionViewModel();
        public IOrderListActionViewModel EditOrderActionViewModel { get; } = new OrderListActionViewModel();
        public IOrderListActionViewModel ShowWorkticketActionViewModel { get; } = new OrderListActionViewModel();
        public IOrderListActionViewModel DownloadCaseActionViewModel { get; } = new OrderListActionViewModel();
        public IOrderListActionViewModel OrderModelActionViewModel { get; } = new OrderListActionViewModel();
        public IOrderListActionViewModel DeleteOrderActionViewModel { get; } = new OrderListActionViewModel();
        public IOrderListActionViewModel RedirectOrderActionViewModel { get; } = new OrderListActionViewModel();
        public IOrderListActionViewModel ShowOrderActionViewModel { get; } = new OrderListActionViewModel();

        /// <summary>
        /// A null order gives AttachedOrderUid the value Guid.Empty and sets CurrentOrder to null.
        /// </summary>
        public void InitWithOrder(Order order)
        {
            AttachedOrderUid = order?.Uid ?? Guid.Empty;
            CurrentOrder = order;
        }

        /// <summary>
        /// The callback must be static because dependency property metadata requires it; the cast
        /// recovers the instance whose IsChecked changed.
        /// </summary>
        private static void isCheckedChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((OrderListEntryViewModel)d).IsCheckedChanged?.Invoke();
        }
    }
}
