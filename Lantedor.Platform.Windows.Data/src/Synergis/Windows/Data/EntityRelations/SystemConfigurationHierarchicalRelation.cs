/*
 * Keeps a parent's hierarchical-children list in step with add and remove requests and decides
 * which additions are allowed. AddChild and RemoveChild change the list only for types in
 * GlobalTypes.AllHierarchichalEntityTypes and report success with no change for other types.
 * SupportsAdd adds system-partition and user-group move rules on top of the base checks, and
 * copying is always refused.
 */
using System;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Common.Config.Define;
using Lantedor.Sentinel.DSProxy;
using Lantedor.Sentinel.DSProxy.Helpers;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Synergis.Windows.Data.EntityRelations
{
    public class SystemConfigurationHierarchicalRelation : EntityRelation
    {
        public SystemConfigurationHierarchicalRelation(IWorkspace workspace)
            : base(workspace)
        {
            // None of the methods in this class read SupportedTypes directly.
            SupportedTypes.Add(EntityType.Workstation);
            SupportedTypes.Add(EntityType.CameraSequence);
            SupportedTypes.Add(EntityType.Route);
            SupportedTypes.Add(EntityType.Door);
            SupportedTypes.Add(EntityType.Cardholder);
            SupportedTypes.Add(EntityType.Credential);
            SupportedTypes.Add(EntityType.Macro);
            SupportedTypes.Add(EntityType.AnalogMonitor);
            SupportedTypes.Add(EntityType.IntrusionUnit);
            SupportedTypes.Add(EntityType.IntrusionArea);
            SupportedTypes.Add(EntityType.Partition);
            SupportedTypes.Add(EntityType.OutputRelay);
            SupportedTypes.Add(EntityType.ScheduledTask);
            SupportedTypes.Add(EntityType.OvertimeRule);
            SupportedTypes.Add(EntityType.Map);
            SupportedTypes.Add(EntityType.Visitor);
            SupportedTypes.Add(EntityType.UserGroup);
            SupportedTypes.Add(EntityType.User);
            SupportedTypes.Add(EntityType.EntityBundle);
            SupportedTypes.Add(EntityType.LicensePlateWatchList);
            SupportedTypes.Add(EntityType.Kiosk);
            SupportedTypes.Add(EntityType.Portal);
            SupportedTypes.Add(EntityType.DeviceGroup);
        }

        /// <summary>
        /// Returns true both when the child is appended and when its type is not hierarchical,
        /// which leaves the list unchanged. False means a null argument or a child already listed,
        /// which keeps the list free of duplicates.
        /// </summary>
        public override bool AddChild(IBOEntity parent, IBOEntity child, IBOPartition specificPartition)
        {
            if (parent != null && child != null)
            {
                if (!GlobalTypes.AllHierarchichalEntityTypes.Contains(child.Type))
                    return true;

                if (!parent.HierarchicalChildren.Contains(child.EntityGuid))
                {
                    parent.AddHierarchicalChildren(child.EntityGuid);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Mirrors AddChild: true when the child is removed or its type is not hierarchical, false
        /// for a null argument or a child that was not listed.
        /// </summary>
        public override bool RemoveChild(IBOEntity parent, IBOEntity child, IBOEntity newParent, IBOPartition specificPartition, IBOPartition newSpecificPartition)
        {
            if (parent != null && child != null)
            {
                if (!GlobalTypes.AllHierarchichalEntityTypes.Contains(child.Type))
                    return true;

                if (parent.HierarchicalChildren.Contains(child.EntityGuid))
                {
                    parent.RemoveHierarchicalChildren(child.EntityGuid);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Any base refusal stands; a base approval still needs a non-null child that is not the
        /// system partition.
        /// </summary>
        public override bool SupportsAdd(IBOEntity parent, IBOEntity child, IBOEntity sourceParent, Guid? specificPartition, out bool insufficientPrivilege)
        {
            var supportAdd = base.SupportsAdd(parent, child, sourceParent, specificPartition, out insufficientPrivilege);
            if (supportAdd)
            {
                if (child == null)
                    return false;

                if (child.EntityGuid == Guids.SystemPartition)
                    return false;

                switch (child.Type)
                {
                    // A user or user group coming from a user group is allowed only when
                    // PrivilegeHelper does not forbid moving it away from that source group; other
                    // sources fall through and keep the base result.
                    case EntityType.User:
                    case EntityType.UserGroup:
                        var privEntity = child as IBOPrivilegedEntity;
                        var userGroupParent = sourceParent as IBOUserGroup;
                        if (privEntity != null && userGroupParent != null)
                            return !PrivilegeHelper.IsPrivilegedEntityMoveForbidden(Proxy, privEntity, null, userGroupParent);
                        break;
                }
            }

            return supportAdd;
        }

        /// <summary>
        /// Copying is refused for every parent and child.
        /// </summary>
        public override bool SupportsCopy(IBOEntity parent, IBOEntity child, Guid specificParentPartition)
        {
            return false;
        }
    }
}
