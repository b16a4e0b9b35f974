using System;
using System.Data;
using System.Globalization;
using System.Windows.Data;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Windows.Data.Converters;
using Lantedor.Synergis.Windows.Data.Fields;

namespace Lantedor.Platform.Windows.Data.Converters
{
    /// <summary>Converter from DataRowView to String</summary>
    [ValueConversion(typeof(DataRowView), typeof(String))]
    public class TimeSpanToStringFieldConverter : FieldConverter
    {
        /// <summary>
        /// All formatting is delegated to this inner converter; this class only extracts the
        /// TimeSpan from its source.
        /// </summary>
        private readonly TimeSpanToStringConverter m_converter;

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="workspace">The current workspace</param>
        /// <param name="fieldName">Name of the field</param>
        public TimeSpanToStringFieldConverter(IWorkspace workspace, string fieldName) : base(workspace, fieldName)
        {
            m_converter = new TimeSpanToStringConverter();
        }

        /// <summary>
        /// Should the converter include the seconds in the output it produces. Default is false
        /// </summary>
        public bool IncludeSeconds
        {
            // The settings are forwarded to the inner converter, which the constructor always
            // creates.
            get => m_converter.IncludeSeconds;
            set
            {
                if ( m_converter != null )
                    m_converter.IncludeSeconds = value;
            }
        }

        /// <summary>Should the converter produce an empty string when it is given an empty TimeSpan.
        /// This property is used when the converter is used as an ElementStyle converter by the grid</summary>
        public bool ReplaceEmptyTimeSpan
        {
            get => m_converter.ReplaceEmptyTimeSpan;
            set
            {
                if ( m_converter != null )
                    m_converter.ReplaceEmptyTimeSpan = value;
            }
        }

        /// <inheritdoc/>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return m_converter.Convert(ExtractValue(value), targetType, parameter, culture);
        }

        /// <inheritdoc/>
        public override object ConvertForPrinting(object value, DataRow row, FieldConversionSettings settings)
        {
            // Printing always asks for a string and ignores culture.
            return m_converter.Convert(ExtractValue(value), typeof(String), null, null);
        }

        /// <summary>
        /// Extract the wanted value
        /// </summary>
        /// <param name="obj">The source</param>
        /// <returns>The wanted value</returns>
        private TimeSpan? ExtractValue(object obj)
        {
            if (obj is TimeSpan span)
                return span;

            var dataRow = GetAttachedDataRow(obj);
            if (dataRow == null)
                return null;
            if (FieldName == null)
                return null;
            if (!dataRow.Table.Columns.Contains(FieldName))
                return null;
            // A detached row's current version cannot be read, so it is skipped before indexing.
            if (dataRow.RowState == DataRowState.Detached)
                return null;

            object value = dataRow[FieldName];
            if (value is TimeSpan timeSpan)
                return timeSpan;
            return null;
        }
    }
}
