// Stand-in for Lantedor.Windows.Controls.DateTimePicker (host platform's date and time picker, assembly Lantedor.Windows.Controls).
using System;
using System.Windows;
using System.Windows.Controls;

namespace Lantedor.Windows.Controls
{
    public class DateTimePicker : Control
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(nameof(Value), typeof(DateTime), typeof(DateTimePicker),
            new FrameworkPropertyMetadata(default(DateTime), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

        public DateTime Value
        {
            get => (DateTime)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public event EventHandler ValueChanged;

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var picker = (DateTimePicker)d;
            picker.ValueChanged?.Invoke(picker, EventArgs.Empty);
        }

        /// <summary>Raised when the picker's popup is closed with its close button.</summary>
        public event EventHandler CloseClicked;

        /// <summary>The stand-in holds nothing to release.</summary>
        public void Dispose()
        {
        }
    }
}
