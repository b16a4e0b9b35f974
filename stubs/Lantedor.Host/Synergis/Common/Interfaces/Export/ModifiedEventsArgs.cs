// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Export.ModifiedEventsArgs (not in this tree).
using System;

namespace Lantedor.Synergis.Common.Interfaces.Export
{
    public class ModifiedEventsArgs
    {
    }
}
