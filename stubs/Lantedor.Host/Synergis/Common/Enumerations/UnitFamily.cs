// Stand-in for the host platform's unit families (the numbers are the tree's own).
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum UnitFamily
    {
        V8,
    }
}
