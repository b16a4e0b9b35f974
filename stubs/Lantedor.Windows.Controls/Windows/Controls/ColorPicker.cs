// Stand-in for Lantedor.Windows.Controls.ColorPicker (host platform's colour picker, assembly Lantedor.Windows.Controls).
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Lantedor.Windows.Controls
{
    public class ColorPicker : Control
    {
        public static readonly DependencyProperty CurrentColorProperty = DependencyProperty.Register(nameof(CurrentColor), typeof(Color), typeof(ColorPicker),
            new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnCurrentColorChanged));

        public Color CurrentColor
        {
            get => (Color)GetValue(CurrentColorProperty);
            set => SetValue(CurrentColorProperty, value);
        }

        public event EventHandler CurrentColorChanged;

        private static void OnCurrentColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var picker = (ColorPicker)d;
            picker.CurrentColorChanged?.Invoke(picker, EventArgs.Empty);
        }
    }
}
