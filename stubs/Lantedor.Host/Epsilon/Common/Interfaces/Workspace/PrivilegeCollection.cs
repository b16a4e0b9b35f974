// Stand-in for the host platform's privileges of the logged-on user.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Epsilon.Common.Interfaces.Workspace
{
    public class PrivilegeCollection
    {
        private readonly HashSet<Privilege> m_granted = new HashSet<Privilege>();
        private readonly HashSet<Tuple<Guid, Privilege>> m_grantedOnEntity = new HashSet<Tuple<Guid, Privilege>>();

        public void Grant(Privilege privilege)
        {
            m_granted.Add(privilege);
        }

        /// <summary>Grants the privilege on one entity only.</summary>
        public void Grant(Guid entity, Privilege privilege)
        {
            m_grantedOnEntity.Add(Tuple.Create(entity, privilege));
        }

        public bool HasPrivilege(Privilege privilege)
        {
            return m_granted.Contains(privilege);
        }

        /// <summary>Whether the user holds the privilege on that entity (granted everywhere or on it).</summary>
        public bool HasPrivilege(Guid entity, Privilege privilege)
        {
            return m_granted.Contains(privilege) || m_grantedOnEntity.Contains(Tuple.Create(entity, privilege));
        }

        private readonly HashSet<ActionType> m_grantedActions = new HashSet<ActionType>();
        private readonly HashSet<Tuple<Guid, ActionType>> m_grantedActionsOnEntity = new HashSet<Tuple<Guid, ActionType>>();

        /// <summary>Allows the user to send that action.</summary>
        public void Grant(ActionType action)
        {
            m_grantedActions.Add(action);
        }

        /// <summary>Allows the user to send that action to one entity only.</summary>
        public void Grant(Guid entity, ActionType action)
        {
            m_grantedActionsOnEntity.Add(Tuple.Create(entity, action));
        }

        /// <summary>Whether the user may send that action.</summary>
        public bool HasPrivilege(ActionType action)
        {
            return m_grantedActions.Contains(action);
        }

        /// <summary>Whether the user may send that action to that entity (granted everywhere or on it).</summary>
        public bool HasPrivilege(Guid entity, ActionType action)
        {
            return m_grantedActions.Contains(action) || m_grantedActionsOnEntity.Contains(Tuple.Create(entity, action));
        }

        /// <summary>Whether the user holds every one of those privileges.</summary>
        public bool HasPrivileges(params Privilege[] privileges)
        {
            return Array.TrueForAll(privileges, m_granted.Contains);
        }

        /// <summary>The entities (partitions) the privilege was granted on one by one.</summary>
        public void GetPartitionsWithPrivilege(Privilege privilege, out ICollection<Guid> partitions)
        {
            partitions = new List<Guid>();
            foreach (var granted in m_grantedOnEntity)
            {
                if (granted.Item2 == privilege)
                {
                    partitions.Add(granted.Item1);
                }
            }
        }

        /// <summary>The privilege that gives that access level on entities of that type: the one named after both
        /// (access level, then the type's plural, e.g. AddAccessControlUnits); None when there is no such privilege.</summary>
        public bool GetAccessLevelOnEntityType(EntityAccessLevel accessLevel, EntityType entityType, out Privilege privilege)
        {
            if (Enum.TryParse(accessLevel.ToString() + entityType.ToString() + "s", out privilege))
            {
                return true;
            }
            privilege = Privilege.None;
            return false;
        }

        private readonly HashSet<Tuple<Guid, EntityAccessLevel>> m_accessOnEntity = new HashSet<Tuple<Guid, EntityAccessLevel>>();

        /// <summary>Gives the user that access level on one entity.</summary>
        public void Grant(Guid entity, EntityAccessLevel accessLevel)
        {
            m_accessOnEntity.Add(Tuple.Create(entity, accessLevel));
        }

        /// <summary>Whether the user has that access level on that entity.</summary>
        public bool HasPrivilege(Guid entity, EntityAccessLevel accessLevel)
        {
            return m_accessOnEntity.Contains(Tuple.Create(entity, accessLevel));
        }


        /// <summary>Whether the user may see that entity: some access level or privilege was granted on it.</summary>
        public bool HasPrivilege(Guid entity)
        {
            foreach (var level in m_accessOnEntity)
            {
                if (level.Item1 == entity)
                {
                    return true;
                }
            }
            foreach (var granted in m_grantedOnEntity)
            {
                if (granted.Item1 == entity)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>The privilege that gives that access level on entities of that type (see the EntityType overload).</summary>
        public bool GetAccessLevelOnEntityType(EntityAccessLevel accessLevel, EntityTypeData entityType, out Privilege privilege)
        {
            return GetAccessLevelOnEntityType(accessLevel, entityType.Type, out privilege);
        }
    }
}
