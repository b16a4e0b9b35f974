// Stand-in for Lantedor.Windows.Controls.EditableTextBlock (host platform's text block that can be edited in place, assembly Lantedor.Windows.Controls).
using System;
using System.Windows;
using System.Windows.Controls;

namespace Lantedor.Windows.Controls
{
    public class EditableTextBlock : Control
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(nameof(Text), typeof(string), typeof(EditableTextBlock),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTextChanged));

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public event EventHandler TextChanged;

        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var block = (EditableTextBlock)d;
            block.TextChanged?.Invoke(block, EventArgs.Empty);
        }
    }
}
