// Stand-in for the host platform's map engine library (Lantedor.Mapping.Interface): a geocoder of a map engine.
using Lantedor.Platform.Windows.Controls.Maps;

namespace Lantedor.Mapping.Interface
{
    public interface IMapGeodecoder
    {
        MappingType MappingType { get; }

        void Initialize(GeocodingOptions options);
    }
}
