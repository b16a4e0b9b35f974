namespace Lantedor.Synergis.Windows.Data.Converters;

using System;
using System.Data;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Windows.Data.Fields;
using Lantedor.TimeZone;
using Lantedor.Workspace;
using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;

/// <summary>
/// Converters for all date time data, or any object containing a DataRow with date time columns.
/// </summary>
[ValueConversion(typeof(DataRowView), typeof(string))]
public class UtcTimeToStringConverter : FieldConverter
{
    /// <summary>
    /// Controls whether the default format includes the time or only the short date; it is fixed at
    /// construction.
    /// </summary>
    private readonly bool m_displayTime;

    /// <summary>
    /// Gets or sets the optional format used to display the date time
    /// </summary>
    public string StringFormat { get; set; }

    /// <summary>
    /// Gets or sets the optional default value when the date time is null
    /// </summary>
    public string DefaultValue { get; set; }

    /// <summary>
    /// Gets or sets whether the converter is allowed to detect custom column names
    /// ... in the closest DataRow
    /// </summary>
    public bool AllowDeviceTimeZones { get; set; } = true;

    /// <summary>
    /// Initializes a new instance of <see cref="UtcTimeToStringConverter"/>
    /// </summary>
    public UtcTimeToStringConverter()
    {
        m_displayTime = true;
    }

    /// <summary>
    /// Initializes a new instance of <see cref="UtcTimeToStringConverter"/>
    /// </summary>
    /// <param name="fieldName">The source column that contains the date</param>
    public UtcTimeToStringConverter(string fieldName)
        : base(fieldName)
    {
        m_displayTime = true;
    }

    /// <summary>
    /// Initializes a new instance of <see cref="UtcTimeToStringConverter"/>
    /// </summary>
    /// <param name="workspace">The workspace</param>
    /// <param name="fieldName">The source column to use to convert the date time</param>
    public UtcTimeToStringConverter(IWorkspace workspace, string fieldName) : base(workspace, fieldName)
    {
        m_displayTime = true;
    }

    /// <summary>
    /// Initializes a new instance of <see cref="UtcTimeToStringConverter"/>
    /// </summary>
    /// <param name="workspace">The workspace</param>
    /// <param name="fieldName">The source column to use to convert the date time</param>
    /// <param name="displayTime">Determines whether or not the time is displayed when the date time is not null</param>
    public UtcTimeToStringConverter(IWorkspace workspace, string fieldName, bool displayTime)
        : base(workspace, fieldName)
    {
        m_displayTime = displayTime;
    }

    /// <inheritdoc/>
    public override object Convert(object value, Type typeTarget, object parameter, CultureInfo culture)
    {
        DataRow row = null;

        DateTime? dateTime = default(DateTime?);
        // A raw DateTime is used as is and has no row, so the time zone can only come from the
        // service default.
        if (value is DateTime)
        {
            // no need for convert & reconversion, just display the new date instead.
            dateTime = (DateTime)value;
        }
        else
        {
            // Any other value must carry a DataRow; DBNull with no row shows DefaultValue,
            // anything else shows nothing.
            row = GetAttachedDataRow(value);
            if (row == null)
            {
                if (value is DBNull)
                    return DefaultValue;

                return null;
            }

            var fieldName = FieldName;
            // A string parameter overrides FieldName, letting one converter read different
            // columns.
            if (parameter is string p)
                fieldName = p;

            if (fieldName == null)
                return null;

            // Missing columns and detached rows return null early, since indexing the row would
            // throw for either case.
            if (!row.Table.Columns.Contains(fieldName))
                return null;

            if (row.RowState == DataRowState.Detached)
                return null;

            var columnValue = row[fieldName];

            // A non-DateTime column value, such as DBNull, leaves dateTime null and the result
            // null.
            if (columnValue is DateTime time)
                dateTime = time;
        }

        // The zone is resolved before the null check, so it is computed even when there is nothing
        // to display.
        var timezone = ExtractTimezone(row);

        if (dateTime != null)
            return ConvertToString(dateTime.Value, timezone, true);

        return null;
    }

    /// <inheritdoc/>
    public override object ConvertForPrinting(object value, DataRow row, FieldConversionSettings settings)
    {
        if (value is not DateTime date)
            return null;

        // MinValue and MaxValue are treated as unset and print as empty.
        if (date == DateTime.MinValue || date == DateTime.MaxValue)
            return string.Empty;

        var timezone = ExtractTimezone(row);

        // With NoTypeConversion the printed value stays a DateTime, shifted to local time but not
        // formatted.
        if (settings.NoTypeConversion)
            return ConvertToLocalTime(date, timezone);

        return ConvertToString(date, timezone, true);
    }

    private static string ExtractSourceTimeZoneColumnName(DataColumnCollection columns)
    {
        // The first matching column in this order wins; an empty result means the row has no
        // device time zone.
        if (columns.Contains("SourceTimeZone"))
        {
            return "SourceTimeZone";
        }

        if (columns.Contains("TimeZoneId"))
        {
            return "TimeZoneId";
        }

        if (columns.Contains("UnitTimeZone"))
        {
            return "UnitTimeZone";
        }

        return string.Empty;
    }

    /// <summary>
    /// Converts taking date.timezone into consideration.
    /// </summary>
    /// <param name="universalTime">Universal date time</param>
    /// <param name="timeZone">The timezone to convert with</param>
    /// <returns>Converted value</returns>
    private DateTime ConvertToLocalTime(DateTime universalTime, System.TimeZoneInfo timeZone)
    {
        // With no zone the machine's local zone is used.
        if (timeZone != null)
            return TimeZoneUtil.ToLocalTime(universalTime, timeZone);
        else
            return universalTime.ToLocalTime();
    }

    private string ConvertToString(DateTime universalTime, System.TimeZoneInfo timeZone, bool bAppendTimezone)
    {
        DateTime localTime = this.ConvertToLocalTime(universalTime, timeZone);
        // The validity check is made on the UTC input; the conversion above has already run at
        // this point.
        if (!universalTime.IsValid())
            return this.DefaultValue ?? string.Empty;

        string text;
        // The default format follows the current culture; an explicit StringFormat overrides
        // display of time.
        if (string.IsNullOrEmpty(this.StringFormat))
            text = (this.m_displayTime ? localTime.ToString() : localTime.ToShortDateString());
        else
            text = localTime.ToString(this.StringFormat);

        if (bAppendTimezone)
        {
            // The abbreviation falls back to the machine zone, matching the fallback used for the
            // conversion itself.
            if (timeZone == null)
                timeZone = System.TimeZoneInfo.Local;

            string timezoneAbbreviation = GetTimeZoneAbbreviation(localTime, timeZone);
            // An empty abbreviation, for example when zone display is off, appends nothing.
            if (!String.IsNullOrEmpty(timezoneAbbreviation))
            {
                text = $"{text} {timezoneAbbreviation}";
            }
        }

        return text;
    }

    private System.TimeZoneInfo ExtractTimezone(DataRow row)
    {
        var datastore = Proxy;
        var timezoneService = Workspace?.Services?.Get<ITimeZoneService>();
        // Without a proxy or time zone service the result is null, which means the machine's local
        // zone is used.
        if (datastore == null || timezoneService == null)
            return null;

        System.TimeZoneInfo timezone = null;
        // A per-row device zone is used only when both this converter and the service allow it.
        if (AllowDeviceTimeZones && timezoneService.UseDeviceTimezones && row != null)
        {
            var timezoneColumnName = ExtractSourceTimeZoneColumnName(row.Table.Columns);
            if (!String.IsNullOrEmpty(timezoneColumnName))
            {
                if (row[timezoneColumnName] is not DBNull)
                {
                    // The column may hold a TimeZoneInfo directly or an identifier string to look
                    // up.
                    timezone = row[timezoneColumnName] as System.TimeZoneInfo;
                    if (timezone == null)
                        timezone = TimeZoneUtil.TryFindSystemTimeZoneById(row[timezoneColumnName].ToString());
                }
            }
        }

        // When no row zone is found or resolved, the service's configured zone applies.
        if (timezone == null)
            timezone = timezoneService.TimeZone;

        return timezone;
    }

    /// <summary>
    /// Gets the abbreviation (eg. EST or EDT) of a given time zone.
    /// </summary>
    /// <param name="dt">The source DateTime</param>
    /// <param name="timezone">The timezone to retrieve the abbreviation of</param>
    /// <returns><see cref="string"/> of the time zone abbreviation</returns>
    private string GetTimeZoneAbbreviation(DateTime dt, System.TimeZoneInfo timezone)
    {
        var timezoneService = Workspace?.Services?.Get<ITimeZoneService>();
        // Abbreviations appear only when the service says time zones are displayed; no service
        // means none.
        if (timezoneService?.IsTimeZoneDisplayed ?? false)
            return TLanguage.GetTimeZoneAbbreviation(timezone, dt);

        return string.Empty;
    }
}
