// Stand-in for SharpKml.Dom.StyleState (SharpKml.Core package, not served): the state a style map pair is for.
namespace SharpKml.Dom
{
    public enum StyleState
    {
        Normal,
        Highlight
    }
}
