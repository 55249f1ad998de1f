/*
 * Combo box item that tracks its own pressed state for templates, carries display flags, and can
 * swallow a mouse-up depending on the touch device of the combo box it is linked to. A left-button
 * press sets IsPressed; releasing the button or leaving the item clears it. The mouse-up check
 * only applies when DropDownParent is set and that combo box exposes a touch device. The static
 * constructor points default styling at this type, so its look comes from a theme style keyed by
 * LanreLixComboBoxItem.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace FenraNo.CustomControls
{
    public class LanreLixComboBoxItem : ComboBoxItem
    {
        #region DependencyProperty

        /// <summary>
        /// Must be assigned from outside, since nothing here sets it; while it is null, OnMouseUp
        /// never marks the event handled.
        /// </summary>
        public static readonly DependencyProperty DropDownParentProperty =
            DependencyProperty.Register(nameof(DropDownParent), typeof(LanreLixComboBox), typeof(LanreLixComboBoxItem),
                new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty HasDoubleSeparatorProperty =
            DependencyProperty.Register(nameof(HasDoubleSeparator), typeof(bool), typeof(LanreLixComboBoxItem),
                new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Written only by the mouse overrides below through SetCurrentValue, so a binding or style
        /// setter on it keeps its source while the effective value changes.
        /// </summary>
        public static readonly DependencyProperty IsPressedProperty =
            DependencyProperty.Register(nameof(IsPressed), typeof(bool), typeof(LanreLixComboBoxItem),
                new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty PreventDisableOpacityProperty =
            DependencyProperty.Register(nameof(PreventDisableOpacity), typeof(bool), typeof(LanreLixComboBoxItem),
                new FrameworkPropertyMetadata(false));

        #endregion DependencyProperty

        #region Public Properties

        [Browsable(true)]
        [Category("Evvovik")]
        [Description("MyDescription")]
        public LanreLixComboBox DropDownParent
        {
            get { return (LanreLixComboBox)GetValue(DropDownParentProperty); }
            set { SetValue(DropDownParentProperty, value); }
        }

        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Gibt zurück oder setzt, ob das ComboBoxItem mit zwei Separatoren abgetrennt werden soll.")]
        public bool HasDoubleSeparator
        {
            get { return (bool)GetValue(HasDoubleSeparatorProperty); }
            set { SetValue(HasDoubleSeparatorProperty, value); }
        }

        public bool IsPressed
        {
            get { return (bool)GetValue(IsPressedProperty); }
            set { SetValue(IsPressedProperty, value); }
        }

        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Gibt zurück oder setzt, dass die Opacity weiter unten im visuellen Baum individueller angepasst werden kann")]
        public bool PreventDisableOpacity
        {
            get { return (bool)GetValue(PreventDisableOpacityProperty); }
            set { SetValue(PreventDisableOpacityProperty, value); }
        }

        #endregion Public Properties

        #region Constructors

        static LanreLixComboBoxItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LanreLixComboBoxItem),
                new FrameworkPropertyMetadata(typeof(LanreLixComboBoxItem)));
        }

        #endregion Constructors

        #region Protected Functions

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            // The null-conditional chain yields null when the parent or its touch device is
            // missing, and null == false is false, so only an explicit false from
            // IsCurrentTouchTap marks the mouse-up handled before the base class sees it.
            if (DropDownParent?.MessageTouchDevice?.IsCurrentTouchTap() == false)
                e.Handled = true;
            base.OnMouseUp(e);
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            // Runs in the tunneling phase, so the flag is set before any child element gets the
            // press.
            SetCurrentValue(IsPressedProperty, true);
        }

        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonUp(e);
            SetCurrentValue(IsPressedProperty, false);
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            SetCurrentValue(IsPressedProperty, false);
            // Leaving while pressed clears the flag, so the item is not left drawn as pressed when
            // the button is released elsewhere.
            e.Handled = true;
        }

        #endregion Protected Functions
    }
}
