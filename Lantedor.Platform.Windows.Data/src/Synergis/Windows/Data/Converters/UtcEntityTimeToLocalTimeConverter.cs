namespace Lantedor.Synergis.Windows.Data.Converters;

using Lantedor.Synergis.Common.Interfaces.Services;
using System;
using System.Globalization;
using System.Windows.Data;

/// <summary>
/// Converter that converts an UTC DateTime to a local DateTime based on the entity's local TimeZone
/// </summary>
public sealed class UtcEntityTimeToLocalTimeConverter : IValueConverter
{
    /// <summary>
    /// The service based on which the conversion will be picked
    /// </summary>
    public ITimeZoneService TimeZoneService { get; set; }

    /// <summary>
    /// One inner converter is reused for every call, so its EntityGuid and service are overwritten
    /// before each conversion.
    /// </summary>
    private readonly UtcToLocalTimeConverter m_converter = new();

    /// <inheritdoc/>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // The entity comes from the converter parameter; without a Guid the value passes through
        // unchanged.
        if (parameter is Guid entityGuid)
        {
            // Both properties are set again on every call so that a shared instance picks up the
            // current entity and service.
            m_converter.EntityGuid = entityGuid;
            m_converter.TimeZoneService = TimeZoneService;
            return m_converter.Convert(value, targetType, parameter, culture);
        }

        return value;
    }

    /// <inheritdoc/>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Same entity routing as Convert, applied in the reverse direction.
        if (parameter is Guid entityGuid)
        {
            m_converter.EntityGuid = entityGuid;
            m_converter.TimeZoneService = TimeZoneService;
            return m_converter.ConvertBack(value, targetType, parameter, culture);
        }

        return value;
    }
}
