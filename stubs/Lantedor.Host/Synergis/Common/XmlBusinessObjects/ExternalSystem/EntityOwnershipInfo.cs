// Stand-in for the host's ownership entry of an entity (owner, kind of system, owning application).
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem
{
    public class EntityOwnershipInfo
    {
        public EntityOwnershipInfo(Guid owner, ExternalSystemType systemType, Guid application)
        {
            Owner = owner;
            SystemType = systemType;
            Application = application;
        }

        public Guid Owner { get; }
        public ExternalSystemType SystemType { get; }
        public Guid Application { get; }

        /// <summary>As the three-argument form, saying whether the ownership is in force.</summary>
        public EntityOwnershipInfo(Guid owner, ExternalSystemType systemType, Guid application, bool isActive)
            : this(owner, systemType, application)
        {
            IsActive = isActive;
        }

        /// <summary>Whether the ownership is in force (true unless said otherwise).</summary>
        public bool IsActive { get; } = true;
    }
}
