// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Actions.IActionConfigCtl (the editor of one action's settings).
using System;

namespace Lantedor.Synergis.Common.Interfaces.Actions
{
    public interface IActionConfigCtl
    {
    }
}
