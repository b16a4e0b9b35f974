// Stand-in for the host platform's maintenance agreement (SMA) of the system, as the licensing service reports it.
using System;

namespace Lantedor.Synergis.Common.Interfaces.License
{
    public interface ISma
    {
        /// <summary>The end of the agreement; none when it has no end date.</summary>
        DateTime? EndDate { get; }
    }
}
