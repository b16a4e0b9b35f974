// Stand-in for the host platform's Lantedor.Epsilon.Common.Interfaces.Tasks.TaskConfigurationAttribute (where and how a task is offered).
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Epsilon.Common.Interfaces.Tasks
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class TaskConfigurationAttribute : Attribute
    {
        /// <summary>A task offered in every application.</summary>
        public TaskConfigurationAttribute()
            : this((ApplicationType[])Enum.GetValues(typeof(ApplicationType)))
        {
        }

        public TaskConfigurationAttribute(params ApplicationType[] supportedApplications)
        {
            SupportedApplications = (supportedApplications ?? new ApplicationType[0]).ToList();
        }

        public IList<ApplicationType> SupportedApplications { get; }

        public bool IsVisible { get; set; } = true;

        public bool IsUnique { get; set; }

        public bool BackwardIncompatible { get; set; }

        public bool RequireProxy { get; set; } = true;

        public bool RemotelyAvailable { get; set; } = true;
    }
}
