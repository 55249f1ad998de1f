/*
 * Shows restoration data for one order. SetOrder stores the order, sets PatientName and a title,
 * and subscribes to the order's upload info so that each of its property changes reruns
 * updateUploadState. ExitCommand runs CloseViewAsync, which removes that subscription before
 * asking the state machine to go back. SetOrder must therefore have run with a non-null order
 * before the view is closed.
 */
using Microsoft.Practices.Unity;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Helper;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.Domain.StateMachine;
using Evvovik.PortalClient.NavigationService.Commands;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Xps.Packaging;

namespace Evvovik.PortalClient.NavigationService.ViewModels
{
    public class RestorationDataViewModel : ToothSelectorViewModelBase, IRestorationDataViewModel
    {
        #region ExitCommand
        private ICommand exitCommand;
        public ICommand ExitCommand
        {
            get
            {
                // Created on first read and then cached, so bindings share one command instance.
                return exitCommand ?? (exitCommand = new AsyncRelayCommand(this.CloseViewAsync));
            }
        }
        public static readonly DependencyProperty PatientNameProperty = DependencyProperty.Register(
            nameof(PatientName),
            typeof(string),
            typeof(RestorationDataViewModel),
            new PropertyMetadata(string.Empty));
        public string PatientName
        {
            get => (string)GetValue(PatientNameProperty);
            set => SetValue(PatientNameProperty, value);
        }

        #endregion
        public RestorationDataViewModel(IRuntimeData runtimeData, IMessageHandler messageHandler, IToothHelper toothHelper, IUnityContainer unityContainer) : base(runtimeData, messageHandler, toothHelper, unityContainer)
        {
        }

        public async Task CloseViewAsync(object obj = null)
        {
            // Detaching first stops the order's upload info from calling back into this view model
            // after it has left the view.
            currentOrder.OrderUploadInfo.PropertyChanged -= order_PropertyChanged;
            await requestStateMachineActionAsync(StateMachineActionRequest.Back);
        }



        private void order_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            updateUploadState();
        }

        public void SetOrder(Order order)
        {

            base.setOrder(order);
            if (base.currentOrder != null)
            {
                currentOrder.OrderUploadInfo.PropertyChanged += order_PropertyChanged;

                PatientName = currentOrder.PatientName;
                
                // Anonymized patients get a fixed headline that contains no name.
                if (currentOrder.Patient.IsAnonymized )
                {
                    TitleText = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ORDERHANDLING_HEADLINE_RESTORATIONDATA_ANONYMIZED);
                }
                else
                {
                    string patientName = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ORDERHANDLING_HEADLINE_RESTORATIONDATA);

                    // Every {PATIENTNAME} placeholder in the resource text is replaced. For
                    // example, the text "Data: {PATIENTNAME}" with PatientName "Patient 7" gives
                    // "Data: Patient 7". A null PatientName removes the placeholder.
                    TitleText = patientName.Replace("{PATIENTNAME}", PatientName);
                }
            }

        }
    }
}
