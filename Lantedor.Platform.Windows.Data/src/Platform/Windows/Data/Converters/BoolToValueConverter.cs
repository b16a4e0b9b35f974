using System;
using System.Globalization;
using Lantedor.Windows.Data.Converters;

namespace Lantedor.Platform.Windows.Data.Converters
{
    /// <summary>
    /// Converts a Boolean value to another specified value
    /// </summary>
    public class BoolToValueConverter : OneWayValueConverter
    {
        /// <summary>Value to be returned if the boolean is set to true</summary>
        public object TrueValue { get; set; }

        /// <summary>Value to be returned if the boolean is set to false</summary>
        public object FalseValue { get; set; }

        ///<inheritdoc/>
        public override object Convert(object value, Type typeTarget, object objParam, CultureInfo objCulture)
        {
            object objResult = null;
            // Anything that is not a bool, including null, yields null rather than FalseValue.
            if (value is bool b)
            {
                objResult = (b) ? TrueValue : FalseValue;
            }
            return objResult;
        }
    }
}
