using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Lantedor.Platform.Windows.Controls.Images.Editor.Tools
{
    /// <summary>
    /// Provide flipping/mirror functionality.
    /// </summary>
    public abstract class FlipTool : ITool
    {
        /// <summary>
        /// Editor dialog castable to a FlipToolService to feed this behavior class.
        /// </summary>
        protected ImageEditorDlg m_editorDlg;

        /// <summary>
        /// Flip axis specific to this flipping tool.
        /// </summary>
        protected abstract FlipDirection FlipDirection { get; }

        /// <summary>
        /// Gets the current source.
        /// </summary>
        protected BitmapSource Source => m_editorDlg.Source;

        /// <summary>
        /// Event that returns in the args a proposal of a flipped/mirrored image .
        /// </summary>
        public event EventHandler<ContentModifiedEventArgs> ContentModified;

        /// <summary>
        /// Event that returns in the args a proposal of a flipped/mirrored image .
        /// </summary>
        private void OnContentModified(BitmapSource newContent)
        {
            if (ContentModified != null)
            {
                ContentModified(this, new ContentModifiedEventArgs(newContent));
            }
        }

        /// <summary>
        /// Activate this tool
        /// </summary>
        /// <param name="editorDlg">Contains the editor that launches the tools and the original source</param>
        public void Activate(ImageEditorDlg editorDlg)
        {
            // Source is readable only between this call and Deactivate.
            m_editorDlg = editorDlg;
        }

        /// <summary>
        /// Deactivate this tool
        /// </summary>
        public void Deactivate()
        {
            // After this, GenerateModification cannot read Source until the next Activate.
            m_editorDlg = null;
        }

        /// <summary>
        /// Generate a flipping/mirroring modification
        /// GenerateModification is a mandatory member of ITool and is seldom customized in the tools.
        /// </summary>
        public void GenerateModification()
        {
            ScaleTransform scaleTransform;

            switch (FlipDirection)
            {
                case FlipDirection.Horizontal:
                    // A scale of -1 on X mirrors left to right. The Y scale of 1 leaves rows in
                    // place.
                    scaleTransform = new ScaleTransform(-1, 1, 0.5, 0.5);
                    break;

                case FlipDirection.Vertical:
                    // A scale of -1 on Y turns the image upside down.
                    scaleTransform = new ScaleTransform(1, -1, 0.5, 0.5);
                    break;

                default:
                    // Any other FlipDirection value is rejected.
                    throw new NotSupportedException();
            }

            // TransformedBitmap is created outside the try, so failures here are not caught below.
            var result = new TransformedBitmap(Source, scaleTransform);

            try
            {
                // Copying into a WriteableBitmap produces the pixels, so a failure while copying
                // lands in the catch. Freezing makes the copy immutable.
                var temp = new WriteableBitmap(result);
                temp.Freeze();

                OnContentModified(temp);
            }
            catch (Exception)
            {
                // On any failure, a message is shown and no modification is raised.
                Lantedor.Windows.Controls.EmoMessageBox.Show(
                    Lantedor.Sentinel.Resources.TLanguage.GetString(1307),
                    Lantedor.Sentinel.Resources.TLanguage.GetString(13667),
                    Lantedor.Sentinel.Resources.TLanguage.GetString(2322),
                    Lantedor.Windows.Controls.EmoMessageBoxImage.Information,
                    null,
                    (System.Windows.Media.ImageSource)null);

                // Collecting on both sides of the finalizer wait also reclaims objects released by
                // finalizers.
                System.GC.Collect();
                System.GC.WaitForPendingFinalizers();
                System.GC.Collect();
            }
        }
    }
}
