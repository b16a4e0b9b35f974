// Stand-in for the host platform's map engine library (Lantedor.Mapping.Interface): an Esri map engine.
namespace Lantedor.Mapping.Interface
{
    public interface IEsriEngine
    {
        void LoadDefaultMap();

        /// <summary>A configurer for the map server at that address (or file), under that id; null when the engine cannot configure it.</summary>
        IEsriConfigurer CreateConfigurer(string url, System.Guid id);
    }
}
