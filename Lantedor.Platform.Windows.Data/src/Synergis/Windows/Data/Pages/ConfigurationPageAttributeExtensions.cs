/*
 * Filters a configuration page attribute's subtasks down to the ones the client may show, for a
 * given datastore proxy. Only EntityType or SubTask enum values are considered. Each one must pass
 * up to four gates in order: feature availability attributes, associated feature flag attributes,
 * a privilege check through the proxy, and, when custom items are declared, a privilege check on
 * at least one of them. A failing gate skips the later ones. Survivors are returned in their
 * original order.
 */
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.Pages;
using Lantedor.Synergis.Common.Interfaces.Tasks;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Windows.Data.FeatureManager;
using Lantedor.FeatureManagement;
using System.Linq;

namespace Lantedor.Synergis.Windows.Data.Pages
{
    /// <summary>
    /// Extends the <see cref="ConfigurationPageAttribute"/> to be use by the client.
    /// </summary>
    public static partial class ConfigurationPageAttributeExtensions
    {
        /// <summary>
        /// Gets the list of subtasks that are available to the client. 
        /// </summary>
        /// <param name="configurationPageAttribute"> Attribute of the configuration page. </param>
        /// <param name="proxy"> Datastore app proxy, can be used for privilege checks. </param>
        /// <returns> The list of subtasks </returns>        
        public static IList<object> GetAvailableSubTasks(this ConfigurationPageAttribute configurationPageAttribute, IDatastoreProxy proxy)
        {
            var subTasks = new List<object>();

            foreach (var subTask in configurationPageAttribute.SubTasks)
            {
                // Entries of any other type are skipped silently rather than added unfiltered.
                if (subTask is EntityType || subTask is SubTask)
                {
                    var enumerator = (Enum)subTask;
                    bool enable = true;

                    // Every FeatureAvailabilityAttribute on the enum field must report its
                    // features available, and the first failure stops the scan. With no such
                    // attribute, enable stays true.
                    var editionEnums = enumerator.GetFieldAttributes<FeatureAvailabilityAttribute>();
                    foreach (var editionEnum in editionEnums)
                    {
                        if (!FeatureAvailabilityManager.Instance.IsAvailable(editionEnum.Features))
                        {
                            enable = false;
                            break;
                        }
                    }

                    if (enable)
                    {
                        // Feature flags use the same all-must-pass rule.
                        var featureEnums = enumerator.GetFieldAttributes<AssociatedFeatureFlagAttribute>();

                        foreach (var featureEnum in featureEnums)
                        {
                            if (!FeatureAvailabilityManager.Instance.IsFeatureFlagEnabled(featureEnum))
                            {
                                enable = false;
                                break;
                            }
                        }

                        if (enable)
                        {                            
                            // The proxy is consulted only for subtasks that already passed both
                            // feature checks.
                            enable &= CheckEnumFieldPrivilege(enumerator, proxy);

                            if (enable)
                            {
                                // Only the first SubTaskCustomItemAttribute counts. A missing
                                // attribute, a null list or an empty list adds no extra
                                // requirement.
                                var customItemsAttr = enumerator.GetFieldAttributes<SubTaskCustomItemAttribute>().FirstOrDefault();
                                if (customItemsAttr?.CustomItems?.Count > 0)
                                {
                                    bool customItemEnable = true;
                                    
                                    // Any makes one privileged custom item enough. With items A
                                    // and B where only B passes, the subtask is kept; if neither
                                    // passes, it is dropped.
                                    customItemEnable &= customItemsAttr.CustomItems.Any((itm) =>
                                    {
                                        return CheckEnumFieldPrivilege(itm, proxy);
                                    });

                                    enable &= customItemEnable;
                                }
                            }
                        }
                    }

                    if (enable)
                    {
                        // The enum value itself goes into the IList<object>, so callers receive
                        // Enum instances.
                        subTasks.Add(enumerator);
                    }
                }
            }

            return subTasks;
        }
    }
}
