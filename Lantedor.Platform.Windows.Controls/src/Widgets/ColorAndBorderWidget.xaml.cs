/*
 * Edits the fill, border brush, border thickness and opacity of the designer selection through
 * four dependency properties that feed two color pickers. A single selected Shape or Control is
 * tied to these properties by two-way bindings in OnSelectedItemChanged. A changed multi-selection
 * instead copies the first Control's values in OnSelectedItemsChanged. When a property changes,
 * its handler writes the value onto every selected FrameworkElement and raises
 * ConfigurationChanged unless m_isElementChange is set; the two brush handlers first freeze the
 * brush and show its color in the matching picker.
 */
namespace Lantedor.Platform.Windows.Controls.Widgets
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Media;
    using System.Windows.Shapes;
    using Lantedor.Sentinel.Resources;
    using Lantedor.Windows.Data.Converters;

    /// <summary>
    /// Interaction logic for ColorAndBorderWidget.xaml
    /// </summary>
    public partial class ColorAndBorderWidget : DesignerWidget
    {
        #region Data Members

        /// <summary> ElementFill dependency property </summary>
        public static readonly DependencyProperty ElementFillProperty = DependencyProperty.Register(nameof(ElementFill), typeof(Brush), typeof(ColorAndBorderWidget), new PropertyMetadata(Brushes.White, OnPropertyElementFillChanged));

        /// <summary> ElementOpacity dependency property </summary>
        public static readonly DependencyProperty ElementOpacityProperty = DependencyProperty.Register(nameof(ElementOpacity), typeof(double), typeof(ColorAndBorderWidget), new PropertyMetadata(1.0, OnPropertyElementOpacityChanged));

        /// <summary> ElementStroke dependency property </summary>
        public static readonly DependencyProperty ElementStrokeProperty = DependencyProperty.Register(nameof(ElementStroke), typeof(Brush), typeof(ColorAndBorderWidget), new PropertyMetadata(Brushes.Black, OnPropertyElementStrokeChanged));

        /// <summary> ElementStrokeThickness dependency property </summary>
        public static readonly DependencyProperty ElementStrokeThicknessProperty = DependencyProperty.Register(nameof(ElementStrokeThickness), typeof(double), typeof(ColorAndBorderWidget), new PropertyMetadata(0.0, OnPropertyElementStrokeThicknessChanged));

        /// <summary> SupportsOpacity dependency property </summary>
        public static readonly DependencyProperty SupportsOpacityProperty = DependencyProperty.Register(nameof(SupportsOpacity), typeof(bool), typeof(ColorAndBorderWidget), new PropertyMetadata(true));

        /// <summary> CanChangeFillColor dependency property </summary>
        public static readonly DependencyProperty CanChangeFillColorProperty = DependencyProperty.Register(nameof(CanChangeFillColor), typeof(bool), typeof(ColorAndBorderWidget), new PropertyMetadata(true));

        // Optimize multi element color and border change.
        bool m_isElementChange;

        #endregion

        #region Properties

        /// <summary> Indicates whether the fill color of the selected element can be changed. </summary>
        public bool CanChangeFillColor
        {
            get
            {
                return (bool)GetValue(CanChangeFillColorProperty);
            }
            set
            {
                SetValue(CanChangeFillColorProperty, value);
            }
        }

        /// <summary> The fill color of the selected element </summary>
        public Brush ElementFill
        {
            get
            {
                return (Brush)GetValue(ElementFillProperty);
            }
            set
            {
                SetValue(ElementFillProperty, value);
            }
        }

        /// <summary> The opacity of selected element </summary>
        public double ElementOpacity
        {
            get
            {
                return (double)GetValue(ElementOpacityProperty);
            }
            set
            {
                SetValue(ElementOpacityProperty, value);
            }
        }

        /// <summary> The border color of selected element </summary>
        public Brush ElementStroke
        {
            get
            {
                return (Brush)GetValue(ElementStrokeProperty);
            }
            set
            {
                SetValue(ElementStrokeProperty, value);
            }
        }

        /// <summary> The border thickness of selected element </summary>
        public double ElementStrokeThickness
        {
            get
            {
                return (double)GetValue(ElementStrokeThicknessProperty);
            }
            set
            {
                SetValue(ElementStrokeThicknessProperty, value);
            }
        }

        /// <summary> The currently selected element </summary>
        public new UIElement SelectedItem
        {
            get
            {
                return base.SelectedItem as UIElement;
            }
            set
            {
                base.SelectedItem = value;
            }
        }

        /// <summary> Whetehr or not the control supports opcacity </summary>
        public bool SupportsOpacity
        {
            get
            {
                return (bool)GetValue(SupportsOpacityProperty);
            }
            set
            {
                SetValue(SupportsOpacityProperty, value);
            }
        }

        #endregion

        #region Constructors

        /// <summary> Constructor </summary>
        public ColorAndBorderWidget()
        {
            InitializeComponent();

            // The title comes from the localized string table by numeric id, and the widget stays
            // collapsed until a Shape or Control is selected.
            Title = TLanguage.GetString(4354);
            SetVisibility(false);

            // Runs the brush handlers once so the pickers show the default white fill and black
            // stroke. Nothing is written out because SelectedItems is still the empty initial
            // collection, and FireConfigurationChanged returns early while SelectedItem is null.
            OnElementFillChanged();
            OnElementStrokeChanged();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Dependency-property callback that only forwards to the instance handler of the widget
        /// whose value changed; the stroke, thickness and opacity callbacks below work the same
        /// way.
        /// </summary>
        private static void OnPropertyElementFillChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as ColorAndBorderWidget;
            if (control != null)
            {
                control.OnElementFillChanged();
            }
        }

        private static void OnPropertyElementOpacityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var widget = d as ColorAndBorderWidget;
            if (widget != null)
            {
                widget.OnElementOpacityChanged();
            }
        }

        private static void OnPropertyElementStrokeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as ColorAndBorderWidget;
            if (control != null)
            {
                control.OnElementStrokeChanged();
            }
        }

        private static void OnPropertyElementStrokeThicknessChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as ColorAndBorderWidget;
            if (control != null)
            {
                control.OnElementStrokeThicknessChanged();
            }
        }

        /// <summary> Called when the selected item has changed </summary>
        protected override void OnSelectedItemChanged()
        {
            // Raised for the whole rebinding. Each SetBinding copies the item's current value into
            // a property, and the flag keeps those copies from being written back to all selected
            // items or reported as a configuration change.
            m_isElementChange = true;

            // SelectedItem here is the UIElement view, so a selected object that is not a
            // UIElement reads as null and takes the else branch.
            if (SelectedItem is Shape || SelectedItem is Control)
            {
                if (SelectedItem is Shape)
                {
                    SetBinding(ElementFillProperty, new Binding()
                    {
                        Source = SelectedItem,
                        Path = new PropertyPath("Fill"),
                        Mode = BindingMode.TwoWay
                    });

                    SetBinding(ElementStrokeProperty, new Binding()
                    {
                        Source = SelectedItem,
                        Path = new PropertyPath("Stroke"),
                        Mode = BindingMode.TwoWay
                    });

                    SetBinding(ElementStrokeThicknessProperty, new Binding()
                    {
                        Source = SelectedItem,
                        Path = new PropertyPath("StrokeThickness"),
                        Mode = BindingMode.TwoWay
                    });
                }
                else if (SelectedItem is Control)
                {
                    SetBinding(ElementFillProperty, new Binding()
                    {
                        Source = SelectedItem,
                        Path = new PropertyPath("Background"),
                        Mode = BindingMode.TwoWay
                    });

                    SetBinding(ElementStrokeProperty, new Binding()
                    {
                        Source = SelectedItem,
                        Path = new PropertyPath("BorderBrush"),
                        Mode = BindingMode.TwoWay
                    });

                    // A Control's border is a Thickness while the widget holds a single double, so
                    // this binding goes through ThicknessToDoubleConverter.
                    SetBinding(ElementStrokeThicknessProperty, new Binding()
                    {
                        Source = SelectedItem,
                        Path = new PropertyPath("BorderThickness"),
                        Converter = new ThicknessToDoubleConverter(),
                        Mode = BindingMode.TwoWay
                    });
                }

                // Opacity is bound in both cases, since Shape and Control both inherit it from
                // UIElement.
                SetBinding(ElementOpacityProperty, new Binding()
                {
                    Source = SelectedItem,
                    Path = new PropertyPath("Opacity"),
                    Mode = BindingMode.TwoWay
                });

                SetVisibility(true);
            }
            else
            {
                // Replacing each binding with an empty Binding detaches the four properties from
                // the previously selected item, so later picker edits no longer reach it through
                // the old two-way bindings.
                SetBinding(ElementFillProperty, new Binding());
                SetBinding(ElementOpacityProperty, new Binding());
                SetBinding(ElementStrokeProperty, new Binding());
                SetBinding(ElementStrokeThicknessProperty, new Binding());
                SetVisibility(false);
            }

            m_isElementChange = false;
        }

        /// <summary> Called when the selected items has changed </summary>
        protected override void OnSelectedItemsChanged()
        {
            // The base call sets SelectedItem to the first entry while m_isSyncing is raised, so
            // OnSelectedItemChanged does not run and no bindings are made for a multi-selection;
            // values are copied below instead.
            base.OnSelectedItemsChanged();

            // This also runs once from the DesignerWidget constructor with the empty initial
            // collection, before InitializeComponent, and then copies nothing.
            if (SelectedItems != null)
            {
                m_isElementChange = true;

                // A non-empty selection shows the widget, but an emptied one does not collapse it
                // here; with no items firstElement is null and no values are copied.
                if (SelectedItems.Any())
                {
                    SetVisibility(true);
                }

                var firstElement = SelectedItems.FirstOrDefault();

                // Only a Control as first element supplies values; a Shape or any other first
                // element leaves the four properties as they were.
                if (firstElement is Control)
                {
                    var control = (Control)firstElement;
                    if (ElementFill != null)
                    {
                        // Background frequently returns null, because the designer widget resources cannot find the instances of the default brushes
                        if (control.Background == null)
                        {
                            // A SolidColorBrush is used so that the fill picker, which only reads
                            // solid brushes, receives a color.
                            control.Background = new SolidColorBrush(Colors.Transparent);
                        }

                        // The current brush is frozen before it is replaced. Assigning
                        // control.Background then runs OnElementFillChanged, which freezes that
                        // brush and updates the picker. Because m_isElementChange is set, nothing
                        // is written to the selection.
                        ElementFill.Freeze();
                        ElementFill = control.Background;
                    }

                    if (ElementStroke != null)
                    {
                        ElementStroke.Freeze();

                        // BorderBrush frequently returns null, because the designer widget resources cannot find the instances of the default brushes
                        if (control.BorderBrush == null)
                        {
                            control.BorderBrush = Brushes.Transparent;
                        }

                        ElementStroke = control.BorderBrush;
                    }

                    ElementOpacity = control.Opacity;
                    // Only the top edge is read, so a border of Thickness(1, 2, 3, 4) shows as 2.
                    ElementStrokeThickness = control.BorderThickness.Top;
                }

                m_isElementChange = false;
            }
        }

        /// <summary>
        /// Applies one value to every selected FrameworkElement, whatever its concrete type; other
        /// objects in the collection are skipped, and a null collection does nothing.
        /// </summary>
        private void SetSelectedItemsProperty(DependencyProperty itemsProperty, object value)
        {
            if (SelectedItems != null)
            {
                foreach (var item in SelectedItems)
                {
                    if (item is FrameworkElement frameworkElement)
                    {
                        frameworkElement.SetValue(itemsProperty, value);
                    }
                }
            }
        }

        private void OnElementFillChanged()
        {
            // A null fill is ignored: the picker keeps its color and nothing is applied or
            // reported.
            if (ElementFill != null)
            {
                ElementFill.Freeze();
                // Only a SolidColorBrush has one color to show; a gradient or image brush leaves the
                // picker as it was.
                if (ElementFill is SolidColorBrush fill)
                {
                    m_fillPicker.CurrentColor = fill.Color;
                }

                // For a user edit, the brush goes to Background on all selected items.
                // FireConfigurationChanged still returns early while the base class is refreshing
                // or nothing is selected.
                if (!m_isElementChange)
                {
                    SetSelectedItemsProperty(Control.BackgroundProperty, ElementFill);

                    FireConfigurationChanged();
                }
            }
        }

        private void OnElementOpacityChanged()
        {
            // Opacity has no null case and is applied to every selected item in the same way as
            // the brushes.
            if (!m_isElementChange)
            {
                SetSelectedItemsProperty(UIElement.OpacityProperty, ElementOpacity);

                FireConfigurationChanged();
            }
        }

        private void OnElementStrokeChanged()
        {
            if (ElementStroke != null)
            {
                ElementStroke.Freeze();
                if (ElementStroke is SolidColorBrush stroke)
                {
                    m_strokePicker.CurrentColor = stroke.Color;
                }

                if (!m_isElementChange)
                {
                    SetSelectedItemsProperty(Control.BorderBrushProperty, ElementStroke);

                    FireConfigurationChanged();
                }
            }
        }

        private void OnElementStrokeThicknessChanged()
        {
            if (!m_isElementChange)
            {
                // The single value becomes a uniform border, so 2 gives Thickness(2, 2, 2, 2) on
                // each selected item.
                SetSelectedItemsProperty(Control.BorderThicknessProperty, new Thickness(ElementStrokeThickness));

                FireConfigurationChanged();
            }
        }

        private void OnFillChanged(object sender, EventArgs e)
        {
            // Builds a fresh solid brush from the picked color. Assigning it to ElementFill runs
            // OnElementFillChanged, which freezes the brush and applies it to the selection.
            Brush newFill = new SolidColorBrush(m_fillPicker.CurrentColor);
            if (newFill != ElementFill)
            {
                ElementFill = newFill;
            }
        }

        private void OnStrokeChanged(object sender, EventArgs e)
        {
            Brush newStroke = new SolidColorBrush(m_strokePicker.CurrentColor);
            if (newStroke != ElementStroke)
            {
                // Frozen before assignment; OnElementStrokeChanged would freeze it as well.
                newStroke.Freeze();
                ElementStroke = newStroke;
            }
        }

        /// <summary> Initialize the widget </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary> Initialize properties </summary>
        public void InitializeProperties(Brush fill, double opacity, Brush stroke, double strokeThickness)
        {
            // With the flag raised, the four values update the pickers but are not written to the
            // selected items, and no ConfigurationChanged is raised. A null brush leaves its
            // picker unchanged.
            m_isElementChange = true;
            ElementFill = fill;
            ElementOpacity = opacity;
            ElementStroke = stroke;
            ElementStrokeThickness = strokeThickness;
            m_isElementChange = false;
        }

        #endregion
    }
}
