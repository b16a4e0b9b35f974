// Stand-in for the host platform's map engine library (Lantedor.Mapping.Interface): one segment of a trajectory drawn on the map.
namespace Lantedor.Mapping.Interface
{
    public interface ITrajectorySegment
    {
    }
}
