// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.ArchiveTransfer.RestoreType (not in this tree).
using System;

namespace Lantedor.Synergis.Common.Interfaces.ArchiveTransfer
{
    public enum RestoreType
    {
    }
}
