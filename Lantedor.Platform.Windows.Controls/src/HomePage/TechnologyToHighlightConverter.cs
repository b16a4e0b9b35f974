using System;
using System.Globalization;
using System.Windows.Media;
using Lantedor.Windows.Data.Converters;
using Lantedor.Synergis.Windows.Data.FeatureManager;
using Lantedor.Platform.Windows.Controls.HomePage;

namespace Lantedor.Platform.Windows.Controls.HomePage
{
    /// <summary>
    /// Convert a technology type to its highlight brush.
    /// </summary>
    public class TechnologyToHighlightConverter : OneWayValueConverter
    {
        /// <summary>
        /// Converts a value from source to target type.
        /// </summary>
        /// <param name="value">Value to convert.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Conversion parameter.</param>
        /// <param name="culture">Culture information.</param>
        /// <returns>The converted value.</returns>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any value that is not a boxed TechnologyType becomes null here and falls through to
            // the transparent brush.
            var highlight = value as TechnologyType?;

            // Technology highlights appear only when several products are available. Otherwise
            // every technology, including a valid one, is transparent.
            if (highlight != null && FeatureAvailabilityManager.Instance.AreManyProductsAvailable())
            {
                switch (highlight)
                {
                    // All is the neutral filter and never gets a product colour.
                    case TechnologyType.All:
                        return Brushes.Transparent;
                    case TechnologyType.Omnicast:
                        return HomePageHelper.BrushOmnicast;
                    case TechnologyType.Synergis:
                        return HomePageHelper.BrushSynergis;
                    case TechnologyType.AutoVu:
                        return HomePageHelper.BrushAutoVu;
                    case TechnologyType.MissionControl:
                        return HomePageHelper.BrushMissionControl;
                }
            }
            return Brushes.Transparent;
        }
    }
}
