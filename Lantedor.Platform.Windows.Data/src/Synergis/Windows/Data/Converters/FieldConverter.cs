namespace Lantedor.Synergis.Windows.Data.Converters
{
    using System;
    using System.Data;
    using System.Globalization;
    using Lantedor.Epsilon.Common.Interfaces.Workspace;
    using Lantedor.Synergis.Windows.Data.Fields;

    /// <summary>
    /// Base class of the converters of a report field (a grid column). A field converter reads the
    /// value of its field from the row it is bound to, and also converts that value for printing and
    /// export, where there is no binding.
    /// </summary>
    public abstract class FieldConverter : WorkspaceConverter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FieldConverter"/> class.
        /// </summary>
        protected FieldConverter()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FieldConverter"/> class.
        /// </summary>
        /// <param name="fieldName">The name of the column the converter reads.</param>
        protected FieldConverter(string fieldName)
        {
            FieldName = fieldName;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FieldConverter"/> class.
        /// </summary>
        /// <param name="workspace">The workspace of the current task; when given, the converter is initialized with it.</param>
        /// <param name="fieldName">The name of the column the converter reads.</param>
        protected FieldConverter(IWorkspace workspace, string fieldName)
            : this(fieldName)
        {
            if (workspace != null)
            {
                Initialize(workspace);
            }
        }

        /// <summary>
        /// Gets or sets the name of the column the converter reads.
        /// </summary>
        public string FieldName { get; set; }

        /// <summary>
        /// Reads the field's value from the bound row (the bound value itself when it is no row) and
        /// converts it with <see cref="ConvertValue"/>.
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConvertValue(ExtractFieldValue(value), targetType, parameter, culture);
        }

        /// <summary>
        /// Converts the value of the field. The base gives the value back unchanged.
        /// </summary>
        /// <param name="value">The value of the field.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>The converted value.</returns>
        protected virtual object ConvertValue(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        /// <summary>
        /// Converts a value for printing or export. Override this function if your converter doesn't have
        /// the same behaviour when displayed in an editor and when printed; the base converts the value as
        /// a binding to a string would.
        /// </summary>
        /// <param name="value">The value of the field.</param>
        /// <param name="row">The row the value comes from.</param>
        /// <param name="settings">The settings of the conversion.</param>
        /// <returns>The printed value.</returns>
        public virtual object ConvertForPrinting(object value, DataRow row, FieldConversionSettings settings)
        {
            return Convert(value, typeof(string), null, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Gets the data row a bound value stands for: the row of a <see cref="DataRowView"/>, or the
        /// <see cref="DataRow"/> itself; null for any other value.
        /// </summary>
        /// <param name="value">The bound value.</param>
        /// <returns>The row, or null.</returns>
        protected static DataRow GetAttachedDataRow(object value)
        {
            if (value is DataRowView rowView)
            {
                return rowView.Row;
            }

            return value as DataRow;
        }

        /// <summary>
        /// The value of the field in the bound row; the bound value itself when it is no row, and null
        /// when the row has no such column or cannot be read.
        /// </summary>
        private object ExtractFieldValue(object value)
        {
            var row = GetAttachedDataRow(value);
            if (row == null)
            {
                return value;
            }

            if (FieldName == null || !row.Table.Columns.Contains(FieldName) || row.RowState == DataRowState.Detached || row.RowState == DataRowState.Deleted)
            {
                return null;
            }

            return row[FieldName];
        }
    }
}
