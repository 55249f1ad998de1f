/*
 * Decides which part of a file download panel is visible for a given FileState. The converter
 * parameter names the panel part, Convert dispatches to the matching private helper, and that
 * helper compares the state against the states the part belongs to. Every helper starts from
 * Collapsed and switches to Visible only for its own states, and an unrecognized parameter also
 * leaves Collapsed. The public static parameter strings are read on every call, so XAML must pass
 * exactly the same text.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Evvovik.PortalClient.Domain.Model.Enum;
using System.Windows.Markup;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Converter
{
    /// <summary>Converts the <see cref="FileState"/> to <see cref="System.Windows.Visibility"/>.</summary>
    public class FileStateToVisibilityConverter : MarkupExtension, IValueConverter
    {
        #region constant Special Parameter

        /// <summary>The parameter for return the cancel button visibility.</summary>
        public static string CancelButtonParameter = "CancelButton";

        /// <summary> The parameter for return the Transfer Progress visibility.</summary>
        public static string TransferInProgressParameter = "TransferProgress";

        /// <summary>The parameter for return the Downlaod finished panel visibility.</summary>
        public static string DownloadFinishedParameter = "DownloadFinished";

        /// <summary>The parameter for return the File Too large hint visibility.</summary>
        public static string FileSizeToLargeParameter = "FileSizeTooLarge";

        /// <summary>The parameter for return the File Download failed visibility.</summary>
        public static string DownloadFailedParameter = "DownloadFailed";

        #endregion

        #region Methods

        /// <summary>
        /// The cancel button is offered only while a download is running, not during preparation.
        /// </summary>
        private Visibility visibilityForCancelButton(FileState currentFileState)
        {
          var resultVisible = Visibility.Collapsed;
          if (currentFileState == FileState.Downloading)
          {
            resultVisible = Visibility.Visible;
          }
          return resultVisible;
        }

        /// <summary>
        /// Progress is the only part shown for two states, covering both preparation and the
        /// running download.
        /// </summary>
        private Visibility visibilityForTransferProgress(FileState currentFileState)
        {
          var resultVisible = Visibility.Collapsed;
          if (currentFileState == FileState.PreparingDownload || currentFileState == FileState.Downloading)
          {
            resultVisible = Visibility.Visible;
          }
          return resultVisible;
        }

        /// <summary>
        /// This helper and the two below each map to exactly one state: completed, error or size
        /// limit.
        /// </summary>
        private Visibility visibilityForDownloadFinished(FileState currentFileState)
        {

          var resultVisible = Visibility.Collapsed;
          if (currentFileState == FileState.DownloadCompleted)
          {
            resultVisible = Visibility.Visible;
          }
          return resultVisible;
        }

        private Visibility visibilityForDownloadFailed(FileState currentFileState)
        {
          var resultVisible = Visibility.Collapsed;
          if (currentFileState == FileState.ErrorOccured)
          {
            resultVisible = Visibility.Visible;
          }
          return resultVisible;
        }

        private Visibility visibilityForFileSizeTooLarge(FileState currentFileState)
        {
          var resultVisible = Visibility.Collapsed;
          if (currentFileState == FileState.FileSizeTooLarge)
          {
            resultVisible = Visibility.Visible;
          }
          return resultVisible;
        }
        #endregion

        #region Implementation of MarkupExtension

        /// <summary>
        /// ProvideValue returns this instance, so the converter can be written inline in XAML
        /// without a resource entry.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        #endregion

        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
          var resultVisible = Visibility.Collapsed;
          // The value must be a boxed FileState and the parameter must be non-null. ToString lets
          // a non-string parameter match if its text is equal. Equals is ordinal and
          // case-sensitive, so "cancelbutton" falls through to Collapsed.
          var currentFileState = (FileState)value;
          var currentParameter = parameter.ToString();

          if (currentParameter.Equals(CancelButtonParameter))
          {
            resultVisible = visibilityForCancelButton(currentFileState);
          }
          else if (currentParameter.Equals(TransferInProgressParameter))
          {
            resultVisible = visibilityForTransferProgress(currentFileState);
          }
          else if (currentParameter.Equals(DownloadFinishedParameter))
          {
            resultVisible = visibilityForDownloadFinished(currentFileState);
          }
          else if (currentParameter.Equals(DownloadFailedParameter))
          {
            resultVisible = visibilityForDownloadFailed(currentFileState);
          }
          else if (currentParameter.Equals(FileSizeToLargeParameter))
          {
            resultVisible = visibilityForFileSizeTooLarge(currentFileState);
          }
          return resultVisible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returning UnsetValue makes the binding skip writing back to the source.
            return DependencyProperty.UnsetValue;
        }

        #endregion
    }
}
