// Stand-in for the host platform's output functions. ToggleOneSec is the 3 its caller passes it as (the
// extension type every other lookup of a VertX output passes); no file gives the others.
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum OutputFunction : byte
    {
        ToggleOneSec = 3,
    }
}
