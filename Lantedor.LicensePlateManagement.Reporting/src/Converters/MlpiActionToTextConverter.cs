using System;
using System.Globalization;
using System.Windows.Data;
using Lantedor.Platform.Common.Core.Converters;
using Lantedor.Synergis.Reporting.AutoVu.Filters;
using Lantedor.Synergis.Windows.Data.Converters;

namespace Lantedor.Synergis.Reporting.AutoVu.Converters
{
    /// <summary>
    /// Converts the inventory comparison action of a row (what happened to the vehicle) into its text.
    /// </summary>
    [ValueConversion(typeof(MlpiAction), typeof(string))]
    public sealed class MlpiActionToTextConverter : FieldConverter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MlpiActionToTextConverter"/> class, reading the Action column.
        /// </summary>
        public MlpiActionToTextConverter()
            : base(InventoryReport.Action)
        {
        }

        /// <summary>
        /// Gives the action's text; empty when the row has no action.
        /// </summary>
        protected override object ConvertValue(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is MlpiAction action ? EnumToTextConverter.ConvertEnumToText(action) : string.Empty;
        }
    }
}
