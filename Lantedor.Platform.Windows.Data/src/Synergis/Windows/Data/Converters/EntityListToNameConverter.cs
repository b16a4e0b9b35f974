/*
 * Turns a string list of entity guids into entity names. Each parsed item is handed to a private
 * EntityToNameConverter that is set to omit logical ids. Initialize passes the workspace to both
 * the base class and that inner converter.
 */
using System;
using System.Globalization;
using System.Data;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Windows.Data.Helpers;
using Lantedor.Synergis.Windows.Data.Fields;


namespace Lantedor.Synergis.Windows.Data.Converters
{
    /// <summary>
    /// Converts a list of entity guid to a list of entity names.
    /// </summary>
    public class EntityListToNameConverter : FieldConverter
    {
        /// <summary>
        /// One instance serves every item of every conversion. IncludeLogicalId is false for all
        /// names it produces.
        /// </summary>
        private readonly EntityToNameConverter m_converter = new EntityToNameConverter { IncludeLogicalId = false };

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityListToNameConverter"/> class.
        /// </summary>
        public EntityListToNameConverter()
        {
        }

        /// <inheritdoc/>
        public override object Convert( object value, Type targetType, object parameter, CultureInfo culture )
        {
            // Non-string input, null included, yields an empty string.
            if( !( value is string guidList ) )
            {
                return "";
            }

            return ListToNameConverterHelper.ConvertListItemsToNames( GetEntityName, guidList, true );
        }

        /// <inheritdoc/>
        public override object ConvertForPrinting( object value, DataRow row, FieldConversionSettings settings )
        {
            return Convert( value, typeof( string ), null, CultureInfo.CurrentCulture );
        }

        /// <inheritdoc/>
        public override void Initialize( IWorkspace workspace )
        {
            base.Initialize( workspace );
            // The inner converter is a separate instance that base.Initialize cannot reach, so it
            // gets the workspace explicitly.
            m_converter.Initialize( workspace );
        }

        private string GetEntityName( string guid )
        {
            // An unparseable item gives null. A parsed guid is passed as a Guid value, and a
            // non-string result becomes null through the as cast.
            if( !Guid.TryParse( guid, out var guidValue ) )
            {
                return null;
            }

            return m_converter.Convert( guidValue, null, null, null ) as string;
        }
    }
}
