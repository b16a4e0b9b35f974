namespace Lantedor.Platform.Windows.Controls.Images.Editor
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Imaging;

    using Lantedor.Windows.Controls.SurfaceEditor;
    using Lantedor.Windows.Controls.SurfaceEditor.Thumbs;

    using JetBrains.Annotations;

    /// <summary>
    /// The surface for editing image annotation.
    /// </summary>
    [PublicAPI]
    public class ImageSurfaceEditor : SurfaceEditor
    {
        #region Public properties

        /// <summary>
        /// Gets or sets the image.
        /// </summary>
        public Image Image
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the image to surface height ratio.
        /// </summary>
        /// <value>
        /// The image to surface height ratio.
        /// </value>
        public double ImageToSurfaceHeightRatio => Source.PixelHeight / ActualHeight;

        /// <summary>
        /// Gets the image to surface width ratio.
        /// </summary>
        /// <value>
        /// The image to surface width ratio.
        /// </value>
        public double ImageToSurfaceWidthRatio => Source.PixelWidth / ActualWidth;

        /// <summary>
        /// Gets or sets the source of the image.
        /// </summary>
        /// <value>
        /// The source of the image.
        /// </value>
        public BitmapSource Source
        {
            get;
            set;
        }

        #endregion Public properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageSurfaceEditor"/> class.
        /// </summary>
        public ImageSurfaceEditor()
        {
            IsElementSizeCoercionEnabled = true;
            GiveFocusToManipulatedElement = true;
        }

        #endregion Constructors

        #region Public methods

        /// <summary>
        /// Called after <see cref="SurfaceEditor.SelectedItem"/> has been moved.
        /// </summary>
        /// <param name="e">The <see cref="MovedEventArgs"/> instance containing the event data.</param>
        public override void OnSelectedElementMoved(MovedEventArgs e)
        {
            Rect snappedBox;
            // A move snaps the box passed as NewBox and overwrites NewBox with the result before
            // adjusting the element and calling the base.
            SnapElementToVirtualGrid(ImageToSurfaceWidthRatio, ImageToSurfaceHeightRatio, e.NewBox, out snappedBox);
            e.NewBox = snappedBox;
            AdjustSelectedElement(e.NewBox);
            base.OnSelectedElementMoved(e);
        }

        /// <summary>
        /// Called after <see cref="SurfaceEditor.SelectedItem"/> has been resized.
        /// </summary>
        /// <param name="e">The <see cref="ResizedEventArgs"/> instance containing the event data.</param>
        public override void OnSelectedElementResized(ResizedEventArgs e)
        {
            Rect snappedBox;
            // The resized box is snapped first so the element and base handlers only ever see
            // pixel-aligned sizes.
            SnapElementToVirtualGrid(ImageToSurfaceWidthRatio, ImageToSurfaceHeightRatio, e.NewSize, out snappedBox);
            e.NewSize = snappedBox;
            AdjustSelectedElement(e.NewSize);
            base.OnSelectedElementResized(e);
        }

        /// <summary>
        /// Adds the child element to the editing surface.
        /// </summary>
        /// <param name="element">The element.</param>
        public void AddChild(UIElement element)
        {
            // The surface holds a single annotation; adding one removes any previous child.
            Children.Clear();
            Children.Add(element);
            // InternalEdit is raised only around the selection change so it can be told apart from
            // user selection.
            InternalEdit = true;
            SelectedItem = element;
            InternalEdit = false;
        }

        /// <summary>
        /// Adjusts the dimensions of the element so that snaps it in the virtual grid space.
        /// That way, before being saved, we're sure to have valid dimensions.
        /// </summary>
        /// <param name="imageToSurfaceWidthRatio">The image to surface width ratio.</param>
        /// <param name="imageToSurfaceHeightRatio">The image to surface height ratio.</param>
        /// <param name="boxToSnap">The box in Surface Space.</param>
        /// <param name="snappedBox">The snapped box.</param>
        public void SnapElementToVirtualGrid(double imageToSurfaceWidthRatio, double imageToSurfaceHeightRatio, Rect boxToSnap, out Rect snappedBox)
        {
            // One grid cell is one image pixel in surface units. Example: a 1000 pixel wide image
            // on a 500 wide surface gives ratio 2 and cells 0.5 wide.
            var virtualGridWidth = 1 / imageToSurfaceWidthRatio;
            var virtualGridHeight = 1 / imageToSurfaceHeightRatio;

            double left = boxToSnap.X;
            double top = boxToSnap.Y;
            double width = boxToSnap.Width;
            double height = boxToSnap.Height;

            // Position and size are rounded to whole cells independently, so each edge lands on a
            // pixel boundary.
            left = Math.Round(left / virtualGridWidth) * virtualGridWidth;
            top = Math.Round(top / virtualGridHeight) * virtualGridHeight;

            width = Math.Round(width / virtualGridWidth) * virtualGridWidth;
            // A size never drops below one cell or MinimumSideLength, so rounding cannot collapse
            // the box to zero.
            width = Math.Max(MinimumSideLength, Math.Max(width, virtualGridWidth));

            height = Math.Round(height / virtualGridHeight) * virtualGridHeight;
            height = Math.Max(MinimumSideLength, Math.Max(height, virtualGridHeight));

            // If the snapped left reaches the surface width, or rounding moved it by the whole box
            // width, it is pulled back one cell to keep the box in place.
            if (MathEx.EqualsEpsilon(left, Width) || MathEx.EqualsEpsilon(left - boxToSnap.X, boxToSnap.Width))
            {
                left -= virtualGridWidth;
            }
            if (MathEx.EqualsEpsilon(top, Height) || MathEx.EqualsEpsilon(top - boxToSnap.Y, boxToSnap.Height))
            {
                top -= virtualGridHeight;
            }

            snappedBox = new Rect(left, top, width, height);
        }

        #endregion Public methods
    }
}
