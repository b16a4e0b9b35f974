using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Lantedor.Windows.Data.Converters;
using Lantedor.Workspace.Monitors;
using Lantedor.Workspace.Monitors.Notifications;

namespace Lantedor.Platform.Windows.Controls.Taskbar
{
    /// <summary>
    /// Convert a boolean (IsHomePageVisible) to a double opacity to be applied on the taskbar button
    /// </summary>
    /// <example>
    /// While the homepage is visible, the TaskbarButton would get a reduced opacity.
    /// </example>
    /// <seealso cref="Lantedor.Workspace.Monitors.TaskbarButtonViewModel.IsHomePageVisible"/>
    [ValueConversion(typeof(Boolean), typeof(Double))]
    internal sealed class HomePageVisibleToOpacityConverter : OneWayValueConverter
    {
        /// <summary>
        /// Converts a bool to a Double
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything other than a boxed bool, including null or UnsetValue, falls through to
            // full opacity.
            if (value is bool)
            {
                var visible = (bool)value;
                if (visible)
                {
                    // Only a true value dims the button; false takes the same path as a non-bool
                    // input.
                    return 0.7;
                }
            }

            // Default value of an opacity is 1.0
            return 1.0;
        }
    }

    /// <summary>
    /// Convert an INotificationTrayCollection, usually bound to a Tray.Trays property, to a Visibility based on the count from the collection.
    /// </summary>
    /// <remarks>
    /// So this converter will return collapsed when the collection is empty and Visible otherwise.
    ///
    /// This converter is used to avoid reserving space for the NotificationTray in the taskbar when
    /// there is no notification registered
    /// </remarks>
    /// <seealso cref="INotificationTrayCollection"/>
    [ValueConversion(typeof(INotificationTrayCollection), typeof(Visibility))]
    internal sealed class NotificationTrayCollectionToVisibilityConverter : OneWayValueConverter
    {
        #region Converter

        /// <summary>
        /// Convert an INotificationTrayCollection to Visibility
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Collapsed rather than Hidden, so an empty or missing tray reserves no layout space.
            var toReturn = Visibility.Collapsed;

            // A null value or one of another type leaves the result Collapsed.
            var notificationTray = value as INotificationTrayCollection;

            if (notificationTray != null && notificationTray.Count > 0)
            {
                toReturn = Visibility.Visible;
            }

            return toReturn;
        }

        #endregion Converter
    }

    /// <summary>
    /// ShowListAllTasks to Visible multi value converter.
    /// </summary>
    [ValueConversion(typeof(Visibility), typeof(Visibility))]
    internal sealed class ShowListAllTasksToVisibilityMultiConverter : OneWayMultiValueConverter
    {
        /// <summary>
        /// Convert 3 value to Visibility for ListAllTasks button.
        /// </summary>
        /// <param name="values">array contains taskbar orientation, taskbar visibility will be shown and taskbar button ListAllTasksVisibility</param>
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Collapsed is returned unless all three values are present with the expected types,
            // so a binding that has not resolved yet hides the button.
            Visibility toReturn = Visibility.Collapsed;

            // The order is fixed: orientation, the taskbar's show-all visibility, then the
            // button's own visibility. A different count or type yields Collapsed.
            if (values.Length == 3 && values[0] is Orientation && values[1] is Visibility && values[2] is Visibility)
            {
                // Show the ListAllTasksVisibility button when two following conditions matched.
                // 1. Horizontal and hide all tasks
                // 2. Vertical and show all tasks
                Orientation taskBarOrientation = (Orientation)values[0];
                Visibility showAll = (Visibility)values[1];
                Visibility showAllTasksButtonVisible = (Visibility)values[2];
                // When horizontal, only the button's own visibility counts and the show-all value
                // is ignored.
                if (taskBarOrientation == Orientation.Horizontal && showAllTasksButtonVisible == Visibility.Visible)
                {
                    toReturn = Visibility.Visible;
                }
                else if (taskBarOrientation == Orientation.Vertical && showAll == Visibility.Visible)
                {
                    // When vertical, the button's own visibility is ignored and the show-all value
                    // decides.
                    toReturn = Visibility.Visible;
                }
            }
            return toReturn;
        }
    }

    /// <summary>
    /// The TaskbarMarginConverter converter.
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA2237:MarkISerializableTypesWithSerializable", Justification = "Unused method")]
    internal sealed class TaskbarMarginConverter : OneWayMultiValueConverter
    {
        #region Convert

        /// <inheritdoc />
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Despite its name, this converter returns a Visibility, not a Thickness. The bound
            // property must accept a Visibility value.
            Visibility toReturn = Visibility.Collapsed;

            // Same three-value order and fallback as the list-all-tasks converter: orientation,
            // show-all visibility, then button visibility.
            if (values.Length == 3 && values[0] is Orientation && values[1] is Visibility && values[2] is Visibility)
            {
                Orientation taskBarOrientation = (Orientation)values[0];
                Visibility showAll = (Visibility)values[1];
                Visibility showAllTasksButtonVisible = (Visibility)values[2];
                // The horizontal case follows the button's own visibility.
                if (taskBarOrientation == Orientation.Horizontal && showAllTasksButtonVisible == Visibility.Visible)
                {
                    toReturn = Visibility.Visible;
                }
                else if (taskBarOrientation == Orientation.Vertical && showAll == Visibility.Visible)
                {
                    // The vertical case follows the show-all visibility.
                    toReturn = Visibility.Visible;
                }
            }

            return toReturn;
        }

        #endregion Convert
    }

    /// <summary>
    /// The TaskListMarginConverter converter.
    /// </summary>
    internal sealed class TaskListMarginConverter : OneWayMultiValueConverter
    {
        /// <inheritdoc />
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The bool in the second slot is type-checked but never read. Only the Dock value
            // changes the result.
            if (values.Length == 2 && values[0] is Dock && values[1] is bool)
            {
                switch ((Dock)values[0])
                {
                    case Dock.Left:
                        // Each negative value here is matched by an equal positive one on the
                        // opposite side. For example, 2 on the left and -2 on the right shifts the
                        // list 2 units without changing its width.
                        return new Thickness(2, 0, -2, 0);
                    case Dock.Top:
                        // Only a negative bottom margin is applied, so the list extends 3 units
                        // past its slot at the bottom.
                        return new Thickness(0, 0, 0, -3);
                    case Dock.Right:
                        return new Thickness(-2, 0, 0, 0);
                    case Dock.Bottom:
                        return new Thickness(0, 0, 0, 0);
                    default:
                        break;
                }
            }

            // Wrong count, wrong types or an unknown Dock all give a zero margin.
            return new Thickness(0, 0, 0, 0);
        }
    }
}
