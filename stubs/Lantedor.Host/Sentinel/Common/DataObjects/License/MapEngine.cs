// Stand-in for the host platform's map and geocoding providers named by a licence (zero in a licence means none).
namespace Lantedor.Sentinel.Common.DataObjects.License
{
    public enum MapEngine
    {
        CustomBing = 1,
    }
}
