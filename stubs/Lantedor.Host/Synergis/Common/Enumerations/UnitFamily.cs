// Stand-in for the host platform's unit families. V8 is the 3 its caller passes it as (the extension type
// every other lookup of a VertX output passes); no file gives the others.
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum UnitFamily : byte
    {
        V8 = 3,
    }
}
