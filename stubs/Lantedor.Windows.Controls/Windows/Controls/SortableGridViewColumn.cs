// Stand-in for Lantedor.Windows.Controls.SortableGridViewColumn (host platform's grid view column that a sortable list sorts by, assembly Lantedor.Windows.Controls): a hidden column is shown with no width.
using System.Windows;
using System.Windows.Controls;

namespace Lantedor.Windows.Controls
{
    public class SortableGridViewColumn : GridViewColumn
    {
        private double m_visibleWidth = double.NaN;
        private bool m_isVisible = true;

        /// <summary>The name of the property the rows are sorted by when this column's header is clicked.</summary>
        public string SortPropertyName { get; set; }

        /// <summary>Whether text is compared with its numbers taken by value ("a2" before "a10").</summary>
        public bool UseNaturalSorting { get; set; }

        /// <summary>Whether the column shows: a hidden one keeps its width aside and takes none.</summary>
        public bool IsVisible
        {
            get => m_isVisible;
            set
            {
                if (m_isVisible == value)
                    return;
                m_isVisible = value;
                if (value)
                {
                    Width = m_visibleWidth;
                }
                else
                {
                    m_visibleWidth = Width;
                    Width = 0;
                }
            }
        }
    }
}
