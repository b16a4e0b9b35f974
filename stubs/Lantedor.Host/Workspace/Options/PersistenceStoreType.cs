// Stand-in for the host workspace's Lantedor.Workspace.Options.PersistenceStoreType (where options are kept).

namespace Lantedor.Workspace.Options
{
    public enum PersistenceStoreType
    {
        Local,
        User
    }
}
