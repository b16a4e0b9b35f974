// Stand-in for the host platform's custom entity (an entity of a type a plug-in or role declares).
using System;
using Lantedor.Synergis.Common;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOCustomEntity : IBOEntity
    {
        /// <summary>The Guid of the entity's custom type.</summary>
        Guid? CustomEntityType { get; }

        /// <summary>The entity's own data, as text.</summary>
        string XmlInfo { get; set; }
        /// <summary>The descriptor of the entity's type; null when it is not loaded.</summary>
        CustomEntityTypeDescriptor TypeDescriptor { get; }

        /// <summary>Whether the entity's custom type has those capabilities.</summary>
        bool HasCapabilities(CustomEntityTypeCapabilities capabilities);
    }
}
