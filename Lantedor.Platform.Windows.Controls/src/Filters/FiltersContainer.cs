using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls.Filters
{
    /// <summary>
    /// Shows a list of filters one above the other, in the order given.
    /// </summary>
    public class FiltersContainer : UserControl
    {
        /// <summary>
        /// FiltersProperty
        /// </summary>
        public static readonly DependencyProperty FiltersProperty =
            DependencyProperty.Register(nameof(Filters), typeof(List<FilterBase>), typeof(FiltersContainer), new PropertyMetadata(null, OnFiltersChanged));

        private readonly StackPanel m_panel = new StackPanel();

        public FiltersContainer()
        {
            Content = new ScrollViewer
            {
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
                Content = m_panel
            };
        }

        /// <summary>
        /// The filters shown; null shows none.
        /// </summary>
        public List<FilterBase> Filters
        {
            get { return (List<FilterBase>)GetValue(FiltersProperty); }
            set { SetValue(FiltersProperty, value); }
        }

        private static void OnFiltersChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var container = (FiltersContainer)d;
            container.m_panel.Children.Clear();
            if (e.NewValue is List<FilterBase> filters)
            {
                foreach (var filter in filters)
                {
                    // A filter shown elsewhere before is taken out of its old panel first.
                    (filter.Parent as Panel)?.Children.Remove(filter);
                    container.m_panel.Children.Add(filter);
                }
            }
        }
    }
}
