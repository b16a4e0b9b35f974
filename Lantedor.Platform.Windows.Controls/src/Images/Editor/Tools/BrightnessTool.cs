using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Lantedor.Platform.Windows.Controls.Images.Editor.Tools.Dashboards;
using Lantedor.Windows.Controls.SurfaceEditor;

namespace Lantedor.Platform.Windows.Controls.Images.Editor.Tools
{
	/// <summary>
	/// Changes the brightness and the contrast of the image (each from -100 to 100, 0 leaves the image as it is).
	/// Every change previews against the captured source; Apply commits it and Cancel restores the captured source.
	/// It derives from DependencyObject so the dashboard can bind to Brightness and Contrast.
	/// </summary>
	[ToolId("{F2E6A57B-CF52-4E68-A16D-05DA7A708FC5}")]
	internal sealed class BrightnessTool : DependencyObject, IDashboardEquippedTool, IConfigurableTool, ITool
	{
		private const int MinValue = -100;
		private const int MaxValue = 100;
		private readonly BrightnessDashboard m_dashboard;
		private ImageEditorDlg m_editorDlg;
		public static readonly DependencyProperty BrightnessProperty = DependencyProperty.Register("Brightness", typeof(int), typeof(BrightnessTool), new PropertyMetadata(0, OnPropertyValueChanged, CoerceValue));
		public static readonly DependencyProperty ContrastProperty = DependencyProperty.Register("Contrast", typeof(int), typeof(BrightnessTool), new PropertyMetadata(0, OnPropertyValueChanged, CoerceValue));
		public int Brightness
		{
			get { return (int)GetValue(BrightnessProperty); }
			set { SetValue(BrightnessProperty, value); }
		}
		public int Contrast
		{
			get { return (int)GetValue(ContrastProperty); }
			set { SetValue(ContrastProperty, value); }
		}
		/// <summary>True while a brightness or contrast change waits to be applied.</summary>
		public bool CanApply
		{
			get { return Brightness != 0 || Contrast != 0; }
		}
		public ToolDashboard Dashboard
		{
			get { return m_dashboard; }
		}
		public event EventHandler<ContentModifiedEventArgs> ContentModified;
		public BrightnessTool()
		{
			m_dashboard = new BrightnessDashboard(this);
		}
		private static object CoerceValue(DependencyObject d, object value)
		{
			return Math.Max(MinValue, Math.Min(MaxValue, (int)value));
		}
		private static void OnPropertyValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			BrightnessTool tool = d as BrightnessTool;
			if (tool != null && tool.m_editorDlg != null)
			{
				tool.ApplyValues();
				tool.m_dashboard.GiveFocusToApplyButton(false);
			}
		}
		private void OnContentModified(ContentModifiedEventArgs args)
		{
			ContentModified?.Invoke(this, args);
		}
		private void OnApplyRequested(object sender, EventArgs e)
		{
			GenerateModification();
		}
		private void OnCancelRequested(object sender, EventArgs e)
		{
			// The captured source is shown again, then the values go back to 0 without a new preview.
			if (m_editorDlg.CapturedSource != null)
			{
				OnContentModified(new ContentModifiedEventArgs(m_editorDlg.CapturedSource, false));
			}
			ResetValues();
		}
		public void Activate(ImageEditorDlg editorDlg)
		{
			m_editorDlg = editorDlg;
			m_dashboard.Activate(this);
			m_dashboard.ApplyRequested -= OnApplyRequested;
			m_dashboard.CancelRequested -= OnCancelRequested;
			m_dashboard.ApplyRequested += OnApplyRequested;
			m_dashboard.CancelRequested += OnCancelRequested;
			m_editorDlg.CaptureSource();
		}
		public void Deactivate()
		{
			// A change still being previewed is committed on deactivation, as the other tools do.
			if (CanApply && m_editorDlg.CapturedSource != null)
			{
				OnContentModified(new ContentModifiedEventArgs(AdjustBrightnessContrast(m_editorDlg.CapturedSource, Brightness, Contrast), true));
			}
			m_dashboard.ApplyRequested -= OnApplyRequested;
			m_dashboard.CancelRequested -= OnCancelRequested;
			m_editorDlg.ResetCapturedSource();
			m_dashboard.Deactivate();
			ResetValues();
		}
		public void GenerateModification()
		{
			if (!CanApply)
			{
				return;
			}
			if (m_editorDlg.CapturedSource == null)
			{
				m_editorDlg.CaptureSource();
			}
			BitmapSource bitmapSource = AdjustBrightnessContrast(m_editorDlg.CapturedSource, Brightness, Contrast);
			OnContentModified(new ContentModifiedEventArgs(bitmapSource, true));
			// The committed image becomes the base of the next changes.
			ResetValues();
			m_editorDlg.CaptureSource();
		}
		private void ApplyValues()
		{
			// Previews start from the captured base, so repeated changes don't compound.
			if (m_editorDlg.CapturedSource == null)
			{
				m_editorDlg.CaptureSource();
			}
			BitmapSource content = CanApply ? AdjustBrightnessContrast(m_editorDlg.CapturedSource, Brightness, Contrast) : m_editorDlg.CapturedSource;
			OnContentModified(new ContentModifiedEventArgs(content, false));
		}
		private void ResetValues()
		{
			ImageEditorDlg editorDlg = m_editorDlg;
			m_editorDlg = null;
			Brightness = 0;
			Contrast = 0;
			m_editorDlg = editorDlg;
		}
		/// <summary>
		/// Returns a frozen 32-bit BGRA copy of <paramref name="source"/> where each colour channel c becomes
		/// (c - 128) * (100 + contrast) / 100 + 128 + brightness * 255 / 100, clamped to 0..255; alpha is kept.
		/// </summary>
		internal static BitmapSource AdjustBrightnessContrast(BitmapSource source, int brightness, int contrast)
		{
			BitmapSource bgra = source.Format == PixelFormats.Bgra32 ? source : new FormatConvertedBitmap(source, PixelFormats.Bgra32, null, 0.0);
			int stride = bgra.PixelWidth * 4;
			byte[] pixels = new byte[stride * bgra.PixelHeight];
			bgra.CopyPixels(pixels, stride, 0);
			double factor = (100 + contrast) / 100.0;
			double offset = brightness * 255 / 100.0;
			for (int i = 0; i < pixels.Length; i += 4)
			{
				for (int c = 0; c < 3; c++)
				{
					double value = (pixels[i + c] - 128) * factor + 128 + offset;
					pixels[i + c] = (byte)Math.Max(0, Math.Min(255, (int)Math.Round(value)));
				}
			}
			BitmapSource result = BitmapSource.Create(bgra.PixelWidth, bgra.PixelHeight, source.DpiX, source.DpiY, PixelFormats.Bgra32, null, pixels, stride);
			result.Freeze();
			return result;
		}
	}
}
