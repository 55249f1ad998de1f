/*
 * Extends the order-model purchase view model with two WPF dependency properties for binding:
 * whether the model is bought and the lab's comment. Any change of the comment, from a binding or
 * from code, runs a static callback that passes the new text to the CommentChanged delegate if one
 * is set.
 */
using System;
using System.Windows;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;

namespace Evvovik.PortalClient.NavigationService.ViewModels
{
    /// <summary>
    /// The lab's accept or decline dialog: the order-model purchase of PurchaseOrderModelViewModel,
    /// plus the lab's comment and whether the model is bought with the acceptance.
    /// </summary>
    public class AcceptOrDeclineOrderViewModel : PurchaseOrderModelViewModel, IAcceptOrDeclineOrderViewModel
    {
        /// <summary>
        /// Defaults to false, so the model is not bought unless the user sets it.
        /// </summary>
        public static readonly DependencyProperty PurchaseModelProperty =
            DependencyProperty.Register("PurchaseModel", typeof(bool), typeof(AcceptOrDeclineOrderViewModel), new PropertyMetadata(false));

        /// <summary>
        /// Defaults to null. WPF runs the callback only when the value actually changes, so
        /// assigning the same text again does not call CommentChanged.
        /// </summary>
        public static readonly DependencyProperty CommentProperty =
            DependencyProperty.Register("Comment", typeof(string), typeof(AcceptOrDeclineOrderViewModel), new PropertyMetadata(null, commentChangedCallback));

        public AcceptOrDeclineOrderViewModel(IRuntimeData runtimeData, IMessageHandler messageHandler, IInLabOrderData inLabOrderData,
            IFileTransferData fileTransferData, IStreamingFileTransferData streamingFileTransferData, IInfiniDentData infiniDentData)
            : base(runtimeData, messageHandler, inLabOrderData, fileTransferData, streamingFileTransferData, infiniDentData)
        {
        }

        /// <summary>
        /// WPF bindings call GetValue and SetValue directly and skip these wrappers, so any logic
        /// on change belongs in the callback, not here.
        /// </summary>
        public bool PurchaseModel
        {
            get => (bool)GetValue(PurchaseModelProperty);
            set => SetValue(PurchaseModelProperty, value);
        }

        public string Comment
        {
            get => (string)GetValue(CommentProperty);
            set => SetValue(CommentProperty, value);
        }

        /// <summary>
        /// Called with the new text on every change of the comment.
        /// </summary>
        public Action<string> CommentChanged { get; set; }

        private static void commentChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            if (dependencyObject is AcceptOrDeclineOrderViewModel viewModel)
            {
                // When the comment is cleared to null, the delegate receives null.
                viewModel.CommentChanged?.Invoke(e.NewValue as string);
            }
        }
    }
}
