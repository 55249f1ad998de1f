using System.Windows;

namespace FenraNo.CustomControls
{
    /// <summary>
    /// A window shown modally over the main window; its content sits inside ContentMargin.
    /// </summary>
    public class LanreLixModalWindow : Window
    {
        public static readonly DependencyProperty ContentMarginProperty =
            DependencyProperty.Register(nameof(ContentMargin), typeof(Thickness), typeof(LanreLixModalWindow), new FrameworkPropertyMetadata(new Thickness(0)));

        static LanreLixModalWindow()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LanreLixModalWindow), new FrameworkPropertyMetadata(typeof(LanreLixModalWindow)));
        }

        public LanreLixModalWindow()
        {
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            ShowInTaskbar = false;
        }

        /// <summary>The margin around the window's content.</summary>
        public Thickness ContentMargin
        {
            get { return (Thickness)GetValue(ContentMarginProperty); }
            set { SetValue(ContentMarginProperty, value); }
        }
    }
}
