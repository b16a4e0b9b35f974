// Stand-in for the host platform's Lantedor.Synergis.Common.Enumerations.EntityTypeAccessAttribute (the privilege an access level of an entity type needs).
using System;

namespace Lantedor.Synergis.Common.Enumerations
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class EntityTypeAccessAttribute : Attribute
    {
        public EntityTypeAccessAttribute(EntityAccessLevel accessLevel, Privilege requiredPrivilege)
        {
            AccessLevel = accessLevel;
            RequiredPrivilege = requiredPrivilege;
        }

        public EntityAccessLevel AccessLevel { get; }

        public Privilege RequiredPrivilege { get; }
    }
}
