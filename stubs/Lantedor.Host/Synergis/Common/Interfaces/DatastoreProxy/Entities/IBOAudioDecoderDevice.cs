// Stand-in for the host platform's audio decoder device of a video unit.
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOAudioDecoderDevice : IBODevice
    {
    }
}
