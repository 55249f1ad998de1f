/*
 * Picks how the bound image is stretched in its display area. A change to Image, Width or Height
 * fires a property-changed callback that calls SetImageStretch. That method chooses Uniform when
 * the image is larger than the area in either dimension and None otherwise.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;

namespace Evvovik.PortalClient.NavigationService.ViewModels
{
	public class ShowImageViewModel :
		ViewModelBase,
		IShowImageViewModel
	{
		public	static readonly DependencyProperty ImageProperty = 
            DependencyProperty.Register("Image", 
			                            typeof(BitmapImage),
			                            typeof(ShowImageViewModel), 
			                            new PropertyMetadata(null,imageChangedCallback));

		public	static readonly DependencyProperty HeightProperty = 
            DependencyProperty.Register("Height", 
			                            typeof(double), 
			                            typeof(ShowImageViewModel), 
			                            new PropertyMetadata(0.0, heightChangedCallback));

		public	static readonly DependencyProperty WidthProperty = 
            DependencyProperty.Register("Width",
			                            typeof(double),
			                            typeof(ShowImageViewModel),
			                            new PropertyMetadata(0.0, widthChangedCallback));

		/// <summary>
		/// The default None draws the image at its own size until SetImageStretch decides
		/// otherwise.
		/// </summary>
		public	static readonly DependencyProperty ImageStretchProperty = 
            DependencyProperty.Register("ImageStretch",
			                            typeof(Stretch),
			                            typeof(ShowImageViewModel),
			                            new PropertyMetadata(Stretch.None));

		public BitmapImage Image
		{
			get 
			{
				return (BitmapImage) GetValue(ImageProperty);
			}
			set
			{
				SetValue(ImageProperty, value);
			}
		}

		public double Height
		{
			get
			{
				return (double) GetValue(HeightProperty);
			}
			set
			{
				SetValue(HeightProperty, value);
			}

		}

		public double Width
		{
			get
			{
				return (double) GetValue(WidthProperty);
			}
			set
			{
				SetValue(WidthProperty, value);
			}
		}

		public Stretch ImageStretch
		{
			get
			{
				return (Stretch)GetValue(ImageStretchProperty);
			}
			set
			{
				SetValue(ImageStretchProperty, value);
			}
		}

		public ShowImageViewModel(IRuntimeData runtimeData, IMessageHandler messageHandler):
			base(runtimeData, messageHandler)
		{
		}

		/// <summary>
		/// All three callbacks do the same thing, so changing any one of the three inputs
		/// re-evaluates the stretch.
		/// </summary>
		protected static void heightChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
		{
			((ShowImageViewModel)dependencyObject).SetImageStretch();
		}
		protected static void widthChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
		{
			((ShowImageViewModel)dependencyObject).SetImageStretch();
		}
        protected static void imageChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
		{
			((ShowImageViewModel)dependencyObject).SetImageStretch();
		}

		public void SetImageStretch()
		{
			// Nothing changes until an image and a positive area exist, so ImageStretch keeps its
			// last value. For example, an 800×600 image in a 640×480 area gives Uniform, while a
			// 300×200 image gives None. BitmapImage.Width and Height are in device-independent
			// units.
			if (Image != null && Width > 0 && Height > 0)
			{
				if (Image.Width > Width || Image.Height > Height)
				{					
					ImageStretch = Stretch.Uniform;
				}
				else
				{
					ImageStretch = Stretch.None;
				}
			}
		}

	}
}
