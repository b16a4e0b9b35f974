// Stand-in for the host platform's event helpers. The product's event texts are not here: an event is named and described by the text id of its name (see EventBuilder).
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Routables.Events;

namespace Lantedor.Sentinel.DSProxy.Helpers
{
    public static class EventHelper
    {
        public static void ExtractEventDescription(IDatastoreProxy proxy, EventType eventType, int subType, int type, out string name, out string description)
        {
            name = TLanguage.GetString(EventBuilder.GetSubtypeName(new EventTypeData((int)eventType, subType)));
            description = name;
        }
    }
}
