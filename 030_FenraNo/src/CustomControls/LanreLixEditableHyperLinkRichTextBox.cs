using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;

namespace FenraNo.CustomControls
{
    /// <summary>
    /// A templated control that only carries properties for a rich text area: style pattern, text,
    /// watermark and emptiness. No logic here keeps IsEmpty or ShowWatermark in step with Text; a
    /// style or a caller has to set them.
    /// </summary>
    public class LanreLixEditableHyperLinkRichTextBox : Control
    {
        #region Dependency Properties


        /// <summary>
        /// Identifies the <seealso cref="LanreLixEditableHyperLinkRichTextBox.StylePattern"/> dependency property
        /// </summary>
        public static readonly DependencyProperty StylePatternProperty = DependencyProperty.Register("StylePattern", typeof(SiEStylePatternTextBox), typeof(LanreLixEditableHyperLinkRichTextBox), new FrameworkPropertyMetadata(SiEStylePatternTextBox.Default));

        /// <summary>
        /// Identifies the <seealso cref="Text"/> dependency property
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(LanreLixEditableHyperLinkRichTextBox), new FrameworkPropertyMetadata(string.Empty));

        /// <summary>
        /// Identifies the <seealso cref="LanreLixEditableHyperLinkRichTextBox.Watermark"/> dependency property
        /// </summary>
        public static readonly DependencyProperty WatermarkProperty = DependencyProperty.Register("Watermark", typeof(string), typeof(LanreLixEditableHyperLinkRichTextBox), new FrameworkPropertyMetadata(string.Empty));

        /// <summary>
        /// Identifies the <seealso cref="LanreLixEditableHyperLinkRichTextBox.ShowWatermark"/> dependency property
        /// </summary>
        public static readonly DependencyProperty ShowWatermarkProperty = DependencyProperty.Register("ShowWatermark", typeof(bool), typeof(LanreLixEditableHyperLinkRichTextBox), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Identifies the <seealso cref="LanreLixEditableHyperLinkRichTextBox.IsEmpty"/> dependency property
        /// </summary>
        public static readonly DependencyProperty IsEmptyProperty = DependencyProperty.Register("IsEmpty", typeof(bool), typeof(LanreLixEditableHyperLinkRichTextBox), new FrameworkPropertyMetadata(true));

        #region StylePattern


        /// <summary>
        /// Gets or sets the <seealso cref="LanreLixEditableHyperLinkRichTextBox.StylePattern"/> of this <seealso cref="LanreLixEditableHyperLinkRichTextBox"/>
        /// </summary>
        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Gibt zurück oder setzt das visuelle Pattern welches dieser ToggleButton annehmen soll.")]
        public SiEStylePatternTextBox StylePattern
        {
            get { return (SiEStylePatternTextBox)GetValue(StylePatternProperty); }
            set { SetValue(StylePatternProperty, value); }
        }


        #endregion //StylePattern


        #region TextContent


        /// <summary>
        /// Gets or sets the <seealso cref="LanreLixEditableHyperLinkRichTextBox.Text"/> of this <seealso cref="LanreLixEditableHyperLinkRichTextBox"/>
        /// </summary>
        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Der Text für den RichTextBox Paragraphen.")]
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }


        #endregion //TextContent


        #region Watermark


        /// <summary>
        /// Gets or sets the <seealso cref="LanreLixEditableHyperLinkRichTextBox.Watermark"/> of this <seealso cref="LanreLixEditableHyperLinkRichTextBox"/>
        /// </summary>
        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Gibt zurück oder setzt das Wasserzeichen, dass angezeigt werden soll. Das Wasserzeichen wird nur angezeigt, wenn ShowWatermark und IsRichTextBoxEmpty auf True sind.")]
        public string Watermark
        {
            get { return (string)GetValue(WatermarkProperty); }
            set { SetValue(WatermarkProperty, value); }
        }


        #endregion //Watermark


        #region ShowWatermark


        /// <summary>
        /// Gets or sets the <seealso cref="LanreLixEditableHyperLinkRichTextBox.ShowWatermark"/> of this <seealso cref="LanreLixEditableHyperLinkRichTextBox"/>
        /// </summary>
        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Gibt zurück oder setzt einen Wert der angibt, ob ein Wasserzeichen angezeigt werden soll oder nicht.")]
        public bool ShowWatermark
        {
            get { return (bool)GetValue(ShowWatermarkProperty); }
            set { SetValue(ShowWatermarkProperty, value); }
        }


        #endregion //ShowWatermark


        #region IsEmpty


        /// <summary>
        /// Gets or sets the <seealso cref="LanreLixEditableHyperLinkRichTextBox.IsEmpty"/>
        /// </summary>
        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Gibt an, ob die RichTextBox leer ist.")]
        public bool IsEmpty
        {
            // Defaults to true to match the empty default Text. The control never updates it
            // itself, so whoever changes Text must also set this.
            get { return (bool)GetValue(IsEmptyProperty); }
            set { SetValue(IsEmptyProperty, value); }
        }


        #endregion //IsEmpty


        #endregion //Dependency Properties


        #region Constructor


        /// <summary>
        /// Intializes the <seealso cref="LanreLixEditableHyperLinkRichTextBox"/> class
        /// </summary>
        static LanreLixEditableHyperLinkRichTextBox()
        {
            // Makes the control look up its default style by its own type instead of the base
            // Control style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LanreLixEditableHyperLinkRichTextBox), new FrameworkPropertyMetadata(typeof(LanreLixEditableHyperLinkRichTextBox)));
        }


        #endregion //Constructor
    }
}
