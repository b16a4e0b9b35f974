/*
 * Picks a button style from the application's resources for an endpoint row's Copy, Download and
 * Reset buttons, based on two bool inputs: whether download is possible and whether copying is.
 * Copy and Download take the left and right segment styles when their conditions hold, and every
 * other case falls back to PianoGlassButton.
 */
namespace Lantedor.Platform.Windows.Controls.Endpoints.Helpers
{
    using System;

    public class SSOEndpointListButtonStyleConverter : Lantedor.Windows.Data.Converters.OneWayMultiValueConverter
    {
        public override object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A binding that does not supply exactly two bools, such as
            // DependencyProperty.UnsetValue, gets the plain style.
            if (values.Length != 2 || !(values[0] is bool) || !(values[1] is bool))
            {
                return System.Windows.Application.Current.Resources["PianoGlassButton"];
            }

            // A null parameter reaches the default case and gets the plain style.
            string type = (string)parameter;
            bool canDownload = (bool)values[0];
            bool canCopy = (bool)values[1];

            switch (type)
            {
                case "Copy":
                    return !canCopy ? System.Windows.Application.Current.Resources["PianoGlassButton"] : System.Windows.Application.Current.Resources["LeftSegmentButton"];
                case "Download":
                    // Download takes the right segment only when copy and download are both true;
                    // with copy off it stays plain even if download is possible, e.g. canDownload
                    // true and canCopy false gives PianoGlassButton.
                    return !canCopy ? System.Windows.Application.Current.Resources["PianoGlassButton"] : canDownload ? System.Windows.Application.Current.Resources["RightSegmentButton"] : System.Windows.Application.Current.Resources["PianoGlassButton"];
                case "Reset":
                    return System.Windows.Application.Current.Resources["PianoGlassButton"];
                default:
                    return System.Windows.Application.Current.Resources["PianoGlassButton"];
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
