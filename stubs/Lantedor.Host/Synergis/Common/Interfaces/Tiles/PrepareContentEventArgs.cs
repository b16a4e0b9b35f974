// Stand-in for the host platform's arguments asking whether contents can be prepared, and preparing them.
namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public class PrepareContentEventArgs : System.EventArgs
    {
        public PrepareContentEventArgs(System.Collections.Generic.IList<ITileContent> contents)
        {
            Contents = contents;
        }

        public System.Collections.Generic.IList<ITileContent> Contents { get; }

        /// <summary>Set by handlers that can prepare the contents.</summary>
        public bool CanPrepare { get; set; }
    }
}
