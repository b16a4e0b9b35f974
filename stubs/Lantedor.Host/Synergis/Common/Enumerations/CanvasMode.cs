// Stand-in for the host platform's modes of a canvas (tile or dashboard).

namespace Lantedor.Synergis.Common.Enumerations
{
    public enum CanvasMode
    {
        Normal = 0,
        Hide,
        Functional,
        Design,
        Edit,
    }
}
