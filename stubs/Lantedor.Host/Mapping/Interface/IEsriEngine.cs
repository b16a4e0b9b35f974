// Stand-in for the host platform's map engine library (Lantedor.Mapping.Interface): an Esri map engine.
namespace Lantedor.Mapping.Interface
{
    public interface IEsriEngine
    {
        void LoadDefaultMap();
    }
}
