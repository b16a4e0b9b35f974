// Stand-in for the host platform's context of an action request (who it goes to).
using System;
using System.Collections.Generic;

namespace Lantedor.Synergis.Routables.ActionRequests
{
    public interface IActionRequestContext
    {
        IEnumerable<Guid> Recipients { get; }
    }
}
