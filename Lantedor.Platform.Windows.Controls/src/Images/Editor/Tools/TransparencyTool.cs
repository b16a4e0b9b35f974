/*
 * Makes pixels near a picked colour transparent in the editor's image, using the pointer as a
 * pipette. Activate stores the editor, hooks its SourceChanged event and the canvas mouse events,
 * and sets the pipette cursor. Moving the pointer previews the colour under it in Color, and
 * leaving the canvas restores the last picked colour. A release picks the colour, captures the
 * source, raises ContentModified with the result and resets the colour to transparent. Changing
 * Threshold re-applies a non-transparent Color to the captured source, passing false as the
 * event's second argument where the other paths pass true. Deactivate commits any pending colour,
 * then unhooks and restores the cursor.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Lantedor.Platform.Windows.Controls.Images.Editor.Tools.Dashboards;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Resources;
using Lantedor.Windows.Data.ShaderEffects;
namespace Lantedor.Platform.Windows.Controls.Images.Editor.Tools
{
	[ToolId("{9E9B92EA-FAA4-415C-9314-ABC06D9DF93D}")]
	internal sealed class TransparencyTool : DependencyObject, IDashboardEquippedTool, IConfigurableTool, ITool
	{
		private readonly TransparencyDashboard m_dashboard;
		private ImageEditorDlg m_editorDlg;
		private Cursor m_pipetteCursor;
		public static readonly DependencyProperty ColorProperty = DependencyProperty.Register("Color", typeof(Color), typeof(TransparencyTool), new PropertyMetadata(Colors.Transparent));
		/// <summary>
		/// Defaults to 20, and every change goes through OnPropertyThresholdChanged, which
		/// re-applies the current colour at once.
		/// </summary>
		public static readonly DependencyProperty ThresholdProperty = DependencyProperty.Register("Threshold", typeof(int), typeof(TransparencyTool), new PropertyMetadata(20, OnPropertyThresholdChanged));
		public Color Color
		{
			get
			{
				return (Color)GetValue(ColorProperty);
			}
			set
			{
				SetValue(ColorProperty, value);
			}
		}
		public int Threshold
		{
			get
			{
				return (int)GetValue(ThresholdProperty);
			}
			set
			{
				SetValue(ThresholdProperty, value);
			}
		}
		/// <summary>
		/// A null cursor lets the canvas fall back to its inherited cursor.
		/// </summary>
		private static Cursor DefaultCursor
		{
			get
			{
				return null;
			}
		}
		public ToolDashboard Dashboard
		{
			get
			{
				return m_dashboard;
			}
		}
		private BitmapSource ImageEditorCapturedSource
		{
			get
			{
				return m_editorDlg.CapturedSource;
			}
		}
		private System.Windows.Controls.Image ImageEditorImage
		{
			get
			{
				return m_editorDlg.ImageZoom.Image;
			}
		}
		private BitmapSource ImageEditorSource
		{
			get
			{
				return m_editorDlg.Source;
			}
		}
		private Canvas ImageSurfaceCanvas
		{
			get
			{
				return m_editorDlg.ImageSurfaceCanvas;
			}
		}
		private bool IsPipetteActivated
		{
			get;
			set;
		}
		private Cursor PipetteCursor
		{
			get
			{
				if (m_pipetteCursor == null)
				{
					// The cursor is loaded on first use and cached for later activations.
					m_pipetteCursor = ImageProvider.GetCursor(Lantedor.Sentinel.Common.Enumerations.Images.SmallImage.Pipette64, 1, 16);
				}
				return m_pipetteCursor;
			}
		}
		private Color UserSelectedColor
		{
			get;
			set;
		}
		public event EventHandler<ContentModifiedEventArgs> ContentModified;
		public TransparencyTool()
		{
			m_dashboard = new TransparencyDashboard(this);
		}
		private static void OnPropertyThresholdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			TransparencyTool transparencyTool = d as TransparencyTool;
			if (transparencyTool != null)
			{
				transparencyTool.ApplyValues();
			}
		}
		private void OnContentModified(ContentModifiedEventArgs args)
		{
			if (ContentModified != null)
			{
				ContentModified(this, args);
			}
		}
		private void OnMouseLeave(object sender, MouseEventArgs e)
		{
			Color = UserSelectedColor;
		}
		private void OnMouseMove(object sender, MouseEventArgs e)
		{
			Color = PickColorOnImage();
		}
		private void OnMouseUp(object sender, MouseButtonEventArgs e)
		{
			// The source is captured before applying, so later threshold changes start from the
			// image as it was before this pass. Resetting Color to transparent afterwards makes
			// GenerateModification, ApplyValues and Deactivate skip until another colour is
			// chosen.
			UserSelectedColor = (Color = PickColorOnImage());
			m_editorDlg.CaptureSource();
			GenerateModification();
			Color = (UserSelectedColor = Colors.Transparent);
		}
		private void OnSourceChanged(object sender, SourceChangedEventArgs e)
		{
			// Changes that this tool originated are ignored, while changes from elsewhere refresh
			// the captured copy that ApplyValues and Deactivate work from.
			if (e.ChangeOriginator != this.GetId())
			{
				m_editorDlg.CaptureSource();
			}
		}
		public void Activate(ImageEditorDlg editorDlg)
		{
			m_editorDlg = editorDlg;
			m_dashboard.Activate(this);
			ResetTool();
		}
		public void Deactivate()
		{
			// A pending non-transparent colour is committed from the captured copy before that
			// copy is released.
			if (ImageEditorCapturedSource != null && Color != Colors.Transparent)
			{
				BitmapSource content = ImageEditorCapturedSource.ApplyTransparency(Color, Threshold);
				OnContentModified(new ContentModifiedEventArgs(content, true));
			}
			m_editorDlg.ResetCapturedSource();
			UnsubscribeFromAll();
			IsPipetteActivated = false;
			m_dashboard.Deactivate();
			ImageSurfaceCanvas.Cursor = DefaultCursor;
		}
		public void GenerateModification()
		{
			// Zero alpha marks "no colour picked", which is the Transparent default and the state
			// after each release.
			if (Color.A == 0)
			{
				return;
			}
			BitmapSource bitmapSource = ImageEditorSource.ApplyTransparency(Color, Threshold);
			bitmapSource.Freeze();
			OnContentModified(new ContentModifiedEventArgs(bitmapSource, true));
		}
		private void ActivatePipette()
		{
			SubscribeForCanvasColorPicking();
			ImageSurfaceCanvas.Cursor = PipetteCursor;
			IsPipetteActivated = true;
		}
		private void DeactivatePipette()
		{
			UnsubscribeForCanvasColorPicking();
			ImageSurfaceCanvas.Cursor = DefaultCursor;
			IsPipetteActivated = false;
		}
		private void ApplyValues()
		{
			if (Color.A != 0)
			{
				// The copy is captured only if none exists, so repeated threshold changes each
				// start from the same base instead of stacking transparency.
				if (ImageEditorCapturedSource == null)
				{
					m_editorDlg.CaptureSource();
				}
				BitmapSource content = ImageEditorCapturedSource.ApplyTransparency(Color, Threshold);
				OnContentModified(new ContentModifiedEventArgs(content, false));
			}
		}
		private Color PickColorOnImage()
		{
			Point position = Mouse.GetPosition(ImageEditorImage);
			// Converts element units to pixels, for example X = 50 on a source 200 units wide and
			// 400 pixels wide gives 100.
			position.X = position.X * (double)ImageEditorSource.PixelWidth / ImageEditorSource.Width;
			position.Y = position.Y * (double)ImageEditorSource.PixelHeight / ImageEditorSource.Height;
			// Clamping to 0 through PixelWidth - 1 keeps a pointer at or past the edge on an edge
			// pixel, so X = 400 on a 400-pixel image becomes 399.
			if (position.X < 0.0)
			{
				position.X = 0.0;
			}
			else if (position.X >= (double)ImageEditorSource.PixelWidth)
			{
				position.X = ImageEditorSource.PixelWidth - 1;
			}
			if (position.Y < 0.0)
			{
				position.Y = 0.0;
			}
			else if (position.Y >= (double)ImageEditorSource.PixelHeight)
			{
				position.Y = ImageEditorSource.PixelHeight - 1;
			}
			byte[] array = new byte[4];
			// The stride is the row size rounded up to whole bytes: 400 pixels at 32 bits give
			// (12800 + 7) / 8 = 1600.
			int stride = (ImageEditorSource.PixelWidth * ImageEditorSource.Format.BitsPerPixel + 7) / 8;
			ImageEditorSource.CopyPixels(new Int32Rect((int)position.X, (int)position.Y, 1, 1), array, stride, 0);
			// Bytes 0 to 3 are read as blue, green, red and alpha.
			return Color.FromArgb(array[3], array[2], array[1], array[0]);
		}
		private void ResetTool()
		{
			// Unhooking first keeps a repeated Activate from attaching the same handlers twice.
			UnsubscribeFromAll();
			SubscribeFromEditorDlg();
			if (!IsPipetteActivated)
			{
				ActivatePipette();
			}
		}
		private void SubscribeForCanvasColorPicking()
		{
			// Both hookup helpers do nothing while the editor or its canvas is absent.
			if (ImageSurfaceCanvas != null)
			{
				ImageSurfaceCanvas.PreviewMouseUp += OnMouseUp;
				ImageSurfaceCanvas.PreviewMouseMove += OnMouseMove;
				ImageSurfaceCanvas.MouseLeave += OnMouseLeave;
			}
		}
		private void SubscribeFromEditorDlg()
		{
			if (m_editorDlg != null)
			{
				m_editorDlg.SourceChanged += OnSourceChanged;
			}
		}
		private void UnsubscribeForCanvasColorPicking()
		{
			UnsubscribeFromImageSurfaceCanvas();
		}
		private void UnsubscribeFromAll()
		{
			UnsubscribeFromImageSurfaceCanvas();
			UnsubscribeFromEditorDlg();
		}
		private void UnsubscribeFromEditorDlg()
		{
			if (m_editorDlg != null)
			{
				m_editorDlg.SourceChanged -= OnSourceChanged;
			}
		}
		private void UnsubscribeFromImageSurfaceCanvas()
		{
			if (ImageSurfaceCanvas != null)
			{
				ImageSurfaceCanvas.PreviewMouseUp -= OnMouseUp;
				ImageSurfaceCanvas.PreviewMouseMove -= OnMouseMove;
			}
		}
	}
}
