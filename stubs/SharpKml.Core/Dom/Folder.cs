// Stand-in for SharpKml.Dom.Folder (SharpKml.Core package, not served): a KML folder.
namespace SharpKml.Dom
{
    public sealed class Folder : Container
    {
    }
}
