// Stand-in for the host platform's arguments of saving the data of a map shown in a tile.
namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public class SerializeMapDataEventArgs : System.EventArgs
    {
        /// <summary>The map's data, set by the handler.</summary>
        public byte[] Data { get; set; }
    }
}
