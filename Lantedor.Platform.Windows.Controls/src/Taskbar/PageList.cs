using System.Windows;
using System.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls.Taskbar
{
    /// <summary>
    /// The list of the open pages in the taskbar, one button per page. It holds the sizes and margins of the page
    /// buttons that the taskbar's converters apply for each dock position, and owns the scroll commands of
    /// <see cref="PageListScrollViewer"/>.
    /// </summary>
    public class PageList : ListBox
    {
        /// <summary>Height of a page button when the taskbar is docked left or right.</summary>
        public static readonly double VerticalItemHeight = 64.0;

        /// <summary>Width of a page button when the taskbar is docked left or right.</summary>
        public static readonly double VerticalItemWidth = 64.0;

        /// <summary>Margin of a page button's header when the taskbar is docked at the top.</summary>
        public static readonly Thickness TopItemMargin = new Thickness(0, 2, 0, 0);

        /// <summary>Margin of a page button's header when the taskbar is docked at the bottom.</summary>
        public static readonly Thickness BottomItemMargin = new Thickness(0, 0, 0, 2);

        /// <summary>Margin of a page button's header when the taskbar is docked left or right.</summary>
        public static readonly Thickness VerticalItemMargin = new Thickness(2, 0, 2, 0);
    }
}
