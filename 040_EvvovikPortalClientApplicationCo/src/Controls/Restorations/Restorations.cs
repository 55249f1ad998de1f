using System.Windows;
using System.Windows.Controls;
using Evvovik.PortalClient.Domain.Model;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Controls.Restorations
{
    /// <summary>
    /// Class for the Restorations control
    /// </summary>
    public class Restorations : Control
    {
        /// <summary>
        /// Selected restoration dep. property
        /// </summary>
        public static readonly DependencyProperty SelectedRestorationProperty = DependencyProperty.Register("SelectedRestoration", typeof(Restoration), typeof(Restorations), new PropertyMetadata(null));

        /// <summary>
        /// Initializes static members of the <see cref="Restorations"/> class.
        /// </summary>
        static Restorations()
        {
            // Tells WPF to look up this type's own default style, so the theme template applies
            // instead of the base Control style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Restorations), new FrameworkPropertyMetadata(typeof(Restorations)));
        }

        /// <summary>
        /// Gets or sets the selected restoration property
        /// </summary>
        public Restoration SelectedRestoration
        {
            get
            {
                // The property defaults to null and does not bind two-way by default. A binding
                // must set Mode=TwoWay for a selection to reach its source.
                return (Restoration)GetValue(SelectedRestorationProperty);
            }

            set 
            { 
                SetValue(SelectedRestorationProperty, value);
            }
        }
    }
}
