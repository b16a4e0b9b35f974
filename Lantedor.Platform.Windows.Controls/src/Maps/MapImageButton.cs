/*
 * Image control that acts as a button by swapping its Source: PushedImage on left press,
 * DefaultImage on release or when enabled, and DisabledImage when disabled.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Lantedor.Platform.Windows.Controls.Maps
{
	public class MapImageButton : Image
	{
		public ImageSource DefaultImage { get; set; }
		public ImageSource PushedImage { get; set; }
		public ImageSource DisabledImage { get; set; }

		public MapImageButton()
		{
			IsEnabledChanged += new DependencyPropertyChangedEventHandler(OnIsEnabledChanged);
		}

		private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (IsEnabled)
			{
				Source = DefaultImage;
			}
			else
			{
				Source = DisabledImage;
			}
		}

		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonDown(e);
			// Capturing the mouse sends the button-up event here even if the pointer has left, so
			// the pushed image is always reset.
			CaptureMouse();
			Source = PushedImage;
		}

		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonUp(e);
			if (IsMouseCaptured)
			{
				Source = DefaultImage;
				ReleaseMouseCapture();
			}
		}
	}
}
