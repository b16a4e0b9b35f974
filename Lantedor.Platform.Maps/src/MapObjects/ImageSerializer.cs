namespace Lantedor.Platform.Maps.MapObjects
{
    using System.Xml.Serialization;

    /// <summary>
    /// The saved form of an image map object; <see cref="MapObjectSerializer"/> names it with XmlInclude so a list of
    /// map objects may hold images beside the other map objects.
    /// </summary>
    [XmlType("ImageSerializer")]
    public class ImageSerializer : MapObjectSerializer
    {
    }
}
