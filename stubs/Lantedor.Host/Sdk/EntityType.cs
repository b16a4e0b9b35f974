// Stand-in for the SDK's EntityType enumeration (the entity kinds the code queries).
namespace Lantedor.Sdk
{
    public enum EntityType
    {
        None,
        Camera,
        AnalogMonitor,
        VideoUnit,
        NVR,
        Area,
        Partition,
        VideoStream,
    }
}
