// Stand-in for SharpKml.Dom.Document (SharpKml.Core package, not served): a KML document.
namespace SharpKml.Dom
{
    public sealed class Document : Container
    {
    }
}
