// Stand-in for the host platform's workspace correlation service (Lantedor.Platform.Interfaces.Correlation.ICorrelationService).
using System;

namespace Lantedor.Platform.Interfaces.Correlation
{
    public interface ICorrelationService
    {
        event EventHandler<DatumsEventArgs> DatumsReceived;

        event EventHandler<DatumsEventArgs> DatumsUpdated;


        /// <summary>The datums the service currently holds.</summary>
        System.Collections.Generic.IList<IStatefulDatum> ActiveDatums { get; }
    }
}
