/*
 * Turns the current order's restorations into a list of entry view models for binding and tracks
 * which one is selected. setOrder rebuilds the list from the order sorted by SortOrder, resolving
 * one entry per restoration from the Unity container, and selects the first.
 * SetSelectedRestoration selects an entry by Uid. Each change of SelectedRestoration goes through
 * a static dependency-property callback, which passes the new entry to the
 * SelectedRestorationChanged action if one is set.
 */
using Microsoft.Practices.Unity;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Evvovik.PortalClient.NavigationService.ViewModels
{
    public class OrderRestorationsViewModel: ViewModelBase, IOrderRestorationsViewModel
    {
        private readonly IUnityContainer unityContainer;

        public static readonly DependencyProperty OrderRestorationsProperty = DependencyProperty.Register(
            nameof(OrderRestorations),
            typeof(List<IRestorationEntryViewModel>),
            typeof(OrderRestorationsViewModel),
            new PropertyMetadata(null));
        public List<IRestorationEntryViewModel> OrderRestorations
        {
            get => (List<IRestorationEntryViewModel>)GetValue(OrderRestorationsProperty);
            set => SetValue(OrderRestorationsProperty, value);
        }

        // Use a DependencyProperty as the backing store for SelectedRestoration.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty SelectedRestorationProperty = DependencyProperty.Register(
            nameof(SelectedRestoration),
            typeof(IRestorationEntryViewModel),
            typeof(OrderRestorationsViewModel),
            new PropertyMetadata(null, selectedRestorationPropertyChangedCallback));
        public IRestorationEntryViewModel SelectedRestoration
        {
            get => (IRestorationEntryViewModel)GetValue(SelectedRestorationProperty);
            set => SetValue(SelectedRestorationProperty, value);
        }

        

        /// <summary>
        /// when selected restoration changes, tell clients:
        /// </summary>       
        private static void selectedRestorationPropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            // WPF calls this only when the effective value changes, so assigning the entry that is
            // already selected raises nothing. A null new value is passed on as null.
            OrderRestorationsViewModel viewModel = dependencyObject as OrderRestorationsViewModel;
            if (viewModel.SelectedRestorationChanged != null)
            {
                IRestorationEntryViewModel value = e.NewValue as IRestorationEntryViewModel;
                viewModel.SelectedRestorationChanged(value);
            }
        }



        /// <summary>
        /// Holds a single subscriber: assigning it replaces any earlier handler, and while it is
        /// null selection changes are not reported.
        /// </summary>
        public Action<IRestorationEntryViewModel> SelectedRestorationChanged { get; set; }

        public OrderRestorationsViewModel(IRuntimeData runtimeData, IMessageHandler messageHandler, IUnityContainer unityContainer) :base(runtimeData, messageHandler) 
        {
            // An empty list is set here; setOrder replaces it with a new filled list for each
            // order, so a binding to OrderRestorations is told about the change.
            SetValue(OrderRestorationsProperty, new List<IRestorationEntryViewModel>());
            this.unityContainer = unityContainer;
        }

        protected override void setOrder(Order newValue)
        {
            base.setOrder(newValue);
            if (base.currentOrder != null)
            {
                // Entries are added to a new list, which replaces the shown list once filled.
                List<IRestorationEntryViewModel> restorations = new List<IRestorationEntryViewModel>();
                // OrderBy is a stable sort. SortOrder values 3, 1, 2 give entries in the order 1,
                // 2, 3, and entries with equal values keep their order from the order's list.
                foreach(Restoration r in base.currentOrder.Restorations.OrderBy(r => r.SortOrder))
                {
                    IRestorationEntryViewModel entryVM = unityContainer.Resolve<IRestorationEntryViewModel>();
                    // Each entry is initialised with its restoration before it is added to the
                    // list.
                    entryVM.InitWithRestoration(r);
                    restorations.Add(entryVM);
                }
                OrderRestorations = restorations;
                // Selects the first entry after sorting, or null when the order has no
                // restorations. Either result reaches SelectedRestorationChanged if it differs
                // from the previous selection.
                SelectedRestoration = OrderRestorations.FirstOrDefault();
            }
            else
            {
                // With no order the list is emptied; SelectedRestoration is not set in this
                // branch.
                OrderRestorations = new List<IRestorationEntryViewModel>();
            }
        }

        public void SetSelectedRestoration(Restoration restoration)
        {
            // Matches by Uid because the list holds entry view models rather than the restorations
            // themselves. Find yields null when no entry has that Uid, and that null becomes the
            // selection.
            SelectedRestoration = OrderRestorations.Find(r => r.Uid.Equals(restoration.Uid));
        }
    }
}
