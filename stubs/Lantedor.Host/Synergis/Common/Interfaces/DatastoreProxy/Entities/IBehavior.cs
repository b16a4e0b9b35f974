// Stand-in for the host platform's behaviour of a door or area: whether it is on, and its settings as XML.
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBehavior
    {
        BehaviorType BehaviorType { get; }
        bool Active { get; }
        string XmlData { get; }
    }
}
