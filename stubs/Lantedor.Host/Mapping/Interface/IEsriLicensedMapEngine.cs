// Stand-in for the host platform's map engine library (Lantedor.Mapping.Interface): a map engine that needs an Esri licence.
namespace Lantedor.Mapping.Interface
{
    public interface IEsriLicensedMapEngine
    {
        void Initialize(EsriLicense license);
    }
}
