// Stand-in for the host platform's arguments letting a handler replace the content a tile is about to show.
namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public class CoerceContentEventArgs : System.EventArgs
    {
        public CoerceContentEventArgs(ITileContentGroup content)
        {
            Content = content;
        }

        /// <summary>The content the tile will show; a handler may replace it.</summary>
        public ITileContentGroup Content { get; set; }
    }
}
