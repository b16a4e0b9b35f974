#pragma warning disable 1591

namespace Lantedor.Platform.Maps.MapObjects
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Serialization;
    using Lantedor.Platform.Interfaces.Maps;
    using Lantedor.Platform.Maps.Common;
    using Lantedor.Platform.Maps.Items;
    using Lantedor.Sentinel.Common.XmlBusinessObjects.User;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

    /// <summary>
    /// Represents a map button that launches a list of hot actions.
    /// </summary>
    [MapObject(EntityTypeId.ActionString, typeof(ActionSerializedData))]
    public class MOAction : MapObject
    {
        /// <summary>
        /// The hot actions launched by the button.
        /// </summary>
        public IList<HotAction> Actions { get; set; }

        public override Guid Type
        {
            get { return EntityTypeId.Action; }
        }

        public override IMapObjectView CreateView()
        {
            return new ActionItem(this);
        }

        protected override void FillWithSerializedData(IDatastoreProxy proxy, Guid mapId, SerializedData data)
        {
            base.FillWithSerializedData(proxy, mapId, data);

            // Data of another serialized type leaves the actions as they are.
            if (data is ActionSerializedData actionData)
            {
                Actions = actionData.Actions?.ToList();
            }
        }

        /// <summary>
        /// Action Serialized Data
        /// </summary>
        [XmlRoot("Action")]
        public sealed class ActionSerializedData : SerializedData
        {
            public ActionSerializedData()
            {
            }

            public ActionSerializedData(MOAction action)
                : base(action)
            {
                Actions = action.Actions?.ToList();
            }

            [XmlArray("Actions")]
            [XmlArrayItem("HotAction")]
            public List<HotAction> Actions { get; set; }
        }
    }
}
