// Stand-in for the host platform's map engine library (Lantedor.Mapping.Wkt): a text format geometries are written in.
namespace Lantedor.Mapping.Wkt.Serialization
{
    public interface IGeometrySerializer
    {
        string Serialize(Geometry geometry);

        Geometry Deserialize(string text);
    }
}
