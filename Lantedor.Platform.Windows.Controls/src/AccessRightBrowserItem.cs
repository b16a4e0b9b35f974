using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Tree item of an access-rights view: an entity shown for the entity whose access rights are being edited
    /// (<see cref="PrivilegedEntity"/>). Partition items can be expanded.
    /// </summary>
    public class AccessRightBrowserItem : BrowserItem
    {
        /// <summary>
        /// The partition this item stands for, once resolved.
        /// </summary>
        protected IBOPartition m_partition;

        public AccessRightBrowserItem(IWorkspace workspace, EntityBrowserPresenter presenter, IBOEntity boEntity, IBOEntityWithPrivileges privilegedEntity)
            : base(workspace, presenter, boEntity)
        {
            PrivilegedEntity = privilegedEntity;
            m_partition = boEntity as IBOPartition;

            if (IsPartition)
            {
                Children.Add(Empty);
            }
        }

        /// <summary>
        /// The entity whose access rights are edited.
        /// </summary>
        public IBOEntityWithPrivileges PrivilegedEntity { get; }

        /// <summary>
        /// Whether the logged-on user may change this partition's access for <see cref="PrivilegedEntity"/>; an item
        /// that is no partition has nothing to change.
        /// </summary>
        public virtual bool CanUserModifyPartition => false;

        /// <summary>
        /// The partition this item stands for (null when the entity is no partition).
        /// </summary>
        public virtual IBOPartition Partition => m_partition;
    }
}
