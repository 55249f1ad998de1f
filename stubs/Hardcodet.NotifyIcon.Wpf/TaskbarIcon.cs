// Stands for Hardcodet's TaskbarIcon (the Windows shell tray icon for WPF). The shell's notification area
// is a part of Windows, so this plain stand-in keeps the icon's settings and commands, and shows a custom
// balloon in a WPF popup at the bottom right of the screen until it is closed or its timeout ends.
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;

namespace Hardcodet.Wpf.TaskbarNotification
{
    public enum BalloonIcon { None, Info, Warning, Error }

    public class TaskbarIcon : FrameworkElement, IDisposable
    {
        public static readonly RoutedEvent TrayRightMouseDownEvent = EventManager.RegisterRoutedEvent(
            "TrayRightMouseDown", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(TaskbarIcon));

        private Popup _balloonPopup;
        private DispatcherTimer _balloonTimer;

        public System.Drawing.Icon Icon { get; set; }
        public ICommand LeftClickCommand { get; set; }
        public ICommand DoubleClickCommand { get; set; }
        public UIElement TrayToolTip { get; set; }

        /// <summary>The balloon that is shown, if any.</summary>
        public UIElement CustomBalloon { get { return _balloonPopup == null ? null : _balloonPopup.Child; } }

        public event RoutedEventHandler TrayRightMouseDown
        {
            add { AddHandler(TrayRightMouseDownEvent, value); }
            remove { RemoveHandler(TrayRightMouseDownEvent, value); }
        }

        /// <summary>Shows balloon; a timeout (milliseconds) closes it, null leaves it open.</summary>
        public void ShowCustomBalloon(UIElement balloon, PopupAnimation animation, int? timeout)
        {
            CloseBalloon();
            _balloonPopup = new Popup
            {
                Child = balloon,
                PopupAnimation = animation,
                AllowsTransparency = true,
                StaysOpen = true,
                Placement = PlacementMode.AbsolutePoint,
                HorizontalOffset = SystemParameters.WorkArea.Right,
                VerticalOffset = SystemParameters.WorkArea.Bottom,
                IsOpen = true
            };
            if (timeout.HasValue)
            {
                _balloonTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(timeout.Value) };
                _balloonTimer.Tick += (s, e) => CloseBalloon();
                _balloonTimer.Start();
            }
        }

        public void CloseBalloon()
        {
            if (_balloonTimer != null)
            {
                _balloonTimer.Stop();
                _balloonTimer = null;
            }
            if (_balloonPopup != null)
            {
                _balloonPopup.IsOpen = false;
                _balloonPopup.Child = null;
                _balloonPopup = null;
            }
        }

        public void Dispose()
        {
            CloseBalloon();
        }
    }
}
