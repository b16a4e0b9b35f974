// Stand-in for the host platform's kind of an annotation (metadata) field configured for licence plate reports.
namespace Lantedor.LicensePlateManagement.Common.Enumerations
{
    public enum MetadataType
    {
        Text,
        String,
        Plate,
        LongPlate,
        Hit,
        Auxiliary,
        HitMetadata,
        PlateMetadata,
        HitsMetadata,
    }
}
