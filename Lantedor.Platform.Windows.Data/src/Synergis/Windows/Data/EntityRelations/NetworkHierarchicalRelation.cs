using System;
using System.Linq;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Resources;

namespace Lantedor.Synergis.Windows.Data.EntityRelations
{
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
    using Lantedor.Platform.Windows.Data.Helpers;

    /// <summary>
    /// EntityRelation class for the relation <c>Network</c> => <c>Network</c>.<br />
    /// </summary>
    public class NetworkHierarchicalRelation : EntityRelation
    {
        /// <summary>
        /// Holds the backups taken before every add, made once per relation instance.
        /// </summary>
        private NetworkBackupManager m_snapshotManager;

        /// <summary>
        /// Constructor.
        /// Build a class relating a workspace.
        /// </summary>
        /// <param name="workspace">A workspace</param>
        public NetworkHierarchicalRelation(IWorkspace workspace)
            : base(workspace)
        {
            //types supported as children
            SupportedTypes.Add(EntityType.Network);
            SupportedTypes.Add(EntityType.Server);
            // Build the network backup manager
            m_snapshotManager = new NetworkBackupManager(workspace);
        }

        #region Methods

        /// <summary>
        /// Add a sub-network or a server to a parent network
        /// </summary>
        /// <param name="parent">The network that will receive the sub-network or the server</param>
        /// <param name="child">The sub-network or the server to add to the parent network</param>
        /// <param name="specificPartition">The partition that will receive the association</param>
        /// <returns>true if the creation of the sub-network or the server was successful</returns>
        public override bool AddChild(IBOEntity parent, IBOEntity child, IBOPartition specificPartition)
        {
            // A backup is taken before any change and waited for, so a failed or hanging backup
            // blocks the add.
            if (EntityExistsInDS(child.EntityGuid))
            {
                // An entity already stored and not newly created is treated as a move and gets a
                // backup message naming both child and parent.
                m_snapshotManager.AutoBackUpAsync(TLanguage.GetString(18161),
                    string.Format(TLanguage.GetString(9335), child.Name, parent.Name))
                    .Wait();
            }
            else
            {
                m_snapshotManager.AutoBackUpAsync(TLanguage.GetString(18162),
                    string.Format(TLanguage.GetString(18266), child.Name))
                    .Wait();
            }

            // The backup runs even when the parent is not a network, so a backup can be taken with
            // nothing added.
            bool childAdded = false;

            if (parent is IBONetwork)
            {
                var network = (IBONetwork)parent;

                if (child is IBONetwork)
                {
                    // Membership of a sub-network is checked against HierarchicalChildren, while
                    // servers use the Servers list.
                    if (!network.HierarchicalChildren.Contains(child.EntityGuid))
                    {
                        network.AddSubNetwork(child.EntityGuid, true);
                        childAdded = true;
                    }
                }
                else if (child is IBOServer)
                {
                    if (!network.Servers.Contains(child.EntityGuid))
                    {
                        network.AddServer(child.EntityGuid);
                        childAdded = true;
                    }
                }

                //if there is an specified partition, add the association
                if (specificPartition != null)
                {
                    // The partition link is added whether or not the network already held the
                    // child.
                    childAdded |= specificPartition.AddChild(child.EntityGuid);
                }
            }

            return (childAdded);
        }

        /// <summary>
        /// Perform a remove child relation
        /// </summary>
        /// <param name="parent">The network that contains the sub-network or the server</param>
        /// <param name="child">The sub-network or server to remove</param>
        /// <param name="newParent">The new parent container for the child entity</param>
        /// <param name="specificPartition">Partition where to remove the child</param>
        /// <param name="newSpecificPartition">The new partition where the child will be added</param>
        ///<returns>
        ///<returns><b>True</b> if the sub-network or the server are removed.</returns>
        /// </returns>
        public override bool RemoveChild(IBOEntity parent, IBOEntity child, IBOEntity newParent, IBOPartition specificPartition, IBOPartition newSpecificPartition)
        {
            bool childRemoved = false;

            if (parent is IBONetwork)
            {
                // Moving under the same network keeps the network link and only updates the
                // partition.
                if (newParent == null || parent.EntityGuid != newParent.EntityGuid)
                {
                    var network = (IBONetwork)parent;
                    if (child is IBONetwork)
                    {
                        if (network.HierarchicalChildren.Contains(child.EntityGuid))
                        {
                            network.RemoveSubNetwork(child.EntityGuid);
                            childRemoved = true;
                        }
                    }
                    else if (child is IBOServer)
                    {
                        if (network.Servers.Contains(child.EntityGuid))
                        {
                            network.RemoveServer(child.EntityGuid);
                            childRemoved = true;
                        }
                    }
                }

                //if there is an specified partition, remove the association
                if (specificPartition != null)
                {
                    if (newSpecificPartition == null || specificPartition.EntityGuid != newSpecificPartition.EntityGuid)
                    {
                        childRemoved |= specificPartition.RemoveChild(child.EntityGuid);
                    }
                }
            }


            return childRemoved;
        }

        /// <summary>
        /// Is the copy relation supported?
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="child"></param>
        /// <param name="specificParentPartition"></param>
        /// <returns>Always <b>false</b>.</returns>
        public override bool SupportsCopy(IBOEntity parent, IBOEntity child, Guid specificParentPartition)
        {
            // Networks and servers are never copied, only moved or added.
            return false;
        }

        /// <summary>
        /// Test if a EntityRelation is supported in a ADD relation<br/>
        /// </summary>
        /// <param name="parent">Entity object that is the parent of the child to add. Null allowed.<br /></param>
        /// <param name="child">Entity object that is the child.</param>
        /// <param name="sourceParent">Entity object of the source parent. Null allowed.</param>
        /// <param name="specificPartition"></param>
        /// <param name="insufficientPrivilege"></param>
        /// <returns><b>True</b> if the ADD relation is supported.</returns>
        public override bool SupportsAdd(IBOEntity parent, IBOEntity child, IBOEntity sourceParent, Guid? specificPartition, out bool insufficientPrivilege)
        {
            // Replaces the base check entirely: only the parent's edit rights are tested, and
            // insufficientPrivilege always stays false.
            insufficientPrivilege = false;

            bool supportAdd = false;

            // A null parent refuses the add without a privilege check.
            if (parent != null && Proxy.SecurityManager.AreAccessLevelsOnLoggedOnUserSufficient(EntityAccessLevel.Edition, parent.EntityGuid))
            {
                supportAdd = true;
            }

            return supportAdd;
        }

        /// <summary>
        /// Test if a EntityRelation is supported in a REMOVE relation<br/>
        /// </summary>
        /// <param name="parent">Entity object that is the parent of the child to remove. Null allowed.<br /></param>
        /// <param name="child">Entity object that is the child.</param>
        /// <returns><b>True</b> if the REMOVE relation is supported.</returns>
        public override bool SupportsRemove(IBOEntity parent, IBOEntity child)
        {
            bool supportRemove = false;

            // Unlike SupportsAdd, this also needs the parent to be a network.
            if (parent != null &&
                Proxy.SecurityManager.AreAccessLevelsOnLoggedOnUserSufficient(EntityAccessLevel.Edition, parent.EntityGuid) &&
                parent.Type == EntityType.Network)
            {
                supportRemove = true;
            }

            return supportRemove;
        }

        /// <summary>
        /// Returns true only for an entity the manager resolves and that is not newly created.
        /// </summary>
        private bool EntityExistsInDS(Guid guid)
        {
            var entity = Proxy.EntityManager.GetEntity<IBOEntity>(guid);
            if (entity == null)
            {
                return false;
            }
            return !entity.NewlyCreated;
        }

        #endregion
    }
}
