// Stand-in for the host platform's payload of a custom event (what the raiser attached to it).
namespace Lantedor.Platform.Interfaces.DatastoreProxy.CustomEvents
{
    public class CustomEventPayload
    {
        /// <summary>The tile content to show for the event, serialized (null: none).</summary>
        public string TileContent { get; set; }
    }
}
