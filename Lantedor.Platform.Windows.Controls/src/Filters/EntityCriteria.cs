using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using Lantedor.Sentinel.Common;
using Lantedor.Sentinel.Common.Config;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Synergis.Configuration;
using Lantedor.Directory.Proxy.Helpers;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Windows.Data.Criterias;

namespace Lantedor.Platform.Windows.Controls.Filters
{
    using Define = Lantedor.Sentinel.Common.Config.Define;
    using ApplicationSettings = Lantedor.Synergis.Configuration.ApplicationSettings;
    /// <summary>
    /// Represents a criteria applied on column of type Entity
    /// </summary>
    [XmlRoot]
    public class EntityCriteria : Criteria, IEquatable<EntityCriteria>
    {
        /// <summary>
        /// GUIDs of the Entities excluded from the filter
        /// </summary>
        [XmlElement]
        public System.Collections.Generic.List<Guid> ExcludedEntities
        {
            get;
            set;
        }

        /// <summary>
        /// GUIDs of the Entities that have to be included in the filter
        /// </summary>
        [XmlElement]
        public System.Collections.Generic.List<Guid> IncludedEntities
        {
            get;
            set;
        }

        /// <summary>
        /// True if the entity has to be expanded, meaning that the hierarchy down to the final result (a camera for example), is not to be known by the user
        /// </summary>
        [XmlAttribute]
        public bool RequiresExpansion
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the browser used to invoke the client-side entity browser.
        /// </summary>
        internal EntityBrowser Browser
        {
            get;
            set;
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public EntityCriteria()
        {
            IncludedEntities = new List<Guid>();
            ExcludedEntities = new List<Guid>();
        }

        /// <summary>
        /// Copy Ctor
        /// </summary>
        /// <param name="value">EntityCriteria to copy.</param>
        public EntityCriteria(EntityCriteria value)
        {
            // The two lists are copied, so changes through either criteria do not affect the other.
            IncludedEntities = value.IncludedEntities?.ToList();
            ExcludedEntities = value.ExcludedEntities?.ToList();
            RequiresExpansion = value.RequiresExpansion;
        }

        /// <summary>
        /// Build a summary criteria from a list of entity guids
        /// </summary>
        /// <param name="proxy">The proxy to use</param>
        /// <param name="entities">Entities to build</param>
        /// <param name="summaryLengthCutOff">The max number of characters the summary can have. If they are more, the entities are compressed into "... + X entities"</param>
        /// <returns>The filter summary</returns>
        public static CriteriaSummary BuildSummaryFromEntities(IDatastoreProxy proxy, IList<Guid> entities, int? summaryLengthCutOff = null)
        {
            List<string> names = new List<string>();
            int count = 1;
            // Entities are fetched in one batch first so the per-GUID lookups below find them
            // already loaded.
            PrefetchHelper.PrefetchEntitiesStandard(proxy, entities);
            bool expandEntities = ApplicationSettings.Reporting.Settings.ExpandEntitiesInSummary ?? true;
            foreach (Guid value in entities)
            {
                var entity = proxy.EntityManager.GetEntity<IBOEntity>(value);
                if (entity is not null)
                {
                    names.Add(entity.Name);
                }
                else if (proxy.VisitorManager is not null)
                {
                    var visitor = proxy.VisitorManager.GetVisitor(value);
                    if (visitor is not null)
                    {
                        names.Add(visitor.Name);
                    }
                }
                count++;
            }

            names.Sort();

            return new CriteriaSummary(null, GetTrimmedSummary(names, summaryLengthCutOff));
        }

        private static string GetTrimmedSummary(IEnumerable<string> names, int? summaryLengthCutOff)
        {
            var summaryNames = names;

            // check if we must cut of the summary to only enough characters to fit the expected size
            if (summaryLengthCutOff.HasValue)
            {
                int remainingItems = summaryNames.Count();
                int currentLength = 0;
                foreach (string name in summaryNames)
                {
                    remainingItems--;
                    currentLength += name.Length;
                    // Lengths of names only, without separators. For example, with a limit of 10
                    // and names of 6, 6 and 6 characters, the limit is passed at the second name,
                    // leaving "A, B, <text> +1".
                    if (currentLength > summaryLengthCutOff)
                    {
                        // add one to the + XX entities only if there was cutoff.
                        if (remainingItems > 0)
                        {
                            summaryNames = summaryNames
                                .Take(summaryNames.Count() - remainingItems)
                                .Append($"{TLanguage.GetString(3441)} +{remainingItems}");
                        }
                        break;
                    }
                }
            }

            return string.Join(", ", summaryNames);
        }

        /// <summary>
        /// Initializes the Criteria from a list of objects that represents the fields in a ReportRow
        /// </summary>
        /// <param name="proxy">Proxy.</param>
        /// <param name="fieldName">The name of the field (column).</param>
        /// <param name="value">The value (object returned by the report engine).</param>
        /// <param name="fields">All the fields contained in a report row.</param>
        public override void InitializeFromFields(IDatastoreProxy proxy, string fieldName, object value, FieldsCollection fields)
        {
            base.InitializeFromFields(proxy, fieldName, value, fields);

            if (value is Guid guid)
            {
                IBOEntity entity = proxy.EntityManager.GetEntity<IBOEntity>(guid);
                if (entity != null && IncludedEntities != null)
                {
                    IncludedEntities.Add(guid);
                    // Expansion follows the last entity added, because each call overwrites it.
                    RequiresExpansion = Define.GlobalTypes.HierarchichalEntityTypes.Contains(entity.Type);
                }
            }
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        /// <param name="other">The object to compare with the current object. </param>
        public bool Equals(EntityCriteria other)
        {
            if (other != null)
            {
                // Compares lists as sets of members: counts must match and every GUID must appear
                // in the other list, whatever the order.
                if (RequiresExpansion == other.RequiresExpansion
                    && this.IncludedEntities.Count == other.IncludedEntities.Count && this.ExcludedEntities.Count == other.ExcludedEntities.Count
                    && IncludedEntities.All(entityGuid => other.IncludedEntities.Contains(entityGuid))
                    && ExcludedEntities.All(entityGuid => other.ExcludedEntities.Contains(entityGuid)))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// When overriden in a derived class, gets summary information about this criteria.
        /// </summary>
        /// <param name="proxy">Proxy.</param>
        /// <returns>A summary object.</returns>
        public override CriteriaSummary GetSummary(IDatastoreProxy proxy)
        {
            // Entity names are listed only when nothing is excluded; otherwise the base summary is
            // used.
            if (IncludedEntities != null && (ExcludedEntities is null || ExcludedEntities.Count == 0))
            {
                // A missing, zero or negative cutoff setting means the summary is never trimmed.
                int? summaryLengthCutOff = ApplicationSettings.Reporting.Settings.SummaryLengthCutOff > 0 ? ApplicationSettings.Reporting.Settings.SummaryLengthCutOff : null;
                CriteriaSummary? summary = BuildSummaryFromEntities(proxy, IncludedEntities, summaryLengthCutOff);
                if (summary != null)
                {
                    return summary;
                }
            }
            return base.GetSummary(proxy);
        }
    }
}
