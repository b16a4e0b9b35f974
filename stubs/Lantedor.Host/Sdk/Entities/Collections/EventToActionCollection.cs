// Stand-in for the SDK's collection of an entity's event-to-action links.
using System.Collections.Generic;

namespace Lantedor.Sdk.Entities.Collections
{
    public class EventToActionCollection : List<EventToAction>
    {
    }
}
