using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Lantedor.Platform.Maps.Editor.Elements
{
    /// <summary>
    /// Abstract editor element of the map editor.
    /// </summary>
    /// <seealso cref="System.Windows.FrameworkElement" />
    public abstract class EditorElement : FrameworkElement
    {
        #region Fields
        /// <summary>
        /// The change callback forwards the new fill to the virtual OnFillColorChanged, so
        /// subclasses can react without registering their own callback. The default fill is a null
        /// brush.
        /// </summary>
        public static readonly DependencyProperty FillColorProperty =
            DependencyProperty.Register(
                "FillColor", typeof(Brush), typeof(EditorElement), new PropertyMetadata(default(Brush), OnPropertyFillColorChanged));

        /// <summary>
        /// Defaults to true. Subclasses check it before touching the adorner layer, so setting it
        /// to false makes activate and deactivate do nothing.
        /// </summary>
        public static readonly DependencyProperty UseAdornersProperty =
            DependencyProperty.Register(
                "UseAdorners", typeof(bool), typeof(EditorElement), new PropertyMetadata(true));

        /// <summary>
        /// Registered without a change callback or render flag, so a new stroke brush only shows
        /// the next time the element renders.
        /// </summary>
        public static readonly DependencyProperty StrokeColorProperty =
            DependencyProperty.Register(
                "StrokeColor", typeof(Brush), typeof(EditorElement), new PropertyMetadata(default(Brush)));

        /// <summary>
        /// List of all added adorners to the element.
        /// </summary>
        protected readonly IList<Adorner> m_adorners;
        #endregion


        #region Properties
        /// <summary>
        /// Gets or sets the color of the fill.
        /// </summary>
        /// <value>
        /// The color of the fill.
        /// </value>
        public Brush FillColor
        {
            get { return (Brush)GetValue(FillColorProperty); }
            set { SetValue(FillColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [use adorners].
        /// </summary>
        /// <value>
        /// <c>true</c> if [use adorners]; otherwise, <c>false</c>.
        /// </value>
        public bool UseAdorners
        {
            get { return (bool)GetValue(UseAdornersProperty); }
            set { SetValue(UseAdornersProperty, value); }
        }

        /// <summary>
        /// Gets or sets the color of the stroke.
        /// </summary>
        /// <value>
        /// The color of the stroke.
        /// </value>
        public Brush StrokeColor
        {
            get { return (Brush)GetValue(StrokeColorProperty); }
            set { SetValue(StrokeColorProperty, value); }
        }

        /// <summary>
        /// Gets the default size of the element.
        /// </summary>
        /// <value>
        /// The default size of the element.
        /// </value>
        public Size DefaultSize { get { return new Size(100, 100); } }

        /// <summary>
        /// Gets or sets the X coordinate.
        /// </summary>
        /// <value>
        /// The X coordinate.
        /// </value>
        public double X
        {
            // Canvas.GetLeft returns NaN until a left position has been set, so X is NaN for an
            // element that has not been placed. The value only positions the element when its
            // parent is a Canvas.
            get { return Canvas.GetLeft(this); }
            set { Canvas.SetLeft(this, value); }
        }

        /// <summary>
        /// Gets or sets the Y coordinate.
        /// </summary>
        /// <value>
        /// The Y coordinate.
        /// </value>
        public double Y
        {
            get { return Canvas.GetTop(this); }
            set { Canvas.SetTop(this, value); }
        }
        #endregion


        #region Events
        /// <summary>
        /// Occurs when [updated].
        /// </summary>
        public event EventHandler<EventArgs> Updated;
        #endregion


        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="EditorElement"/> class.
        /// </summary>
        protected EditorElement()
        {
            m_adorners = new List<Adorner>();
            // Any render transform, such as a rotation, pivots on the centre of the element rather
            // than its top-left corner.
            RenderTransformOrigin = new Point(0.5, 0.5);
        }
        #endregion


        #region Methods
        /// <summary>
        /// Gets the points of the element.
        /// </summary>
        /// <returns></returns>
        public virtual List<Point> GetPoints() { return null; }
        /// <summary>
        /// Activates the adorner.
        /// </summary>
        public virtual void ActivateAdorner() { }

        /// <summary>
        /// Deactivates the adorner.
        /// </summary>
        public virtual void DeactivateAdorner() { }

        /// <summary>
        /// Updates the drawing.
        /// </summary>
        /// <param name="endPosition">The end position.</param>
        public virtual void UpdateDrawing(Point endPosition) { }

        /// <summary>
        /// Moves by given point.
        /// </summary>
        /// <param name="point">The point.</param>
        public virtual void Move(Point point) { }

        /// <summary>
        /// Called when [updated].
        /// </summary>
        protected virtual void OnUpdated()
        {
            // Subclasses raise this after they change the position or size.
            if (Updated != null) Updated.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Adds the adorner.
        /// </summary>
        /// <param name="adorner">The adorner.</param>
        protected void AddAdorner(Adorner adorner)
        {
            // This only records the adorner; attaching it to an adorner layer is up to the caller.
            // Duplicates are not rejected.
            m_adorners.Add(adorner);
        }

        /// <summary>
        /// Removes all adorners.
        /// </summary>
        protected void RemoveAdorners()
        {
            m_adorners.Clear();
        }

        /// <summary>
        /// Removes the adorner.
        /// </summary>
        /// <param name="adorner">The adorner.</param>
        protected void RemoveAdorner(Adorner adorner)
        {
            // Removing an adorner that is not tracked does nothing. If the adorner was added
            // twice, only one entry is removed.
            if (m_adorners.Contains(adorner))
            {
                m_adorners.Remove(adorner);
            }
        }
        #endregion


        /// <summary>
        /// Called when [fill color changed].
        /// </summary>
        /// <param name="brush">The brush.</param>
        protected virtual void OnFillColorChanged(Brush brush) { }

        /// <summary>
        /// Called when [property fill color changed].
        /// </summary>
        /// <param name="d">The dependency object.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnPropertyFillColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = d as EditorElement;
            if (element != null)
            {
                // A cleared fill reaches subclasses as null.
                element.OnFillColorChanged(e.NewValue as Brush);
            }
        }
    }
}
