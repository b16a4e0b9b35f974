// Stand-in for the host platform's device that a unit translates onto another (physical) device.
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface ITranslatableBODevice : IBODevice
    {
    }
}
