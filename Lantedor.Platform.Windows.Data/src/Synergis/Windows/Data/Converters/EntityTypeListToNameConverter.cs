/*
 * Turns a string list of entity type values into localized type names. Convert passes each item to
 * GetEntityTypeName through ListToNameConverterHelper, and ConvertForPrinting reuses Convert with
 * the current culture.
 */
using System;
using System.Globalization;
using System.Data;
using Lantedor.Platform.Windows.Data.Helpers;
using Lantedor.Sentinel.Common.Config.Define;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Windows.Data.Fields;


namespace Lantedor.Synergis.Windows.Data.Converters
{
    /// <summary>
    /// Converts a list of entity type to a list of entity type names.
    /// </summary>
    public class EntityTypeListToNameConverter : FieldConverter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EntityTypeListToNameConverter"/> class.
        /// </summary>
        public EntityTypeListToNameConverter()
        {
        }

        /// <inheritdoc/>
        public override object Convert( object value, Type targetType, object parameter, CultureInfo culture )
        {
            // Non-string input, null included, yields an empty string.
            if( !( value is string entityTypeList ) )
            {
                return "";
            }

            return ListToNameConverterHelper.ConvertListItemsToNames( GetEntityTypeName, entityTypeList, true );
        }

        /// <inheritdoc/>
        public override object ConvertForPrinting( object value, DataRow row, FieldConversionSettings settings )
        {
            return Convert( value, typeof( string ), null, CultureInfo.CurrentCulture );
        }

        /// <summary>
        /// Enum.TryParse accepts a member name or a numeric string, and it matches names
        /// case-sensitively. An item it rejects gives null.
        /// </summary>
        private static string GetEntityTypeName( string entityType )
        {
            if( !Enum.TryParse( entityType, out EntityType entityTypeValue ) )
            {
                return null;
            }

            // Action is answered from a fixed resource string before any entity definition lookup
            // happens.
            if( entityTypeValue == EntityType.Action )
            {
                return TLanguage.GetString( 345 ); // === Action
            }

            // Every other type takes its display name from the resource id held in its global
            // entity definition.
            EntityTypeDefinition entityTypeDefinition = GlobalTypes.GetEntityDefinition( entityTypeValue );
            return TLanguage.GetString( entityTypeDefinition.NameResourceID );
        }
    }
}
