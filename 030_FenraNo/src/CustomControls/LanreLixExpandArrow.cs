/*
 * Declares an arrow control whose only state is a direction value that defaults to
 * SiEConnectorDirection.None, with all appearance left to the default style found for its type.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace FenraNo.CustomControls
{
    public class LanreLixExpandArrow : Control
    {
        #region Dependency Properties


        /// <summary>
        /// Identifies the ArrowDirection dependency property
        /// </summary>
        public static readonly DependencyProperty ArrowDirectionProperty = DependencyProperty.Register("ArrowDirection", typeof(SiEConnectorDirection), typeof(LanreLixExpandArrow), new FrameworkPropertyMetadata(SiEConnectorDirection.None));


        #region ArrowDirection


        /// <summary>
        /// Gets or sets the <seealso cref="ArrowDirection"/>
        /// </summary>
        [Browsable(true)]
        [Category("Evvovik")]
        [Description("Gibt an, in welche Richtung der Pfeil zeigen soll.")]
        public SiEConnectorDirection ArrowDirection
        {
            // Read through the dependency property system so a style or binding can set it. There
            // is no change callback, so the control's code does not react to new values.
            get { return (SiEConnectorDirection)GetValue(ArrowDirectionProperty); }
            set { SetValue(ArrowDirectionProperty, value); }
        }


        #endregion //ArrowDirection


        #endregion //Dependency Properties


        #region Constructor


        static LanreLixExpandArrow()
        {
            // Makes WPF look up the default style keyed by this control type in the theme
            // resources.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LanreLixExpandArrow), new FrameworkPropertyMetadata(typeof(LanreLixExpandArrow)));
        }


        #endregion //Constructor
    }
}
