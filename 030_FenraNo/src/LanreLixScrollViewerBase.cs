using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace FenraNo
{
    /// <summary>
    /// Base of the LanreLix scroll viewers; each variant registers its own default style key.
    /// </summary>
    public class LanreLixScrollViewerBase : ScrollViewer
    {
        static LanreLixScrollViewerBase()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LanreLixScrollViewerBase), new FrameworkPropertyMetadata(typeof(LanreLixScrollViewerBase)));
        }
    }

    /// <summary>
    /// Base of the scroll buttons of the scroll viewers: a button that repeats while held.
    /// </summary>
    public class LanreLixScrollViewerButtonBase : RepeatButton
    {
    }
}

namespace FenraNo.CustomControls
{
    /// <summary>
    /// The plain LanreLix scroll viewer.
    /// </summary>
    public class LanreLixScrollViewer : LanreLixScrollViewerBase
    {
        static LanreLixScrollViewer()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LanreLixScrollViewer), new FrameworkPropertyMetadata(typeof(LanreLixScrollViewer)));
        }
    }
}
