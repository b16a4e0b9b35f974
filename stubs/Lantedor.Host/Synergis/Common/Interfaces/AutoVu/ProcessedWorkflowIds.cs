// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.AutoVu.ProcessedWorkflowIds (the bits of a hit's
// processed flag: the workflows the hit went through).
using System;

namespace Lantedor.Synergis.Common.Interfaces.AutoVu
{
    [Flags]
    public enum ProcessedWorkflowIds
    {
        None = 0,
        PostMatch = 1,
        PostProcessed = 2,
    }
}
