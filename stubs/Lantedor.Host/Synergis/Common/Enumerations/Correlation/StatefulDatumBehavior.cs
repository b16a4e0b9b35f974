// Stand-in for the host platform's correlation enumerations: how long a datum stays current.
namespace Lantedor.Synergis.Common.Enumerations.Correlation
{
    public enum StatefulDatumBehavior
    {
        /// <summary>The datum holds for one update only and is then dropped.</summary>
        SingleIteration,
    }
}
