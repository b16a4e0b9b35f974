// Stand-in for the host platform's map engine library (Lantedor.Mapping.Interface): the Esri engine of the 100 generation, configured with its servers.
namespace Lantedor.Mapping.Interface
{
    public interface IEsri100Engine : IEsriEngine
    {
        void Configure(IEsriConfiguration configuration);
    }
}
