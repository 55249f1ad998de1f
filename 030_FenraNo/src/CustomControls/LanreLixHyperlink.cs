/*
 * A hyperlink that chooses its Foreground from three brush properties: the pressed brush while the
 * left button is down, the mouse-over brush while IsMouseOver is true, and otherwise the normal
 * brush. UpdateForeground makes the choice. It runs when any of the three brushes changes, when
 * IsMouseOver changes, and on left button down and up. HyperLinkdData is a plain holder of one
 * found link's position, label, address and Hyperlink object.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace FenraNo.CustomControls
{
    /// <summary>
    /// A hyperlink in the LanreLix rich text boxes; its colours for the normal, pressed and mouse-over
    /// states are bound from the box. The foreground follows them.
    /// </summary>
    public class LanreLixHyperlink : Hyperlink
    {
        /// <summary>
        /// All three brushes share the OnColorChanged callback, so changing any one of them
        /// reapplies the current state.
        /// </summary>
        public static readonly DependencyProperty ForegroundColorProperty =
            DependencyProperty.Register("ForegroundColor", typeof(Brush), typeof(LanreLixHyperlink), new FrameworkPropertyMetadata(null, OnColorChanged));

        public static readonly DependencyProperty PressedForegroundColorProperty =
            DependencyProperty.Register("PressedForegroundColor", typeof(Brush), typeof(LanreLixHyperlink), new FrameworkPropertyMetadata(null, OnColorChanged));

        public static readonly DependencyProperty MouseOverForegroundColorProperty =
            DependencyProperty.Register("MouseOverForegroundColor", typeof(Brush), typeof(LanreLixHyperlink), new FrameworkPropertyMetadata(null, OnColorChanged));

        public LanreLixHyperlink(TextPointer start, TextPointer end)
            : base(start, end)
        {
        }

        public Brush ForegroundColor
        {
            get { return (Brush)GetValue(ForegroundColorProperty); }
            set { SetValue(ForegroundColorProperty, value); }
        }

        public Brush PressedForegroundColor
        {
            get { return (Brush)GetValue(PressedForegroundColorProperty); }
            set { SetValue(PressedForegroundColorProperty, value); }
        }

        public Brush MouseOverForegroundColor
        {
            get { return (Brush)GetValue(MouseOverForegroundColorProperty); }
            set { SetValue(MouseOverForegroundColorProperty, value); }
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // IsMouseOver is a dependency property, so entering and leaving the link both re-run
            // the choice.
            if (e.Property == IsMouseOverProperty)
                UpdateForeground(false);
        }

        protected override void OnMouseLeftButtonDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            // The pressed brush is applied before the base handling of the press runs.
            UpdateForeground(true);
            base.OnMouseLeftButtonDown(e);
        }

        protected override void OnMouseLeftButtonUp(System.Windows.Input.MouseButtonEventArgs e)
        {
            // After the base handling of the release, the brush goes back to mouse-over or normal,
            // depending on IsMouseOver.
            base.OnMouseLeftButtonUp(e);
            UpdateForeground(false);
        }

        private static void OnColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((LanreLixHyperlink)d).UpdateForeground(false);
        }

        private void UpdateForeground(bool pressed)
        {
            // Example: pressed with no pressed brush set gives null, and the next line replaces it
            // with the normal brush. If the normal brush is null as well, Foreground keeps its
            // last value instead of being cleared.
            var brush = pressed ? PressedForegroundColor : IsMouseOver ? MouseOverForegroundColor : ForegroundColor;
            brush = brush ?? ForegroundColor;
            if (brush != null)
                Foreground = brush;
        }
    }

    /// <summary>
    /// A hyperlink found in the text of a rich text box: where it starts (HyperLinkIndex), what it shows
    /// (Label), where it leads (Address), and whether it was written with its own label ("[[address|label]]").
    /// </summary>
    public class HyperLinkdData
    {
        /// <summary>
        /// isWithLabel defaults to true; pass false for a link that has no label of its own.
        /// </summary>
        public HyperLinkdData(int hyperLinkIndex, string label, string address, Hyperlink hyperlink, bool isWithLabel = true)
        {
            HyperLinkIndex = hyperLinkIndex;
            Label = label;
            Address = address;
            Hyperlink = hyperlink;
            IsWithLabel = isWithLabel;
        }

        public int HyperLinkIndex { get; set; }

        public string Label { get; set; }

        public string Address { get; set; }

        public Hyperlink Hyperlink { get; set; }

        public bool IsWithLabel { get; set; }
    }
}
