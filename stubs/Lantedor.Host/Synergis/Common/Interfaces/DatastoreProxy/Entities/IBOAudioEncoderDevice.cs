// Stand-in for the host platform's audio encoder device of a video unit.
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOAudioEncoderDevice : IBODevice
    {
    }
}
