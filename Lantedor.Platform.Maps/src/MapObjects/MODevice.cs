#pragma warning disable 1591

namespace Lantedor.Platform.Maps.MapObjects
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using Lantedor.Drawing;
    using Lantedor.Platform.Interfaces.Maps;
    using Lantedor.Platform.Maps.Common;
    using Lantedor.Platform.Maps.Items;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
    using Lantedor.Synergis.Windows.Data.FeatureManager;

    /// <summary>
    /// Represents a device on a map.
    /// </summary>
    [MapObject("DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE113", EntityType.Device, typeof(DeviceSerializedData))]
    public class MODevice : MOEntity
    {
        /// <summary>
        /// Gets the hardware guid corresponding to the layer of the map object.
        /// </summary>
        /// <value>
        /// The hits the layer id.
        /// </value>
        public override Guid LayerId
        {
            get { return new Guid("{B58EC961-8673-4E09-B86C-E61654B48DAB}"); }
        }

        /// <summary>
        /// Gets the hardware guid corresponding to the type of this map object.
        /// </summary>
        /// <value>
        /// The hardware type corresponding to the type of the map entity.
        /// </value>
        public override Guid Type
        {
            get { return EntityTypeId.Device; }
        }

        /// <summary>
        /// Gets or sets the output behavior items.
        /// </summary>
        /// <value>
        /// The output behavior items.
        /// </value>
        public List<OutputBehaviorItem> OutputBehaviors { get; set; }

        public override IMapObjectView CreateView()
        {
            // With no proxy, or no entity for the link, dto is null and no view is made. A missing
            // link looks up Guid.Empty.
            var dto = m_proxy?.EntityManager
                    .GetEntity<IBODevice>(this.Link.GetValueOrDefault());

            if (dto == null)
            {
                return null;
            }

            var deviceType = dto.DeviceType;

            // Devices whose parent unit type is not available return no view, so callers must
            // accept null.
            if (!FeatureAvailabilityManager.Instance.IsAvailable(deviceType.GetParentUnitType()))
            {
                return null;
            }

            // Intrusion sensors and relays get their own views; every other device type falls back
            // to the generic Device view.
            switch (deviceType)
            {
                case DeviceType.IntrusionSensor:
                    return new IntrusionInput(this);
                case DeviceType.IntrusionRelay:
                    return new IntrusionOutput(this);
                default:
                    return new Device(this);
            }
        }

        protected override void FillWithSerializedData(IDatastoreProxy proxy, Guid mapId, SerializedData data)
        {
            base.FillWithSerializedData(proxy, mapId, data);

            var deviceData = data as DeviceSerializedData;
            if (deviceData != null)
            {
                // The restored list is the same instance held by the serialized data, not a copy.
                OutputBehaviors = deviceData.OutputBehaviors;
                // Background is stored as an ARGB value in XML and turned back into a colour here.
                Background = deviceData.Background.FromArgb();
            }
        }

        protected override object GetSerializedData(IDatastoreProxy proxy, Guid mapId)
        {
            var data = base.GetSerializedData(proxy, mapId);

            // This cast throws if the base returns any type other than DeviceSerializedData.
            var deviceData = (DeviceSerializedData)data;
            // The live list is assigned, not copied, so later edits to OutputBehaviors also change
            // this data.
            deviceData.OutputBehaviors = OutputBehaviors;

            return data;
        }

        /// <summary>
        /// Device Serialized Data
        /// </summary>
        [XmlRoot("Device")]
        public sealed class DeviceSerializedData : EntitySerializedData
        {
            /// <summary>
            /// Gets or sets the output behavior items.
            /// </summary>
            /// <value>
            /// The output behavior items.
            /// </value>
            [XmlElement("OutputBehaviors")]
            public List<OutputBehaviorItem> OutputBehaviors { get; set; }

            /// <summary>
            /// Initializes a new instance of the <see cref="DeviceSerializedData"/> class.
            /// </summary>
            public DeviceSerializedData()
            {
                // An empty list is the default, so a document without OutputBehaviors elements
                // gives an empty list rather than null.
                OutputBehaviors = new List<OutputBehaviorItem>();
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="DeviceSerializedData"/> class.
            /// </summary>
            /// <param name="device">The device.</param>
            public DeviceSerializedData(MODevice device)
                : base(device)
            {
                // The device's list is shared by reference, and it may be null.
                OutputBehaviors = device.OutputBehaviors;
                Background = device.Background.ToArgb();
            }
        }
    }

    /// <summary>
    /// OutputBehaviorItem
    /// </summary>
    [XmlRoot("OutputBehaviorItem")]
    public sealed class OutputBehaviorItem
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>
        /// The id.
        /// </value>
        [XmlElement("OutputBehaviorId")]
        public Guid OutputBehaviorId { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        [XmlElement("Name")]
        public string Name { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="OutputBehaviorItem"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="name">The name.</param>
        public OutputBehaviorItem(Guid id, string name)
        {
            // The parameterless form leaves Guid.Empty and an empty name, as XmlSerializer needs.
            OutputBehaviorId = id;
            Name = name;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OutputBehaviorItem"/> class.
        /// </summary>
        public OutputBehaviorItem()
            : this(Guid.Empty, string.Empty)
        {
        }
    }
}
