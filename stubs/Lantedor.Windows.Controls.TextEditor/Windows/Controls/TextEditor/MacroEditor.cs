// Stand-in for Lantedor.Windows.Controls.TextEditor.MacroEditor (host platform's macro code editor, assembly Lantedor.Windows.Controls.TextEditor).
using System;
using System.Windows;
using System.Windows.Controls;

namespace Lantedor.Windows.Controls.TextEditor
{
    public class MacroEditor : Control
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(nameof(Text), typeof(string), typeof(MacroEditor),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTextChanged));

        /// <summary>The macro's code.</summary>
        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public event EventHandler TextChanged;

        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var editor = (MacroEditor)d;
            editor.TextChanged?.Invoke(editor, EventArgs.Empty);
        }
    }
}
