// Stand-in for the host platform's functions an output can be configured for (the numbers are the tree's own).
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum OutputFunction
    {
        ToggleOneSec,
    }
}
