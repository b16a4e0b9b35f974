/*
 * Roles are numbered from zero, so the default value is Master, as in V1.
 */
namespace TelroTo.Business.Model.Serialization.SlaveList.V2
{
    public enum GusType
    {
        Master,
        Slave,
        Standalone
    }
}
