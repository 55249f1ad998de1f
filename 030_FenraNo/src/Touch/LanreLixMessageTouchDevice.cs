using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace FenraNo.Touch
{
    /// <summary>
    /// A touch device fed from window touch messages (WM_TOUCH): its position is given in coordinates of
    /// the window's root element, and it reports touch points relative to any element.
    /// </summary>
    public class LanreLixMessageTouchDevice : TouchDevice
    {
        public LanreLixMessageTouchDevice(int deviceId)
            : base(deviceId)
        {
        }

        /// <summary>Largest distance (device independent pixels) a touch may move and still count as a tap.</summary>
        public const double TapTolerance = 10.0;

        /// <summary>Where the current touch went down, relative to the root visual of the active source.</summary>
        public Point DownPosition { get; set; }

        /// <summary>The last position, relative to the root visual of the active source.</summary>
        public Point Position { get; set; }

        /// <summary>Whether the current touch stayed near where it went down, so it is a tap and no drag.</summary>
        public bool IsCurrentTouchTap()
        {
            return (Position - DownPosition).Length <= TapTolerance;
        }

        public override TouchPoint GetTouchPoint(IInputElement relativeTo)
        {
            var point = Position;
            var root = ActiveSource?.RootVisual;
            if (relativeTo is Visual visual && root != null && visual.IsDescendantOf(root))
                point = root.TransformToDescendant(visual)?.Transform(point) ?? point;

            return new TouchPoint(this, point, new Rect(point, new Size(1, 1)), TouchAction.Move);
        }

        public override TouchPointCollection GetIntermediateTouchPoints(IInputElement relativeTo)
        {
            return new TouchPointCollection();
        }
    }
}
