// Stand-in for the host's Lantedor.LicensePlateManagement.DataModel.EntityType (the licence-plate entity kinds, numbered as the platform's entity types).
namespace Lantedor.LicensePlateManagement.DataModel
{
    public enum EntityType
    {
        LprUnit = Lantedor.Synergis.Common.Enumerations.EntityType.LprUnit,
    }
}
