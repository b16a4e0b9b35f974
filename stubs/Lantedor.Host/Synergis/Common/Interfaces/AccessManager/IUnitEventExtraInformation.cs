// Stand-in for the host platform's extra information attached to a unit event.
using System;

namespace Lantedor.Synergis.Common.Interfaces.AccessManager
{
    public interface IUnitEventExtraInformation
    {
    }
}
