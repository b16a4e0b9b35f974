// Stand-in for the host platform's arguments of reading the saved data of a map shown in a tile.
namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public class DeserializeMapDataEventArgs : System.EventArgs
    {
        public DeserializeMapDataEventArgs(byte[] data)
        {
            Data = data;
        }

        public byte[] Data { get; }
    }
}
