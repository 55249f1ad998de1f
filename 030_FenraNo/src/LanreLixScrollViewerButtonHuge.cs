namespace FenraNo
{
    /// <summary>
    /// Extra großer Scrollbutton
    /// </summary>
    public class LanreLixScrollViewerButtonHuge : LanreLixScrollViewerButtonBase
    {
        static LanreLixScrollViewerButtonHuge()
        {
            // This registers a default style key for this exact type, so the theme must define a
            // style for LanreLixScrollViewerButtonHuge.
            System.Windows.FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(LanreLixScrollViewerButtonHuge), new System.Windows.FrameworkPropertyMetadata(typeof(LanreLixScrollViewerButtonHuge)));
        }
    }
}
