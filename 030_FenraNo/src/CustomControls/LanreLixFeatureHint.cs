/*
 * A control that shows a hint's header, text and image through dependency properties, which the
 * theme template binds. Each instance builds its own bubble popup with itself as the child, and a
 * relay command that calls CloseHint; the template's close button binds to that command. CloseHint
 * deactivates the popup first and then raises Close, so listeners run after the hint is already
 * hidden.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using FenraNo.Commands;

namespace FenraNo.CustomControls
{
    /// <summary>
    /// A hint on a feature (header, text and image), shown in a bubble popup next to the element it is
    /// attached to (see LanreLixFeatureHintManager). Closing it raises Close.
    /// </summary>
    public class LanreLixFeatureHint : Control
    {
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register(nameof(Header), typeof(string), typeof(LanreLixFeatureHint), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register(nameof(Text), typeof(string), typeof(LanreLixFeatureHint), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty ImageProperty =
            DependencyProperty.Register(nameof(Image), typeof(ImageBrush), typeof(LanreLixFeatureHint), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// ImageWidth and ImageHeight each default to 120 when they are not set.
        /// </summary>
        public static readonly DependencyProperty ImageWidthProperty =
            DependencyProperty.Register(nameof(ImageWidth), typeof(double), typeof(LanreLixFeatureHint), new FrameworkPropertyMetadata(120.0));

        public static readonly DependencyProperty ImageHeightProperty =
            DependencyProperty.Register(nameof(ImageHeight), typeof(double), typeof(LanreLixFeatureHint), new FrameworkPropertyMetadata(120.0));

        public static readonly DependencyProperty StylePatternProperty =
            DependencyProperty.Register(nameof(StylePattern), typeof(SiEFeatureHintStylePattern), typeof(LanreLixFeatureHint),
                new FrameworkPropertyMetadata(SiEFeatureHintStylePattern.Default));

        /// <summary>
        /// With this override, the default style is looked up by this type, and the theme's style
        /// keyed on this type supplies the template. Without it, the control would get Control's
        /// style.
        /// </summary>
        static LanreLixFeatureHint()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LanreLixFeatureHint), new FrameworkPropertyMetadata(typeof(LanreLixFeatureHint)));
        }

        public LanreLixFeatureHint()
        {
            // The popup is created once per hint, and the read-only Popup property keeps it for
            // the hint's whole lifetime.
            Popup = new LanreLixAttachedBubblePopup { Child = this };
            // The command has no canExecute, so it is always enabled, and it ignores its
            // parameter.
            CloseCommand = new LanreLixRelayCommand(o => CloseHint());
        }

        /// <summary>Raised when the hint was closed.</summary>
        public event EventHandler Close;

        /// <summary>The bubble popup that shows this hint.</summary>
        public LanreLixAttachedBubblePopup Popup { get; }

        /// <summary>The id of the hint; its texts are looked up as IDS_Hint_{ID}_Header/_Text.</summary>
        public string ID { get; set; }

        /// <summary>Closes the hint (bound to the close button of the template).</summary>
        public ICommand CloseCommand { get; }

        /// <summary>
        /// These attributes show the property in the designer under the Evvovik category.
        /// </summary>
        [Browsable(true), Category("Evvovik")]
        public string Header
        {
            get { return (string)GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        [Browsable(true), Category("Evvovik")]
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        [Browsable(true), Category("Evvovik")]
        public ImageBrush Image
        {
            get { return (ImageBrush)GetValue(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }

        [Browsable(true), Category("Evvovik")]
        public double ImageWidth
        {
            get { return (double)GetValue(ImageWidthProperty); }
            set { SetValue(ImageWidthProperty, value); }
        }

        [Browsable(true), Category("Evvovik")]
        public double ImageHeight
        {
            get { return (double)GetValue(ImageHeightProperty); }
            set { SetValue(ImageHeightProperty, value); }
        }

        [Browsable(true), Category("Evvovik")]
        public SiEFeatureHintStylePattern StylePattern
        {
            get { return (SiEFeatureHintStylePattern)GetValue(StylePatternProperty); }
            set { SetValue(StylePatternProperty, value); }
        }

        /// <summary>Hides the popup and raises Close.</summary>
        public void CloseHint()
        {
            // The popup is hidden before Close is raised, so handlers see the hint already closed.
            Popup.IsActive = false;
            Close?.Invoke(this, EventArgs.Empty);
        }
    }
}
