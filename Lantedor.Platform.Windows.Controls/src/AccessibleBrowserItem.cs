using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Tree item of an entity shown for a privileged entity, listing only what that entity may access
    /// (<see cref="PrivilegedEntity"/>). Partition items can be expanded.
    /// </summary>
    public class AccessibleBrowserItem : BrowserItem
    {
        public AccessibleBrowserItem(IWorkspace workspace, EntityBrowserPresenter presenter, IBOEntity boEntity, IBOPrivilegedEntity privilegedEntity)
            : base(workspace, presenter, boEntity)
        {
            PrivilegedEntity = privilegedEntity;

            if (IsPartition)
            {
                Children.Add(Empty);
            }
        }

        /// <summary>
        /// The entity whose accessible entities are listed.
        /// </summary>
        public IBOPrivilegedEntity PrivilegedEntity { get; }
    }
}
