// Stand-in for the host platform's unit subtypes (Lantedor.Synergis.Common.Enumerations.UnitEntitySubType).
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum UnitEntitySubType : byte
    {
        None = 0,
        IntrusionPanel,
    }
}
