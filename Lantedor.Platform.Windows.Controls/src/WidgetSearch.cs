using System;
using System.Windows;
using System.Windows.Input;
using Lantedor.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Search box of the widget panel. It starts collapsed; <see cref="ExpandSearch"/> opens it and gives it the
    /// focus, and it collapses again when it loses the focus with no text. Each change raises
    /// <see cref="SearchExpanded"/> or <see cref="SearchCollapsed"/>.
    /// </summary>
    public class WidgetSearch : SearchTextbox
    {
        public static readonly DependencyProperty IsExpandedProperty =
            DependencyProperty.Register(nameof(IsExpanded), typeof(bool), typeof(WidgetSearch), new PropertyMetadata(false, OnIsExpandedChanged));

        public WidgetSearch()
        {
            Visibility = Visibility.Collapsed;
        }

        public event EventHandler SearchExpanded;

        public event EventHandler SearchCollapsed;

        public bool IsExpanded
        {
            get => (bool)GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }

        /// <summary>
        /// Opens the search box and moves the keyboard focus into it.
        /// </summary>
        public void ExpandSearch()
        {
            IsExpanded = true;
            Focus();
            Keyboard.Focus(this);
        }

        /// <summary>
        /// Closes the search box, clearing its text.
        /// </summary>
        public void CollapseSearch()
        {
            Text = string.Empty;
            IsExpanded = false;
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            if (string.IsNullOrEmpty(Text))
            {
                IsExpanded = false;
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Key == Key.Escape)
            {
                CollapseSearch();
                e.Handled = true;
            }
        }

        private static void OnIsExpandedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var search = (WidgetSearch)d;
            var expanded = (bool)e.NewValue;
            search.Visibility = expanded ? Visibility.Visible : Visibility.Collapsed;
            (expanded ? search.SearchExpanded : search.SearchCollapsed)?.Invoke(search, EventArgs.Empty);
        }
    }
}
