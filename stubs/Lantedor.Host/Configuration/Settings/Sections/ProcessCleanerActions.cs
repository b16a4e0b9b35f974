// Stand-in for the host platform's setting of what to do with a duplicate process instance.
using System;

namespace Lantedor.Configuration.Settings.Sections
{
    [Flags]
    public enum ProcessCleanerActions
    {
        None = 0,
        Dump = 1,
        Kill = 2
    }
}
