namespace Lantedor.Platform.Windows.Controls.HomePage
{
    using System;
    using System.Windows;
    using System.Windows.Data;
    using Lantedor.Sentinel.Resources;

    /// <summary>
    /// Converter to get the appropriate message to show over the list of tasks.
    /// This allows to show:
    /// - A loading message while the tasks are being loaded.
    /// - A message when there are no tasks.
    /// </summary>
    internal sealed class TasksMessageConverter : IMultiValueConverter
    {
        #region interface IMultiValueConverter implementation

        /// <inheritdoc />
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Exactly two values are expected: the loading flag and the task count. Any other
            // shape, or an unset binding value, yields an empty string.
            if (values != null
                && values.Length == 2
                && values[0] is bool
                && values[1] is int)
            {
                // Link the values
                bool isLoading = (bool)values[0];
                int nbUserTasks = (int)values[1];

                // The loading message takes precedence over the empty message, so a zero count
                // seen while loading does not show "no tasks".
                if (isLoading)
                {
                    return TLanguage.GetString(Language.DisplayingResults);
                }

                if (nbUserTasks == 0)
                {
                    return TLanguage.GetString(Language.NoTasksHere);
                }
            }

            return string.Empty;
        }

        /// <inheritdoc />
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way converter; the message text cannot be mapped back to the state.
            throw new NotSupportedException();
        }
        #endregion
    }
}
