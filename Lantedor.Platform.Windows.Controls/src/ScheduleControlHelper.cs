using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Lantedor.Sentinel.Resources;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// This class contains all the constant to need for the Schedule Control
    /// </summary>
    public static class ScheduleControlHelper
    {
        #region Constants

        /// <summary>
        /// Gets the cell height
        /// </summary>
        public static readonly int CellHeight = 20;

        /// <summary>
        /// Gets the brush used to add events
        /// </summary>
        public static readonly SolidColorBrush ColorAdd = new SolidColorBrush(Color.FromArgb(128, 0, 0, 0));

        /// <summary>
        /// Gets the brush used to draw the control's background
        /// </summary>
        public static readonly SolidColorBrush ColorBack = Brushes.White;

        /// <summary>
        /// Gets the brush used to draw the read only background
        /// </summary>
        public static readonly SolidColorBrush ColorBackReadOnly = Brushes.Silver;

        /// <summary>
        /// Gets the brush used to draw the grid
        /// </summary>
        public static readonly SolidColorBrush ColorGrid = Brushes.Black;

        /// <summary>
        /// Gets the brush used to draw the half hour separator
        /// </summary>
        public static readonly SolidColorBrush ColorHalfHour = new SolidColorBrush(Color.FromArgb(96, 0, 0, 0));

        /// <summary>
        /// Gets the brush used to draw the hour separator
        /// </summary>
        public static readonly SolidColorBrush ColorHour = Brushes.Black;

        /// <summary>
        /// Gets the brush used to highlight a cell
        /// </summary>
        public static readonly SolidColorBrush ColorHover = new SolidColorBrush(Color.FromArgb(32, 0, 0, 0));

        /// <summary>
        /// Gets the brush used to draw the quarter hour separator
        /// </summary>
        public static readonly SolidColorBrush ColorQuarterHour = new SolidColorBrush(Color.FromArgb(48, 0, 0, 0));

        /// <summary>
        /// Gets the brush used to remove events
        /// </summary>
        public static readonly SolidColorBrush ColorRemove = new SolidColorBrush(Color.FromArgb(128, 255, 0, 0));

        /// <summary>
        /// Gets the brush used to draw a selection
        /// </summary>
        public static readonly SolidColorBrush ColorSelection = new SolidColorBrush(Colors.CornflowerBlue);

        /// <summary>
        /// Gets the brush used to shade non selectable cells
        /// </summary>
        public static readonly SolidColorBrush ColorShade = new SolidColorBrush(Color.FromArgb(128, 0, 0, 0));

        /// <summary>
        /// Gets the color of labels displayed on top of the grid
        /// </summary>
        public static readonly SolidColorBrush ColorText = Brushes.White;

        /// <summary>
        /// Gets the brush used to draw the title
        /// </summary>
        public static readonly SolidColorBrush ColorTitleCell = new SolidColorBrush(Color.FromArgb(255, 100, 100, 100));

        /// <summary>
        /// Gets the days name when the preference is by week overlapped
        /// </summary>
        public static readonly string[] DaysNameOverlapped = new string[] { TLanguage.GetString(9152), TLanguage.GetString(9153), TLanguage.GetString(9154) };

        /// <summary>
        /// Gets the days name when the preferences is by week
        /// </summary>
        public static readonly string[] DaysNameWeekly = new string[] { TLanguage.GetString(2017), TLanguage.GetString(2011), TLanguage.GetString(2012), TLanguage.GetString(2013), TLanguage.GetString(2014), TLanguage.GetString(2015), TLanguage.GetString(2016) };

        /// <summary>
        /// Gets the width of the day cell
        /// </summary>
        public static readonly int DayWidth = 80;

        /// <summary>
        /// Gets the brush used to draw a partial selection
        /// </summary>
        public static readonly ImageBrush PartialBrush = new ImageBrush();

        /// <summary>
        /// Gets the typeface used by the control
        /// </summary>
        public static readonly Typeface TypeFace = new Typeface("Segoe UI");

        #endregion Constants

        #region Constructors

        /// <summary>
        /// Static constructor.
        /// </summary>
        static ScheduleControlHelper()
        {
            // This runs once when the class is first used. The image is loaded from
            // Resources/Partial.png inside this assembly through a pack URI, so the file must be
            // built into the assembly as a resource.
            PartialBrush.ImageSource = new BitmapImage(new Uri("pack://application:,,,/Lantedor.Platform.Windows.Controls;Component/Resources/Partial.png", UriKind.RelativeOrAbsolute));
            PartialBrush.TileMode = TileMode.Tile;
            PartialBrush.Stretch = Stretch.Fill;
            // With absolute units, the image repeats as 10x10 device-independent tiles whatever
            // the size of the filled area. Stretch.Fill scales the image to fill each tile.
            PartialBrush.Viewport = new Rect(0, 0, 10, 10);
            PartialBrush.ViewportUnits = BrushMappingMode.Absolute;
            // Every schedule grid shares this one brush instance. Setting a property on it later
            // changes how every grid draws partial cells, including this half opacity.
            PartialBrush.Opacity = 0.5;
        }

        #endregion Constructors
    }
}
