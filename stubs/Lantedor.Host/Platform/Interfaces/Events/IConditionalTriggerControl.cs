// Stand-in for the host platform's editor of a conditional trigger.
using System;

namespace Lantedor.Platform.Interfaces.Events
{
    public interface IConditionalTriggerControl
    {
    }
}
