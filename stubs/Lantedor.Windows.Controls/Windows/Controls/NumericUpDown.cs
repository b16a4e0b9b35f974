// Stand-in for Lantedor.Windows.Controls.NumericUpDown (host platform's numeric up/down box, assembly Lantedor.Windows.Controls): Value stays between Minimum and Maximum.
using System.Windows;
using System.Windows.Controls;

namespace Lantedor.Windows.Controls
{
    public class NumericUpDown : Control
    {
        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(nameof(Minimum), typeof(decimal), typeof(NumericUpDown),
            new PropertyMetadata(decimal.MinValue, OnRangeChanged));

        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(nameof(Maximum), typeof(decimal), typeof(NumericUpDown),
            new PropertyMetadata(decimal.MaxValue, OnRangeChanged));

        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(nameof(Value), typeof(decimal), typeof(NumericUpDown),
            new FrameworkPropertyMetadata(0m, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged, CoerceValue));

        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent(nameof(ValueChanged), RoutingStrategy.Bubble,
            typeof(RoutedPropertyChangedEventHandler<decimal>), typeof(NumericUpDown));

        public static readonly RoutedEvent PreviewValueChangedEvent = EventManager.RegisterRoutedEvent(nameof(PreviewValueChanged), RoutingStrategy.Bubble,
            typeof(System.EventHandler<RoutedPreviewValueChangedEventArgs<decimal>>), typeof(NumericUpDown));

        public static readonly RoutedEvent ManualValueEditStateChangedEvent = EventManager.RegisterRoutedEvent(nameof(ManualValueEditStateChanged), RoutingStrategy.Bubble,
            typeof(RoutedPropertyChangedEventHandler<bool>), typeof(NumericUpDown));

        /// <summary>Raised before a step changes the value; a handler that sets Handled keeps the value.</summary>
        public event System.EventHandler<RoutedPreviewValueChangedEventArgs<decimal>> PreviewValueChanged
        {
            add => AddHandler(PreviewValueChangedEvent, value);
            remove => RemoveHandler(PreviewValueChangedEvent, value);
        }

        /// <summary>Raised when the user starts or ends typing a value.</summary>
        public event RoutedPropertyChangedEventHandler<bool> ManualValueEditStateChanged
        {
            add => AddHandler(ManualValueEditStateChangedEvent, value);
            remove => RemoveHandler(ManualValueEditStateChangedEvent, value);
        }

        public decimal Minimum
        {
            get => (decimal)GetValue(MinimumProperty);
            set => SetValue(MinimumProperty, value);
        }

        public decimal Maximum
        {
            get => (decimal)GetValue(MaximumProperty);
            set => SetValue(MaximumProperty, value);
        }

        /// <summary>The value, kept between Minimum and Maximum.</summary>
        public decimal Value
        {
            get => (decimal)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public event RoutedPropertyChangedEventHandler<decimal> ValueChanged
        {
            add => AddHandler(ValueChangedEvent, value);
            remove => RemoveHandler(ValueChangedEvent, value);
        }

        /// <summary>The Up and Down keys step the value by one, unless a PreviewValueChanged handler takes the change.</summary>
        protected override void OnKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Key == System.Windows.Input.Key.Up)
                Step(Increment, true);
            else if (e.Key == System.Windows.Input.Key.Down)
                Step(-Increment, false);
            else
                return;
            e.Handled = true;
        }

        private void Step(decimal delta, bool isIncrement)
        {
            decimal oldValue = Value;
            decimal newValue = (decimal)CoerceValue(this, oldValue + delta);
            var args = new RoutedPreviewValueChangedEventArgs<decimal>(oldValue, newValue, isIncrement, PreviewValueChangedEvent);
            RaiseEvent(args);
            if (!args.Handled)
                Value = newValue;
        }

        private static void OnRangeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) => d.CoerceValue(ValueProperty);

        private static object CoerceValue(DependencyObject d, object baseValue)
        {
            var box = (NumericUpDown)d;
            decimal value = (decimal)baseValue;
            if (value < box.Minimum)
                return box.Minimum;
            if (value > box.Maximum)
                return box.Maximum;
            return value;
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = (NumericUpDown)d;
            box.RaiseEvent(new RoutedPropertyChangedEventArgs<decimal>((decimal)e.OldValue, (decimal)e.NewValue, ValueChangedEvent));
        }

        /// <summary>The step of the Up and Down keys (1 by default).</summary>
        public decimal Increment { get; set; } = 1m;

        /// <summary>The number of decimals the value is shown with.</summary>
        public int NumberDecimalDigits { get; set; }

        /// <summary>The most characters the user can type.</summary>
        public int MaxLength { get; set; }
    }
}
