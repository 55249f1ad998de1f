using System.Windows;
using System.Windows.Controls;

namespace FenraNo.CustomControls
{
    /// <summary>
    /// Implementiert einen Indicator für eine Pflichteingabe im Gegensatz zu einem Kann- bzw. Optional-Feld
    ///
    /// Durch setzen der Property Orientation kann der Indicator horizontal oder vertikal platziert werden.
    /// </summary>
    public class LanreLixMandatoryIndicator : Control
    {
        /// <summary>
        /// Constructor
        /// </summary>
        static LanreLixMandatoryIndicator()
        {
            // This OverrideMetadata call tells the system that this element wants to provide a style that is different than its base class.
            // This style is defined in themes\generic.xaml
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LanreLixMandatoryIndicator),
                new FrameworkPropertyMetadata(typeof(LanreLixMandatoryIndicator)));
            // Gives the indicator a default 1-unit border; a style or local value can still
            // override it.
            BorderThicknessProperty.OverrideMetadata(typeof(LanreLixMandatoryIndicator),
                new FrameworkPropertyMetadata(new Thickness(1)));
        }

        #region Optionen zur Ansicht

        /// <summary>
        /// Horizontale oder vertikale Ausrichtung des Mandatory-Indicators
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Evvovik")]
        [System.ComponentModel.Description("Horizontale oder vertikale Ausrichtung beim Bar-Indicator")]
        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        /// <summary>
        /// The default is Vertical. The description says it matters only for the Bar pattern, and
        /// the template decides how it is used.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register("Orientation", typeof(Orientation),
            typeof(LanreLixMandatoryIndicator), new FrameworkPropertyMetadata(Orientation.Vertical));

        /// <summary>
        /// Darstellung im Mandatory-Indicator (Balken, Punkt, ...)
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Evvovik")]
        [System.ComponentModel.Description("Darstellungsart des Indicators")]
        public SiEMandatoryIndicatorType StylePattern
        {
            get { return (SiEMandatoryIndicatorType)GetValue(StylePatternProperty); }
            set { SetValue(StylePatternProperty, value); }
        }

        /// <summary>
        /// Bar is the default pattern. The template in generic.xaml decides how each pattern is
        /// drawn.
        /// </summary>
        public static readonly DependencyProperty StylePatternProperty =
            DependencyProperty.Register("StylePattern", typeof(SiEMandatoryIndicatorType),
            typeof(LanreLixMandatoryIndicator), new FrameworkPropertyMetadata(SiEMandatoryIndicatorType.Bar));

        #endregion Optionen zur Ansicht
    }
}
