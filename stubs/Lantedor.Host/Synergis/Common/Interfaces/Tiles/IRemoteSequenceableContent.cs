// Stand-in for the host platform's content whose sequence is run by a remote party (not by the tile).
namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public interface IRemoteSequenceableContent : ISequenceableContent
    {
    }
}
