// Stand-in for the host platform's origin of a custom entity icon (built-in or uploaded by a user).
namespace Lantedor.Synergis.Common.XmlBusinessObjects.CustomIcons
{
    public enum CustomIconType
    {
        Default,
        User,
    }
}
