// Stand-in for the host platform's correlation service event data (Lantedor.Platform.Interfaces.Correlation.DatumsEventArgs): the datums received or updated.
using System;
using System.Collections.Generic;

namespace Lantedor.Platform.Interfaces.Correlation
{
    public class DatumsEventArgs : EventArgs
    {
        public DatumsEventArgs(IList<IStatefulDatum> datums)
        {
            Datums = datums;
        }

        public IList<IStatefulDatum> Datums { get; }
    }
}
