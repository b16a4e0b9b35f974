// Stand-in for Lantedor.Windows.Controls.SearchTextbox (host platform's search box, assembly Lantedor.Windows.Controls):
// a text change changes the filter and suggests a query, Enter requests a search, an emptied text clears the filter.
using System;
using System.Windows.Controls;
using System.Windows.Input;

namespace Lantedor.Windows.Controls
{
    public class SearchTextbox : TextBox
    {
        public event EventHandler FilterCleared;

        public event EventHandler QuerySuggested;

        public event EventHandler SearchRequested;

        public event EventHandler FilterChanged;

        public static readonly System.Windows.DependencyProperty HasFilterProperty = System.Windows.DependencyProperty.Register(nameof(HasFilter), typeof(bool), typeof(SearchTextbox));

        /// <summary>Whether a filter is applied (set by the owner).</summary>
        public bool HasFilter
        {
            get => (bool)GetValue(HasFilterProperty);
            set => SetValue(HasFilterProperty, value);
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (string.IsNullOrEmpty(Text))
                FilterCleared?.Invoke(this, EventArgs.Empty);
            else
            {
                FilterChanged?.Invoke(this, EventArgs.Empty);
                QuerySuggested?.Invoke(this, EventArgs.Empty);
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Key == Key.Enter)
                SearchRequested?.Invoke(this, EventArgs.Empty);
        }
    }
}
