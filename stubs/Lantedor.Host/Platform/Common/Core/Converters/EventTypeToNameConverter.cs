// Stand-in for the host platform's event name converter: the event type a number stands for and its name (its name's
// resource text, which TLanguage gives as the resource number here).
using System.Globalization;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Routables.Events;

namespace Lantedor.Platform.Common.Core.Converters
{
    public static class EventTypeToNameConverter
    {
        public static void GetEventInfos(IDatastoreProxy proxy, uint eventType, int eventData, CultureInfo culture, out EventType innerEventType, out int extraData, out string description)
        {
            innerEventType = (EventType)eventType;
            extraData = eventData;
            description = TLanguage.GetString(EventBuilder.GetName(innerEventType), culture);
        }
    }
}
