using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace FenraNo.CustomControls
{
    /// <summary>
    /// A password box whose password (UnsafePassword) can be bound. It wraps the WPF PasswordBox
    /// (which is sealed) found in its template as PART_PasswordBox.
    /// </summary>
    [TemplatePart(Name = PasswordBoxPartName, Type = typeof(PasswordBox))]
    public class LanreLixPasswordBox : Control
    {
        private const string PasswordBoxPartName = "PART_PasswordBox";
        private PasswordBox passwordBox;
        /// <summary>
        /// Each side's change handler writes the other side. isSyncing stops that write from coming
        /// back as another change.
        /// </summary>
        private bool isSyncing;

        public static readonly DependencyProperty UnsafePasswordProperty =
            DependencyProperty.Register(nameof(UnsafePassword), typeof(string), typeof(LanreLixPasswordBox),
                new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnUnsafePasswordChanged));

        static LanreLixPasswordBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LanreLixPasswordBox), new FrameworkPropertyMetadata(typeof(LanreLixPasswordBox)));
        }

        /// <summary>The password as plain text.</summary>
        public string UnsafePassword
        {
            // Reads never give null: a null value reads as an empty string.
            get { return (string)GetValue(UnsafePasswordProperty) ?? string.Empty; }
            set { SetValue(UnsafePasswordProperty, value); }
        }

        /// <summary>Selects length characters from start in the inner password box (length 0 places the caret).</summary>
        public void Select(int start, int length)
        {
            if (passwordBox == null)
                return;
            // PasswordBox has no public Select; its non-public one takes the same arguments.
            var select = typeof(PasswordBox).GetMethod("Select", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(int), typeof(int) }, null);
            // If no such method is found, Select does nothing.
            select?.Invoke(passwordBox, new object[] { start, length });
        }

        public override void OnApplyTemplate()
        {
            // The handler is removed from the old part before the template is replaced, so a
            // discarded box stops writing to UnsafePassword.
            if (passwordBox != null)
                passwordBox.PasswordChanged -= OnInnerPasswordChanged;
            base.OnApplyTemplate();
            passwordBox = GetTemplateChild(PasswordBoxPartName) as PasswordBox;
            if (passwordBox == null)
                return;
            // The password is copied in before the handler is attached, so this copy is not echoed
            // back into UnsafePassword.
            passwordBox.Password = UnsafePassword;
            passwordBox.PasswordChanged += OnInnerPasswordChanged;
        }

        protected override void OnGotKeyboardFocus(System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            // Focus that lands on the outer control itself is passed on to the inner box. Focus
            // that goes directly to the inner box has a different NewFocus and is left alone.
            if (passwordBox != null && e.NewFocus == this)
                passwordBox.Focus();
        }

        private void OnInnerPasswordChanged(object sender, RoutedEventArgs e)
        {
            if (isSyncing)
                return;
            isSyncing = true;
            // SetCurrentValue keeps any binding on UnsafePassword in place, whereas SetValue would
            // replace a one-way binding.
            SetCurrentValue(UnsafePasswordProperty, passwordBox.Password);
            isSyncing = false;
        }

        private static void OnUnsafePasswordChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = (LanreLixPasswordBox)d;
            if (box.isSyncing || box.passwordBox == null)
                return;
            box.isSyncing = true;
            // A null new value is written to the inner box as an empty string.
            box.passwordBox.Password = (string)e.NewValue ?? string.Empty;
            box.isSyncing = false;
        }
    }
}
