// Stand-in for SharpKml.Dom.Description (SharpKml.Core package, not served): the text of a feature's description.
namespace SharpKml.Dom
{
    public sealed class Description : Element
    {
        public string Text { get; set; }
    }
}
