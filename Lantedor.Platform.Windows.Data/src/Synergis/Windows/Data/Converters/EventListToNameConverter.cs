/*
 * Turns a string list of event guids into event names. Each guid is decoded into its event type
 * parts and described through EventHelper, using the datastore proxy. ConvertForPrinting reuses
 * Convert with the current culture.
 */
using System;
using System.Data;
using System.Globalization;
using Lantedor.Platform.Windows.Data.Helpers;
using Lantedor.Sentinel.DSProxy.Helpers;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Windows.Data.Fields;

namespace Lantedor.Synergis.Windows.Data.Converters
{
    /// <summary>
    /// Converts a list of event guids into a comma-separated list of event names.
    /// </summary>
    public class EventListToNameConverter : FieldConverter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EventListToNameConverter"/> class.
        /// </summary>
        public EventListToNameConverter()
        {
        }

        /// <inheritdoc/>
        public override object Convert( object value, Type targetType, object parameter, CultureInfo culture )
        {
            if( !( value is string guidList ) )
            {
                return "";
            }

            // The lambda reads Proxy when each item is converted and passes it to the static
            // lookup.
            return ListToNameConverterHelper.ConvertListItemsToNames( s => GetEventName( Proxy, s ), guidList, true );
        }

        /// <inheritdoc/>
        public override object ConvertForPrinting( object value, DataRow row, FieldConversionSettings settings )
        {
            return Convert( value, typeof( string ), null, CultureInfo.CurrentCulture );
        }


        private static string GetEventName( IDatastoreProxy proxy, string guid )
        {
            // An unparseable item gives null instead of throwing.
            if( !Guid.TryParse( guid, out var guidValue ) )
            {
                return null;
            }

            // The guid is decoded into event type, subtype and type parts, which together select
            // the description.
            var eventTypeData = EventTypeData.FromGuid( guidValue );
            string name;
            // Only the name output is kept. The second out value is discarded.
            EventHelper.ExtractEventDescription( proxy, eventTypeData.EventType, eventTypeData.SubType, eventTypeData.Type, out name, out _ );
            return name;
        }
    }
}
