using System.Windows.Media.Animation;

namespace FenraNo
{
    /// <summary>
    /// Scrollviewer für die LanreLixScrollBar ohne Scrollbuttons,
    /// mit allen Möglichkeiten montiert jene abzubilden, muss die LanreLixScrollBar allerdings
    /// method GetItemRepresentation überschreiben
    /// </summary>
    public class LanreLixScrollBarScrollViewer : LanreLixScrollViewerBaseNoButtons
    {
        /// <summary>
        /// Diese Methode muss von den Nachfahre überschrieben werden, nur so wird die ScrollBar funktionieren,
        /// UND alle Properties notwendig sind
        /// </summary>
        public virtual Animatable GetItemRepresentation(uint item)
        {
            // The base version returns null for every item. A derived scroll bar viewer has to
            // override this for each item to get a representation.
            return null;
        }
    }
}
