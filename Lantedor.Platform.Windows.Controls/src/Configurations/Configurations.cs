/*
 * Two one-way WPF binding converters. One turns a compact-mode flag into a tab item template taken
 * from a resource dictionary. The other turns whether a bound value is a
 * ConfigurationSubPagePresenter into a Visibility, which the Inverted switch can reverse.
 */
#region Using directives

using Lantedor.Windows.Data.Converters;
using System;
using System.Windows;
using System.Windows.Data;

#endregion Using directives

namespace Lantedor.Platform.Windows.Controls.Configurations
{
    [ValueConversion(typeof(bool), typeof(DataTemplate))]
    internal sealed class IsCompactModeToItemTemplateConverter : OneWayValueConverter
    {
        /// <inheritdoc/>
        public override object Convert(object value, Type typeTarget, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is bool isCompact)
            {
                // True selects the compact template key and false the normal one; any non-bool
                // input, null included, skips this block and returns null.
                var key = isCompact ? "CompactTabItemTemplate" : "NormalTabItemTemplate";
                // The resource dictionary is loaded again on every conversion; nothing here caches
                // it between calls.
                var dictionary = Application.LoadComponent(new Uri("ConfigTool;;;Component\\RightPane\\TabItemTemplates.xaml", UriKind.Relative)) as ResourceDictionary;
                return dictionary[key];
            }
            return null;
        }
    }

    [ValueConversion(typeof(ConfigurationSubPagePresenter), typeof(Visibility))]
    internal sealed class IsWpfPageToVisibilityConverter : OneWayValueConverter
    {
        public bool Inverted { get; set; }

        /// <inheritdoc/>
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null or any other type counts as not a page, so it maps to Collapsed normally and to
            // Visible when Inverted is set.
            var isWpfPage = value is ConfigurationSubPagePresenter;
            if (Inverted)
            {
                return isWpfPage ? Visibility.Collapsed : Visibility.Visible;
            }
            return isWpfPage ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
