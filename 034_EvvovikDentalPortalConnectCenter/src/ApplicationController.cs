/*
 * Provides two UI-level operations for the rest of the application. One restores the main window
 * held by CompositionRoot by marshalling the call onto the WPF dispatcher. The other switches the
 * display language by pushing a new culture into the localization engine and the calling thread.
 */
namespace Evvovik.DentalPortal.ConnectCenter.GuiPrototype
{
    using System;
    using System.Globalization;
    using System.Reflection;
    using System.Threading;
    using System.Windows;
    using Evvovik.DentalPortal.ConnectCenter.GuiPrototype.Interfaces;
    using Evvovik.Connect.Logging.Interfaces;
    using Evvovik.Connect.Logging.Frontend.Library;
    using WPFLocalizeExtension.Engine;

    public class ApplicationController : IApplicationController
    {
        private static readonly IClassLogger Log = LoggerFactory.GetClassLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Restores the MAIN Window
        /// </summary>
        public void RestoreMainWindow()
        {
            // Dispatcher.Invoke runs synchronously on the UI thread, so a background caller blocks
            // until the window has been restored.
            Application.Current.Dispatcher.Invoke(() => CompositionRoot.MainView.RestoreMainWindow());
        }

        /// <summary>
        /// Changes the language.
        /// </summary>
        /// <param name="cultureName">Name of the culture.</param>
        public void ChangeLanguage(string cultureName)
        {
            try
            {
                var newCulture = new CultureInfo(cultureName);
                LocalizeDictionary.Instance.Culture = newCulture;
                Thread.CurrentThread.CurrentUICulture = newCulture;
            }
            catch (Exception e)
            {
                // An unknown or null cultureName makes the CultureInfo constructor throw before
                // either culture is set, so the exception is logged and both cultures stay as they
                // were.
                Log.ErrorFormat("Cannot switch to language because of an exception {0}. {1}", cultureName, e);
            }
            
        }

    }
}
