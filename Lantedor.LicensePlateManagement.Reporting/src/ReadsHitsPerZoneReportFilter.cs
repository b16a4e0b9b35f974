/*
 * Holds the criteria of the per-zone reads and hits report and serializes them as XML. Each
 * property's ReportFilter attribute ties it to a filter control, and the nested config classes
 * limit those controls to AutoVu zones and to the overtime, permit and shared permit hit types.
 * The constructor creates Sources and TimeRange, the two criteria serialized as non-nullable. The
 * other criteria may stay null, and the report's Execute checks for null before reading them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Resources;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Reporting.AutoVu.Enumerations;
using Lantedor.Synergis.Reporting.AutoVu.Filters;
using Lantedor.Synergis.Reporting.Filters;

namespace Lantedor.Synergis.Reporting.AutoVu
{
    [XmlRoot]
    public class ReadsHitsPerZoneReportFilter : AutoVuStatsReportFilter
    {
        [XmlElement(IsNullable = false)]
        [ReportFilter(4691, true, typeof(EntityFilter), 0, typeof(ReadsHitsPerZoneFilterConfig))]
        public EntityCriteria Sources { get; set; }

        /// <summary>
        /// Marked as the default filter and created in the constructor, so a new filter starts with
        /// a time range object.
        /// </summary>
        [XmlElement(IsNullable = false)]
        [DefaultFilter]
        [ReportFilter(685, true, typeof(DateTimeFilter))]
        public DateTimeCriteria TimeRange { get; set; }

        [XmlElement(IsNullable = true)]
        [ReportFilter(4562, false, typeof(EnumerationFilter), typeof(HitType), typeof(HitTypeFilterConfig))]
        public EnumCriteria<HitType> HitTypes { get; set; }

        [XmlElement(IsNullable = true)]
        [ReportFilter(106, false, typeof(EntityFilter), EntityType.User, EntityFilter.Flags.DisplayCameraUserGroup | EntityFilter.Flags.DisplayDefaultSelectionButtons, WarningMode.None)]
        public EntityCriteria Users { get; set; }

        /// <summary>
        /// Shown as a combo box listing permit and overtime reject reasons; the report reads only
        /// its first item.
        /// </summary>
        [XmlElement(IsNullable = true)]
        [ReportFilter(4564, false, typeof(RejectReasonFilter), RejectReasonFilter.FilterDisplay.ComboBox, RejectReasonFilter.RejectLists.PermitHit | RejectReasonFilter.RejectLists.OvertimeHit)]
        public GenericListFilterCriteria<string> RejectReason { get; set; }


        [XmlElement(IsNullable = true)]
        [ReportFilter(4239, false, typeof(EntityFilter), typeof(Lantedor.Platform.Windows.Controls.EntityBrowserFlatView), EntityType.Hotlist, EntityType.OvertimeRule, EntityType.Permit, EntityType.PermitRestriction, WarningMode.None)]
        public EntityCriteria LprRules { get; set; }

        public ReadsHitsPerZoneReportFilter()
        {
            TimeRange = new DateTimeCriteria();
            Sources = new EntityCriteria();
        }

        /// <summary>
        /// A non-empty Guid is added to the included sources and reported as handled; any other
        /// value, including an empty Guid, is passed to the base class.
        /// </summary>
        public override bool SetDefaultFilter(object value)
        {
            if (value is Guid guid && guid != Guid.Empty)
            {
                Sources.IncludedEntities.Add(guid);
                return true;
            }

            return base.SetDefaultFilter(value);
        }

        private sealed class HitTypeFilterConfig : EnumerationFilterConfig
        {
            /// <summary>
            /// Builds a new list on each access.
            /// </summary>
            public override IList<Enum> AcceptedValues => new List<HitType> 
            {
                //Don't allow None Hits in the report
                HitType.Overtime, HitType.Permit, HitType.SharedPermit
            }.Cast<Enum>().ToList();
        }

        /// <summary>
        /// Both the browsable entity types and the selectable ones are limited to AutoVu zones.
        /// </summary>
        private sealed class ReadsHitsPerZoneFilterConfig : EntityFilterConfig
        {
            public override IEntityTypeCollectionData EntityTypes
            {
                get
                {
                    EntityTypeCollectionData entityTypes = new EntityTypeCollectionData();
                    entityTypes.Add(EntityType.AutoVuZone);
                    return entityTypes;
                }
            }

            public override IList<EntityType> SelectableEntityTypes
            {
                get
                {
                    return new List<EntityType>
                    {
                        EntityType.AutoVuZone
                    };
                }
            }
        }
    }
}
