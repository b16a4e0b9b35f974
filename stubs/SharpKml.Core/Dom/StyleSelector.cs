// Stand-in for SharpKml.Dom.StyleSelector (SharpKml.Core package, not served): the base of Style and StyleMapCollection.
namespace SharpKml.Dom
{
    public abstract class StyleSelector : Element
    {
    }
}
