// Stand-in for the host platform's ids of the workspace's own images (Lantedor.Epsilon.OEImageId; members as the code names them).
namespace Lantedor.Epsilon
{
    public enum OEImageId
    {
        Icg_ActionGeneric,
    }
}
