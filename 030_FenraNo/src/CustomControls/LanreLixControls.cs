using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using FenraNo.Touch;

namespace FenraNo.CustomControls
{
    // Thin LanreLix controls over the WPF ones: each gets its own default style key, so that the theme
    // can style it, and only the members that their callers use.

    public class LanreLixButton : Button
    {
        public static readonly DependencyProperty StylePatternProperty =
            DependencyProperty.Register(nameof(StylePattern), typeof(SiEStylePatternButton), typeof(LanreLixButton),
                new FrameworkPropertyMetadata(SiEStylePatternButton.Default));

        static LanreLixButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LanreLixButton), new FrameworkPropertyMetadata(typeof(LanreLixButton)));
        }

        [Browsable(true), Category("Evvovik"), Description("Das visuelle Pattern des Buttons.")]
        public SiEStylePatternButton StylePattern
        {
            get { return (SiEStylePatternButton)GetValue(StylePatternProperty); }
            set { SetValue(StylePatternProperty, value); }
        }
    }

    /// <summary>A speech-bubble shaped container.</summary>
    public class LanreLixBubble : ContentControl
    {
        static LanreLixBubble()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LanreLixBubble), new FrameworkPropertyMetadata(typeof(LanreLixBubble)));
        }
    }

    /// <summary>
    /// The LanreLix combo box; when editable, its text selection and maximum length are those of the
    /// editable text box of its template (PART_EditableTextBox).
    /// </summary>
    public class LanreLixComboBox : ComboBox
    {
        public static readonly DependencyProperty MaxLengthProperty =
            TextBox.MaxLengthProperty.AddOwner(typeof(LanreLixComboBox), new FrameworkPropertyMetadata(0, OnMaxLengthChanged));

        static LanreLixComboBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LanreLixComboBox), new FrameworkPropertyMetadata(typeof(LanreLixComboBox)));
        }

        /// <summary>The touch device that feeds this box, if any; its items ask it whether a touch is a tap.</summary>
        public LanreLixMessageTouchDevice MessageTouchDevice { get; set; }

        /// <summary>The most characters the editable text takes (0: no limit).</summary>
        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }

        public int SelectionStart
        {
            get { return EditableTextBox?.SelectionStart ?? 0; }
            set { if (EditableTextBox != null) EditableTextBox.SelectionStart = value; }
        }

        public int SelectionLength
        {
            get { return EditableTextBox?.SelectionLength ?? 0; }
            set { if (EditableTextBox != null) EditableTextBox.SelectionLength = value; }
        }

        private TextBox EditableTextBox => GetTemplateChild("PART_EditableTextBox") as TextBox;

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (EditableTextBox != null)
                EditableTextBox.MaxLength = MaxLength;
        }

        private static void OnMaxLengthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var textBox = ((LanreLixComboBox)d).EditableTextBox;
            if (textBox != null)
                textBox.MaxLength = (int)e.NewValue;
        }

        /// <summary>The items are LanreLixComboBoxItems that know this box as their drop-down parent.</summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new LanreLixComboBoxItem { DropDownParent = this };
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is LanreLixComboBoxItem;
        }
    }

    public class LanreLixListBox : ListBox
    {
        static LanreLixListBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LanreLixListBox), new FrameworkPropertyMetadata(typeof(LanreLixListBox)));
        }
    }

    public class LanreLixTextBox : TextBox
    {
        static LanreLixTextBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LanreLixTextBox), new FrameworkPropertyMetadata(typeof(LanreLixTextBox)));
        }
    }
}

namespace FenraNo
{
    /// <summary>The LanreLix menu; its bagel styles are keyed on this type (see LanreLixResourceKeys).</summary>
    public class LanreLixMenu : Menu
    {
        static LanreLixMenu()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LanreLixMenu), new FrameworkPropertyMetadata(typeof(LanreLixMenu)));
        }
    }
}
