// Stand-in for the host platform's kinds of content a content builder makes.
namespace Lantedor.Synergis.Common.Interfaces.Services
{
    [System.Flags]
    public enum ContentTypes
    {
        None = 0,
        Tile = 1,
        Entity = 2,
        Synergis = 4,
        All = Tile | Entity | Synergis,
        /// <summary>Content built from data (fields of a report or an event).</summary>
        Data = 8,
        /// <summary>Content built from an alarm.</summary>
        Alarm = 16,
        /// <summary>The kinds a builder makes when none is asked for: all of them.</summary>
        Default = All,
        /// <summary>Content of an entity that already exists (dragged from where it is shown).</summary>
        Existing = 32,
    }
}
