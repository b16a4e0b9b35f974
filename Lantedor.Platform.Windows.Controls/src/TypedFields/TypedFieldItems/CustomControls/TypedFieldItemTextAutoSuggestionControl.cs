/*
 * Extends ComboBox so its editable text box honours a MaxLength limit. When the text box gains
 * focus, or its selection changes while the drop-down is open, a selection is collapsed into a
 * caret. The handlers are attached to the template's PART_EditableTextBox in OnApplyTemplate and
 * detached by Dispose.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Lantedor.Collections.Generic;
using Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems;

namespace Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems.CustomControls
{
    internal class TypedFieldItemTextAutoSuggestionControl : ComboBox, IDisposable
    {
        /// <summary>
        /// Defaults to 500. The change callback copies the value to the text box only when the
        /// template has already been applied.
        /// </summary>
        public static readonly DependencyProperty MaxLengthProperty =
            DependencyProperty.Register(nameof(MaxLength), typeof(int), typeof(TypedFieldItemTextAutoSuggestionControl),
                new PropertyMetadata(500, OnPropertyMaxLengthChanged));

        public void Dispose()
        {
            DependencyObject dependencyObject = GetTemplateChild("PART_EditableTextBox");
            var textBox = dependencyObject as TextBox;
            if (textBox != null)
            {
                textBox.SelectionChanged -= OnDropSelectionChanged;
                textBox.GotKeyboardFocus -= OnGotKeyboardFocus;
            }
        }

        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }

        /// <summary>
        /// Setting CaretIndex clears the selection. With "abc" fully selected (start 0, length 3),
        /// the caret lands at 3, the end. The index used is the selection length, not the selection
        /// end, so a selection that starts later puts the caret elsewhere.
        /// </summary>
        private void OnDropSelectionChanged(object sender, RoutedEventArgs e)
        {
            var navigator = (TextBox)sender;
            if (IsDropDownOpen && navigator.SelectionLength > 0)
            {
                navigator.CaretIndex = navigator.SelectionLength;
            }
        }

        private void OnGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            var navigator = (TextBox)sender;
            if (navigator.SelectionLength > 0)
            {
                navigator.CaretIndex = navigator.SelectionLength;
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            DependencyObject dependencyObject = GetTemplateChild("PART_EditableTextBox");
            var textBox = dependencyObject as TextBox;
            if (textBox != null)
            {
                textBox.SelectionChanged += OnDropSelectionChanged;
                textBox.GotKeyboardFocus += OnGotKeyboardFocus;
                // Copies a MaxLength that was set before the template existed, when the change
                // callback found no text box to update.
                textBox.MaxLength = MaxLength;
            }
        }

        private static void OnPropertyMaxLengthChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var comboBox = sender as TypedFieldItemTextAutoSuggestionControl;
            if (comboBox != null)
            {
                DependencyObject dependencyObject = comboBox.GetTemplateChild("PART_EditableTextBox");
                var textBox = dependencyObject as TextBox;
                if (textBox != null)
                {
                    textBox.MaxLength = comboBox.MaxLength;
                }
            }
        }
    }
}
