/*
 * Shows this control as a speech bubble in a WPF Popup anchored to a target element, with a
 * connector point computed from the bubble's and target's sizes. On first opening, Init wraps the
 * control in a new Popup whose placement, offsets, transparency and IsOpen are one-way bound to
 * this control's own properties, then moves the control out of its parent and into that Popup.
 * ComputeConnectorPoint turns ConnectorDirection, ConnectorOffset and PopupOffset into the
 * connector coordinate plus the offsets that the Popup reads through those bindings. IsActive
 * drives IsOpen, and size changes of the target or the bubble recompute the geometry. Handlers on
 * the application's main window hide the bubble while that window is inactive and nudge the Popup
 * when the window moves or resizes.
 */
using System;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace FenraNo.CustomControls
{
    /// <summary>
    /// Implementiert die Bubble mit dynamischem Connector / Pointer
    /// </summary>
    public class LanreLixAttachedBubblePopup : Control
    {
       /// <summary>
       /// Each instance creates its own pair of routed commands; OnApplyTemplate binds them to
       /// OnClosed and OnOpened on this control's CommandBindings.
       /// </summary>
       private readonly RoutedUICommand _closedCommand = new RoutedUICommand("ClosedCommand", "ClosedCommand", typeof(LanreLixAttachedBubblePopup));
       private readonly RoutedUICommand _openedCommand = new RoutedUICommand("OpenedCommand", "OpenedCommand", typeof(LanreLixAttachedBubblePopup));

       /// <summary>
       /// Raised from the command handlers OnOpened and OnClosed, with the command's sender and
       /// ExecutedRoutedEventArgs passed through.
       /// </summary>
       public event EventHandler Opened;
       public event EventHandler Closed;       

       /// <summary>
       /// Holds the Visibility from before the main window was deactivated, so
       /// MainWindow_OnActivated can put it back.
       /// </summary>
       Visibility _storedVIsibility = Visibility.Visible;

        /// <summary>
        /// Gets the Popup control
        /// </summary>
        public Popup Popup
        {
            // Stays null until the first time IsOpen turns true, when Init creates the Popup;
            // OnIsOpenChanged uses null as its "not yet initialised" test.
            get;
            private set;
        }

        public RoutedUICommand ClosedCommand
        {
            get
            {
                return _closedCommand;
            }
        }

        public RoutedUICommand OpenedCommand
        {
            get
            {
                return _openedCommand;
            }
        }

        #region IsOpen

        /// <summary>
        /// Öffnen oder schließen des Popup
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.CategoryAttribute("Evvovik")]
        [System.ComponentModel.DescriptionAttribute("Öffnet und schließt das Popup")]
        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        /// <summary>
        /// The Popup's IsOpen is bound one-way to this property, so setting it here shows or hides
        /// the real Popup once Init has run.
        /// </summary>
        public static readonly DependencyProperty IsOpenProperty =
            DependencyProperty.Register("IsOpen", typeof(bool), typeof(LanreLixAttachedBubblePopup),
            new FrameworkPropertyMetadata(false, OnIsOpenChanged));

        /// <summary>
        /// A property-changed callback runs only on an actual change, so each true pairs with the
        /// following false and the main-window handlers are added and removed once per open/close
        /// cycle.
        /// </summary>
        private static void OnIsOpenChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            LanreLixAttachedBubblePopup bubble = sender as LanreLixAttachedBubblePopup;
            if (bubble != null)
            {
                if (bubble.IsOpen)   // Event anhängen
                {
                    // Init runs before the handlers are attached; it binds the new Popup's IsOpen
                    // to this property, which is already true, so the Popup opens right away.
                    if (bubble.Popup == null)
                    {
                        bubble.Init();
                    }
                    // A WPF Popup lives in its own window and does not follow the main window by
                    // itself; these handlers nudge it through ResetPopupPosition when the window
                    // moves or resizes.
                    Application.Current.MainWindow.LocationChanged += bubble.MainWindow_OnLocationChanged;
                    Application.Current.MainWindow.SizeChanged += bubble.MainWindow_OnLocationChanged;
                }
                else if (!bubble.IsOpen)    // wenn Popup geschlossen wurde, Event entfernen
                {
                    // Removing a handler that was never added is a no-op for .NET events, so this
                    // is harmless if the bubble closes before it was ever opened.
                    Application.Current.MainWindow.LocationChanged -= bubble.MainWindow_OnLocationChanged;
                    Application.Current.MainWindow.SizeChanged -= bubble.MainWindow_OnLocationChanged;
                }
            }
        }

        #endregion IsOpen
        #region Placement

        /// <summary>
        /// Placement des Popups
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.CategoryAttribute("Evvovik")]
        [System.ComponentModel.DescriptionAttribute("Placement des Popups")]
        public PlacementMode Placement
        {
            get { return (PlacementMode)GetValue(PlacementProperty); }
            set { SetValue(PlacementProperty, value); }
        }

        /// <summary>
        /// Starts as Absolute and is otherwise set only by OnConnectorDirectionChanged, which runs
        /// only when ConnectorDirection changes away from its current value.
        /// </summary>
        public static readonly DependencyProperty PlacementProperty =
            DependencyProperty.Register("Placement", typeof(PlacementMode), typeof(LanreLixAttachedBubblePopup),
            new FrameworkPropertyMetadata(PlacementMode.Absolute));

        #endregion Placement

        #region PlacementTarget

        /// <summary>
        /// PlacementTarget des Popups -> FrameworkElement, an welches das Popup angeheftet wird
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.CategoryAttribute("Evvovik")]
        [System.ComponentModel.DescriptionAttribute("FrameworkElement, an welches das Popup angeheftet wird")]
        public FrameworkElement PlacementTarget
        {
            get { return (FrameworkElement)GetValue(PlacementTargetProperty); }
            set { SetValue(PlacementTargetProperty, value); }
        }

        /// <summary>
        /// Changing the target moves the SizeChanged subscription from the old element to the new
        /// one and re-derives IsOpen from IsActive.
        /// </summary>
        public static readonly DependencyProperty PlacementTargetProperty =
            DependencyProperty.Register("PlacementTarget", typeof(FrameworkElement), typeof(LanreLixAttachedBubblePopup),
            new FrameworkPropertyMetadata(null, OnPlacementTargetChanged));

        private static void OnPlacementTargetChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            LanreLixAttachedBubblePopup bubble = sender as LanreLixAttachedBubblePopup;
            if (bubble != null)
            {
                // OldValue is null on the first assignment, so only a real switch between two
                // targets unhooks a handler and forces the bubble closed.
                FrameworkElement element = args.OldValue as FrameworkElement;
                if (element != null)
                {
                    element.SizeChanged -= bubble.PlacementTarget_OnSizeChanged;
                    bubble.IsOpen = false;  // Wenn PlacementTarget gewecheslt wird muss IsOpen auf false sein!
                }
                if (bubble.PlacementTarget != null)
                {
                    bubble.PlacementTarget.SizeChanged += bubble.PlacementTarget_OnSizeChanged;
                    // The bubble reopens on the new target only if it is meant to be active;
                    // otherwise it stays closed.
                    bubble.IsOpen = bubble.IsActive;
                }
            }
        }

        #endregion PlacementTarget
        #region HorizontalOffset

        /// <summary>
        /// Horizontale Verschiebung
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.CategoryAttribute("Evvovik")]
        [System.ComponentModel.DescriptionAttribute("Horizontale Verschiebung")]
        public double HorizontalOffset
        {
            get { return (double)GetValue(HorizontalOffsetProperty); }
            set { SetValue(HorizontalOffsetProperty, value); }
        }

        public static readonly DependencyProperty HorizontalOffsetProperty =
            DependencyProperty.Register("HorizontalOffset", typeof(double), typeof(LanreLixAttachedBubblePopup),
            new FrameworkPropertyMetadata(0.0));

        #endregion HorizontalOffset
        #region VerticalOffset

        /// <summary>
        /// Vertikale Verschiebung
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.CategoryAttribute("Evvovik")]
        [System.ComponentModel.DescriptionAttribute("Vertikale Verschiebung")]
        public double VerticalOffset
        {
            get { return (double)GetValue(VerticalOffsetProperty); }
            set { SetValue(VerticalOffsetProperty, value);}
        }

        public static readonly DependencyProperty VerticalOffsetProperty =
            DependencyProperty.Register("VerticalOffset", typeof(double), typeof(LanreLixAttachedBubblePopup),
            new FrameworkPropertyMetadata(0.0));

        #endregion VerticalOffset
        #region ConnectorDirection

        /// <summary>
        /// ConnectorDirection der Bubble
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.CategoryAttribute("Evvovik")]
        [System.ComponentModel.DescriptionAttribute("Richtung des Connectors der Bubble")]
        public SiEConnectorDirection ConnectorDirection
        {
            get { return (SiEConnectorDirection)GetValue(ConnectorDirectionProperty); }
            set { SetValue(ConnectorDirectionProperty, value); }
        }

        /// <summary>
        /// Defaults to Left, but the callback runs only on a change, so the default alone does not
        /// set Placement.
        /// </summary>
        public static readonly DependencyProperty ConnectorDirectionProperty =
            DependencyProperty.Register("ConnectorDirection", typeof(SiEConnectorDirection), typeof(LanreLixAttachedBubblePopup),
            new FrameworkPropertyMetadata(SiEConnectorDirection.Left, OnConnectorDirectionChanged));

        private static void OnConnectorDirectionChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            LanreLixAttachedBubblePopup bubble = sender as LanreLixAttachedBubblePopup;
            if (bubble != null)
            {
                // Placement puts the bubble on the side opposite the connector's direction, so the
                // connector points back at the target: a connector pointing Up needs the bubble
                // below the target (Bottom).
                switch (bubble.ConnectorDirection)
                {
                    case SiEConnectorDirection.Left:
                        bubble.Placement = PlacementMode.Left;
                        break;
                    case SiEConnectorDirection.Right:
                        bubble.Placement = PlacementMode.Right;
                        break;
                    case SiEConnectorDirection.Up:
                        bubble.Placement = PlacementMode.Bottom;
                        break;
                    case SiEConnectorDirection.Down:
                        bubble.Placement = PlacementMode.Top;
                        break;
                    default:
                        // An undefined enum value is replaced by Left; that assignment re-enters
                        // this callback, which then sets Placement and computes the connector, so
                        // the outer call returns here.
                        bubble.ConnectorDirection = SiEConnectorDirection.Left;
                        return;
                }
                // The connector must be recomputed because the Left/Right and Up/Down cases write
                // to different offsets.
                bubble.ComputeConnectorPoint();
            }
        }

        #endregion ConnectorDirection
        #region ConnectorOffset

        /// <summary>
        /// ConnectorOffset - Verschieben des Connectors
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.CategoryAttribute("Evvovik")]
        [System.ComponentModel.DescriptionAttribute("Verschieben des Connectors")]
        public double ConnectorOffset
        {
            get { return (double)GetValue(ConnectorOffsetProperty); }
            set { SetValue(ConnectorOffsetProperty, value); }
        }

        /// <summary>
        /// Any change moves the connector within the bubble and shifts the bubble the other way by
        /// the same amount (see ComputeConnectorPoint).
        /// </summary>
        public static readonly DependencyProperty ConnectorOffsetProperty =
            DependencyProperty.Register("ConnectorOffset", typeof(double), typeof(LanreLixAttachedBubblePopup),
            new FrameworkPropertyMetadata(0.0, OnConnectorOffsetChanged));

        private static void OnConnectorOffsetChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            LanreLixAttachedBubblePopup bubble = sender as LanreLixAttachedBubblePopup;
            if (bubble != null)
            {
                bubble.ComputeConnectorPoint();
            }
        }

        #endregion ConnectorOffset
        #region PopupOffset

        /// <summary>
        /// PopupOffset - Verschiebung des Popups zusätzlich zum ConnectorOffset
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.CategoryAttribute("Evvovik")]
        [System.ComponentModel.DescriptionAttribute("Verschiebung des Popups zusätzlich zum ConnectorOffset")]
        public double PopupOffset
        {
            get { return (double)GetValue(PopupOffsetProperty); }
            set { SetValue(PopupOffsetProperty, value); }
        }

        /// <summary>
        /// Adds directly to the computed Vertical- or HorizontalOffset without moving the connector
        /// inside the bubble.
        /// </summary>
        public static readonly DependencyProperty PopupOffsetProperty =
            DependencyProperty.Register("PopupOffset", typeof(double), typeof(LanreLixAttachedBubblePopup),
            new FrameworkPropertyMetadata(0.0, OnPopupOffsetChanged));

        private static void OnPopupOffsetChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            LanreLixAttachedBubblePopup bubble = sender as LanreLixAttachedBubblePopup;
            if (bubble != null)
            {
                bubble.ComputeConnectorPoint();
            }
        }

        #endregion PopupOffset
        #region Connector

        /// <summary>
        /// Koordinate des Connectors der Popup
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.CategoryAttribute("Evvovik")]
        [System.ComponentModel.DescriptionAttribute("Offset für die Bubble berechnet")]
        public Point ConnectorPoint
        {
            get { return (Point)GetValue(ConnectorPointProperty); }
            private set { SetValue(ConnectorPointProperty, value); }
        }

        /// <summary>
        /// Has a private setter and is written only by ComputeConnectorPoint.
        /// </summary>
        public static readonly DependencyProperty ConnectorPointProperty =
            DependencyProperty.Register("ConnectorPoint", typeof(Point), typeof(LanreLixAttachedBubblePopup),
             new FrameworkPropertyMetadata(new Point()));

        #endregion Connector
        #region IsActive

        /// <summary>
        /// Ist das Popup aktiv ???
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.CategoryAttribute("Evvovik")]
        [System.ComponentModel.DescriptionAttribute("Wird das Popup gerade angezeigt?")]
        public bool IsActive
        {
            get { return (bool)GetValue(IsActiveProperty); }
            set { SetValue(IsActiveProperty, value); }
        }

        /// <summary>
        /// Turning it true opens the bubble and false closes it; unlike IsOpen it persists while
        /// the target is hidden, so PlacementTarget_OnSizeChanged can reopen the bubble.
        /// </summary>
        public static readonly DependencyProperty IsActiveProperty =
               DependencyProperty.Register("IsActive", typeof(bool), typeof(LanreLixAttachedBubblePopup),
               new FrameworkPropertyMetadata(false, OnIsActiveChanged));

        private static void OnIsActiveChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            LanreLixAttachedBubblePopup bubble = sender as LanreLixAttachedBubblePopup;
            if (bubble != null && e.NewValue is bool)
            {
                // The is-bool check guards the unboxing cast; the value is copied straight into
                // IsOpen.
                bubble.IsOpen = (bool)e.NewValue;
            }
        }

        #endregion IsActive
        #region AllowsTransparency

        /// <summary>
        /// AllowsTransparency of Popup
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.CategoryAttribute("Evvovik")]
        [System.ComponentModel.DescriptionAttribute("Transparenz des Popups")]
        public bool AllowsTransparency
        {
            get { return (bool)GetValue(AllowsTransparencyProperty); }
            set { SetValue(AllowsTransparencyProperty, value); }
        }

        public static readonly DependencyProperty AllowsTransparencyProperty =
            DependencyProperty.Register("AllowsTransparency", typeof(bool), typeof(LanreLixAttachedBubblePopup),
            new FrameworkPropertyMetadata(true));

        #endregion AllowsTransparency
        #region Child

        /// <summary>
        /// Child des Popup
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.CategoryAttribute("Evvovik")]
        [System.ComponentModel.DescriptionAttribute("Kindelement des Popups innerhalb der LanreLixBubble")]
        public UIElement Child
        {
            get { return (UIElement)GetValue(ChildProperty); }
            set { SetValue(ChildProperty, value); }
        }

        /// <summary>
        /// The Popup's own child is this control itself (see Init), not this property's value.
        /// </summary>
        public static readonly DependencyProperty ChildProperty =
            DependencyProperty.Register("Child", typeof(UIElement), typeof(LanreLixAttachedBubblePopup),
        new FrameworkPropertyMetadata(null));

        #endregion Child

        /// <summary>
        /// Constructor
        /// </summary>
        static LanreLixAttachedBubblePopup()
        {
            // This OverrideMetadata call tells the system that this element wants to provide a style that is different than its base class.
            // This style is defined in themes\generic.xaml
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LanreLixAttachedBubblePopup),
                new FrameworkPropertyMetadata(typeof(LanreLixAttachedBubblePopup)));
        }

        /// <summary>
        /// An element can have only one logical parent, so the control must leave its current
        /// container before Init can assign it as the Popup's child. Only Panel, Decorator,
        /// ContentPresenter and ContentControl parents are handled; the last three are cleared only
        /// when they hold this exact control.
        /// </summary>
        private void RemoveFromParent()
        {
            DependencyObject parent = this.Parent;
            if (parent is Panel)
            {
                ((Panel)parent).Children.Remove(this);
            }
            else if (parent is Decorator)
            {
                if (((Decorator)parent).Child == this)
                {
                    ((Decorator)parent).Child = null;
                }
            }
            else if (parent is System.Windows.Controls.ContentPresenter)
            {
                if (((System.Windows.Controls.ContentPresenter)parent).Content == this)
                {
                    ((System.Windows.Controls.ContentPresenter)parent).Content = null;
                }
            }
            else if (parent is ContentControl)
            {
                if (((ContentControl)parent).Content == this)
                {
                    ((ContentControl)parent).Content = null;
                }
            }
        }

        private void Init()
        {
            // Each block below binds one Popup property to the matching property of this control,
            // one-way, so later changes here, including the offsets written by
            // ComputeConnectorPoint, reach the Popup.
            Popup = new Popup();
            {
                Binding binding = new Binding()
                {
                    Source = this,
                    Path = new PropertyPath("PlacementTarget"),
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Mode = BindingMode.OneWay
                };
                BindingOperations.SetBinding(Popup, Popup.PlacementTargetProperty, binding);
            }
            {
                Binding binding = new Binding()
                {
                    Source = this,
                    Path = new PropertyPath("HorizontalOffset"),
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Mode = BindingMode.OneWay
                };
                BindingOperations.SetBinding(Popup, Popup.HorizontalOffsetProperty, binding);
            }
            {
                Binding binding = new Binding()
                {
                    Source = this,
                    Path = new PropertyPath("VerticalOffset"),
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Mode = BindingMode.OneWay
                };
                BindingOperations.SetBinding(Popup, Popup.VerticalOffsetProperty, binding);
            }
            {
                Binding binding = new Binding()
                {
                    Source = this,
                    Path = new PropertyPath("Placement"),
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Mode = BindingMode.OneWay
                };
                BindingOperations.SetBinding(Popup, Popup.PlacementProperty, binding);
            }
            {
                Binding binding = new Binding()
                {
                    Source = this,
                    Path = new PropertyPath("AllowsTransparency"),
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Mode = BindingMode.OneWay
                };
                BindingOperations.SetBinding(Popup, Popup.AllowsTransparencyProperty, binding);
            }
            {
                Binding binding = new Binding()
                {
                    Source = this,
                    Path = new PropertyPath("IsOpen"),
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Mode = BindingMode.OneWay
                };
                BindingOperations.SetBinding(Popup, Popup.IsOpenProperty, binding);
            }

            // The parent must be read before RemoveFromParent clears it; with no explicit target
            // the bubble anchors to the element that contained it. This assignment runs
            // OnPlacementTargetChanged, which hooks the target's SizeChanged and sets IsOpen to
            // IsActive.
            if (PlacementTarget == null)
            {
                this.PlacementTarget = this.Parent as FrameworkElement;
            }

            // Must run before the next line, because assigning Popup.Child to an element that
            // still has a logical parent fails in WPF.
            RemoveFromParent();

            // The Popup needs SelfBubblePopup as the child of the Popup
            // Popup-Child -> LanreLixAttachedBubblePopup-Child
            Popup.Child = this;
        }

        /// <summary>
        /// Pfeilspitze der Popup berechnen
        /// </summary>
        private void ComputeConnectorPoint()
        {
            // Without a target nothing is computed and the previous ConnectorPoint and offsets
            // stay as they are.
            if (PlacementTarget != null)
            {
                if (ConnectorDirection == SiEConnectorDirection.Left || ConnectorDirection == SiEConnectorDirection.Right)
                {
                    double actualHeight = ActualHeight;
                    if (LanreLixThemeSettings.CurrentControlStyle == EControlStyle.Fluent)
                    {
                        // In the Fluent style the connector sits at the target's half height plus
                        // ConnectorOffset, measured from the bubble's top, and the bubble moves up
                        // by that half height. Example: a target 40 high with both offsets 0 gives
                        // ConnectorPoint (0, 20) and VerticalOffset -20.
                        ConnectorPoint = new Point(0, ConnectorOffset + PlacementTarget.ActualHeight / 2);
                        VerticalOffset = this.PopupOffset - (PlacementTarget.ActualHeight / 2);
                    }
                    else
                    {
                        // Here the connector is centred on the bubble instead. Example: a bubble
                        // 100 high and a target 40 high with both offsets 0 give ConnectorPoint
                        // (0, 50) and VerticalOffset (40 - 100) / 2 = -30, which centres the
                        // bubble on the target.
                        ConnectorPoint = new Point(0, ConnectorOffset + actualHeight / 2);
                        // ConnectorOffset moves the point down in the bubble and the bubble up by
                        // the same amount, so the point stays on the target's centre line.
                        // Example: with ConnectorOffset 10 the previous case gives (0, 60) and
                        // -40; the bubble top is 40 above the target top, so the point is 20 below
                        // it.
                        VerticalOffset = -ConnectorOffset + this.PopupOffset + (PlacementTarget.ActualHeight - actualHeight) / 2;
                    }
                }
                else if (ConnectorDirection == SiEConnectorDirection.Up || ConnectorDirection == SiEConnectorDirection.Down)
                {
                    double actualWidth = ActualWidth;
                    // Example: a bubble 200 wide and a target 80 wide give -60. The sign matches
                    // the vertical case for Left and Right.
                    HorizontalOffset = -ConnectorOffset + PopupOffset + (PlacementTarget.ActualWidth - actualWidth) / 2;
                    // The connector lies on the bubble's top edge (Y = 0), shifted horizontally
                    // from the bubble's centre by ConnectorOffset.
                    ConnectorPoint = new Point(ConnectorOffset + actualWidth / 2, 0);
                    // The Y just set is always 0, so the vertical offset is cleared in the Up/Down
                    // case.
                    VerticalOffset = ConnectorPoint.Y;
                }
            }
        }

        /// <summary>
        /// Moving the offset by one and back leaves its value unchanged, but each change reaches
        /// the Popup through the binding and makes WPF recompute the Popup's screen position. It
        /// has an effect only after Init has created and bound the Popup.
        /// </summary>
        private void ResetPopupPosition()
        {
            // Runs on the application's dispatcher at Loaded priority; Invoke does not return
            // until the delegate has run.
            Application.Current.Dispatcher.Invoke(delegate
            {
                this.HorizontalOffset += 1;
                this.HorizontalOffset -= 1;
            }, System.Windows.Threading.DispatcherPriority.Loaded);
        }

        /// <summary>
        /// Closing and reopening forces the Popup to be shown again. It always ends with IsOpen
        /// true, even if the bubble was closed before the call.
        /// </summary>
        public void ResetPopupVisibility()
        {
            Application.Current.Dispatcher.Invoke(delegate
            {
                this.IsOpen = false;
                this.IsOpen = true;
            }, System.Windows.Threading.DispatcherPriority.Loaded);
        }

        /// <summary>
        /// Returns an empty rectangle at (0, 0) when the bubble is closed, has no size yet, or is
        /// not connected to a presentation source; callers test Width and Height rather than
        /// comparing with Rect.Empty.
        /// </summary>
        public Rect GetPosition()
        {
            Rect result = new Rect(new Point(0, 0), new Size(0, 0));

            if (this.IsOpen && this.ActualHeight > 0 && this.ActualWidth > 0)
            {
                PresentationSource source = PresentationSource.FromVisual(this);
                if (source != null)
                {
#pragma warning disable CS8629
                    // The origin is that of the source's root visual, so while the bubble is the
                    // Popup's child it is the top-left of the Popup window, in device pixels.
                    Point? rootPositionInPixelSpace = source.RootVisual?.PointToScreen(new Point(0, 0));
#pragma warning restore CS8629
                    if (rootPositionInPixelSpace != null)
                    {
#pragma warning disable CS8629
                        // TransformFromDevice turns device pixels into device-independent units.
                        // Example: at 150 % scaling a screen point of (300, 150) becomes (200,
                        // 100), so it matches ActualWidth and ActualHeight.
                        Point? rootPositionInDeviceIndependentPixels = source.CompositionTarget?.TransformFromDevice.Transform((Point)rootPositionInPixelSpace);
#pragma warning restore CS8629
                        if (rootPositionInDeviceIndependentPixels != null)
                        {
                            // The size comes from this control, not from the root visual.
                            result = new Rect((Point)rootPositionInDeviceIndependentPixels, new Size(this.ActualWidth, this.ActualHeight));
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Bestimmen, ob sich die positionierten Popups überschneiden
        /// </summary>
        /// <param name="otherPopup"></param>
        /// <returns></returns>
        public bool IntersectsWith(LanreLixAttachedBubblePopup otherPopup)
        {
            // False when either bubble has no usable position, so a closed or unmeasured bubble
            // never counts as overlapping.
            bool result = false;

            Rect position = this.GetPosition();
            if (position.Width > 0 && position.Height > 0)
            {
                // The other bubble is only read if this one has a non-empty position.
                Rect otherPosition = otherPopup.GetPosition();
                if (otherPosition.Width > 0 && otherPosition.Height > 0)
                {
                    result = position.IntersectsWith(otherPosition);
                }
            }
            return result;
        }

        #region Ereignishandler

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The Loaded handler is removed before it is added so that repeated template
            // applications leave one subscription.
            this.Unloaded += OnUnloaded;
            this.Loaded -= OnLoaded;
            this.Loaded += OnLoaded;
            // Both commands always report CanExecute as true, so any element that issues them
            // reaches OnClosed and OnOpened.
            this.CommandBindings.Add(
                new CommandBinding(ClosedCommand, OnClosed, (o, e) => { e.CanExecute = true; }));
            this.CommandBindings.Add(
                new CommandBinding(OpenedCommand, OnOpened, (o, e) => { e.CanExecute = true; }));
            SizeChanged += OnSizeChanged;
            // These main-window handlers hide the bubble while the application's main window is
            // inactive and show it again when it is reactivated.
            Application.Current.MainWindow.Deactivated += MainWindow_OnDeactivated;
            Application.Current.MainWindow.Activated += MainWindow_OnActivated;
        }

        private void OnLoaded(object sender, RoutedEventArgs args)
        {
            // Each handler is removed before it is added so that a load after an unload restores
            // exactly one subscription without doubling those left by OnApplyTemplate.
            this.Unloaded -= OnUnloaded;
            this.Unloaded += OnUnloaded;
            SizeChanged -= OnSizeChanged;
            SizeChanged += OnSizeChanged;
            Application.Current.MainWindow.Deactivated -= MainWindow_OnDeactivated;
            Application.Current.MainWindow.Deactivated += MainWindow_OnDeactivated;
            Application.Current.MainWindow.Activated -= MainWindow_OnActivated;
            Application.Current.MainWindow.Activated += MainWindow_OnActivated;
        }

        private void OnUnloaded(object sender, RoutedEventArgs args)
        {
            this.Unloaded -= OnUnloaded;
            // Detaches this control's own handlers when it leaves the visual tree, including those
            // on the main window, which would otherwise keep references to this control.
            this.CommandBindings.Remove(new CommandBinding(ClosedCommand, OnClosed, (o, e) => { e.CanExecute = true; }));
            this.CommandBindings.Remove(new CommandBinding(OpenedCommand, OnOpened, (o, e) => { e.CanExecute = true; }));
            SizeChanged -= OnSizeChanged;
            Application.Current.MainWindow.Deactivated -= MainWindow_OnDeactivated;
            Application.Current.MainWindow.Activated -= MainWindow_OnActivated;
        }

        /// <summary>
        /// Popup geöffnet
        /// </summary>
        protected void OnOpened(object sender, ExecutedRoutedEventArgs e)
        {
            // Recomputing first means Opened handlers see a ConnectorPoint and offsets that match
            // the current sizes.
            ComputeConnectorPoint();
            Opened?.Invoke(sender, e);
        }

        /// <summary>
        /// Popup geschlossen
        /// </summary>
        protected void OnClosed(object sender, ExecutedRoutedEventArgs e)
        {
            Closed?.Invoke(sender, e);
        }

        /// <summary>
        /// Größenänderungen des PlacementTargets zulassen (Popup "mitziehen")
        /// </summary>
        private void PlacementTarget_OnSizeChanged(object sender, EventArgs e)
        {
            // A hidden or zero-sized target closes the bubble; IsActive is left unchanged, so a
            // later size change that makes the target visible again reopens it.
            if (PlacementTarget.IsVisible && PlacementTarget.ActualHeight > 0 && PlacementTarget.ActualWidth > 0)
            {
                if (IsActive && !IsOpen)
                {
                    IsOpen = true;
                }

                ComputeConnectorPoint();
            }
            else
            {
                // Only IsOpen is cleared here; IsActive and the SizeChanged subscription remain in
                // place.
                IsOpen = false;
            }
        }

        private void OnSizeChanged(object sender, EventArgs e)
        {
            // The connector depends on this control's ActualWidth and ActualHeight, so the
            // bubble's own resize also triggers a recompute.
            if (this.IsVisible)
            {
                ComputeConnectorPoint();
                // In the Fluent style the Popup is nudged as well so that its screen position
                // follows the new offsets.
                if (LanreLixThemeSettings.CurrentControlStyle == EControlStyle.Fluent)
                {
                    ResetPopupPosition();
                }
            }
        }

        private void MainWindow_OnLocationChanged(object sender, EventArgs e)
        {
            if (this.IsVisible)
            {
                ResetPopupPosition();
            }
        }

        private void MainWindow_OnDeactivated(object sender, EventArgs e)
        {
            // The current Visibility is saved so that activation restores the earlier state
            // instead of always setting Visible.
            _storedVIsibility = this.Visibility;
            // SetCurrentValue changes the effective value without replacing a binding or a local
            // value set on Visibility.
            this.SetCurrentValue(VisibilityProperty, Visibility.Hidden);
        }

        private void MainWindow_OnActivated(object sender, EventArgs e)
        {
            // Puts back the Visibility saved by MainWindow_OnDeactivated, which is Visible if the
            // window was never deactivated.
            this.SetCurrentValue(VisibilityProperty, _storedVIsibility);
        }

        #endregion Ereignishandler
    }
}
