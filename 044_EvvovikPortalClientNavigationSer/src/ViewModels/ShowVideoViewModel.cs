/*
 * Exposes a single bindable Uri, FileName, for a video view, with a default of null.
 */
using System;
using System.Windows;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;

namespace Evvovik.PortalClient.NavigationService.ViewModels
{
    public class ShowVideoViewModel : ViewModelBase, IShowVideoViewModel
    {
        public static readonly DependencyProperty FileNameProperty =
            DependencyProperty.Register("FileName",
                                        typeof (Uri),
                                        typeof (ShowVideoViewModel),
                                        new PropertyMetadata(null));

        public Uri FileName
		{
			get
			{
                return (Uri)GetValue(FileNameProperty);
			}
			set
			{
                SetValue(FileNameProperty, value);
			}
		}

        /// <summary>
        /// The constructor only forwards runtimeData and messageHandler to ViewModelBase and adds
        /// no state of its own.
        /// </summary>
        public ShowVideoViewModel(IRuntimeData runtimeData, IMessageHandler messageHandler) :
            base(runtimeData, messageHandler)
		{
		}
    }
}
