// Stand-in for the host's access point subtypes.
namespace Lantedor.Synergis.Common.XmlBusinessObjects.AccessControl
{
    public enum AccessPointSubType
    {
        None = 0,
        AccessPoint,
    }
}
