// Stand-in for the host platform's correlation datum that is updated over time (Lantedor.Platform.Interfaces.Correlation.IStatefulDatum).
using Lantedor.Correlation;
using Lantedor.Synergis.Common.Enumerations.Correlation;

namespace Lantedor.Platform.Interfaces.Correlation
{
    public interface IStatefulDatum
    {
        /// <summary>The datum as last updated.</summary>
        Datum Datum { get; }

        /// <summary>The datum as first received.</summary>
        Datum InitialDatum { get; }

        StatefulDatumBehavior Behavior { get; }
    }
}
