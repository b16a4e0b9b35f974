// Stand-in for the host platform's Lantedor.Synergis.Common.Enumerations.VideoPTZCommand (not in this tree).
using System;

namespace Lantedor.Synergis.Common.Enumerations
{
    public enum VideoPTZCommand
    {
    }
}
