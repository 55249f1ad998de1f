/*
 * Keeps the maximized main window's content clear of the Windows 10 touch keyboard. After the
 * first touch on the main window, a 50 ms dispatcher timer polls for the keyboard's window. When
 * that window spans the same width and left edge as the main window's client area, its height
 * becomes bottom padding on the main window and focus returns to the text box being edited;
 * otherwise the padding is removed. The singleton only hooks in when the Fluent control style and
 * Windows 10 are active and a main window exists at construction, so it must first be reached
 * after the main window is set.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using FenraNo.Diagnostics;
using FenraNo.Helpers;

namespace FenraNo.Manager
{
    public class LanreLixTouchKeyboardManager : DependencyObject
    {
        #region Dependency properties

        public static readonly DependencyProperty IsTouchKeyboardVisibleProperty =
            DependencyProperty.Register("IsTouchKeyboardVisible",
                typeof(bool),
                typeof(LanreLixTouchKeyboardManager),
                new FrameworkPropertyMetadata(default(bool), IsTouchKeyboardVisiblePropertyChanged));

        /// <summary>
        /// Static event, raised with the manager as sender and null args each time
        /// IsTouchKeyboardVisible changes value.
        /// </summary>
        public static event EventHandler IsTouchKeyboardVisibleChanged;

        private void OnIsTouchKeyboardVisibleChanged()
        {
            if (IsTouchKeyboardVisibleChanged != null)
            {
                IsTouchKeyboardVisibleChanged(this, null);
            }
        }

        public bool IsTouchKeyboardVisible
        {
            get
            {
                return (bool)this.GetValue(IsTouchKeyboardVisibleProperty);
            }
            set
            {
                this.SetValue(IsTouchKeyboardVisibleProperty, value);
            }
        }

        /// <summary>
        /// Text box that had focus when the keyboard padding was last applied. Focus is returned to
        /// it when a later pop-out finds no text box focused.
        /// </summary>
        private TextBox _focusedTextBox;

        public TextBox FocusedTextBox
        {
            get
            {
                return _focusedTextBox;
            }
            set
            {
                _focusedTextBox = value;
            }
        }

        /// <summary>
        /// WPF calls this only when the value actually changes, so setting true on every poll
        /// raises the event once per transition. The boxed bool is never null, so the check always
        /// passes.
        /// </summary>
        private static void IsTouchKeyboardVisiblePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            LanreLixTouchKeyboardManager touchKeyboardManager = sender as LanreLixTouchKeyboardManager;
            if (null != touchKeyboardManager && null != e.NewValue)
            {
                touchKeyboardManager.OnIsTouchKeyboardVisibleChanged();
            }
        }

        public double TouchKeyboardHeight
        {
            get
            {
                return (double)base.GetValue(TouchKeyboardHeightProperty);
            }
            set
            {
                base.SetValue(TouchKeyboardHeightProperty, value);
            }
        }

        /// <summary>
        /// Has no change callback. It is set on each poll that detects the keyboard, before the
        /// padding is applied.
        /// </summary>
        public static readonly DependencyProperty TouchKeyboardHeightProperty =
            DependencyProperty.Register(
                name: "TouchKeyboardHeight",
                propertyType: typeof(double),
                ownerType: typeof(LanreLixTouchKeyboardManager),
                typeMetadata: new FrameworkPropertyMetadata(defaultValue: .0, propertyChangedCallback: null));

        #endregion

        #region Fields

        /// <summary>
        /// Because this is true, a maximized window with a border is handled like a borderless one,
        /// with the border offset subtracted from the keyboard height.
        /// </summary>
        private readonly bool SupportMaximizedWithBorderMode = true;

        private readonly TimeSpan PollInterval = TimeSpan.FromMilliseconds(50);

        /// <summary>
        /// FindWindowEx first looks for a top-level window of this class, then for a child matching
        /// the next class and title.
        /// </summary>
        private const string TabTipParentWindowClassWin10 = "ApplicationFrameWindow";

        private const string TabTipWindowClassWin10 = "Windows.UI.Core.CoreWindow";

        private const string TabTipWindowNameWin10 = "Microsoft Text Input Application";

        /// <summary>
        /// Allowed difference when comparing widths and left edges, and also subtracted from the
        /// measured height.
        /// </summary>
        private const double CoordsTolerance = 1;

        private DispatcherTimer _pollingTimer;

        /// <summary>
        /// True when a text box held focus at pop-out; it tells UndoTouchKeyboardPopOut to move
        /// focus to the main window.
        /// </summary>
        private bool _canClearFocus;

        #endregion

        #region Properties

        private static LanreLixTouchKeyboardManager _instance;

        /// <summary>
        /// Creates the instance through InitInstance on first access.
        /// </summary>
        [SuppressMessage("ReSharper", "ConvertIfStatementToNullCoalescingAssignment")]
        public static LanreLixTouchKeyboardManager Instance
        {
            get
            {
                if (null == _instance)
                {
                    InitInstance();
                }

                return _instance;
            }
        }

        /// <summary>
        /// Applies a keyboard height as the main window's bottom padding. Thickness is a struct, so
        /// the copy is changed and then assigned back. Nothing happens when the padding already
        /// equals the height, so steady polls cause no relayout and no focus moves.
        /// </summary>
        private void HandleTouchKeyboardPopOut(int popOutHeight)
        {
            if (null == Application.Current.MainWindow)
            {
                return;
            }

            var padding = Application.Current.MainWindow.Padding;
            if (padding.Bottom != popOutHeight)
            {
                padding.Bottom                        = popOutHeight;
                Application.Current.MainWindow.Padding = padding;

                // Focus previous element after resizing
                var currentFocusElement = Keyboard.FocusedElement;
                // If a text box has focus it is remembered. Otherwise focus may have been lost
                // during the resize, and the last remembered text box gets it back.
                if (currentFocusElement is TextBox)
                {
                    _canClearFocus   = true;
                    FocusedTextBox = currentFocusElement as TextBox;
                }
                else
                {
                    _canClearFocus = false;
                    if (null != FocusedTextBox)
                    {
                        Keyboard.Focus(FocusedTextBox);
                    }
                }

                (Keyboard.FocusedElement as FrameworkElement)?.BringIntoView();

                IsTouchKeyboardVisible = true;
            }
        }

        /// <summary>
        /// Sets the bottom padding to zero, whatever set it, and acts only when the padding is not
        /// already zero.
        /// </summary>
        private void UndoTouchKeyboardPopOut()
        {
            if (null == Application.Current.MainWindow)
            {
                return;
            }

            var padding = Application.Current.MainWindow.Padding;
            if (padding.Bottom != 0)
            {
                padding.Bottom                        = 0;
                Application.Current.MainWindow.Padding = padding;

                IsTouchKeyboardVisible = false;

                if (_canClearFocus)
                {
                    // Focus window after resizing
                    Keyboard.Focus(Application.Current.MainWindow);
                }
            }
        }

        #endregion

        #region Construction

        /// <summary>
        /// Each early return leaves an instance that never polls. InitInstance creates the instance
        /// only once, so these checks are not repeated later.
        /// </summary>
        private LanreLixTouchKeyboardManager()
        {
            // Only valid for Fluent design control style
            if (LanreLixThemeSettings.CurrentControlStyle != EControlStyle.Fluent)
            {
                return;
            }

            // Only valid for Win10
            if (LanreLixWin32Helper.GetWinVersion() != LanreLixWin32Helper.WinVersion.Win10)
            {
                return;
            }

            // Wait for first TouchDown event and then start polling
            if (null != Application.Current.MainWindow)
            {
                // Polling starts on the first touch, not at construction.
                Application.Current.MainWindow.TouchDown += OnMainWindowTouchDown;
            }
            else
            {
                LanreLixLogger.DevError("LanreLixTouchKeyboardManager not correctly initialized, MainWindow not present");
            }
        }

        /// <summary>
        /// Call this after Application.Current.MainWindow exists; an earlier call creates an
        /// instance that stays inactive.
        /// </summary>
        public static void InitInstance()
        {
            if (null == _instance)
            {
                _instance = new LanreLixTouchKeyboardManager();
            }
        }

        #endregion

        #region Event handlers

        private void OnMainWindowTouchDown(object sender, TouchEventArgs e)
        {
            // The handler then unsubscribes, so later touches do not restart polling.
            StartPolling();

            Application.Current.MainWindow.TouchDown -= OnMainWindowTouchDown;
        }

        #endregion

        #region Timer

        /// <summary>
        /// The timer and its Tick handler are created once and reused on restart, so the handler is
        /// never attached twice. A DispatcherTimer ticks on the dispatcher thread, so the tick can
        /// touch the window and keyboard focus.
        /// </summary>
        private void StartPolling()
        {
            if (_pollingTimer?.IsEnabled ?? false)
            {
                return;
            }

            if (null == _pollingTimer)
            {
                _pollingTimer      = new DispatcherTimer();
                _pollingTimer.Tick += (sender, args) => { CheckTouchKeyboardStateWin10(); };
            }

            _pollingTimer.Interval = PollInterval;
            _pollingTimer.Start();
        }

        /// <summary>
        /// Each tick ends in one of two outcomes: undo the padding and mark the keyboard hidden, or
        /// measure the keyboard and apply its height.
        /// </summary>
        private void CheckTouchKeyboardStateWin10()
        {
            var mainWindow = Application.Current.MainWindow;
            if (null == mainWindow)
            {
                return;
            }

            var isMaximized = mainWindow.WindowState == WindowState.Maximized;
            var hasBorder   = isMaximized && mainWindow.WindowStyle != WindowStyle.None;

            // A window that is not maximized gets no padding. With SupportMaximizedWithBorderMode
            // true, the border part of this condition never applies.
            if (!isMaximized || ((hasBorder) && !SupportMaximizedWithBorderMode))
            {
                // Normal TouchKeyboard workflow in Windows
                UndoTouchKeyboardPopOut();
                IsTouchKeyboardVisible = false;
                return;
            }

            // find the parent window of the TabTip element
            var tabTipParentWindowHandle = LanreLixWin32Helper.FindWindowEx(IntPtr.Zero, IntPtr.Zero, TabTipParentWindowClassWin10, null);

            // Stays IntPtr.Zero when no parent window is found, and the geometry steps below then
            // run with that handle.
            IntPtr tabTipWindowHandle = IntPtr.Zero;

            // if the parent window is found
            if (tabTipParentWindowHandle.ToInt32() != 0)
            {
                // find the actual TabTip element in it
                tabTipWindowHandle = LanreLixWin32Helper.FindWindowEx(tabTipParentWindowHandle, IntPtr.Zero, TabTipWindowClassWin10, TabTipWindowNameWin10);

                // if the TabTip element is not found, mark the touch keyboard as hidden
                if (tabTipWindowHandle.ToInt32() == 0)
                {
                    UndoTouchKeyboardPopOut();
                    IsTouchKeyboardVisible = false;
                    return;
                }
            }

            // get the parent window geometry
            var mainWindowRect = LanreLixWin32Helper.GetClientRectScreenCoords(mainWindow);

            // get the TabTip element geometry
            LanreLixWin32Helper.GetWindowRect(tabTipWindowHandle, out var tabTipRect);

            // Example: a client area at left 0 and width 1920 with a keyboard at left 0 and width
            // 1920 passes the check. A keyboard 800 wide, or one starting at left 560, differs by
            // more than CoordsTolerance, so the padding is removed.
            var tabTipSystemWindowsRect = tabTipRect.ToSystemWindowsRect();

            // if differences between the parent and the TabTip window geometries are fine
            // this means that the TabTip window is opened above our parent window, and
            // the touch keyboard is marked as visible
            if (Math.Abs(mainWindowRect.Width - tabTipSystemWindowsRect.Width) > CoordsTolerance || Math.Abs(mainWindowRect.Left - tabTipSystemWindowsRect.Left) > CoordsTolerance)
            {
                UndoTouchKeyboardPopOut();
                IsTouchKeyboardVisible = false;
                return;
            }

            double borderOffset = 0;
            // For a bordered window, the distance from the client area's bottom to the primary
            // screen height is taken off. Example: screen height 1080, client bottom 1072 and
            // keyboard height 350 give 350 - 8 - 1 = 341.
            if (SupportMaximizedWithBorderMode & hasBorder)
            {
                borderOffset = SystemParameters.PrimaryScreenHeight - mainWindowRect.Bottom;
            }

            // Substract 1 to ensure correct touch keyboard state after Windows keyboard close animation
            TouchKeyboardHeight = tabTipSystemWindowsRect.Height - borderOffset - CoordsTolerance;
            // The cast truncates, so a height of 299.6 becomes padding of 299. For a borderless
            // window, a keyboard 301 high gives 301 - 0 - 1 = 300.
            HandleTouchKeyboardPopOut((int)TouchKeyboardHeight);

            // Set even when HandleTouchKeyboardPopOut returned early because the padding already
            // matched.
            IsTouchKeyboardVisible = true;
            return;
        }

        #endregion
    }
}
