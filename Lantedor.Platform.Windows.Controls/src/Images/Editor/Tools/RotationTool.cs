/*
 * Rotates the editor's current image by a quarter turn whose sign comes from the subclass: +90 for
 * clockwise, -90 for counterclockwise. Activate must supply the editor before GenerateModification
 * runs. That method adds the angle to the editor's Rotation, builds a rotated, frozen copy and
 * raises ContentModified with it, then resets the zoom. If building the copy throws, a message is
 * shown and garbage collection is forced instead of raising the event.
 */
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Lantedor.Sentinel.Resources;
using Lantedor.Windows.Controls;
namespace Lantedor.Platform.Windows.Controls.Images.Editor.Tools
{
	internal abstract class RotationTool : ITool
	{
		private ImageEditorDlg m_editorDlg;
		protected abstract RotationDirection RotationDirection
		{
			get;
		}
		private BitmapSource Source
		{
			get
			{
				return m_editorDlg.Source;
			}
		}
		public event EventHandler<ContentModifiedEventArgs> ContentModified;
		private void OnContentModified(BitmapSource newContent)
		{
			if (ContentModified != null)
			{
				ContentModified(this, new ContentModifiedEventArgs(newContent));
			}
		}
		public void Activate(ImageEditorDlg editorDlg)
		{
			m_editorDlg = editorDlg;
		}
		public void Deactivate()
		{
			m_editorDlg = null;
		}
		public void GenerateModification()
		{
			double angle;
			switch (RotationDirection)
			{
			case RotationDirection.Clockwise:
				angle = 90.0;
				break;
			case RotationDirection.Counterclockwise:
				angle = -90.0;
				break;
			default:
				// Any other direction fails here, before the editor's rotation is touched.
				throw new NotSupportedException();
			}
			if (angle != 0.0)
			{
				m_editorDlg.Rotation += angle;
				TransformedBitmap source = new TransformedBitmap(Source, new RotateTransform(angle, 0.5, 0.5));
				try
				{
					WriteableBitmap newContent = new WriteableBitmap(source);
					newContent.Freeze();
					OnContentModified(newContent);
				}
				catch (Exception)
				{
					EmoMessageBox.Show(TLanguage.GetString(1307), TLanguage.GetString(13667), TLanguage.GetString(2322), EmoMessageBoxImage.Exclamation);
					GC.Collect();
					GC.WaitForPendingFinalizers();
					GC.Collect();
				}
				m_editorDlg.ImageZoom.ResetZoomFactor();
			}
		}
	}
}
