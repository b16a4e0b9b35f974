// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Tasks.ITaskDescriptor (what the workspace knows of a task type).
using System;
using System.Collections.Generic;
using System.Windows.Media;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Pages;

namespace Lantedor.Synergis.Common.Interfaces.Tasks
{
    public interface ITaskDescriptor
    {
        Type Type { get; }

        Guid Identifier { get; }

        Guid Category { get; }

        int Order { get; }

        string Name { get; }

        string Description { get; }

        ImageSource Icon { get; }

        ImageSource Thumbnail { get; }

        bool IsVisible { get; }

        TechnologyType Technology { get; }

        IList<string> SupportedEntityNames { get; }

        IList<string> SupportedRoleNames { get; }

        ConfigurationPageAttribute ConfigurationPageAttribute { get; }

        IList<MovedPageAttribute> MovedPageAttributes { get; }

        void Initialize();

        IList<ApplicationType> SupportedApplications { get; }

        /// <summary>Where the task sits in the task menu (null at its root).</summary>
        string Hierarchy { get; }
    }
}
