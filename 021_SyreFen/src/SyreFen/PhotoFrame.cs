// PhotoFrame: shows the images of ImageFolder one after another while the install runs, written
// from its callers (ImageFolder is set per installer language; Start begins the show).
using System;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace SyreFen
{
    public class PhotoFrame : UserControl
    {
        private readonly Image m_image = new Image();
        /// <summary>
        /// Each tick after Start moves to the next image, so every image stays up eight seconds;
        /// Start shows the first one at once instead of waiting for the first tick.
        /// </summary>
        private readonly DispatcherTimer m_timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(8) };
        /// <summary>
        /// Starts empty, so ShowNext does nothing before Start has found images, or when the folder
        /// holds none with the listed extensions.
        /// </summary>
        private string[] m_files = new string[0];
        /// <summary>
        /// Never reset between ticks; ShowNext takes it modulo the file count, so with three files
        /// the show runs 0, 1, 2, 0 and repeats.
        /// </summary>
        private int m_index;

        public PhotoFrame()
        {
            Content = m_image;
            m_timer.Tick += (s, e) => ShowNext();
        }

        public string ImageFolder { get; set; }

        public void Start()
        {
            // An unset or missing folder returns early and leaves the earlier file list and the
            // timer as they were.
            if (string.IsNullOrEmpty(ImageFolder) || !Directory.Exists(ImageFolder))
                return;
            // Lower-casing the extension lets ".JPG" match too; sorting by path fixes the show
            // order for a given set of files.
            m_files = Directory.GetFiles(ImageFolder)
                .Where(f => new[] { ".png", ".jpg", ".jpeg", ".bmp" }.Contains(Path.GetExtension(f).ToLowerInvariant()))
                .OrderBy(f => f).ToArray();
            m_index = 0;
            ShowNext();
            m_timer.Start();
        }

        /// <summary>
        /// Only halts the timer: the current image stays shown, and a later Start re-reads the
        /// folder and begins again at the first image.
        /// </summary>
        public void Stop()
        {
            m_timer.Stop();
        }

        private void ShowNext()
        {
            if (m_files.Length == 0)
                return;
            m_image.Source = new BitmapImage(new Uri(m_files[m_index % m_files.Length]));
            m_index++;
        }
    }
}
