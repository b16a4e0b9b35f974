// Stand-in for the host's description of a custom entity type (registered by a plug-in).
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common
{
    public class CustomEntityTypeDescriptor
    {
        /// <summary>The descriptor of a custom entity whose type is not loaded: no capability, no children.</summary>
        public static CustomEntityTypeDescriptor Default { get; } = new CustomEntityTypeDescriptor(Guid.Empty, CustomEntityTypeCapabilities.None);

        public CustomEntityTypeDescriptor(Guid type, CustomEntityTypeCapabilities capabilities)
        {
            Type = type;
            Capabilities = capabilities;
        }

        /// <summary>A type known by its name only (no capability, no children).</summary>
        public CustomEntityTypeDescriptor(Guid type, string name)
            : this(type, CustomEntityTypeCapabilities.None)
        {
            Name = name;
        }

        public Guid Type { get; }
        public Guid Id => Type;
        public string Name { get; }

        /// <summary>The name of the type in that culture: the one name it has here.</summary>
        public string GetTypeName(System.Globalization.CultureInfo culture) => Name;
        public CustomEntityTypeCapabilities Capabilities { get; }
        public IList<EventTypeData> SupportedEvents { get; } = new List<EventTypeData>();
        public IList<EntityType> ChildEntityTypesSupported { get; } = new List<EntityType>();

        /// <summary>The custom entity types that can be children (as IBOCustomEntity.CustomEntityType gives them).</summary>
        public IList<Guid?> ChildCustomEntityTypesSupported { get; } = new List<Guid?>();

        public bool HasCapability(CustomEntityTypeCapabilities capability) => (Capabilities & capability) == capability;

        /// <summary>The privilege each access level on entities of this type needs (as the plug-in registers them).</summary>
        public IDictionary<EntityAccessLevel, Privilege> AccessPrivileges { get; } = new Dictionary<EntityAccessLevel, Privilege>();

        /// <summary>The privilege that access level needs on this type; None when the type names none.</summary>
        public Privilege GetAccessPrivilege(EntityAccessLevel level) => AccessPrivileges.TryGetValue(level, out Privilege privilege) ? privilege : Privilege.None;

        /// <summary>The map layer the plug-in registers for entities of this type (empty: none).</summary>
        public Guid DefaultMapLayer { get; set; }

        /// <summary>The map layer entities of this type are put on by default.</summary>
        public Guid GetDefaultMapLayer() => DefaultMapLayer;
    }
}
