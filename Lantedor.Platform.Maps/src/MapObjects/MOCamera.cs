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
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

    /// <summary>
    /// Represents a camera map object.
    /// </summary>
    [FeatureAvailability("5fda8299-48d2-413b-98da-f93c07964ddb")]
    [MapObject("DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE1E6", EntityType.Camera, typeof(CameraSerializedData))]
    public class MOCamera : MOFieldOfViewEntity
    {
        /// <summary>
        /// Gets the hardware guid corresponding to the layer of the map object.
        /// </summary>
        /// <value>
        /// The hits the layer id.
        /// </value>
        public override Guid LayerId
        {
            // Cameras get their own layer, which is separate from the layer shared by LPR devices
            // and units.
            get { return new Guid("{4C3AD830-61B2-43C4-BD71-36E5AA4ED7FB}"); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show motion].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [show motion]; otherwise, <c>false</c>.
        /// </value>
        public bool ShowMotion { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [show recording].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [show recording]; otherwise, <c>false</c>.
        /// </value>
        public bool ShowRecording { get; set; }

        /// <summary>
        /// Gets the hardware guid corresponding to the type of this map object.
        /// </summary>
        public override Guid Type
        {
            get { return EntityTypeId.Camera; }
        }

        public override IMapObjectView CreateView()
        {
            return new Camera(this);
        }

        /// <summary>
        /// The base fill runs first so the field of view values are set before the camera flags.
        /// </summary>
        protected override void FillWithSerializedData(IDatastoreProxy proxy, Guid mapId, SerializedData data)
        {
            base.FillWithSerializedData(proxy, mapId, data);

            // Data of another type leaves ShowMotion and ShowRecording at their current values
            // instead of throwing.
            var cameraData = data as CameraSerializedData;
            if (cameraData != null)
            {
                ShowMotion = cameraData.ShowMotion;
                ShowRecording = cameraData.ShowRecording;
            }
        }

        /// <summary>
        /// Camera Serialized Data
        /// </summary>
        [XmlRoot("Camera")]
        public sealed class CameraSerializedData : FieldOfViewEntitySerializedData
        {
            /// <summary>
            /// Gets or sets a value indicating whether [show motion].
            /// </summary>
            /// <value>
            /// 	<c>true</c> if [show motion]; otherwise, <c>false</c>.
            /// </value>
            [XmlElement("ShowMotion")]
            public bool ShowMotion { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether [show recording].
            /// </summary>
            /// <value>
            /// 	<c>true</c> if [show recording]; otherwise, <c>false</c>.
            /// </value>
            [XmlElement("ShowRecording")]
            public bool ShowRecording { get; set; }

            /// <summary>
            /// Initializes a new instance of the <see cref="CameraSerializedData"/> class.
            /// </summary>
            public CameraSerializedData()
            {
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="CameraSerializedData"/> class.
            /// </summary>
            /// <param name="camera">The camera.</param>
            public CameraSerializedData(MOCamera camera)
                : base(camera)
            {
                // These two flags are the only state the camera adds on top of the field of view
                // data, and they must match the restore in FillWithSerializedData.
                ShowMotion = camera.ShowMotion;
                ShowRecording = camera.ShowRecording;
            }
        }
    }
}
