using System.Windows;
using System.Windows.Controls;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Controls.PortalClientControls
{
    /// <summary>
    /// Class for the validationborder Control
    /// </summary>
    public class ValidationBorder : ContentControl
    {
        /// <summary>
        /// Dependency property for the CornerRadiusProperty
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty =
             DependencyProperty.Register(
                "CornerRadius",
                typeof(CornerRadius),
                typeof(ValidationBorder),
                new PropertyMetadata(new CornerRadius(6, 6, 6, 6)));

        /// <summary>
        /// TriggerPropertyProperty
        /// </summary>
        public static readonly DependencyProperty TriggerPropertyProperty =
           DependencyProperty.Register(
               "TriggerProperty",
               typeof(object),
               typeof(ValidationBorder),
               new PropertyMetadata(null));

        /// <summary>
        /// Initializes static members of the <see cref="ValidationBorder"/> class.
        /// </summary>
        static ValidationBorder()
        {
            // Tells WPF to look up this type's own default style, so the theme template applies
            // instead of the base ContentControl style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ValidationBorder), new FrameworkPropertyMetadata(typeof(ValidationBorder)));
        }

        /// <summary>
        /// Gets or sets the CornerRadiusProperty
        /// </summary>
        public CornerRadius CornerRadius
        {
            get
            {
                // Defaults to a radius of 6 on every corner when nothing is set.
                return (CornerRadius)GetValue(CornerRadiusProperty);
            }

            set
            {
                SetValue(CornerRadiusProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the TriggerPropertyProperty
        /// </summary>
        public object TriggerProperty
        {
            get
            {
                // Accepts any value and defaults to null. This class does not react to changes
                // itself; only the style or template can.
                return GetValue(TriggerPropertyProperty);
            }

            set
            {
                SetValue(TriggerPropertyProperty, value);
            }
        }
    }
}
