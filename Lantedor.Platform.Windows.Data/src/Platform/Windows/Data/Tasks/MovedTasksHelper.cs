using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Sentinel.Common.XmlBusinessObjects.SystemConfig;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.Pages;
using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;

namespace Lantedor.Platform.Windows.Data.Tasks
{
    /// <summary>
    /// Reads the MovedPage attributes of a task: which of its sub-tasks moved to another task and which were
    /// deleted.
    /// </summary>
    public static class MovedTasksHelper
    {
        /// <summary>
        /// Splits the attributes into moved and deleted sub-tasks. A sub-task moved to a task the workspace does
        /// not offer is kept where it was (neither list). Returns whether any sub-task moved or was deleted.
        /// </summary>
        public static bool ExtractMovedAttributes(IWorkspace workspace, IList<MovedPageAttribute> attributes, out IList<MovedPageAttribute> movedItems, out IList<MovedPageAttribute> deletedItems)
        {
            movedItems = new List<MovedPageAttribute>();
            deletedItems = new List<MovedPageAttribute>();
            if (attributes == null)
            {
                return false;
            }
            foreach (var attribute in attributes)
            {
                if (attribute.IsDeleted)
                {
                    deletedItems.Add(attribute);
                }
                else if (workspace?.TaskExtensions?.GetChild(attribute.MovedToTask) != null)
                {
                    movedItems.Add(attribute);
                }
            }
            return movedItems.Count > 0 || deletedItems.Count > 0;
        }

        /// <summary>Splits the MovedPage attributes declared on the task type (see the overload above).</summary>
        public static bool ExtractMovedAttributes(IWorkspace workspace, Type taskType, out IList<MovedPageAttribute> movedItems, out IList<MovedPageAttribute> deletedItems)
        {
            var attributes = taskType?.GetCustomAttributes(typeof(MovedPageAttribute), true).Cast<MovedPageAttribute>().ToList();
            return ExtractMovedAttributes(workspace, attributes, out movedItems, out deletedItems);
        }

        /// <summary>Whether the sub-task is among the deleted ones.</summary>
        public static bool IsDeleted(Enum item, IList<MovedPageAttribute> deletedItems)
        {
            return deletedItems != null && deletedItems.Any(a => Equals(a.Value, item));
        }

        /// <summary>
        /// The system's advanced settings (read from the system configuration), or an empty list when none are saved.
        /// </summary>
        public static AdvancedSettings GetOrCreateAdvancedSettings(IDatastoreProxy proxy)
        {
            string xml = proxy.EntityManager.SystemConfiguration?.GetSystemConfigElement(SystemConfigurationType.AdvancedSettings);
            return string.IsNullOrEmpty(xml) ? new AdvancedSettings() : AdvancedSettings.Deserialize(xml);
        }

        /// <summary>
        /// The value of the named flag (name matched ignoring case); null when it is missing or not a boolean.
        /// </summary>
        public static bool? GetFlagValue(AdvancedSettings settings, string flag)
        {
            var setting = settings?.Settings.FirstOrDefault(x => StringComparer.InvariantCultureIgnoreCase.Equals(x.Name, flag));
            return setting != null && bool.TryParse(setting.Value, out bool value) ? value : (bool?)null;
        }
    }
}
