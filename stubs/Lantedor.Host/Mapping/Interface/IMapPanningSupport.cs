// Stand-in for the host platform's map engine library (Lantedor.Mapping.Interface.IMapPanningSupport): an engine that can be panned from outside.
namespace Lantedor.Mapping.Interface
{
    public interface IMapPanningSupport
    {
        void StartPanning();

        void EndPanning();
    }
}
