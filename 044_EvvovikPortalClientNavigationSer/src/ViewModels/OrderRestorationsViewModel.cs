/*
 * Holds the restorations of the current order as a list of entry view models and tracks which one
 * is selected. Setting an order rebuilds the list from container-resolved entries, sorted by each
 * restoration's SortOrder, and selects the first one. Every change of selection is forwarded
 * through the SelectedRestorationChanged delegate, so a listener registered before the order is
 * set also hears about that initial selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Unity;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;

namespace Evvovik.PortalClient.NavigationService.ViewModels
{
    public class OrderRestorationsViewModel : ViewModelBase, IOrderRestorationsViewModel
    {
        #region public dependency properties

        public static readonly DependencyProperty OrderRestorationsProperty = DependencyProperty.Register( "OrderRestorations", typeof( List<IRestorationEntryViewModel> ), typeof( OrderRestorationsViewModel ), new PropertyMetadata( null ) );

        public List<IRestorationEntryViewModel> OrderRestorations
        {
            get
            {
                return (List<IRestorationEntryViewModel>)GetValue( OrderRestorationsProperty );
            }
            set
            {
                SetValue( OrderRestorationsProperty, value );
            }
        }

        public static readonly DependencyProperty SelectedRestorationProperty = DependencyProperty.Register( "SelectedRestoration", typeof( IRestorationEntryViewModel ), typeof( OrderRestorationsViewModel ), new PropertyMetadata( null, selectedRestorationPropertyChangedCallback ) );

        public IRestorationEntryViewModel SelectedRestoration
        {
            get
            {
                return (IRestorationEntryViewModel)GetValue( SelectedRestorationProperty );
            }
            set
            {
                SetValue( SelectedRestorationProperty, value );
            }
        }

        /// <summary>
        /// Runs only when the effective value of SelectedRestoration changes, so assigning the same
        /// entry again does not call the delegate. A null NewValue, as when nothing matches or the
        /// list is empty, is passed on as null.
        /// </summary>
        private static void selectedRestorationPropertyChangedCallback( DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e )
        {
            var viewModel = dependencyObject as OrderRestorationsViewModel;
            if ( viewModel.SelectedRestorationChanged != null )
            {
                var restorationViewModel = e.NewValue as IRestorationEntryViewModel;
                viewModel.SelectedRestorationChanged.Invoke( restorationViewModel );
            }
        }

        #endregion

        private readonly IUnityContainer unityContainer;

        public OrderRestorationsViewModel( IRuntimeData runtimeData, IMessageHandler messageHandler, IUnityContainer unityContainer )
            : base( runtimeData, messageHandler )
        {
            // Starts with an empty list so OrderRestorations is never null and Find in
            // SetSelectedRestoration works before any order is set.
            SetValue( OrderRestorationsProperty, new List<IRestorationEntryViewModel>() );

            this.unityContainer = unityContainer;
        }

        protected override void setOrder( Order newValue )
        {
            base.setOrder( newValue );

            if( currentOrder != null )
            {
                OrderRestorations = new List<IRestorationEntryViewModel>();
                // Entries are added in ascending SortOrder, e.g. restorations with SortOrder 3, 1,
                // 2 appear as 1, 2, 3. This order also decides which entry becomes the default
                // selection.
                foreach ( var restoration in currentOrder.Restorations.OrderBy( r => r.SortOrder ) )
                {
                    var restorationEntryVM = this.unityContainer.Resolve<IRestorationEntryViewModel>();
                    restorationEntryVM.InitWithRestoration( restoration );
                    OrderRestorations.Add( restorationEntryVM );
                }

                // FirstOrDefault yields null for an order without restorations, which clears the
                // selection.
                SelectedRestoration = OrderRestorations.FirstOrDefault();
            }
            else
            {
                OrderRestorations = new List<IRestorationEntryViewModel>();
            }
        }

        public Action<IRestorationEntryViewModel> SelectedRestorationChanged { get; set; }

        public void SetSelectedRestoration( Restoration restoration )
        {
            // Matches by Uid rather than by reference, because the list holds entry view models,
            // not Restoration objects. If nothing matches, the selection becomes null.
            SelectedRestoration = OrderRestorations.Find( r => r.Uid.Equals( restoration.Uid ) ); ;
        }

    }
}
