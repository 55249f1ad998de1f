/*
 * A window that is its own DataContext and exposes the three view models to the XAML bindings. The
 * main view model's show command brings it back, and closing only hides it, so one instance serves
 * the whole run.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Evvovik.DentalPortal.ConnectCenter.GuiPrototype.Interfaces;

namespace Evvovik.DentalPortal.ConnectCenter.GuiPrototype.Views
{
    /// <summary>
    /// The update list with its commands and the language choice. Closing hides the window; the
    /// program ends from the tray menu.
    /// </summary>
    public partial class MainView : Window, IMainView
    {
        public MainView(IMainViewModel main, IUpdatesViewModel updates, IConfigViewModel config)
        {
            InitializeComponent();
            Main = main;
            Updates = updates;
            Config = config;
            // This is set after the three properties, which raise no change notification, so the
            // first binding pass already finds them.
            DataContext = this;
            main.CmdShowMainWindow.Subscribe(_ => RestoreMainWindow());
        }

        public IMainViewModel Main { get; private set; }
        public IUpdatesViewModel Updates { get; private set; }
        public IConfigViewModel Config { get; private set; }

        public void RestoreMainWindow()
        {
            Show();
            // Show alone leaves a minimized window minimized.
            if (WindowState == WindowState.Minimized)
            {
                WindowState = WindowState.Normal;
            }
            Activate();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // A closed WPF window cannot be shown again, so the close is cancelled to keep this
            // instance reusable.
            e.Cancel = true;
            Hide();
        }

        private void OnLanguageSelected(object sender, SelectionChangedEventArgs e)
        {
            Config.CmdSelectLanguage.Execute(((ComboBox)sender).SelectedItem);
        }
    }
}
