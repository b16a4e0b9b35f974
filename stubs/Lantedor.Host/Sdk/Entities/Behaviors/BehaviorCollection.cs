// Stand-in for the SDK's collection of entity behaviours.
using System.Collections.Generic;

namespace Lantedor.Sdk.Entities.Behaviors
{
    public class BehaviorCollection : List<object>
    {
    }
}
