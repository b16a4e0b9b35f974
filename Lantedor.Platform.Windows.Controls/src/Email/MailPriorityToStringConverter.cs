namespace Lantedor.Platform.Windows.Controls.Email;

using Lantedor.Sentinel.Resources;
using Lantedor.Windows.Data.Converters;
using System;
using System.Globalization;
using System.Net.Mail;
using System.Windows.Data;

/// <summary>
/// Class MailPriorityToStringConverter.
/// Implements the <see cref="Lantedor.Windows.Data.Converters.OneWayValueConverter" />
/// </summary>
/// <seealso cref="Lantedor.Windows.Data.Converters.OneWayValueConverter" />
[ValueConversion(typeof(object), typeof(string))]
public sealed class MailPriorityToStringConverter : OneWayValueConverter
{
    /// <summary>
    /// When implemented, converts a mail priority to a string
    /// </summary>
    /// <param name="value">The vaule to convert</param>
    /// <param name="targetType">The target of the conversion</param>
    /// <param name="parameter">Additionnal parameters to the conversion</param>
    /// <param name="culture">The culture to use for the conversion</param>
    /// <returns>The converted value, or an empty string</returns>
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // A null binding value shows as empty text instead of failing to parse.
        if (value == null)
        {
            return string.Empty;
        }
        // The value is parsed from its ToString text, so either a MailPriority or a matching name
        // or number string is accepted. Enum.Parse throws for any other text, including an empty
        // string.
        switch ((MailPriority)Enum.Parse(typeof(MailPriority), value.ToString()))
        {
            case MailPriority.Normal:
                // The numbers are keys into TLanguage, which supplies the localized text.
                return TLanguage.GetString(1578);
            case MailPriority.High:
                return TLanguage.GetString(7114);
            case MailPriority.Low:
                return TLanguage.GetString(7112);
            // This is reached only by a number outside the three named priorities, since
            // Enum.Parse accepts undefined numeric values.
            default:
                return string.Empty;
        }
    }
}
