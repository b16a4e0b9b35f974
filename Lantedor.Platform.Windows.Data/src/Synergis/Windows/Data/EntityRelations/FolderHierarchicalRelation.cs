namespace Lantedor.Synergis.Windows.Data.EntityRelations
{
    #region Using Directives

    using System;
    using System.Linq;

    using Lantedor.Epsilon.Common.Interfaces.Workspace;
    using Lantedor.Sentinel.Resources;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

    #endregion

    /// <summary>
    /// Hierarchy relation between folders
    /// </summary>
    public sealed class FolderHierarchicalRelation : EntityRelation
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FolderHierarchicalRelation"/> class.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        public FolderHierarchicalRelation(IWorkspace workspace)
            : base(workspace)
        {
            // Only these two folder types take part in this hierarchy relation.
            SupportedTypes.Add(EntityType.CCTVFolder);
            SupportedTypes.Add(EntityType.GuardTourFolder);
        }

        #endregion

        #region Public Methods and Operators

        public override bool AddChild(IBOEntity parent, IBOEntity child, IBOPartition specificPartition)
        {
            var success = false;
            var frame = parent as IBOFolder;
            // A parent that is not a folder is left unchanged and false is returned.
            if (frame != null)
            {
                frame.AddHierarchicalChildren(child.EntityGuid);
                success = true;
            }

            return success;
        }

        public override bool RemoveChild(IBOEntity parent, IBOEntity child, IBOEntity newParent, IBOPartition specificPartition, IBOPartition newSpecificPartition)
        {
            var success = false;
            var frame = parent as IBOFolder;
            if (frame != null)
            {
                // newParent and the partition arguments are not used; only the link from this
                // parent is removed.
                frame.RemoveHierarchicalChildren(child.EntityGuid);
                success = true;
            }

            return success;
        }

        /// <summary>
        /// Determines if the parent accepts a given child.
        /// </summary>
        /// <remarks>
        /// See <see cref="IEntityRelation.SupportsAdd(IBOEntity,IBOEntity,out bool)"/> 
        /// </remarks>
        /// <param name="parent">The parent entity.</param>
        /// <param name="child">The specified child.</param>
        /// <param name="sourceParent">The source parent</param>
        /// <param name="specificPartition">Partition filter with child Guid. Can be null for optional.(Partition can be specified for security only)</param>
        /// <param name="insufficientPrivilege">Cannot update because of privileges conflict</param>
        /// <returns>True if the parent accepts the child else false.</returns>
        public override bool SupportsAdd(IBOEntity parent, IBOEntity child, IBOEntity sourceParent, Guid? specificPartition, out bool insufficientPrivilege)
        {
            bool supportAdd = base.SupportsAdd(parent, child, sourceParent, specificPartition, out insufficientPrivilege);
            // The base checks must pass, and a non-empty specific partition filter always rejects
            // the add; null or Guid.Empty allows it.
            if (supportAdd == false || specificPartition.HasValue && specificPartition.Value != Guid.Empty)
                return false;

            // Parent and child must share at least one partition; if either has none, the add is
            // refused.
            return parent.Partitions.Intersect(child.Partitions).Any();
        }

        /// <remarks>
        /// See <see cref="IEntityRelation.SupportsAdd(IBOEntity,IBOEntity)"/> 
        /// </remarks>
        /// <param name="parent">The parent entity.</param>
        /// <param name="child">The specified child.</param>
        /// <param name="specificParentPartition">Partition filter with child Guid. Can be null for optional.(Partition can be specified for security only).Can be Empty</param>
        /// <returns>False</returns>
        public override bool SupportsCopy(IBOEntity parent, IBOEntity child, Guid specificParentPartition)
        {
            // Copying is never supported for this relation.
            return false;
        }

        /// <summary>
        /// See <see cref="EntityRelation.SupportsCopy(Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntity,Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntity,System.Guid,out bool)"/>.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="child">The child.</param>
        /// <param name="specificParentPartition">The specific parent partition.</param>
        /// <param name="insufficientPrivilege">if set to <c>true</c> [insufficient privilege].</param>
        /// <returns></returns>
        public override bool SupportsCopy(IBOEntity parent, IBOEntity child, Guid specificParentPartition, out bool insufficientPrivilege)
        {
            // The base is called only to set insufficientPrivilege; its result is ignored and
            // copying is still refused.
            base.SupportsCopy(parent, child, specificParentPartition, out insufficientPrivilege);
            return false;
        }

        #endregion
    }
}
