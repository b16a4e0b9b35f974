// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Pages.ConfigurationPageAttribute (the entity types, roles, sub-tasks and custom items a configuration task shows).
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Synergis.Common.Interfaces.Pages
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class ConfigurationPageAttribute : Attribute
    {
        public ConfigurationPageAttribute(params EntityType[] supportedEntityTypes)
        {
            SupportedEntityTypes = (supportedEntityTypes ?? new EntityType[0]).ToList();
            SubTasks = SupportedEntityTypes.Cast<object>().ToList();
        }

        public IList<EntityType> SupportedEntityTypes { get; }

        public IList<ExternalSystemType> SupportedRoleTypes { get; set; } = new List<ExternalSystemType>();

        public IList<Guid> SupportedRoleSubTypes { get; set; } = new List<Guid>();

        public IList<TaskCustomItem> SupportedCustomItems { get; set; } = new List<TaskCustomItem>();

        /// <summary>The sub-tasks (entity types and other enum values) of the task.</summary>
        public IList<object> SubTasks { get; set; }

        /// <summary>The role categories of the task the page belongs to.</summary>
        public string[] TaskRoleCategories { get; set; }

        /// <summary>The full name of the feature flag the page depends on (null when none).</summary>
        public string AssociatedFeatureFlagKey { get; set; }

        public bool Supports(IBOEntity entity) => entity != null && SupportedEntityTypes.Contains(entity.Type);

        /// <summary>True when the page depends on no feature flag; a flag is taken as off.</summary>
        public bool IsEnabledFromAssociatedFeatureFlag() => string.IsNullOrEmpty(AssociatedFeatureFlagKey);
    }
}
