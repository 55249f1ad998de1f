using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using FenraNo.Touch;
using System;
using System.Diagnostics;

namespace FenraNo.Manager
{
    /// <summary>
    /// Implements the LanreLixTouchManager.
    /// </summary>
    public class LanreLixTouchManager : DependencyObject
    {
        #region Private Fields

        // Fängt bei 0 an, deshalb ist > 0 gleichbedeutend damit. Wer auch immer sich MAXIMUMTOUCHES ausgedacht hat.
        private static readonly bool isTouchAttached = GetSystemMetrics(SM_MAXIMUMTOUCHES) > 0;

        /// <summary>
        /// Default comes from the hardware check at type load; it is true when the system reports
        /// any touch points.
        /// </summary>
        private static readonly DependencyPropertyKey IsTouchInputActivePropertyKey = DependencyProperty.RegisterReadOnly(
            "IsTouchInputActive", typeof(bool), typeof(LanreLixTouchManager),
            new FrameworkPropertyMetadata(isTouchAttached));
        #endregion Private Fields        
        #region Public Fields

        /// <summary>
        /// Identifies the <see cref="IsTouchInputActive"/>-Property.
        /// </summary>
        public static readonly DependencyProperty IsTouchInputActiveProperty = IsTouchInputActivePropertyKey.DependencyProperty;

        /// <summary>
        /// Identifies the <see cref="IsDynamicTouchEnabled"/>-Property.
        /// </summary>
        public static readonly DependencyProperty IsDynamicTouchEnabledProperty = DependencyProperty.Register(
            nameof(IsDynamicTouchEnabled), typeof(bool), typeof(LanreLixTouchManager),
            new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Identifies the <see cref="IsTouchOptimizationEnabled"/>-Property.
        /// </summary>
        private static readonly DependencyPropertyKey IsTouchOptimizationEnabledPropertyKey = DependencyProperty.RegisterReadOnly(
            "IsTouchOptimizationEnabled", typeof(bool), typeof(LanreLixTouchManager),
            new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Identifies the <see cref="IsTouchOptimizationEnabled"/>-Property.
        /// </summary>
        public static readonly DependencyProperty IsTouchOptimizationEnabledProperty = IsTouchOptimizationEnabledPropertyKey.DependencyProperty;

        /// <summary>
        /// Identifies the <see cref="IsTouchPositionRefreshNeeded"/>-Property.
        /// </summary>
        public static readonly DependencyProperty IsTouchPositionRefreshNeededProperty = DependencyProperty.Register(
            nameof(IsTouchPositionRefreshNeeded), typeof(bool), typeof(LanreLixTouchManager),
            new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Identifies the DoubleTapCommand attached property.
        /// </summary>
        public static readonly DependencyProperty DoubleTapCommandProperty = DependencyProperty.RegisterAttached(
            "DoubleTapCommand", typeof(ICommand), typeof(LanreLixTouchManager) ,
            new FrameworkPropertyMetadata(null, OnDoubleTapCommandChanged));

        #endregion Public Fields        
        #region Constructors

        /// <summary>
        /// Initializes the <see cref="LanreLixTouchManager"/> class.
        /// </summary>
        private LanreLixTouchManager()
        {}

        #endregion Constructors
        #region Public-Properties

        /// <summary>
        /// Gets a value indicating whether the current input mode is touch.
        /// </summary>
        public bool IsTouchInputActive
        {
            get { return (bool)GetValue(IsTouchInputActiveProperty); }
            private set { SetValue(IsTouchInputActivePropertyKey, value); }
        }
        #endregion Public-Properties
        #region Manager-Properties

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="IsTouchOptimizationEnabled"/> can be changed dynamically.
        /// </summary>
        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Gibt an, ob sich der Touchmodus während der Laufzeit ändern kann.")]
        public bool IsDynamicTouchEnabled
        {
            get { return (bool)GetValue(IsDynamicTouchEnabledProperty); }
            set { SetValue(IsDynamicTouchEnabledProperty, value); }
        }

        /// <summary>
        /// Gets a value indicating whether the current optimization mode is touch.
        /// </summary>
        public bool IsTouchOptimizationEnabled
        {
            get { return (bool)GetValue(IsTouchOptimizationEnabledProperty); }
            private set { SetValue(IsTouchOptimizationEnabledPropertyKey, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the current mouse-position should be stored as new touch position
        /// </summary>
        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Gibt an, ob die letzte Touchposition aktualisiert werden muss (zB. wegen eines OpenFileDialogs).")]
        public bool IsTouchPositionRefreshNeeded
        {
            get { return (bool)GetValue(IsTouchPositionRefreshNeededProperty); }
            set { SetValue(IsTouchPositionRefreshNeededProperty, value); }
        }
        #endregion Manager-Properties
        #region Double-Tap

        /// <summary>
        /// Returns the command to be executed when the element is double tapped
        /// </summary>
        /// <returns></returns>
        [AttachedPropertyBrowsableForChildren()]
        public static ICommand GetDoubleTapCommand(DependencyObject obj)
        {
           return (ICommand)obj.GetValue(DoubleTapCommandProperty);
        }


        /// <summary>
        /// Sets the command to be executed when the element is double tapped
        /// </summary>
        /// <returns></returns>
        public static void SetDoubleTapCommand(DependencyObject obj, ICommand value)
        {
            obj.SetValue(DoubleTapCommandProperty, value);
        }


        /// <summary>
        /// Callback for the GestureCommand dependency property
        /// </summary>
        private static void OnDoubleTapCommandChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var element = sender as UIElement;
            if (element != null)
            {
                // The handler is attached only on a null-to-command change and detached on
                // command-to-null; swapping one command for another keeps the single existing
                // subscription.
                if (e.NewValue == null)
                    element.TouchDown -= OnElementTouchDown;
                else
                    if (e.OldValue == null)
                        element.TouchDown += OnElementTouchDown;
            }
        }

        /// <summary>
        /// Callback for a touch event of an element with a double gesture command
        /// </summary>
        private static void OnElementTouchDown(object sender, TouchEventArgs e)
        {
            var element = sender as UIElement;
            if (element != null)
            {
                var command = GetDoubleTapCommand(element);
                // The command runs with a null parameter only on the second tap of a detected
                // double tap.
                if (command != null && IsDoubleTap(sender, e) && command.CanExecute(null))
                    command.Execute(null);
            }
        }

        #endregion Double-Tap
        #region Public Methods

        /// <summary>
        /// Singleton-Property
        /// </summary>
        public static LanreLixTouchManager Instance
        {
            get
            {
                // Lazy creation without event hookup; InitInstance is what registers the window
                // handlers. Neither path is thread-synchronized.
                return _instance ?? (_instance = new LanreLixTouchManager());
            }
        }
        #region Private Fields

        /// <summary>
        /// The singleton instance
        /// </summary>
        private static LanreLixTouchManager _instance;

        /// <summary>
        /// The last recorded touch-position
        /// </summary>
        private Point _lastTouchPosition;

        /// <summary>
        /// The last recorded mouse-position
        /// </summary>
        private Point _lastMousePosition;

        /// <summary>
        /// <c>true</c> if the system currently receives touch-events.
        /// </summary>
        private bool _isCurrentlyTouching;

        /// <summary>
        /// System metric index for the maximum number of touchpoints.
        /// </summary>
        private const int SM_MAXIMUMTOUCHES = 95;

        private DateTime _dateTimeWithDelay;

        /// <summary>
        /// Inits the instance.
        /// </summary>
        public static void InitInstance()
        {
            if (_instance == null)
            {
                _instance = new LanreLixTouchManager();

                // Class handlers on Window see mouse and touch events from every window for the
                // rest of the process lifetime, so they are registered only once.
                EventManager.RegisterClassHandler(typeof(Window), UIElement.MouseMoveEvent, new MouseEventHandler(Instance.OnMouseMove));
                EventManager.RegisterClassHandler(typeof(Window), UIElement.PreviewTouchDownEvent, new RoutedEventHandler(Instance.OnPreviewTouchDown));
                EventManager.RegisterClassHandler(typeof(Window), UIElement.PreviewTouchUpEvent, new RoutedEventHandler(Instance.OnPreviewTouchUp));
            }
        }
        #endregion Private Fields        
        #region Private Methods

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int GetSystemMetrics(int nIndex);

        /// <summary>
        /// Maximum distance squared (Length²) for the current mouse position to be counted as actual mouse input and not old touch input.
        /// </summary>
        private readonly double _tolerancePosSquared = 100.0;


        /// <summary>
        /// Called when the mouse is moved.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (!(sender is Window))
                return;

            var window = sender as Window;
            _lastMousePosition = window.PointToScreen(e.GetPosition(window));

            // Re-anchors the touch position to the mouse position, for example after a dialog has
            // moved the pointer.
            if (IsTouchPositionRefreshNeeded)
            {
                _lastTouchPosition = _lastMousePosition;
                IsTouchPositionRefreshNeeded = false;
            }

            // Mode re-evaluation waits until no touch is in progress and 0.5 s have passed since
            // the last touch up, so mouse moves synthesized from touch do not switch to mouse
            // mode.
            if (!_isCurrentlyTouching && _dateTimeWithDelay < DateTime.Now)
            {
                IsTouchInputActive = (_lastTouchPosition - _lastMousePosition).LengthSquared < _tolerancePosSquared;
                if (!IsTouchInputActive)
                    _lastTouchPosition = new Point(double.MinValue, double.MinValue);

                IsTouchOptimizationEnabled = IsDynamicTouchEnabled && IsTouchInputActive;
            }
        }

        /// <summary>
        /// Called when the prevent touch down event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void OnPreviewTouchDown(object sender, RoutedEventArgs e)
        {
            UpdateTouchInfos(sender, e, true);
        }

        /// <summary>
        /// Called when [preview touch up].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void OnPreviewTouchUp(object sender, RoutedEventArgs e)
        {
            UpdateTouchInfos(sender, e, false);

            // Starts the 0.5 s grace period checked in OnMouseMove.
            _dateTimeWithDelay = DateTime.Now.AddSeconds(0.5);
        }

        /// <summary>
        /// Updates the touch infos.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        /// <param name="isCurrentlyTouching">if set to <c>true</c> [is currently touching].</param>
        private void UpdateTouchInfos(object element, RoutedEventArgs e, bool isCurrentlyTouching)
        {
            if (!(element is Window))
                return;

            var args = e as TouchEventArgs;
            if (args != null)
            {
                // Only LanreLixMessageTouchDevice touches update state; other touch devices are ignored
                // here.
                var device = args.Device as LanreLixMessageTouchDevice;

                if (device != null)
                {
                    var control = element as Window;
                    var touchPoint = device.GetTouchPoint(control);
                    _lastTouchPosition = control.PointToScreen(touchPoint.Position);

                    IsTouchInputActive = true;
                    IsTouchOptimizationEnabled = IsDynamicTouchEnabled && IsTouchInputActive;
                    _isCurrentlyTouching = isCurrentlyTouching;
                }
            }
        }

        #endregion Private Methods        
        #region Double-Tap

        /// <summary>
        /// Distance of the Finger-Taps
        /// </summary>
        private static readonly double MAX_DOUBLE_TAP_DISTANCE = Math.Sqrt(Math.Pow(System.Windows.Forms.SystemInformation.DoubleClickSize.Width, 2) + Math.Pow(System.Windows.Forms.SystemInformation.DoubleClickSize.Height, 2)) * 2;
        /// <summary>
        /// Maximum time between the Finger-Taps in seconds
        /// </summary>
        private static readonly double MAX_DOUBLE_TAP_TIMELIMIT = System.Windows.Forms.SystemInformation.DoubleClickTime / 500.0;

        /// <summary>
        /// Measures the time between two taps
        /// </summary>
        private readonly static Stopwatch _doubleTapStopwatch = new Stopwatch();

        /// <summary>
        /// The last recorded Sender of a touch-Event
        /// </summary>
        static object _lastTouchSender;

        /// <summary>
        /// The location of the last recorded tap
        /// </summary>
        private static Point? _lastTapLocation = null;

        /// <summary>
        /// Checks if the current touch operation is a double tap
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        public static bool IsDoubleTap(object sender, TouchEventArgs e)
        {
            // Tap state is static and shared by all elements; a tap on another element resets the
            // pairing.
            bool isDoubleTap = false;

            var element = sender as IInputElement;
            // GetTouchPoint is called before the null check, so a non-input sender gets the
            // position relative to the root.
            var location = e.GetTouchPoint(element).Position;

            if (element != null)
            {
                if (_lastTouchSender == sender)
                {
                    if (element != null)
                    {
                        // Compute distance between the last point and the current point.  This
                        // distance must be less than the distance threshold.
                        bool isWithinDistance = false;

                        if (_lastTapLocation.HasValue)
                        {
                            isWithinDistance = GetDistanceBetweenPoints(location, _lastTapLocation.Value) < MAX_DOUBLE_TAP_DISTANCE;
                        }

                        // Get the last contact time and compute the time passed between touch up and down
                        _lastTapLocation = location;

                        TimeSpan duration = _doubleTapStopwatch.Elapsed;

                        // A zero elapsed time means the stopwatch never ran, so the first tap
                        // after startup can never complete a double tap.
                        if (duration != TimeSpan.Zero && duration < TimeSpan.FromSeconds(MAX_DOUBLE_TAP_TIMELIMIT) && isWithinDistance)
                        {
                            // It's a double tap. Reset the last event time and location.
                            _lastTapLocation = null;
                            _lastTouchSender = null;
                            isDoubleTap = true;
                        }
                    }
                }
                else
                {
                    _lastTapLocation = location;
                    _lastTouchSender = sender;
                }

                // store the last tap time for next tap
                _doubleTapStopwatch.Restart();
            }

            return isDoubleTap;
        }

        private static double GetDistanceBetweenPoints(Point p, Point q)
        {
            double a = p.X - q.X;
            double b = p.Y - q.Y;

            return Math.Sqrt(a * a + b * b);
        }
        #endregion Double-Tap
    }
    #endregion Public Methods
}
