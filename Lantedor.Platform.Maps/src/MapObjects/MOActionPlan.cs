#pragma warning disable 1591

namespace Lantedor.Platform.Maps.MapObjects
{
    using System;
    using System.Xml.Serialization;
    using Lantedor.Platform.Interfaces.Maps;
    using Lantedor.Platform.Maps.Common;
    using Lantedor.Platform.Maps.Items;
    using Lantedor.Synergis.Common.Config.Enumerations;
    using Lantedor.Synergis.Common.Enumerations;

    /// <summary>
    /// Represents an action plan on a map.
    /// </summary>
    [FeatureAvailability(new[] { "9306D5EF-4D9B-4793-AE34-14DDEE308286" })]
    [MapObject(EntityTypeId.ActionPlanString, EntityType.ActionPlan, typeof(ActionPlanSerializedData))]
    public class MOActionPlan : MOEntity
    {
        /// <summary>
        /// The action plan layer, the one named by the MapLayer attribute of the <see cref="ActionPlan"/> item.
        /// </summary>
        public override Guid LayerId
        {
            get { return new Guid("{B2BE8FF3-A7DE-475B-A428-CC15FD88411C}"); }
        }

        public override Guid Type
        {
            get { return EntityTypeId.ActionPlan; }
        }

        public override IMapObjectView CreateView()
        {
            return new ActionPlan(this);
        }

        /// <summary>
        /// Action Plan Serialized Data
        /// </summary>
        [XmlRoot("ActionPlan")]
        public sealed class ActionPlanSerializedData : EntitySerializedData
        {
            public ActionPlanSerializedData()
            {
            }

            public ActionPlanSerializedData(MOActionPlan actionPlan)
                : base(actionPlan)
            {
            }
        }
    }
}
