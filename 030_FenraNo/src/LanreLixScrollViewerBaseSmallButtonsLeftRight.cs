/*
 * Adds left and right step buttons to the scroll viewer. The buttons are found by name in the
 * template and wired to two lazily built commands. Each command execution first bumps a shared
 * click counter, then scrolls one line, or two with DoubleSpeed. With
 * UseCustomCommandOnSingleClick set, the first execution of a press does not scroll. When a
 * button's IsPressed turns false, the release handler runs the matching single-click command if
 * exactly one execution was counted, then resets the counter. Button visibility follows the
 * IsLeft/IsRightButtonActive flags and the computed horizontal scroll bar visibility, recomputed
 * on scroll changes and on flag changes.
 */
using FenraNo.Commands;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace FenraNo
{
    /// <summary>
    /// Scrollviewer mit kleinen Buttons links und rechts
    /// </summary>
    [TemplatePart(Name = TemplatePartNameLanreLixScrollViewerButtonSmallLeft, Type = typeof(ButtonBase))]
    [TemplatePart(Name = TemplatePartNameLanreLixScrollViewerButtonSmallRight, Type = typeof(ButtonBase))]
    public class LanreLixScrollViewerBaseSmallButtonsLeftRight : LanreLixScrollViewerBase
    {
        #region PRIVATE
        /// <summary>
        /// These names must match the names of the buttons in the control template; if a part is
        /// missing, GetTemplateChild yields null and that button is ignored.
        /// </summary>
        private const string TemplatePartNameLanreLixScrollViewerButtonSmallLeft = "PART_ToLeftButton";
        private const string TemplatePartNameLanreLixScrollViewerButtonSmallRight = "PART_ToRightButton";

        /// <summary>
        /// Counts command executions during the current press; it is shared by both buttons and
        /// reset to 0 each time either button is released.
        /// </summary>
        private int _leftRightButtonClickCounter;
        private ICommand _toLeftButtonCommand;
        private ICommand _toRightButtonCommand;
        private ButtonBase _toLeftButton;
        private ButtonBase _toRightButton;
        #endregion

        #region PROPERTIES

        #region COMMANDS
        /// <summary>
        /// Command zur Verarbeitung auf den linken Button.
        /// </summary>
        public ICommand ToLeftButtonCommand
        {
            get
            {
                // Built once on first read so every binding gets the same command instance.
                if (_toLeftButtonCommand == null)
                {
                    _toLeftButtonCommand = new LanreLixRelayCommand(ExecuteToLeftButtonCommand, CanExecuteToLeftButtonCommand);
                }
                return _toLeftButtonCommand;
            }
        }

        /// <summary>
        /// Command zur Verarbeitung auf den rechten Button.
        /// </summary>
        public ICommand ToRightButtonCommand
        {
            get
            {
                if (_toRightButtonCommand == null)
                {
                    // Same lazy creation as the left command, pairing Execute and CanExecute for
                    // the right side.
                    _toRightButtonCommand = new LanreLixRelayCommand(ExecuteToRightButtonCommand, CanExecuteToRightButtonCommand);
                }
                return _toRightButtonCommand;
            }
        }

        /// <summary>
        /// Defaults to null, in which case releasing the left button after a single execution does
        /// nothing extra.
        /// </summary>
        public static readonly DependencyProperty LeftButtonSingleClickCommandProperty =
            DependencyProperty.Register("LeftButtonSingleClickCommand", typeof(ICommand), typeof(LanreLixScrollViewerBaseSmallButtonsLeftRight), new FrameworkPropertyMetadata(null));
        /// <summary>
        /// Command für einzelnen Clicks auf den linken Buttons
        /// </summary>
        [Browsable(true), Category("Evvovik"), Description("Command für einzelnen Click auf den linken Button. Wird nur verwendet wenn UseCustomCommandOnSingleClick=true.")]
        public ICommand LeftButtonSingleClickCommand
        {
            get { return (ICommand)GetValue(LeftButtonSingleClickCommandProperty); }
            set { SetValue(LeftButtonSingleClickCommandProperty, value); }
        }

        public static readonly DependencyProperty RightButtonSingleClickCommandProperty =
            DependencyProperty.Register("RightButtonSingleClickCommand", typeof(ICommand), typeof(LanreLixScrollViewerBaseSmallButtonsLeftRight), new FrameworkPropertyMetadata(null));
        /// <summary>
        /// Command für einzelnen Clicks auf den rechten Buttons
        /// </summary>
        [Browsable(true), Category("Evvovik"), Description("Command für einzelnen Click auf den rechten Button. Wird nur verwendet wenn UseCustomCommandOnSingleClick=true.")]
        public ICommand RightButtonSingleClickCommand
        {
            get { return (ICommand)GetValue(RightButtonSingleClickCommandProperty); }
            set { SetValue(RightButtonSingleClickCommandProperty, value); }
        }
        #endregion

        #region DEPENDENCY PROPERTIES

        #region IsRightButtonAktiv

        /// <summary>
        /// Defaults to true, so the right button shows whenever the horizontal scroll bar is
        /// Visible and the template has the button.
        /// </summary>
        public static readonly DependencyProperty IsRightButtonActiveProperty =
            DependencyProperty.Register("IsRightButtonActive", typeof(bool), typeof(LanreLixScrollViewerBaseSmallButtonsLeftRight), new FrameworkPropertyMetadata(true, OnIsRightButtonAktivPropertyChanged));

        /// <summary>
        /// Property für den rechten Button.
        /// </summary>
        [Browsable(true), Category("Evvovik"), Description("Property für den rechten Button.")]
        public bool IsRightButtonActive
        {
            get { return (bool)GetValue(IsRightButtonActiveProperty); }
            set { SetValue(IsRightButtonActiveProperty, value); }
        }

        /// <summary>
        /// Shows the right button only if the flag is true and the horizontal scroll bar is
        /// computed as Visible; Hidden or Collapsed both collapse it. Does nothing until the
        /// template has supplied the button.
        /// </summary>
        private static void OnIsRightButtonAktivPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var scrollViewer = sender as LanreLixScrollViewerBaseSmallButtonsLeftRight;
            if (scrollViewer != null && scrollViewer._toRightButton != null)
            {
                if (scrollViewer.IsRightButtonActive && scrollViewer.ComputedHorizontalScrollBarVisibility == Visibility.Visible)
                {
                    scrollViewer._toRightButton.Visibility = Visibility.Visible;
                }
                else
                {
                    scrollViewer._toRightButton.Visibility = Visibility.Collapsed;
                }
            }
        }
        #endregion

        #region IsLeftButtonAktiv 

        /// <summary>
        /// Same default and visibility rule as IsRightButtonActive, applied to the left button.
        /// </summary>
        public static readonly DependencyProperty IsLeftButtonActiveProperty =
            DependencyProperty.Register("IsLeftButtonActive", typeof(bool), typeof(LanreLixScrollViewerBaseSmallButtonsLeftRight), new FrameworkPropertyMetadata(true, OnIsLeftButtonActivePropertyChanged));

        /// <summary>
        /// Property für den linken Button.
        /// </summary>
        [Browsable(true), Category("Evvovik"), Description("Property für den linken Button.")]
        public bool IsLeftButtonActive
        {
            get { return (bool)GetValue(IsLeftButtonActiveProperty); }
            set { SetValue(IsLeftButtonActiveProperty, value); }
        }

        /// <summary>
        /// Mirrors the right-button callback for the left button.
        /// </summary>
        private static void OnIsLeftButtonActivePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var scrollViewer = sender as LanreLixScrollViewerBaseSmallButtonsLeftRight;
            if (scrollViewer != null && scrollViewer._toLeftButton != null)
            {
                if (scrollViewer.IsLeftButtonActive && scrollViewer.ComputedHorizontalScrollBarVisibility == Visibility.Visible)
                {
                    scrollViewer._toLeftButton.Visibility = Visibility.Visible;
                }
                else
                {
                    scrollViewer._toLeftButton.Visibility = Visibility.Collapsed;
                }
            }
        }
        #endregion

        #region UseCustomCommandOnSingleClick
        /// <summary>
        /// Read only by the two Execute methods, where it holds back scrolling until the second
        /// execution of a press.
        /// </summary>
        public static readonly DependencyProperty UseCustomCommandOnSingleClickProperty =
            DependencyProperty.Register("UseCustomCommandOnSingleClick", typeof(bool), typeof(LanreLixScrollViewerBaseSmallButtonsLeftRight), new FrameworkPropertyMetadata(false));
        /// <summary>
        /// Wenn true kann über die Commands LeftButtonSingleClickCommand und RightButtonSingleClickCommand eine Aktion ausgelöst werden.
        /// (Beispielsweise das Selektieren des in der jeweiligen Richtung nächsten Elements, vgl. NOVA-25495)
        /// Nur dann werden die beiden Commands angebunden.
        /// </summary>
        [Browsable(true), Category("Evvovik"), Description("Wenn true kann über die Commands LeftButtonSingleClickCommand und RightButtonSingleClickCommand eine Aktion ausgelöst werden." +
                                                          "(Beispielsweise das Selektieren des in der jeweiligen Richtung nächsten Elements, vgl. NOVA-25495)." +
                                                          "Nur dann werden die beiden Commands angebunden.")]
        public bool UseCustomCommandOnSingleClick
        {
            get { return (bool)GetValue(UseCustomCommandOnSingleClickProperty); }
            set { SetValue(UseCustomCommandOnSingleClickProperty, value); }
        }
        #endregion

        #region Double-Speed

        /// <summary>
        /// Makes each execution issue two line steps and disables a command once the offset already
        /// sits at the matching edge.
        /// </summary>
        public static readonly DependencyProperty DoubleSpeedProperty =
            DependencyProperty.Register("DoubleSpeed", typeof(bool), typeof(LanreLixScrollViewerBaseSmallButtonsLeftRight), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Gibt an, ob mit doppelter Geschwindigkeit gescrollt wird
        /// </summary>
        [Browsable(true), Category("Evvovik"), Description("Gibt an, ob mit doppelter Geschwindigkeit gescrollt wird.")]
        public bool DoubleSpeed
        {
            get { return (bool)GetValue(DoubleSpeedProperty); }
            set { SetValue(DoubleSpeedProperty, value); }
        }
        #endregion

        #endregion
        #endregion

        #region METHODS

        #region CACK

        /// <summary>
        /// Registers this exact type as the default style key, so the theme must define a style
        /// keyed to this type to supply the buttons.
        /// </summary>
        static LanreLixScrollViewerBaseSmallButtonsLeftRight()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LanreLixScrollViewerBaseSmallButtonsLeftRight), new FrameworkPropertyMetadata(typeof(LanreLixScrollViewerBaseSmallButtonsLeftRight)));
        }

        #endregion

        #region PRIVATE
        /// <summary>
        /// Returns false only when DoubleSpeed is on and HorizontalOffset is 0 or less; without
        /// DoubleSpeed the left command stays enabled even at the left edge.
        /// </summary>
        private bool CanExecuteToLeftButtonCommand(object parameter)
        {
            bool retval = true;

            if (DoubleSpeed && HorizontalOffset <= 0)
            {
                retval = false;
            }

            return retval;
        }

        /// <summary>
        /// Verschiebung nach links auslösen
        /// </summary>
        /// <param name="obj"></param>
        private void ExecuteToLeftButtonCommand(object obj)
        {
            // Counts before deciding: with the custom single-click mode on, execution 1 of a press
            // is held back for the release handler and executions 2, 3 and later scroll. Example:
            // a press that executes three times scrolls two lines, or four with DoubleSpeed.
            _leftRightButtonClickCounter++;
            if (_leftRightButtonClickCounter > 1 || UseCustomCommandOnSingleClick != true)
            {
                // Routed command aimed at this viewer, which handles the ScrollBar line commands
                // itself.
                ScrollBar.LineLeftCommand.Execute(null, this);
                // The second step happens inside the same execution; there is no edge check here,
                // since CanExecute covers the edge only when DoubleSpeed is on.
                if (DoubleSpeed)
                {
                    ScrollBar.LineLeftCommand.Execute(null, this);
                }
            }
        }

        private bool CanExecuteToRightButtonCommand(object parameter)
        {
            bool retval = true;

            // Disabled at the right edge only with DoubleSpeed, for example at offset 300 with a
            // ScrollableWidth of 300.
            if (DoubleSpeed && HorizontalOffset >= ScrollableWidth)
            {
                retval = false;
            }

            return retval;
        }

        /// <summary>
        /// Verschiebung nach rechts auslösen
        /// </summary>
        /// <param name="obj"></param>
        private void ExecuteToRightButtonCommand(object obj)
        {
            // Same counting as the left side, using the same shared counter.
            _leftRightButtonClickCounter++;
            if (_leftRightButtonClickCounter > 1 || UseCustomCommandOnSingleClick != true)
            {
                ScrollBar.LineRightCommand.Execute(null, this);
                if (DoubleSpeed)
                {
                    ScrollBar.LineRightCommand.Execute(null, this);
                }
            }
        }

        /// <summary>
        /// Vorlage wurde angewendet, die Buttons werden ermittelt und ihr IsPressed-Zustand überwacht
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Unhooks the buttons from a previous template application; otherwise AddValueChanged
            // keeps the handler attached to the old button, so it would keep firing and keep the
            // button referenced.
            if (_toLeftButton != null)
            {
                DependencyPropertyDescriptor.FromProperty(ButtonBase.IsPressedProperty, typeof(ButtonBase)).RemoveValueChanged(_toLeftButton, OnToLeftButtonIsPressedChanged);
            }
            if (_toRightButton != null)
            {
                DependencyPropertyDescriptor.FromProperty(ButtonBase.IsPressedProperty, typeof(ButtonBase)).RemoveValueChanged(_toRightButton, OnToRightButtonIsPressedChanged);
            }

            // Either part may be missing; the null checks below and in the other handlers then
            // skip that button.
            _toLeftButton = GetTemplateChild(TemplatePartNameLanreLixScrollViewerButtonSmallLeft) as ButtonBase;
            _toRightButton = GetTemplateChild(TemplatePartNameLanreLixScrollViewerButtonSmallRight) as ButtonBase;
            if (_toLeftButton != null)
            {
                // Watching IsPressed lets the release handler see how many executions happened
                // during one press.
                DependencyPropertyDescriptor.FromProperty(ButtonBase.IsPressedProperty, typeof(ButtonBase)).AddValueChanged(_toLeftButton, OnToLeftButtonIsPressedChanged);
            }
            if (_toRightButton != null)
            {
                DependencyPropertyDescriptor.FromProperty(ButtonBase.IsPressedProperty, typeof(ButtonBase)).AddValueChanged(_toRightButton, OnToRightButtonIsPressedChanged);
            }
        }

        /// <summary>
        /// Recomputes button visibility on every scroll, extent or viewport change.
        /// </summary>
        protected override void OnScrollChanged(ScrollChangedEventArgs e)
        {
            base.OnScrollChanged(e);

            // If either button is missing, neither button's visibility is updated here.
            if (_toLeftButton == null || _toRightButton == null)
            {
                return;
            }

            // Here only Collapsed hides both buttons; for Visible or Hidden scroll bars, each
            // button follows its active flag.
            if (ComputedHorizontalScrollBarVisibility == Visibility.Collapsed)
            {
                _toLeftButton.Visibility = Visibility.Collapsed;
                _toRightButton.Visibility = Visibility.Collapsed;
            }
            else
            {
                _toLeftButton.Visibility = IsLeftButtonActive?Visibility.Visible:Visibility.Collapsed;
                _toRightButton.Visibility = IsRightButtonActive ? Visibility.Visible : Visibility.Collapsed;
            }
        }


        private void OnToLeftButtonIsPressedChanged(object sender, EventArgs e)
        {
            // Acts on release only. Example: one execution during the press leaves the counter at
            // 1, so the single-click command runs whenever one is assigned; a held press with
            // three executions leaves 3 and skips it.
            if (_toLeftButton.IsPressed == false)
            {
                if (LeftButtonSingleClickCommand != null && _leftRightButtonClickCounter == 1)
                {
                    LeftButtonSingleClickCommand.Execute(null);
                }
                // Reset on every release so the next press of either button starts counting at 0,
                // since the counter is shared.
                _leftRightButtonClickCounter = 0;
            }
        }

        private void OnToRightButtonIsPressedChanged(object sender, EventArgs e)
        {
            // Same release logic for the right button.
            if (_toRightButton.IsPressed == false)
            {
                if (RightButtonSingleClickCommand != null && _leftRightButtonClickCounter == 1)
                {
                    RightButtonSingleClickCommand.Execute(null);
                }
                _leftRightButtonClickCounter = 0;
            }
        }

        #endregion

        #region VIRTUAL
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // The right command's CanExecute compares the offset against ScrollableWidth, so a
            // width change triggers a re-query of both commands' CanExecute.
            if (e.Property.Name == "ScrollableWidth")
            {
                // BindableCommands ueberpruefen
                //  Status wird automatisch ermittelt bzw. aufgerufen zu Zeitpunkten kritischer Ereignisse wie Fokus-Wechsel, Mausbewegung und Tastatureingaben
                CommandManager.InvalidateRequerySuggested();
            }
        }
        #endregion
        #endregion
    }
}
