using System;
using System.Globalization;
using System.Windows.Data;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Windows.Data.Converters;

namespace Lantedor.Synergis.Reporting.Converters
{
    /// <summary>
    /// Shows the protection expiration of a read (stored in UTC) in local time; empty when the read never expires or has no expiration.
    /// </summary>
    [ValueConversion(typeof(DateTime), typeof(string))]
    public sealed class ExpirationDateToStringConverter : FieldConverter
    {
        /// <param name="workspace">The workspace of the report.</param>
        /// <param name="fieldName">The column holding the expiration.</param>
        public ExpirationDateToStringConverter(IWorkspace workspace, string fieldName)
            : base(workspace, fieldName)
        {
        }

        protected override object ConvertValue(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is DateTime expiration)
            {
                if (expiration == DateTime.MinValue || expiration == DateTime.MaxValue)
                {
                    return string.Empty;
                }

                var utc = expiration.Kind == DateTimeKind.Local ? expiration.ToUniversalTime() : DateTime.SpecifyKind(expiration, DateTimeKind.Utc);
                return utc.ToLocalTime().ToString("g", culture ?? CultureInfo.CurrentCulture);
            }

            return value == null || value is DBNull ? string.Empty : value.ToString();
        }
    }
}
