/*
 * Holds the state of one multi-button item for a template to bind. Its texts, visibility switches,
 * icons and progress value are dependency properties, all registered through one helper. Four
 * commands are built on first read and then cached, so every binding gets the same instance. Each
 * command relays to a protected virtual hook; by default, Execute hooks do nothing and CanExecute
 * hooks answer true. The main and double-click commands also check IsOnlyMainButtonDisabled before
 * asking their hook, while the subsidiary commands ask only theirs.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using FenraNo.Commands;

namespace FenraNo.CustomControls
{
    /// <summary>
    /// Base of the items of a multi-button list box: a main button (text, geometry or image icon, mandatory
    /// mark, progress bar) and up to two subsidiary buttons with icons, plus a subsidiary text. The buttons'
    /// commands call the virtual on...Clicked / onCan...Clicked methods that the items override.
    /// </summary>
    public abstract class LanreLixMultiButtonListBoxItemBase : DependencyObject
    {
        /// <summary>
        /// Register&lt;T&gt; makes T the property type and this base class the owner. The default
        /// given here must be of type T, such as 0 for int, or registration fails.
        /// </summary>
        public static readonly DependencyProperty MainTextProperty = Register<string>(nameof(MainText), string.Empty);
        public static readonly DependencyProperty SubsidiaryTextProperty = Register<string>(nameof(SubsidiaryText), string.Empty);
        public static readonly DependencyProperty IsMandatoryProperty = Register<bool>(nameof(IsMandatory), false);
        public static readonly DependencyProperty IsOnlyMainButtonDisabledProperty = Register<bool>(nameof(IsOnlyMainButtonDisabled), false);
        public static readonly DependencyProperty IsSubsidiaryTextVisibleProperty = Register<bool>(nameof(IsSubsidiaryTextVisible), false);
        public static readonly DependencyProperty IsSubsidiaryButton1VisibleProperty = Register<bool>(nameof(IsSubsidiaryButton1Visible), false);
        public static readonly DependencyProperty IsSubsidiaryButton2VisibleProperty = Register<bool>(nameof(IsSubsidiaryButton2Visible), false);
        /// <summary>
        /// Button 1 is hit-test visible by default (true); every other flag starts false.
        /// </summary>
        public static readonly DependencyProperty IsSubsidiaryButton1HitTestVisibleProperty = Register<bool>(nameof(IsSubsidiaryButton1HitTestVisible), true);
        public static readonly DependencyProperty IsMainGeometryIconVisibleProperty = Register<bool>(nameof(IsMainGeometryIconVisible), false);
        public static readonly DependencyProperty IsMainImageIconVisibleProperty = Register<bool>(nameof(IsMainImageIconVisible), false);
        public static readonly DependencyProperty IsProgressBarVisibleProperty = Register<bool>(nameof(IsProgressBarVisible), false);
        /// <summary>
        /// No range is enforced here; the value is stored exactly as given.
        /// </summary>
        public static readonly DependencyProperty ProgressBarValueProperty = Register<int>(nameof(ProgressBarValue), 0);
        public static readonly DependencyProperty MainGeometryIconProperty = Register<Geometry>(nameof(MainGeometryIcon), null);
        public static readonly DependencyProperty MainImageIconProperty = Register<ImageSource>(nameof(MainImageIcon), null);
        public static readonly DependencyProperty SubsidiaryIcon1Property = Register<Geometry>(nameof(SubsidiaryIcon1), null);
        public static readonly DependencyProperty SubsidiaryIcon2Property = Register<Geometry>(nameof(SubsidiaryIcon2), null);

        /// <summary>
        /// Backing fields for the commands. Each stays null until its property is first read.
        /// </summary>
        private ICommand mainButtonCommand;
        private ICommand mainButtonDoubleClickCommand;
        private ICommand subsidiaryButton1Command;
        private ICommand subsidiaryButton2Command;

        public string MainText { get => (string)GetValue(MainTextProperty); set => SetValue(MainTextProperty, value); }

        public string SubsidiaryText { get => (string)GetValue(SubsidiaryTextProperty); set => SetValue(SubsidiaryTextProperty, value); }

        public bool IsMandatory { get => (bool)GetValue(IsMandatoryProperty); set => SetValue(IsMandatoryProperty, value); }

        /// <summary>Disables the main button while the subsidiary buttons stay usable.</summary>
        public bool IsOnlyMainButtonDisabled { get => (bool)GetValue(IsOnlyMainButtonDisabledProperty); set => SetValue(IsOnlyMainButtonDisabledProperty, value); }

        public bool IsSubsidiaryTextVisible { get => (bool)GetValue(IsSubsidiaryTextVisibleProperty); set => SetValue(IsSubsidiaryTextVisibleProperty, value); }

        public bool IsSubsidiaryButton1Visible { get => (bool)GetValue(IsSubsidiaryButton1VisibleProperty); set => SetValue(IsSubsidiaryButton1VisibleProperty, value); }

        public bool IsSubsidiaryButton2Visible { get => (bool)GetValue(IsSubsidiaryButton2VisibleProperty); set => SetValue(IsSubsidiaryButton2VisibleProperty, value); }

        public bool IsSubsidiaryButton1HitTestVisible { get => (bool)GetValue(IsSubsidiaryButton1HitTestVisibleProperty); set => SetValue(IsSubsidiaryButton1HitTestVisibleProperty, value); }

        public bool IsMainGeometryIconVisible { get => (bool)GetValue(IsMainGeometryIconVisibleProperty); set => SetValue(IsMainGeometryIconVisibleProperty, value); }

        public bool IsMainImageIconVisible { get => (bool)GetValue(IsMainImageIconVisibleProperty); set => SetValue(IsMainImageIconVisibleProperty, value); }

        public bool IsProgressBarVisible { get => (bool)GetValue(IsProgressBarVisibleProperty); set => SetValue(IsProgressBarVisibleProperty, value); }
        public int ProgressBarValue { get => (int)GetValue(ProgressBarValueProperty); set => SetValue(ProgressBarValueProperty, value); }

        public Geometry MainGeometryIcon { get => (Geometry)GetValue(MainGeometryIconProperty); set => SetValue(MainGeometryIconProperty, value); }

        public ImageSource MainImageIcon { get => (ImageSource)GetValue(MainImageIconProperty); set => SetValue(MainImageIconProperty, value); }

        public Geometry SubsidiaryIcon1 { get => (Geometry)GetValue(SubsidiaryIcon1Property); set => SetValue(SubsidiaryIcon1Property, value); }

        public Geometry SubsidiaryIcon2 { get => (Geometry)GetValue(SubsidiaryIcon2Property); set => SetValue(SubsidiaryIcon2Property, value); }

        /// <summary>
        /// When IsOnlyMainButtonDisabled is true, the predicate answers false without calling
        /// onCanMainButtonClicked. The change shows when WPF next re-queries CanExecute through
        /// CommandManager.RequerySuggested, not at the moment the flag is set.
        /// </summary>
        public ICommand MainButtonCommand =>
            mainButtonCommand ?? (mainButtonCommand = new LanreLixRelayCommand(onMainButtonClicked, o => !IsOnlyMainButtonDisabled && onCanMainButtonClicked(o)));

        public ICommand MainButtonDoubleClickCommand =>
            mainButtonDoubleClickCommand ?? (mainButtonDoubleClickCommand = new LanreLixRelayCommand(onMainButtonDoubleClicked, o => !IsOnlyMainButtonDisabled && onCanMainButtonDoubleClicked(o)));

        /// <summary>
        /// The subsidiary commands ignore IsOnlyMainButtonDisabled, which is how those buttons stay
        /// usable while only the main button is disabled.
        /// </summary>
        public ICommand SubsidiaryButton1Command =>
            subsidiaryButton1Command ?? (subsidiaryButton1Command = new LanreLixRelayCommand(onSubsidiaryButton1Clicked, onCanSubsidiaryButton1Clicked));

        public ICommand SubsidiaryButton2Command =>
            subsidiaryButton2Command ?? (subsidiaryButton2Command = new LanreLixRelayCommand(onSubsidiaryButton2Clicked, onCanSubsidiaryButton2Clicked));

        /// <summary>
        /// The default hooks do nothing, so a button whose hook is not overridden can be clicked
        /// with no effect.
        /// </summary>
        protected virtual void onMainButtonClicked(object obj)
        {
        }

        protected virtual void onMainButtonDoubleClicked(object obj)
        {
        }

        protected virtual void onSubsidiaryButton1Clicked(object obj)
        {
        }

        protected virtual void onSubsidiaryButton2Clicked(object obj)
        {
        }

        /// <summary>
        /// Each default answer is true, so a button stays enabled unless a subclass overrides the
        /// hook (or, for the main commands, IsOnlyMainButtonDisabled is set).
        /// </summary>
        protected virtual bool onCanMainButtonClicked(object obj) => true;

        protected virtual bool onCanMainButtonDoubleClicked(object obj) => true;

        protected virtual bool onCanSubsidiaryButton1Clicked(object obj) => true;

        protected virtual bool onCanSubsidiaryButton2Clicked(object obj) => true;

        private static DependencyProperty Register<T>(string name, T defaultValue)
        {
            // PropertyMetadata gives these properties a default value only, with no framework
            // flags such as affecting layout or inheriting down the tree.
            return DependencyProperty.Register(name, typeof(T), typeof(LanreLixMultiButtonListBoxItemBase), new PropertyMetadata(defaultValue));
        }
    }
}
