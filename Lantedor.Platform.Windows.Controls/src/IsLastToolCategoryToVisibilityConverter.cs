/*
 * Maps a tool category to Collapsed when it is the last entry of the collection passed to
 * Initialize, and to Visible in every other case, including before Initialize or for a category
 * not in the collection. Designer.OnApplyTemplate supplies its live ToolCategories.
 */
using Lantedor.Windows.Data.Converters;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls
{
    internal sealed class IsLastToolCategoryToVisibilityConverter : OneWayValueConverter
    {
        private ObservableCollection<Platform.Windows.Controls.Tools.Categories.DesignerToolCategory> m_toolCategories;

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var toolCategory = value as Platform.Windows.Controls.Tools.Categories.DesignerToolCategory;
            // Example: with three categories, only the one at index 2 yields Collapsed.
            if (toolCategory != null && m_toolCategories != null && m_toolCategories.Contains(toolCategory) && m_toolCategories.IndexOf(toolCategory) == (m_toolCategories.Count - 1))
            {
                return Visibility.Collapsed;
            }

            return Visibility.Visible;
        }

        public void Initialize(ObservableCollection<Platform.Windows.Controls.Tools.Categories.DesignerToolCategory> toolCategories)
        {
            m_toolCategories = toolCategories;
        }
    }
}
