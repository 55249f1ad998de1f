using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Controls.SelectionList
{
    /// <summary>
    /// Interaction logic for SelectionListToggleButton.xaml 
    /// </summary>
    public class SelectionListToggleButton : ToggleButton
    {
        /// <summary>
        /// Initializes static members of the <see cref="SelectionListToggleButton"/> class.
        /// </summary>
        static SelectionListToggleButton()
        {
            // Without this, the button would take the plain ToggleButton style. The style must
            // expect Image to be null, because that is its default when no image is set.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SelectionListToggleButton), new FrameworkPropertyMetadata(typeof(SelectionListToggleButton)));
        }

        /// <summary>
        /// Image depedency property
        /// </summary>
        public static readonly DependencyProperty ImageProperty = DependencyProperty.Register("Image", typeof(ImageSource), typeof(SelectionListToggleButton), new UIPropertyMetadata(null));

        /// <summary>
        /// Gets or sets the image property
        /// </summary>
        public ImageSource Image
        {
            get 
            {
                return (ImageSource)GetValue(ImageProperty);
            }

            set 
            { 
                SetValue(ImageProperty, value);
            }
        }

        /// <summary>
        /// Selects the templated parent list box item on mouse down
        /// </summary>
        /// <param name="sender">The element the mouse went down on</param>
        /// <param name="e">The event arguments</param> 
        private void OnElementPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            (((sender as FrameworkElement).TemplatedParent as System.Windows.Controls.ListBoxItem).IsSelected) = true;
        }
    }
}
