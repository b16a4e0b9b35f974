// Stand-in for the host platform's Lantedor.Synergis.Reporting.ReportDescriptor (a report type described from its attributes; it is a sub-type of the report task).
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Epsilon.Common.Interfaces.Tasks;
using Lantedor.FeatureManagement;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Pages;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Common.Interfaces.Tasks;

namespace Lantedor.Synergis.Reporting
{
    public class ReportDescriptor : TaskDescriptorBase, ITaskDescriptor
    {
        public ReportDescriptor(Type reportType)
            : base(reportType)
        {
        }

        public ReportAttribute ReportAttribute { get; private set; }

        public ReportConfigurationAttribute ReportConfigurationAttribute { get; private set; }

        public TechnologyType Technology { get; private set; }

        public IList<FeatureAvailabilityAttribute> FeatureAttributes { get; private set; } = new List<FeatureAvailabilityAttribute>();

        public IList<AssociatedFeatureFlagAttribute> AssociatedFeatureFlagAttributes { get; private set; } = new List<AssociatedFeatureFlagAttribute>();

        public bool RemotelyAvailable => ReportAttribute == null || ReportAttribute.RemotelyAvailable;

        /// <summary>A report type that implements IReport and has its report and configuration attributes.</summary>
        public bool IsValid => typeof(IReport).IsAssignableFrom(Type) && ReportAttribute != null && ReportConfigurationAttribute != null;

        /// <summary>The applications the report is offered in: those of its TaskConfiguration attribute, else all.</summary>
        public IList<ApplicationType> SupportedApplications
        {
            get
            {
                var configuration = Type.GetCustomAttributes(typeof(TaskConfigurationAttribute), true).OfType<TaskConfigurationAttribute>().FirstOrDefault();
                return (configuration ?? new TaskConfigurationAttribute()).SupportedApplications;
            }
        }

        public IList<string> SupportedEntityNames { get; } = new List<string>();

        public IList<string> SupportedRoleNames { get; } = new List<string>();

        public ConfigurationPageAttribute ConfigurationPageAttribute => null;

        public IList<MovedPageAttribute> MovedPageAttributes { get; } = new List<MovedPageAttribute>();

        public override void Initialize()
        {
            base.Initialize();
            ReportConfigurationAttribute = Type.GetCustomAttributes(typeof(ReportConfigurationAttribute), true).OfType<ReportConfigurationAttribute>().FirstOrDefault();
            FeatureAttributes = Type.GetCustomAttributes(typeof(FeatureAvailabilityAttribute), false).OfType<FeatureAvailabilityAttribute>().ToList();
            AssociatedFeatureFlagAttributes = Type.GetCustomAttributes(typeof(AssociatedFeatureFlagAttribute), false).OfType<AssociatedFeatureFlagAttribute>().ToList();
        }

        protected override void ExtractTaskAttribute()
        {
            ReportAttribute = Type.GetCustomAttributes(typeof(ReportAttribute), false).OfType<ReportAttribute>().FirstOrDefault();
            if (ReportAttribute != null)
            {
                Identifier = ReportAttribute.Guid;
                Category = ReportAttribute.Category;
                Order = ReportAttribute.Order;
                Name = TLanguage.GetString(ReportAttribute.TitleId);
                Description = TLanguage.GetString(ReportAttribute.DescriptionId);
                Icon = ImageProvider.GetImageSource(ReportAttribute.IconId);
                Thumbnail = ImageProvider.GetImageSource(ReportAttribute.ThumbnailId);
                Technology = ReportAttribute.Technology;
            }
        }

        public string Hierarchy => ReportAttribute?.Hierarchy;
    }
}
