// Stand-in for Lantedor.Windows.Controls.DoubleTextBox (host platform's text box for a decimal number, assembly Lantedor.Windows.Controls).
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace Lantedor.Windows.Controls
{
    public class DoubleTextBox : TextBox
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(nameof(Value), typeof(double), typeof(DoubleTextBox),
            new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

        private bool _updating;

        /// <summary>The number the text holds; setting it writes the text.</summary>
        public double Value
        {
            get => (double)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (_updating)
                return;
            if (double.TryParse(Text, NumberStyles.Float, CultureInfo.CurrentCulture, out double value))
            {
                _updating = true;
                Value = value;
                _updating = false;
            }
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = (DoubleTextBox)d;
            if (box._updating)
                return;
            box._updating = true;
            box.Text = ((double)e.NewValue).ToString(CultureInfo.CurrentCulture);
            box._updating = false;
        }
    }
}
