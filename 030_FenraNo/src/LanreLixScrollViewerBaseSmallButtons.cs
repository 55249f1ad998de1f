using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace FenraNo
{
    /// <summary>
    /// ScrollViewer mit kleinen Buttons links und rechts.
    /// </summary>
    [TemplatePart(Name = "PART_ScrollContentPresenter", Type = typeof(ScrollContentPresenter))]
    public class LanreLixScrollViewerBaseSmallButtons : LanreLixScrollViewerBase
    {
        #region PRIVATE
        #region FIELDS
        /// <summary>
        /// This field stays null until OnApplyTemplate runs, and also stays null if the template
        /// has no ScrollContentPresenter named PART_ScrollContentPresenter.
        /// </summary>
        public ScrollContentPresenter _currentScrollContentPresenter;
        #endregion
        #endregion

        #region CTORS
        static LanreLixScrollViewerBaseSmallButtons()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LanreLixScrollViewerBaseSmallButtons), new FrameworkPropertyMetadata(typeof(LanreLixScrollViewerBaseSmallButtons)));
        }
        #endregion

        #region METHODS

        #region PUBLIC

        /// <summary>
        /// Gibt den momentanen Ausgabebereich des Content zurück
        /// </summary>
        /// <returns></returns>
        public Size GetContentRenderSize()
        {
            // Size.Empty is returned while no presenter has been found, so callers must check for
            // it before reading Width or Height.
            Size renderSize = Size.Empty;
            if (_currentScrollContentPresenter != null)
            {
                renderSize = _currentScrollContentPresenter.RenderSize;
            }
            return renderSize;

        }

        /// <summary>
        /// Übersetzt die übergeben Koordinate in die Koordinaten des ScrollContentPresenters.
        /// </summary>
        /// <param name="point">Die zu übersetzten Koordinate.</param>
        /// <param name="sourceElement">Die ursprünglichen Element</param>
        /// <returns>Punkt an der gültigen Stelle.</returns>
        public Point TranslatePointToContent(Point point, UIElement sourceElement)
        {
            // Returns (0,0) when there is no presenter or the source element is null. A real hit
            // at the origin looks the same as this fallback.
            Point endPoint = new Point();

            if (_currentScrollContentPresenter != null && sourceElement != null)
            {
                // The point is mapped in two steps, from the source element to this viewer and
                // then to the presenter, so sourceElement has to share a visual tree with this
                // control.
                Point sourcePoint = sourceElement.TranslatePoint(point, this);
                endPoint = this.TranslatePoint(sourcePoint, _currentScrollContentPresenter);
            }
            return endPoint;
        }
        #endregion
        #region VIRTUAL

        /// <summary>
        /// Erzeugung der Steuerung ist abgeschlossen,
        /// zweisung des Content Presenter, damit erfahren wir die Größe des eingefügten Content
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The result is recorded whether or not the part was found, so a new template without
            // the part clears the previous presenter.
            _currentScrollContentPresenter = GetTemplateChild("PART_ScrollContentPresenter") as ScrollContentPresenter;
        }
        #endregion
        #endregion
    }
}
