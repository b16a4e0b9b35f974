using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Windows.Data.Wizards
{
    /// <summary>
    /// Marks a wizard state machine as the wizard that creates entities of one type
    /// (for custom entities, of one custom entity type).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class EntityWizardAttribute : Attribute
    {
        /// <summary>The type of entity the wizard creates.</summary>
        public EntityType EntityType { get; }

        /// <summary>The custom entity type when EntityType is CustomEntityInstance; empty otherwise.</summary>
        public Guid CustomEntityType { get; }

        public EntityWizardAttribute(EntityType entityType)
        {
            EntityType = entityType;
        }

        public EntityWizardAttribute(string customEntityType)
        {
            EntityType = EntityType.CustomEntityInstance;
            CustomEntityType = new Guid(customEntityType);
        }
    }
}
