using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls.Widgets
{
    /// <summary>
    /// Defines the behavior of widgets used to resize and position elements.
    /// </summary>
    public partial class SizeAndPositionWidget : DesignerWidget
    {
        #region Dependency Properties

        /// <summary>
        /// Dependency property for the element size and position conversion factor.
        /// </summary>
        public static readonly DependencyProperty ConversionFactorProperty =
            DependencyProperty.Register("ConversionFactor",
                                         typeof(double),
                                         typeof(SizeAndPositionWidget),
                                            new PropertyMetadata(1.0, OnPropertyConversionFactorChanged));

        /// <summary>
        /// Dependency property for the element height.
        /// </summary>
        public static readonly DependencyProperty ElementHeightProperty =
            DependencyProperty.Register("ElementHeight",
                                         typeof(double),
                                         typeof(SizeAndPositionWidget),
                                            new PropertyMetadata(0.0, OnPropertyElementHeightChanged, OnPropertyElementHeightCoerce));

        /// <summary>
        /// Dependency property for the element width.
        /// </summary>
        public static readonly DependencyProperty ElementWidthProperty =
            DependencyProperty.Register("ElementWidth",
                                         typeof(double),
                                         typeof(SizeAndPositionWidget),
                                            new PropertyMetadata(0.0, OnPropertyElementWidthChanged, OnPropertyElementWidthCoerce));

        /// <summary>
        /// Dependency property for the X position of the element.
        /// </summary>
        public static readonly DependencyProperty ElementXPositionProperty =
            DependencyProperty.Register("ElementXPosition",
                                         typeof(double),
                                         typeof(SizeAndPositionWidget),
                                            new PropertyMetadata(0.0, OnPropertyElementXPositionChanged, OnPropertyElementXPositionCoerce));

        /// <summary>
        /// Dependency property for the Y position of the element.
        /// </summary>
        public static readonly DependencyProperty ElementYPositionProperty =
            DependencyProperty.Register("ElementYPosition",
                                         typeof(double),
                                         typeof(SizeAndPositionWidget),
                                            new PropertyMetadata(0.0, OnPropertyElementYPositionChanged, OnPropertyElementYPositionCoerce));

        /// <summary>
        /// Dependency property to fix the ratio of the element.
        /// </summary>
        public static readonly DependencyProperty IsFixedRatioProperty =
            DependencyProperty.Register("IsFixedRatio",
                                         typeof(bool),
                                         typeof(SizeAndPositionWidget),
                                            new PropertyMetadata(false, OnPropertyIsFixedRatioChanged));

        /// <summary>
        /// Dependency property to know if the widget allows resize on its element.
        /// </summary>
        public static readonly DependencyProperty IsResizableProperty =
           DependencyProperty.Register("IsResizable",
                                        typeof(bool),
                                        typeof(SizeAndPositionWidget),
                                           new PropertyMetadata(true));

        #endregion

        #region Fields

        /// <summary>
        /// Ratio of the width to the height, captured by CalculateRatio. The fixed-ratio handlers
        /// multiply by it to derive the width and divide by it to derive the height.
        /// </summary>
        private double m_fixedRatio;
        /// <summary>
        /// Set while values are pushed from the element into the widget, so the change handlers do
        /// not write them straight back to the element.
        /// </summary>
        private bool m_isCausedByElement;
        /// <summary>
        /// Set while user input is applied to the element, so OnSelectedItemChanged ignores
        /// selection notifications raised in the meantime.
        /// </summary>
        private bool m_isCausedByUser;

        #endregion

        # region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public SizeAndPositionWidget()
        {
            InitializeComponent();
            Title = Lantedor.Sentinel.Resources.TLanguage.GetString(4353);
            // The widget stays hidden until an enabled element is selected.
            SetVisibility(false);
            // Center-based bounds are the default, so the coercions clamp the element's midpoint
            // rather than its far edge.
            IsBoundToCenter = true;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the element size and position conversion factor.
        /// <para>Used when translating the actual element size and position into design values.</para>
        /// </summary>
        public double ConversionFactor
        {
            get => (double)GetValue(ConversionFactorProperty);
            set => SetValue(ConversionFactorProperty, value);
        }

        /// <summary>
        /// Gets or sets the element height property.
        /// </summary>
        public double ElementHeight
        {
            get => (double)GetValue(ElementHeightProperty);
            set => SetValue(ElementHeightProperty, value);
        }

        /// <summary>
        /// Gets or sets the element width property.
        /// </summary>
        public double ElementWidth
        {
            get => (double)GetValue(ElementWidthProperty);
            set => SetValue(ElementWidthProperty, value);
        }

        /// <summary>
        /// Gets or sets the element X position property.
        /// </summary>
        public double ElementXPosition
        {
            get => (double)GetValue(ElementXPositionProperty);
            set => SetValue(ElementXPositionProperty, value);
        }

        /// <summary>
        /// Gets or sets the element Y position property.
        /// </summary>
        public double ElementYPosition
        {
            get => (double)GetValue(ElementYPositionProperty);
            set => SetValue(ElementYPositionProperty, value);
        }

        /// <summary>
        /// Gets or sets the element fixed ratio property.
        /// </summary>
        public bool IsFixedRatio
        {
            get => (bool)GetValue(IsFixedRatioProperty);
            set => SetValue(IsFixedRatioProperty, value);
        }

        /// <summary>
        /// Gets or sets the selected element.
        /// <para>Used when selecting another element.</para>
        /// </summary>
        public FrameworkElement SelectedItem
        {
            get => base.SelectedItem as FrameworkElement;
            set => base.SelectedItem = value;
        }

        /// <summary>
        /// Gets or sets whether the element can be resized.
        /// </summary>
        public bool IsResizable
        {
            get => (bool)GetValue(IsResizableProperty);
            set => SetValue(IsResizableProperty, value);
        }

        /// <summary>
        /// Gets or sets the top left position should be in bound calculation at the center of element position.
        /// </summary>
        public bool IsBoundToCenter { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Is called when the conversion factor property is changed.
        /// </summary>
        private static void OnPropertyConversionFactorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is SizeAndPositionWidget widget)
                widget.OnConversionFactorChanged();
        }

        /// <summary>
        /// Is called when the element height property is changed.
        /// </summary>
        private static void OnPropertyElementHeightChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is SizeAndPositionWidget widget)
                widget.OnElementHeightChanged();
        }

        /// <summary>
        /// Is called when the element width property is changed.
        /// </summary>
        private static void OnPropertyElementWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is SizeAndPositionWidget widget)
                widget.OnElementWidthChanged();
        }

        /// <summary>
        /// Is called when the element X position property is changed.
        /// </summary>
        private static void OnPropertyElementXPositionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is SizeAndPositionWidget widget)
                widget.OnElementXPositionChanged();
        }

        /// <summary>
        /// Is called when the element Y position property is changed.
        /// </summary>
        private static void OnPropertyElementYPositionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is SizeAndPositionWidget widget)
                widget.OnElementYPositionChanged();
        }

        /// <summary>
        /// Is called when the fixed ratio property is changed.
        /// </summary>
        private static void OnPropertyIsFixedRatioChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is SizeAndPositionWidget widget)
                widget.OnIsFixedRatioChanged();
        }

        /// <summary>
        /// Handles when the widget SelectedItem changes.
        /// </summary>
        protected override void OnSelectedItemChanged()
        {
            // A selection change raised while user input is being applied must not reload values
            // from the element.
            if (m_isCausedByUser)
                return;

            // Every property write below comes from the element, so the change handlers must not
            // push it back.
            m_isCausedByElement = true;

            if (SelectedItem != null)
            {
                UpdateElementProperties();
                SetVisibility(SelectedItem.IsEnabled);
            }
            else
            {
                // With no selection the fields are zeroed. The flag stops these writes from
                // reaching an element.
                ElementWidth = 0;
                ElementHeight = 0;
                ElementXPosition = 0;
                ElementYPosition = 0;

                SetVisibility(false);
            }
            m_isCausedByElement = false;
        }

        /// <summary>
        /// Handles when the property ConversionFactor changes.
        /// </summary>
        private void OnConversionFactorChanged()
        {
            if (SelectedItem != null)
            {
                UpdateElementProperties();
            }
        }

        /// <summary>
        /// Handles when the widget property ElementHeigth changes.
        /// </summary>
        private void OnElementHeightChanged()
        {
            if (m_isCausedByElement || !IsResizable)
                return;

            m_isCausedByUser = true;

            if (SelectedItem != null)
            {
                // Widget values are in design units. The factor converts them back to element
                // pixels, e.g. 50 * 2.0 = 100.
                SelectedItem.Height = ElementHeight * ConversionFactor;

                if (IsFixedRatio)
                {
                     // The width is derived from the element's pixel height, not from
                     // ElementWidth, so the width field is not refreshed here.
                     SelectedItem.Width = SelectedItem.Height * m_fixedRatio;
                }

                // Raised only when an element was actually changed.
                FireConfigurationChanged();
            }

            m_isCausedByUser = false;
        }

        /// <summary>
        /// Handles when the widget property ElementWidth changes.
        /// </summary>
        private void OnElementWidthChanged()
        {
            // Width and height edits are dropped when resizing is disabled. Position edits are
            // always applied.
            if (m_isCausedByElement || !IsResizable)
                return;

            m_isCausedByUser = true;

            if (SelectedItem != null)
            {
                SelectedItem.Width = ElementWidth * ConversionFactor;

                if (IsFixedRatio)
                {
                    // The same width-over-height ratio as the height path. For a 200x100 element the
                    // ratio is 2, so a new width of 300 gives a height of 150.
                    SelectedItem.Height = SelectedItem.Width / m_fixedRatio;
                }

                FireConfigurationChanged();
            }

            m_isCausedByUser = false;
        }

        /// <summary>
        /// Handles when the widget ElementXPosition changes.
        /// </summary>
        private void OnElementXPositionChanged()
        {
            if (m_isCausedByElement)
                return;

            m_isCausedByUser = true;

            if (SelectedItem != null)
            {
                // Writes Canvas.Left, so the position only takes effect when the element's parent
                // is a Canvas.
                Canvas.SetLeft(SelectedItem, ElementXPosition * ConversionFactor);
                FireConfigurationChanged();
            }

            m_isCausedByUser = false;
        }

        /// <summary>
        /// Handles when the widget ElementYPosition changes.
        /// </summary>
        private void OnElementYPositionChanged()
        {
            if (m_isCausedByElement)
                return;

            m_isCausedByUser = true;

            if (SelectedItem != null)
            {
                Canvas.SetTop(SelectedItem, ElementYPosition * ConversionFactor);
                FireConfigurationChanged();
            }

            m_isCausedByUser = false;
        }

        /// <summary>
        /// Handles when the widget IsFixedRatio property changes.
        /// </summary>
        private void OnIsFixedRatioChanged()
        {
            CalculateRatio();
        }

        /// <summary>
        /// Updates the element properties.
        /// </summary>
        public void UpdateElementProperties()
        {
            if (SelectedItem == null)
                return;

            m_isCausedByElement = true;
            // Canvas.GetLeft and GetTop return NaN when no value is set. In that case no field is
            // refreshed and the ratio is not recomputed.
            double defaultPositionX = Canvas.GetLeft(SelectedItem);
            double defaultPositionY = Canvas.GetTop(SelectedItem);

            if (!double.IsNaN(defaultPositionX) && !double.IsNaN(defaultPositionY))
            {
                // Before the first layout pass ActualWidth is 0, so the explicit Width is used
                // instead.
                double defaultWidth = Math.Abs(SelectedItem.ActualWidth) < double.Epsilon ? SelectedItem.Width : SelectedItem.ActualWidth;
                double defaultHeight = Math.Abs(SelectedItem.ActualHeight) < double.Epsilon ? SelectedItem.Height : SelectedItem.ActualHeight;

                // Pixels are divided by the factor to get design units, e.g. 100 / 2.0 = 50. A
                // factor of 0 yields Infinity or NaN.
                ElementWidth = defaultWidth / ConversionFactor;
                ElementHeight = defaultHeight / ConversionFactor;
                ElementXPosition = defaultPositionX / ConversionFactor;
                ElementYPosition = defaultPositionY / ConversionFactor;

                // The ratio is recomputed from the element, so later locked-ratio edits keep the
                // proportions read here.
                CalculateRatio();
            }

            // Cleared only after all four writes, so none of them is echoed back to the element.
            m_isCausedByElement = false;
        }
        #endregion

        #region Dependency Property Callbacks

        /// <summary>
        /// Coerces the new ElementHeight actual value.
        /// </summary>
        private static object OnPropertyElementHeightCoerce(DependencyObject sender, object value)
        {
            if (sender is SizeAndPositionWidget && value is double)
            {
                value = ((SizeAndPositionWidget)sender).OnElementHeightCoerce((double)value);
            }
            return value;
        }

        /// <summary>
        /// Coerces the new ElementWidth actual value.
        /// </summary>
        private static object OnPropertyElementWidthCoerce(DependencyObject sender, object value)
        {
            if (sender is SizeAndPositionWidget && value is double)
            {
                value = ((SizeAndPositionWidget)sender).OnElementWidthCoerce((double)value);
            }
            return value;
        }

        /// <summary>
        /// Coerces the new ElementXPosition actual value.
        /// </summary>
        private static object OnPropertyElementXPositionCoerce(DependencyObject sender, object value)
        {
            if (sender is SizeAndPositionWidget && value is double)
            {
                value = ((SizeAndPositionWidget)sender).OnElementXPositionCoerce((double)value);
            }
            return value;
        }

        /// <summary>
        /// Coerces the new ElementYPosition actual value.
        /// </summary>
        private static object OnPropertyElementYPositionCoerce(DependencyObject sender, object value)
        {
            if (sender is SizeAndPositionWidget && value is double)
            {
                value = ((SizeAndPositionWidget)sender).OnElementYPositionCoerce((double)value);
            }
            return value;
        }

        # endregion

        #region Private Helper Methods
        /// <summary>
        /// Calclate the new ratio from the surface editor new ratio.
        /// </summary>
        private void CalculateRatio()
        {
            if (SelectedItem != null)
            {
                // The width is always divided by the height, whichever side is longer.
                m_fixedRatio = SelectedItem.Width / SelectedItem.Height;
            }
        }

        /// <summary>
        /// Gets the actual point in bound the top left element corner.
        /// </summary>
        private Point GetInBoundCenterLocation(Point centerLocation)
        {
            // Clamps a point given in design units to the range from 0 to the parent size divided
            // by the factor. With no parent, only the lower bound applies.
            if (centerLocation.X < 0)
            {
                centerLocation.X = 0;
            }

            if (centerLocation.Y < 0)
            {
                centerLocation.Y = 0;
            }

            FrameworkElement parent = TryGetParentFrameworkElement();
            if (parent != null)
            {
                // The parent's ActualWidth is in pixels, so the point is scaled by the factor
                // before the comparison.
                if (centerLocation.X * ConversionFactor > parent.ActualWidth)
                {
                    centerLocation.X = parent.ActualWidth / ConversionFactor;
                }

                if (centerLocation.Y * ConversionFactor > parent.ActualHeight)
                {
                    centerLocation.Y = parent.ActualHeight / ConversionFactor;
                }
            }

            return centerLocation;
        }

        /// <summary>
        /// Coerces the new ElementHeight value so that it is not out of bound.
        /// </summary>
        /// <param name="requestedHeight">The actual new height in fonction of the canvas element.</param>
        private double OnElementHeightCoerce(double requestedHeight)
        {
            if (IsBoundToCenter)
            {
                // Calculate height out of bound from parent, which is the element top left corner.
                Point desireTopLeftCornerPoint = new Point(0, ElementYPosition + requestedHeight / 2);
                Point inBoundTopLeftCornerPoint = GetInBoundCenterLocation(desireTopLeftCornerPoint);
                // A center below zero gives a negative difference here, which enlarges the
                // requested height.
                requestedHeight -= (desireTopLeftCornerPoint.Y - inBoundTopLeftCornerPoint.Y) * 2;
            }
            else
            {
                FrameworkElement parent = TryGetParentFrameworkElement();
                // When the bottom edge would pass the parent, the height is cut to the room left
                // below Y.
                if (parent != null && (ElementYPosition + requestedHeight) * ConversionFactor > parent.ActualHeight)
                {
                    requestedHeight = parent.ActualHeight / ConversionFactor - ElementYPosition;
                }
            }
            return requestedHeight;
        }

        /// <summary>
        /// Coerces the new ElementWidth value so that it is not out of bound.
        /// </summary>
        /// <param name="requestedWidth">The actual new width in fonction of the canvas element.</param>
        private double OnElementWidthCoerce(double requestedWidth)
        {
            if (IsBoundToCenter)
            {
                // Calculate length out of bound from parent, which is the element top left corner.
                Point desireTopLeftCornerPoint = new Point(ElementXPosition + requestedWidth / 2, 0);
                Point inBoundTopLeftCornerPoint = GetInBoundCenterLocation(desireTopLeftCornerPoint);
                requestedWidth -= (desireTopLeftCornerPoint.X - inBoundTopLeftCornerPoint.X) * 2;
            }
            else
            {
                FrameworkElement parent = TryGetParentFrameworkElement();
                if (parent != null && (ElementXPosition + requestedWidth) * ConversionFactor > parent.ActualWidth)
                {
                    // The width is trimmed so that the right edge lands exactly on the parent's
                    // width, in design units.
                    requestedWidth = parent.ActualWidth / ConversionFactor - ElementXPosition;
                }
            }
            return requestedWidth;
        }

        /// <summary>
        /// Coerces the new ElementXPosition value so that it is not out of bound.
        /// </summary>
        /// <param name="requestedXPosition">The actual new X position in fonction of the canvas element.</param>
        private double OnElementXPositionCoerce(double requestedXPosition)
        {

            if (IsBoundToCenter)
            {
                // Calculate X position out of bound from parent, which is the element top left corner.
                Point desireTopLeftCornerPoint = new Point(requestedXPosition + ElementWidth / 2, 0);
                Point inBoundTopLeftCornerPoint = GetInBoundCenterLocation(desireTopLeftCornerPoint);
                requestedXPosition -= (desireTopLeftCornerPoint.X - inBoundTopLeftCornerPoint.X);
            }
            else
            {
                FrameworkElement parent = TryGetParentFrameworkElement();
                if (parent != null && (ElementWidth + requestedXPosition) * ConversionFactor > parent.ActualWidth)
                {
                    // The right-edge check comes first. If the element is wider than the parent,
                    // this result can be negative, because the zero clamp is in the else branch.
                    requestedXPosition = parent.ActualWidth / ConversionFactor - ElementWidth;
                }
                else if (requestedXPosition < 0)
                {
                    requestedXPosition = 0;
                }
            }
            return requestedXPosition;
        }

        /// <summary>
        /// Coerces the new ElementYPosition value so that it is not out of bound.
        /// </summary>
        /// <param name="requestedYPosition">The actual new Y position in fonction of the canvas element.</param>
        private double OnElementYPositionCoerce(double requestedYPosition)
        {

            if (IsBoundToCenter)
            {
                // Calculate Y position out of bound from parent, which is the element top left corner.
                Point desireTopLeftCornerPoint = new Point(0, requestedYPosition + ElementHeight / 2);
                Point inBoundTopLeftCornerPoint = GetInBoundCenterLocation(desireTopLeftCornerPoint);
                // The position shifts by the center's full overflow. It is not doubled because the
                // height stays the same.
                requestedYPosition -= (desireTopLeftCornerPoint.Y - inBoundTopLeftCornerPoint.Y);
            }
            else
            {
                FrameworkElement parent = TryGetParentFrameworkElement();
                if (parent != null && (ElementHeight + requestedYPosition) * ConversionFactor > parent.ActualHeight)
                {
                    // The bottom-edge check has priority over the zero clamp, so an element taller
                    // than its parent ends up with a negative Y.
                    requestedYPosition = parent.ActualHeight / ConversionFactor - ElementHeight;
                }
                else if (requestedYPosition < 0)
                {
                    requestedYPosition = 0;
                }
            }
            return requestedYPosition;
        }

        /// <summary>
        /// Try to get the selected item parent as a framework element.
        /// </summary>
        /// <returns>
        /// Null if selected item or its parent is null or is not a framework element
        /// </returns>
        private FrameworkElement TryGetParentFrameworkElement()
        {
            if (SelectedItem?.Parent != null)
            {
                // Null when the parent is not a FrameworkElement. Every caller then skips its
                // upper bound.
                return SelectedItem.Parent as FrameworkElement;
            }

            return null;
        }
        #endregion
    }

    /// <summary>
    /// Boolean converter that compares a string value to a double value, with a precision of 1.0
    /// </summary>
    internal class IsStringEqualsDoubleToBooleanConverter : Lantedor.Windows.Data.Converters.OneWayMultiValueConverter
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool result = false;

            // Takes exactly two values, a string and a double. Any other shape returns false.
            if (values != null &&
                values.Length == 2 &&
                values[0] is string &&
                values[1] is double sourceDoubleValue)
            {

                // This is a quick hack to avoid endless loop.
                // Since the property changes added by the event triggers are async,
                // they are being called on the wrong time.
                // This is a limitation in .Net converters.
                string sourceStringValue = values[0] as string;

                // An empty string counts as equal, so an empty text box is treated as matching.
                if (sourceStringValue == string.Empty)
                {
                    result = true;
                }
                else
                {
                    // Convert the string into a double using InvariantCulture which is the culture used to parse xaml.
                    if (double.TryParse(sourceStringValue, NumberStyles.Float, CultureInfo.InvariantCulture.NumberFormat, out double intValue))
                    {

                        double previousValue = (double)values[1];

                        // since this should be used for comparing positions of a 4k container, make sure these are
                        // the same if they are within 1 pixel.
                        double difference = intValue - (double)values[1];
                        // Two values are treated as equal only if they differ by less than 1 and
                        // the stored value is not 0. For example, "10.4" against 10 is true, and
                        // "0" against 0 is false.
                        result = (difference > -1.0 && difference < 1.0) && previousValue != 0;
                    }
                }
            }

            return result;
        }
    }
}
