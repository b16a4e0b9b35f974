// Stand-in for the host platform's map engine library (Lantedor.Mapping.Interface): a geocoder of a map engine.
namespace Lantedor.Mapping.Interface
{
    public interface IMapGeodecoder
    {
        void Initialize(GeocodingOptions options);
    }
}
