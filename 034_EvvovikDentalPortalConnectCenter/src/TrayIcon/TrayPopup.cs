/*
 * Builds the bubble that pops up from the tray icon. The public constructor turns each user action
 * into a styled button, sets the header title and the message text, and wires up the optional info
 * link. Clicking a button hides the balloon through the controller passed in, then runs that
 * action's delegate. Each time the message text block changes size, the bubble height is
 * recalculated to fit within half the primary screen, and that height also becomes the start value
 * of the opening animation. The info link opens its address through Process.Start, and launch
 * errors are logged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Evvovik.Connect.Logging.Frontend.Library;
using Evvovik.Connect.Logging.Interfaces;
using System.Windows.Documents;
using System.Windows.Navigation;
using FenraNo.CustomControls;
using Evvovik.DentalPortal.ConnectCenter.GuiPrototype.Interfaces;
using Evvovik.DentalPortal.ConnectCenter.SoftwareUpdates.TrayControls;

namespace Evvovik.DentalPortal.ConnectCenter.GuiPrototype.TrayIcon
{
    public partial class TrayPopup
    {
        /// <summary>
        /// One logger, named after the declaring type, is shared by every instance.
        /// </summary>
        private static readonly IClassLogger Log = LoggerFactory.GetClassLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static readonly DependencyProperty HeaderTitleProperty = DependencyProperty.Register(
        "HeaderTitle", typeof (string), typeof (TrayPopup), new FrameworkPropertyMetadata(""));

        /// <summary>
        /// When no image is set, the header shows the badge icon from ResourceHelper.
        /// </summary>
        public static readonly DependencyProperty HeaderImageProperty = DependencyProperty.Register(
            "HeaderImage", typeof (BitmapImage), typeof (TrayPopup), new FrameworkPropertyMetadata(ResourceHelper.SiRAutoUpdateBadge45Icon));

        /// <summary>
        /// Stays null when the parameterless constructor is used on its own.
        /// </summary>
        private ITrayIconController _trayIconController;

        public TrayPopup()
        {
            InitializeComponent();
        }

        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Text für den Header")]
        public string HeaderTitle
        {
            get { return (string) GetValue(HeaderTitleProperty); }
            set { SetValue(HeaderTitleProperty, value); }
        }

        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Icon für den Header des Popups")]
        public BitmapImage HeaderImage
        {
            get { return (BitmapImage) GetValue(HeaderImageProperty); }
            set { SetValue(HeaderImageProperty, value); }
        }

        /// <summary>
        /// Chains to the parameterless constructor, so the XAML content exists before the
        /// controller is stored.
        /// </summary>
        internal TrayPopup (ITrayIconController trayIconController)
            : this()
        {
            _trayIconController = trayIconController;
        }

        public TrayPopup(string message, string title, string infoUrl, IEnumerable<TrayIconUserAction> userActions, ITrayIconController trayIconController)
            : this (trayIconController)
        {
            foreach (var action in userActions)
            {
                // A NaN width lets the button size itself to its caption, never narrower than 120.
                // The as-cast leaves Foreground null if ForegroundBrush is missing or is not a
                // SolidColorBrush.
                var myButton = new LanreLixButton
                {
                    Content = action.Caption,
                    Margin = new Thickness(5),
                    MinWidth = 120,
                    Width = double.NaN,
                    StylePattern = FenraNo.CustomControls.SiEStylePatternButton.eTextImageButton,
                    Foreground =  TryFindResource("ForegroundBrush") as SolidColorBrush
                };
              
                // Each click handler captures its own copy of the action instead of the shared
                // loop variable.
                var closureAction = action;
                myButton.Click += (sender, args) =>
                {                    
                    if (_trayIconController != null)
                    {
                        trayIconController.HideBalloon();
                    }

                    // An action without a delegate only closes the balloon.
                    if (closureAction.Action != null)
                    {
                        closureAction.Action();
                    }
                };
                SpButtons.Children.Add(myButton);

                Uri url;
                // Only a non-blank absolute URL becomes the link target; otherwise the text block
                // holding the link is collapsed.
                if(!string.IsNullOrWhiteSpace(infoUrl) && Uri.TryCreate(infoUrl, UriKind.Absolute, out url))
                {
                    HlMoreInfoUrl.NavigateUri = url;
                }
                else
                {
                    TbMoreInfoUrl.Visibility = Visibility.Collapsed;
                }
            }

            // SetCurrentValue changes the value without replacing any binding on the property.
            SetCurrentValue(HeaderTitleProperty, title);
            // The handler is attached before Text is set, so the first layout of the message
            // already runs the height calculation.
            TbMessage.SizeChanged += TbMessageSizeChanged;
            TbMessage.Text = message;
        }

        public void Close()
        {
            _trayIconController.HideBalloon();
        }

        /// <summary>
        /// Verwaltet die Begrenzung der Höhe der Bubble.
        /// </summary>
        void TbMessageSizeChanged(object sender, SizeChangedEventArgs args)
        {
            // Senders that are not a TextBlock are ignored.
            var textMessage = sender as TextBlock;
            if (textMessage != null)
            {                
                // The heights of grid rows 0 and 2 are added together, leaving row 1 as the space
                // for the scrolled message.
                var headerFooterHeight = GridInBubble.RowDefinitions[0].ActualHeight + GridInBubble.RowDefinitions[2].ActualHeight;
                
                TrayPopupScrollViewer.MaxHeight = SystemParameters.PrimaryScreenHeight/2 - headerFooterHeight; 
                var height = textMessage.ActualHeight + TbMoreInfoUrl.ActualHeight + headerFooterHeight + 20;
                // Example: with a 1080 screen and a header plus footer of 100, MaxHeight is 440. A
                // 600 message with a 20 link gives 740, which is over 540, so the height becomes
                // 540.
                if (height > TrayPopupScrollViewer.MaxHeight + headerFooterHeight)
                {
                    height = TrayPopupScrollViewer.MaxHeight + headerFooterHeight;
                }
                BubbleContainer.Height = height;
                // Keeps the animation's start frame at the same final height.
                StartEasingDoubleKeyFrame.Value = height;
            }
        }

        private void HlMoreInfoUrl_OnRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            var hyperLink = new Hyperlink();
            try
            {
                // The clicked link comes from OriginalSource, and its absolute URI is handed to
                // Process.Start.
                hyperLink = (Hyperlink) e.OriginalSource;
                System.Diagnostics.Process.Start(hyperLink.NavigateUri.AbsoluteUri);
            }
            catch (InvalidOperationException invOpEx)
            {
                Log.Log.ErrorFormat("Could not open info url in popup of software update after user clicked it. Url={0}, Exception={1}", hyperLink.NavigateUri, invOpEx);
            }
            catch (Win32Exception win32Ex)
            {
                Log.Log.ErrorFormat("Could not open info url in popup of software update after user clicked it. Url={0}, Exception={1}", hyperLink.NavigateUri, win32Ex);
            }
        }
    }
}
