namespace Lantedor.Synergis.Windows.Data.EntityRelations
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Common;
    using Common.Enumerations;
    using Common.Interfaces.DatastoreProxy.Entities;
    using Lantedor.Epsilon.Common.Interfaces.Workspace;

    /// <summary>
    /// EntityRelation class that holds the default hierarchical relation for <see cref="IBOCustomEntity"/>.
    /// </summary>
    public class CustomEntityHierarchicalRelation : EntityRelation
    {
        /// <summary>
        /// Constructor.
        /// Build a class relating a workspace.
        /// </summary>
        /// <param name="workspace">A workspace</param>
        public CustomEntityHierarchicalRelation(IWorkspace workspace)
            :
            base(workspace)
        {
            //types supported as children
            this.SupportedTypes.AddRange(Enum.GetValues(typeof(EntityType)).Cast<EntityType>());
        }

        #region EntityRelation implementation

        /// <summary>
        /// Add a child to a parent according to the rules of the EntityRelation
        /// </summary>
        /// <param name="parent">Parent entity instance. Free<br />
        /// Supported types:
        /// <see cref="EntityType.All">EntityType.All</see><br />
        /// </param>
        /// <param name="child">Child entity instance. Free Supported types:
        /// <see cref="EntityType.Camera">EntityType.Camera</see><br />
        /// </param>
        /// <param name="specificPartition">Partition where to add the child</param>
        /// <returns><b>True</b> if the child was added.</returns>
        public override bool AddChild(IBOEntity parent, IBOEntity child, IBOPartition specificPartition)
        {
            IBOCustomEntity customEntity = parent as IBOCustomEntity;

            if (customEntity == null || child == null)
            {
                return false;
            }

            // TypeDescriptor is not always loaded on IBOCustomEntity
            if (customEntity.TypeDescriptor == null)
            {
                return false;
            }

            // Custom children are matched by their custom type, others by their entity type.
            if (child.Type == EntityType.CustomEntity)
            {
                IBOCustomEntity childCustomEntity = ((IBOCustomEntity)child);
                if (!customEntity.TypeDescriptor.ChildCustomEntityTypesSupported.Contains(childCustomEntity.CustomEntityType))
                {
                    return false;
                }
            }
            else
            {
                if (!customEntity.TypeDescriptor.ChildEntityTypesSupported.Contains(child.Type))
                {
                    return false;
                }
            }
            // Adding hierarchical relations
            IBOEntity customEntityAsEntity = (IBOEntity)customEntity;
            // The hierarchy link is made before the partition step, so a failed partition add
            // returns false with the link already made.
            customEntityAsEntity.AddHierarchicalChildren(child.EntityGuid);

            bool commit;
            // With no partition the add counts as done.
            if (specificPartition == null)
            {
                commit = true;
            }
            else
            {
                commit = specificPartition.AddChild(child.EntityGuid);
            }

            return commit;
        }

        /// <summary>
        /// Perform a remove child relation
        /// </summary>
        /// <param name="parent">Parent entity instance. Free Supported types:
        /// <see cref="EntityType.All">EntityType.All</see><br />
        /// </param>
        /// <param name="child">Child entity instance. Free Supported types:
        /// <see cref="EntityType.Camera">EntityType.Camera</see><br />
        /// </param>
        /// <param name="newParent">The new parent container for the child entity</param>
        /// <param name="specificPartition">Partition where to remove the child</param>
        /// <param name="newSpecificPartition">The new partition where the child will be added</param>
        ///<returns>
        ///<returns><b>True</b> if the child was removed.</returns>
        /// </returns>
        public override bool RemoveChild(IBOEntity parent, IBOEntity child, IBOEntity newParent, IBOPartition specificPartition, IBOPartition newSpecificPartition)
        {
            IBOCustomEntity customEntity = parent as IBOCustomEntity;

            if (customEntity == null || child == null)
            {
                return false;
            }
            // Removing hierarchical relations
            IBOEntity customEntityAsEntity = (IBOEntity)customEntity;
            // The hierarchy link is always removed, whatever newParent is, unlike the other
            // relations.
            customEntityAsEntity.RemoveHierarchicalChildren(child.EntityGuid);

            bool commit = true;

            if (specificPartition != null)
            {
                // Moving inside the same partition keeps the membership and commit stays true.
                if (newSpecificPartition == null || specificPartition.EntityGuid != newSpecificPartition.EntityGuid)
                {
                    commit = specificPartition.RemoveChild(child.EntityGuid);
                }
            }
            return commit;
        }

        /// <summary>
        /// Test if an EntityRelation supports a ADD operation<br/>
        /// </summary>
        /// <param name="parent">Entity object that is the parent of the child to add. Null allowed.<br /></param>
        /// <param name="child">Entity object that is the child.</param>
        /// <param name="specificPartition"></param>
        /// <param name="sourceParent">Entity object of the parent source of the child.</param>
        /// <param name="insufficientPrivilege"><b>true</b> if the relation is only not supported because of insufficient privilege Or <b>false</b> if the relation is supported or not because another reason.</param>
        /// <returns><b>True</b> if relation is supported.</returns>
        public override bool SupportsAdd(IBOEntity parent, IBOEntity child, IBOEntity sourceParent, Guid? specificPartition, out bool insufficientPrivilege)
        {
            // The base refusal also sets insufficientPrivilege, so the other false returns leave
            // it as the base set it.
            if (!base.SupportsAdd(parent, child, sourceParent, specificPartition, out insufficientPrivilege))
            {
                return false;
            }

            IBOCustomEntity customEntity = parent as IBOCustomEntity;
            if (customEntity == null)
            {
                return false;
            }
            // Custom entity could return a null TypeDescriptor
            CustomEntityTypeDescriptor typeDescriptor = customEntity.TypeDescriptor ?? CustomEntityTypeDescriptor.Default;

            IBOCustomEntity childCustomEntity = child as IBOCustomEntity;
            // A custom child is judged only by its custom type and never reaches the entity type
            // check.
            if (childCustomEntity != null)
            {
                return typeDescriptor.ChildCustomEntityTypesSupported.Contains(((IBOCustomEntity)child).CustomEntityType);
            }
            if (typeDescriptor.ChildEntityTypesSupported.Contains(child.Type))
            {
                return true;
            }

            return false;
        }

        #endregion
    }
}
