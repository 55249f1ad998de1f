/*
 * Shows the restorations of one order under a title built from the patient's name, and leaves that
 * view through a state machine request. SetOrder attaches a handler to the order's upload info so
 * that each property change there calls updateUploadState. CloseViewAsync detaches that handler
 * before asking the state machine for the order data view.
 */
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Unity;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Helper;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.Domain.StateMachine;
using Evvovik.PortalClient.NavigationService.Commands;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;

namespace Evvovik.PortalClient.NavigationService.ViewModels
{
    public class RestorationDataViewModel : ToothSelectorViewModelBase, IRestorationDataViewModel
    {
        #region public dependency properties

        public static readonly DependencyProperty PatientNameProperty = DependencyProperty.Register( "PatientName", typeof( string ), typeof( RestorationDataViewModel ), new PropertyMetadata( string.Empty ) );

        public string PatientName
        {
            get
            {
                return (string)GetValue( PatientNameProperty );
            }
            set
            {
                SetValue( PatientNameProperty, value );
            }
        }

        #endregion

        #region public ICommands
        private ICommand exitCommand;
        public ICommand ExitCommand
        {
            get
            {
                // Created on first access and cached, so bindings always get the same command
                // instance.
                return exitCommand ?? ( exitCommand = new AsyncRelayCommand( CloseViewAsync ) );
            }
        }
        #endregion

        public RestorationDataViewModel( IRuntimeData runtimeData, IMessageHandler messageHandler, IToothHelper toothHelper, IUnityContainer unityContainer )
            : base( runtimeData, messageHandler, toothHelper, unityContainer )
        {
            
        }

        public async Task CloseViewAsync( object obj = null )
        {
            // Removes the handler added in SetOrder before the state machine changes view. It
            // reads currentOrder, so SetOrder with a non-null order must have run first.
            currentOrder.OrderUploadInfo.PropertyChanged -= order_PropertyChanged;
            await requestStateMachineActionAsync( StateMachineActionRequest.OrderDataRequested );
        }

        private void order_PropertyChanged( object sender, System.ComponentModel.PropertyChangedEventArgs e )
        {
            updateUploadState();
        }

        public void SetOrder( Domain.Model.Order order )
        {
            base.setOrder( order );

            if ( currentOrder != null )
            {
                // The handler stays attached until CloseViewAsync runs, and each call here adds
                // another subscription.
                currentOrder.OrderUploadInfo.PropertyChanged += order_PropertyChanged;

                PatientName = currentOrder.PatientName;

                // Anonymized patients get a fixed caption, so their name is not put into the
                // title.
                if ( currentOrder.Patient.IsAnonymized )
                {
                    TitleText = PortalClientResourceManager.Instance.GetResourceString( PortalClientResourceManager.SiEStringResource.RestorationList_FromAnonymizedOrder );
                }
                else
                {
                    var titleString = PortalClientResourceManager.Instance.GetResourceString( PortalClientResourceManager.SiEStringResource.RestorationList_ViewCaption );
                    // Every occurrence of the {PATIENTNAME} placeholder is replaced. If the
                    // resource string has none, the caption is used unchanged.
                    TitleText = titleString.Replace( "{PATIENTNAME}", PatientName );
                }
            }
        }
    }
}
