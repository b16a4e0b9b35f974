// Stand-in for the host platform's legacy user group business object (Lantedor.Sentinel.DSProxy.BO.TBOUsergroup).
namespace Lantedor.Sentinel.DSProxy.BO
{
    public abstract class TBOUsergroup
    {
        /// <summary>Whether one of the group's parent groups is synchronized from an external directory.</summary>
        public abstract bool HasSyncedParent();
    }
}
