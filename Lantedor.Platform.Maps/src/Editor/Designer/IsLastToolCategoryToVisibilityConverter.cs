using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Data;
using Lantedor.Windows.Data.Converters;
using Lantedor.Platform.Maps.Editor.ToolCategories;

namespace Lantedor.Platform.Maps.Editor.Designer
{
   
    /// <summary>
    /// Determines visibility of an EditorDesignerToolCategory based whether it's the last one of a collection.
    /// </summary>
    [ValueConversion(typeof(EditorDesignerToolCategory), typeof(Visibility))]
    internal sealed class IsLastToolCategoryToVisibilityConverter : OneWayValueConverter
    {
        private ObservableCollection<EditorDesignerToolCategory> m_toolCategories;

        /// <summary>
        /// Indicates whether the value should be shown in case we are at the last item of the collection. if toolCategory is the last element, collapse the separator after it.
        /// </summary>
        /// <param name="value">Must be an EditorDesignerToolCategory object</param>
        /// <returns>Collapsed if it's the last element of m_toolCategories, Visible otherwise</returns>
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var toolCategory = value as EditorDesignerToolCategory;
            // Null value, a non-category value, no Initialize call, or a category not in the list
            // all fall through to Visible.
            if (toolCategory != null && m_toolCategories != null && m_toolCategories.Contains(toolCategory))
            {
                // Position is looked up at call time, so a category only collapses if it is last
                // when the binding evaluates; adding or removing categories later does not re-run
                // this converter by itself. With duplicates, IndexOf returns the first occurrence,
                // so a repeated last item stays Visible.
                if (m_toolCategories.IndexOf(toolCategory) == m_toolCategories.Count - 1)
                {
                    return Visibility.Collapsed;
                }
            }
            return Visibility.Visible;
        }

        /// <summary>
        /// Keeps a reference to the caller's collection rather than a copy, so later changes to it
        /// are seen on the next conversion.
        /// </summary>
        public void Initialize(ObservableCollection<EditorDesignerToolCategory> toolCategories)
        {
            m_toolCategories = toolCategories;
        }
    }
}
