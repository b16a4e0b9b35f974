using System;
using System.Windows.Data;
using System.Data;
using System.Globalization;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Windows.Data.Fields;

namespace Lantedor.Synergis.Windows.Data.Converters
{
    /// <summary>
    /// Converts true/false values to localized text.
    /// </summary>
    [ValueConversion( typeof( DataRowView ), typeof( String ) )]
    public class BooleanToTextConverter : FieldConverter
    {
        #region Constructor's

        /// <summary>
        /// Initializes a new instance of the <see cref="BooleanToTextConverter"/> class.
        /// </summary>
        public BooleanToTextConverter()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BooleanToTextConverter"/> class.
        /// </summary>
        /// <param name="fieldName">Name of the field.</param>
        public BooleanToTextConverter( String fieldName )
        {
            // This constructor does not chain to a base constructor and only sets FieldName.
            FieldName = fieldName;
        }

        #endregion

        /// <inheritdoc/>
        public override Object ConvertForPrinting( Object value, DataRow row, FieldConversionSettings settings )
        {
            return ConvertValue( value, typeof( String ), null, CultureInfo.CurrentCulture );
        }

        /// <inheritdoc/>
        protected override Object ConvertValue( Object value, Type targetType, Object parameter, CultureInfo culture )
        {
            // Input that cannot be read as a boolean gives empty text rather than "False".
            Boolean logicValue;

            if( ExtractBoolean( value, out logicValue ) )
            {
                if( logicValue )
                {
                    return TLanguage.GetString( 1739 ); // "True"
                }
                else
                {
                    return TLanguage.GetString( 1740 ); // "False"
                }
            }
            else //failure to convert
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Extracts the logic value of the boolean from the given value
        /// </summary>
        /// <param name="value">incoming object which supposed to be boolean value</param>
        /// <param name="boolean">the extracted logic value</param>
        /// <returns>True if successful, false otherwise</returns>
        private static Boolean ExtractBoolean( Object value, out Boolean boolean )
        {
            if( value is Boolean )
            {
                boolean = (Boolean) value;
                return true;
            }
            else if( value is String )
            {
                // Only the exact strings "0" and "1" are accepted; "true", "false" and other text
                // fail.
                if( (String) value == "0" || (String) value == "1" )
                {
                    boolean =(String) value == "1";
                    return true;
                }
            }
            else if( value is DBNull )
            {
                // A database null counts as false rather than as a failure.
                boolean = false;
                return true;
            }
            else if( value is CustomFieldValueWrapper customField )
            {
                // A null custom value means false; a non-null value that is not a Boolean throws
                // an invalid cast.
                boolean = ( customField.Value != null ) && ( Boolean )( (CustomFieldValueWrapper) value ).Value;
                return true;
            }

            boolean = false;
            return false;
        }
    }
}
