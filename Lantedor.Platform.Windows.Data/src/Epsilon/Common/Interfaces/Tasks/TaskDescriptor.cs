/*
 * Builds a task's descriptor by reading, through reflection, the attributes placed on the task's
 * class and exposing them as properties. The constructor only stores the type; the values are
 * filled in when Initialize runs, which first lets the base class do its part and then calls each
 * Extract method in turn. Every Extract method is virtual, so a derived descriptor can change how
 * one piece is read. IsUnique, IsVisible, RequireProxy and similar flags are worked out on each
 * read from TaskConfigurationAttribute, so until Initialize has set that attribute they report
 * their defaults.
 */
using Lantedor.FeatureManagement;
using Lantedor.Sentinel.Common.Config.Define;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Pages;
using Lantedor.Synergis.Common.Interfaces.Tasks;
using Lantedor.Synergis.Windows.Data;
using Lantedor.Synergis.Windows.Data.Tasks;
using Lantedor.Windows.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Epsilon.Common.Interfaces.Tasks
{
    public class TaskDescriptor : TaskDescriptorBase, ITaskDescriptor
    {
        #region Properties
        public virtual bool RequiresCertificateValidation => false;

        public virtual bool IsCustomTask => false;

        public string Hierarchy
        {
            get;
            protected set;
        }

        public Enum IconId
        {
            get;
            protected set;
        }

        public bool IsRemotable
        {
            get;
            protected set;
        }

        /// <summary>
        /// False when no TaskConfigurationAttribute was found, so a task is unique only when the
        /// attribute is present and says so.
        /// </summary>
        public bool IsUnique
        {
            get { return TaskConfigurationAttribute != null && TaskConfigurationAttribute.IsUnique; }
        }

        /// <summary>
        /// This has the opposite default to IsUnique: a task with no TaskConfigurationAttribute
        /// stays visible, and only the attribute can hide it.
        /// </summary>
        public override bool IsVisible
        {
            get { return TaskConfigurationAttribute == null || TaskConfigurationAttribute.IsVisible; }
        }

        /// <summary>
        /// The attribute's BackwardIncompatible flag is read inverted; without the attribute the
        /// task counts as backward compatible.
        /// </summary>
        public bool BackwardCompatible
        {
            get { return TaskConfigurationAttribute == null || !TaskConfigurationAttribute.BackwardIncompatible; }
        }

        /// <summary>
        /// True when the attribute is missing, so a task needs a proxy unless its attribute says
        /// otherwise.
        /// </summary>
        public bool RequireProxy
        {
            get { return TaskConfigurationAttribute == null || TaskConfigurationAttribute.RequireProxy; }
        }

        public IList<ApplicationType> SupportedApplications
        {
            get
            {
                // Without the attribute, a fresh TaskConfigurationAttribute is built on each read
                // and its own default list is returned, so the defaults come from that attribute's
                // constructor and not from a value stored here.
                if (TaskConfigurationAttribute != null)
                {
                    return TaskConfigurationAttribute.SupportedApplications;
                }

                // return default supported applications
                TaskConfigurationAttribute attr = new TaskConfigurationAttribute();
                return attr.SupportedApplications;
            }
        }

        /// <summary>
        /// Get the list of entity names matching this task's supported entities
        /// </summary>
        public IList<string> SupportedEntityNames
        {
            // Set only by ExtractConfigurationPageAttribute, and left null when the task type has
            // no ConfigurationPageAttribute.
            get;
            protected set;
        }

        /// <summary>
        /// Get the list of external system names matching this task's supported roles
        /// </summary>
        public IList<string> SupportedRoleNames
        {
            // Like SupportedEntityNames, this stays null unless a ConfigurationPageAttribute was
            // found.
            get;
            protected set;
        }

        /// <summary>
        /// Tells if the task is available through remote connection.
        /// </summary>
        public bool RemotelyAvailable
        {
            // Defaults to true when no TaskConfigurationAttribute is present.
            get { return TaskConfigurationAttribute == null || TaskConfigurationAttribute.RemotelyAvailable; }
        }

        public IList<PrivilegeSecurityAttribute> SecurityAttributes
        {
            get;
            protected set;
        }

        public IList<FeatureAvailabilityAttribute> FeatureAttributes
        {
            get;
            protected set;
        }

        /// <summary>
        /// Custom security information attributes on the task
        /// </summary>
        public IList<CustomSecurityAttribute> CustomSecurityAttributes
        {
            get;
            protected set;
        }

        /// <summary>
        /// Attribute defining if the task is reserved to a super user only.
        /// </summary>
        public AccessReservedToAdminAttribute AccessReservedToAdminAttribute
        {
            get;
            protected set;
        }

        /// <summary>
        /// Attribute defining additional uniqueness and properties of the task.
        /// </summary>
        public TaskConfigurationAttribute TaskConfigurationAttribute
        {
            get;
            protected set;
        }

        /// <summary>
        /// Attribute that lets a task "host" other configuration pages.
        /// </summary>
        public ConfigurationPageAttribute ConfigurationPageAttribute
        {
            get;
            protected set;
        }

        /// <summary>
        /// Technology specific information that cannot be set as a runtime constant (e.g. tags).
        /// </summary>
        public TechnologyType Technology
        {
            get;
            protected set;
        }

        /// <summary>
        /// Gets the associated feature flag attributes.
        /// </summary>
        public IList<AssociatedFeatureFlagAttribute> AssociatedFeatureFlagAttributes
        {
            get;
            protected set;
        }

        /// <summary>
        /// Gets the moved page attributes.
        /// </summary>
        public IList<MovedPageAttribute> MovedPageAttributes
        {
            get;
            protected set;
        }

        #endregion

        #region Constructor

        public TaskDescriptor(Type taskType)
            : base(taskType)
        {
        }

        #endregion

        #region ITaskDescriptorBase Members

        /// <summary>
        /// Extracts all known descriptors.
        /// </summary>
        public override void Initialize()
        {
            // ExtractTaskAttribute overrides a base member, so this class's version is the one
            // that runs for this descriptor.
            base.Initialize();

            // Each extraction reads its own attribute type and writes its own property, and none
            // of them reads a property written by another, so their order only decides when each
            // value becomes available.
            ExtractConfigurationPageAttribute();
            ExtractTaskAttribute();
            ExtractTaskSecurityAttributes();
            ExtractTaskFeatureAttributes();
            ExtractTaskCustomSecurityAttributes();
            ExtractAccessReservedToAdminAttribute();
            ExtractTaskConfigurationAttribute();
            ExtractAssociatedFeatureFlagAttributes();
            ExtractMovedPageAttributes();
        }
        #endregion

        #region Public Methods

        public override string ToString()
        {
            // First use the task type as debugging identification as it can be null at task registration.
            Type inheritedType = GetType();
            // Produces text of the form "DescriptorClass: TaskClass (Identifier)", putting the
            // descriptor's runtime class first so that derived descriptors can be told apart.
            return string.Format("{0}: {1} ({2})", inheritedType.Name, Type.Name, Identifier);
        }

        #endregion

        #region Protected Methods

        protected virtual void ExtractConfigurationPageAttribute()
        {
            // Inherited attributes count here (the second argument is true), so a page class can
            // take its hosting information from a base class; only the first match is used.
            ConfigurationPageAttribute = Type.GetCustomAttributes(typeof(ConfigurationPageAttribute), true).FirstOrDefault() as ConfigurationPageAttribute;
            if (ConfigurationPageAttribute != null)
            {
                // Each supported entity type is turned into its localized display name through the
                // name resource id of its entity definition.
                SupportedEntityNames = ConfigurationPageAttribute.SupportedEntityTypes.Select(type => TLanguage.GetString(GlobalTypes.GetEntityDefinition(type).NameResourceID)).ToList();
                // Check for external role support.
                SupportedRoleNames = new List<string>();
                // Role names are gathered from the enum role types and then from the Guid
                // sub-types into one list; definitions that are not found are skipped, and
                // duplicates are kept.
                foreach (ExternalSystemType externalSystemType in ConfigurationPageAttribute.SupportedRoleTypes)
                {
                    var externalSystemDefinition = GlobalTypes.GetExternalSystemDefinition(externalSystemType);
                    if (externalSystemDefinition != null)
                    {
                        // Trademarked names are looked up in the trademark resources and every
                        // other name in the language resources; the sub-type loop below makes the
                        // same choice.
                        if (externalSystemDefinition.TrademarkResource)
                        {
                            SupportedRoleNames.Add(TTrademark.GetString(externalSystemDefinition.NameResourceID));
                        }
                        else
                        {
                            SupportedRoleNames.Add(TLanguage.GetString(externalSystemDefinition.NameResourceID));
                        }
                    }
                }

                foreach (Guid externalSystemType in ConfigurationPageAttribute.SupportedRoleSubTypes)
                {
                    var externalSystemDefinition = GlobalTypes.GetExternalSystemDefinition(externalSystemType);
                    if (externalSystemDefinition != null)
                    {
                        if (externalSystemDefinition.TrademarkResource)
                        {
                            SupportedRoleNames.Add(TTrademark.GetString(externalSystemDefinition.NameResourceID));
                        }
                        else
                        {
                            SupportedRoleNames.Add(TLanguage.GetString(externalSystemDefinition.NameResourceID));
                        }
                    }
                }
            }
        }

        protected virtual void ExtractMovedPageAttributes()
        {
            // Only attributes declared directly on the task type count here, because inherit is
            // false.
            IEnumerable<MovedPageAttribute> attributeList = Type.GetCustomAttributes(typeof(MovedPageAttribute), false) as IEnumerable<MovedPageAttribute>;
            // Unlike the other list properties, MovedPageAttributes stays null, rather than
            // becoming an empty list, when the type carries no such attribute.
            if (attributeList != null && attributeList.Any())
            {
                MovedPageAttributes = attributeList.ToList();
            }
        }
        protected override void ExtractTaskAttribute()
        {
            // The search does not follow inheritance, so a task class must carry its own
            // TaskAttribute; when it has none, none of the identity fields below are assigned and
            // they keep their previous values.
            TaskAttribute taskAttribute = Type.GetCustomAttributes(typeof(TaskAttribute), false).FirstOrDefault() as TaskAttribute;
            if (taskAttribute != null)
            {
                Identifier = taskAttribute.Guid;
                Category = taskAttribute.Category;
                Order = taskAttribute.Order;
                IsRemotable = taskAttribute.IsRemotable;
                // The title and description ids are resolved to localized text once, here, rather
                // than on each read.
                Name = TLanguage.GetString(taskAttribute.TitleId);
                Description = TLanguage.GetString(taskAttribute.DescriptionId);
                // The icon is stored both as a loaded image source here and as its raw id in
                // IconId.
                Icon = ImageProvider.GetImageSource(taskAttribute.IconId);
                IconId = taskAttribute.IconId;
                Thumbnail = ImageProvider.GetImageSource(taskAttribute.ThumbnailId);
                Technology = taskAttribute.Technology;
                Hierarchy = taskAttribute.Hierarchy;
            }
        }

        protected virtual void ExtractAccessReservedToAdminAttribute()
        {
            // The null check keeps a value that a derived class assigned earlier and lets a
            // repeated Initialize skip the reflection lookup; the extractions that follow use the
            // same guard.
            if (AccessReservedToAdminAttribute == null)
            {
                // This lookup follows inheritance, so an admin-only restriction on a base task
                // class also applies to tasks derived from it.
                AccessReservedToAdminAttribute = Type.GetCustomAttributes(typeof(AccessReservedToAdminAttribute), true).FirstOrDefault() as AccessReservedToAdminAttribute;
            }
        }

        protected virtual void ExtractTaskConfigurationAttribute()
        {
            if (TaskConfigurationAttribute == null)
            {
                // Also inherited; the first match found decides every
                // TaskConfigurationAttribute-based flag above.
                TaskConfigurationAttribute = Type.GetCustomAttributes(typeof(TaskConfigurationAttribute), true).FirstOrDefault() as TaskConfigurationAttribute;
            }
        }

        protected virtual void ExtractTaskSecurityAttributes()
        {
            if (SecurityAttributes == null)
            {
                // Privilege attributes are read without inheritance and copied into a new list,
                // which is empty when the type has none.
                SecurityAttributes = new List<PrivilegeSecurityAttribute>(Type.GetCustomAttributes(typeof(PrivilegeSecurityAttribute), false) as IEnumerable<PrivilegeSecurityAttribute>);
            }
        }

        protected virtual void ExtractTaskFeatureAttributes()
        {
            if (FeatureAttributes == null)
            {
                // Same pattern as the privilege attributes: no inheritance, and an empty list when
                // none are present.
                FeatureAttributes = new List<FeatureAvailabilityAttribute>(Type.GetCustomAttributes(typeof(FeatureAvailabilityAttribute), false) as IEnumerable<FeatureAvailabilityAttribute>);
            }
        }

        protected virtual void ExtractTaskCustomSecurityAttributes()
        {
            if (CustomSecurityAttributes == null)
            {
                // Custom security attributes follow the same non-inherited, copy-into-list rule.
                CustomSecurityAttributes = new List<CustomSecurityAttribute>(Type.GetCustomAttributes(typeof(CustomSecurityAttribute), false) as IEnumerable<CustomSecurityAttribute>);
            }
        }

        /// <summary>
        /// Retrieves the associated feature flag attributes on this task.
        /// </summary>
        protected virtual void ExtractAssociatedFeatureFlagAttributes()
        {
            if (AssociatedFeatureFlagAttributes == null)
            {
                // Feature flag attributes are read the same way, so tasks without any get an empty
                // list rather than null.
                AssociatedFeatureFlagAttributes = new List<AssociatedFeatureFlagAttribute>(Type.GetCustomAttributes(typeof(AssociatedFeatureFlagAttribute), false) as IEnumerable<AssociatedFeatureFlagAttribute>);
            }
        }

        #endregion
    }
    
}
