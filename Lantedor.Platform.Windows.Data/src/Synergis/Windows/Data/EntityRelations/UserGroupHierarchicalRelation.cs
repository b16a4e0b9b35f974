/*
 * Governs how users and user groups are nested under user groups in an entity tree. It keeps the
 * group's child list and an optional partition's membership in step. AddChild and RemoveChild act
 * only when the parent is a user group and the child is a supported type, and they return whether
 * anything changed. SupportsAdd and SupportsCopy first refuse the built-in Administrator and
 * Administrators entities. SupportsAdd also refuses moves the privilege helper forbids,
 * destinations that are not user groups, and groups with a synced parent. Both then defer to the
 * base relation.
 */
using System;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.DSProxy.Helpers;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Synergis.Windows.Data.EntityRelations
{
    /// <inheritdoc/>
    public sealed class UserGroupHierarchicalRelation : EntityRelation
    {
        /// <inheritdoc/>
        public UserGroupHierarchicalRelation( IWorkspace workspace )
            : base( workspace )
        {
            // Only users and user groups may sit under a user group. AddChild and RemoveChild
            // check each child's type against this set.
            SupportedTypes.Add( EntityType.UserGroup );
            SupportedTypes.Add( EntityType.User );
        }

        /// <inheritdoc/>
        public override bool AddChild( IBOEntity parent, IBOEntity child, IBOPartition specificPartition )
        {
            Boolean modified = false;
            if( parent is IBOUserGroup && SupportedTypes.Contains( child.Type ) )
            {
                IBOUserGroup parentUserGroup = ( IBOUserGroup )parent;
                // The membership check makes a repeated add harmless and leaves modified false
                // when the child is already present.
                if( !parentUserGroup.Children.Contains( child.EntityGuid ) )
                {
                    parentUserGroup.AddChild( child.EntityGuid );
                    modified = true;
                }
                if( specificPartition != null )
                {
                    // Partition membership is updated even when the group already held the child.
                    // The result is ORed in, so a change to either one reports modified.
                    modified |= ( specificPartition ).AddChild( child.EntityGuid );
                }
            }
            return modified;
        }

        /// <inheritdoc/>
        public override bool RemoveChild( IBOEntity parent, IBOEntity child, IBOEntity newParent, IBOPartition specificPartition, IBOPartition newSpecificPartition )
        {
            Boolean modified = false;
            if( parent is IBOUserGroup && SupportedTypes.Contains( child.Type ) )
            {
                // If the move is within the same folder, we don't need to remove it
                if( newParent == null || parent.EntityGuid != newParent.EntityGuid )
                {
                    IBOUserGroup parentFolder = ( IBOUserGroup )parent;
                    if( parentFolder.Children.Contains( child.EntityGuid ) )
                    {
                        parentFolder.RemoveChild( child.EntityGuid );
                        modified = true;
                    }
                }
                if( specificPartition != null )
                {
                    // Partition membership is left alone when the target partition is the same
                    // one, in the same way as the same-parent check above.
                    if( newSpecificPartition == null || specificPartition.EntityGuid != newSpecificPartition.EntityGuid )
                        modified |= ( specificPartition as IBOPartition ).RemoveChild( child.EntityGuid );
                }
            }
            return modified;
        }

        /// <inheritdoc/>
        public override bool SupportsAdd( IBOEntity destinationParent, IBOEntity child, IBOEntity sourceParent, Guid? specificPartition, out bool insufficientPrivilege )
        {
            insufficientPrivilege = false;
            // These two built-in entities are refused outright, and insufficientPrivilege stays
            // false for them.
            if( child.EntityGuid == Guids.Administrator
                || child.EntityGuid == Guids.Administrators )
                return false;

            IBOPrivilegedEntity privilegedEntity = child as IBOPrivilegedEntity;
            IBOUserGroup destinationUserGroup = destinationParent as IBOUserGroup;
            IBOUserGroup sourceUserGroup = sourceParent as IBOUserGroup;
            // Within this method, only this refusal sets insufficientPrivilege to true; the other
            // refusals leave it false.
            if( destinationUserGroup != null && privilegedEntity != null && PrivilegeHelper.IsPrivilegedEntityMoveForbidden( Proxy, privilegedEntity, destinationUserGroup, sourceUserGroup ) )
            {
                insufficientPrivilege = true;
                return false;
            }

            // A destination that is not a user group is refused here, as is any synced group.
            if( destinationUserGroup == null || destinationUserGroup.HasSyncedParent() || ( sourceUserGroup != null && sourceUserGroup.HasSyncedParent() ) )
            {
                // Drag and drop not supported with synced user groups.
                return false;
            }
            // Once the local checks pass, the base relation decides and sets insufficientPrivilege
            // itself.
            return base.SupportsAdd( destinationParent, child, sourceParent, specificPartition, out insufficientPrivilege );
        }

        /// <inheritdoc/>
        public override bool SupportsCopy( IBOEntity parent, IBOEntity child, Guid specificParentPartition, out bool insufficientPrivilege )
        {
            insufficientPrivilege = false;
            if( child.EntityGuid == Guids.Administrator
                || child.EntityGuid == Guids.Administrators )
                return false;
            // Copying skips the privilege and sync checks that SupportsAdd makes and defers
            // straight to the base relation.
            return base.SupportsCopy( parent, child, specificParentPartition, out insufficientPrivilege );
        }
    }
}
