namespace Lantedor.Platform.Maps.MapObjects
{
    using System;
    using System.Xml.Serialization;
    using System.Windows.Media;
    using Lantedor.Platform.Interfaces.Maps;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

    /// <summary>
    /// Represents a map object with a fov.
    /// </summary>
    public abstract class MOFieldOfViewEntity : MOEntity
    {
        /// <summary>
        /// The backing field lets the setter skip the invalidate step when the value does not
        /// change.
        /// </summary>
        private bool m_showFieldOfView;

        /// <summary>
        /// Gets or sets the camera altitude.
        /// </summary>
        public double Altitude { get; set; }

        /// <summary>
        /// Gets or sets the color of the field of view.
        /// </summary>
        public Color FovColor { get; set; }

        /// <summary>
        /// Gets or sets the camera angle.
        /// </summary>
        public double Angle { get; set; }

        /// <summary>
        /// Gets or sets the angle of view.
        /// </summary>
        public double AngleOfView { get; set; }

        /// <summary>
        /// Gets or sets the distance where person is on camera
        /// </summary>
        public double Distance { get; set; }

        /// <summary>
        /// Gets or sets the hardware offset of the camera.
        /// </summary>
        public double HardwareOffset { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is reversed.
        /// </summary>
        public bool IsReversed { get; set; }

        /// <summary>
        /// Gets or sets the max distance.
        /// </summary>
        public double MaxDistance { get; set; }

        /// <summary>
        /// Gets or sets the pan of the camera.
        /// </summary>
        public double Pan { get; set; }

        /// <summary>
        /// Gets or sets the offset of the camera.
        /// </summary>
        public double Offset { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [show field of view].
        /// </summary>
        public bool ShowFieldOfView
        {
            get { return m_showFieldOfView; }
            set
            {
                // Only a real change invalidates the field of view, which avoids redraws when the
                // same value is set again.
                if (value != m_showFieldOfView)
                {
                    m_showFieldOfView = value;
                    // This marks only the FieldOfView part as out of date, so that part is
                    // redrawn.
                    Invalidate(MapObjectValidFlags.FieldOfView);
                }
            }
        }

        /// <summary>
        /// Gets or sets the tilt of the camera.
        /// </summary>
        public double Tilt { get; set; }

        /// <summary>
        /// Gets the hardware type
        /// </summary>
        public override Guid Type
        {
            // The base type is Guid.Empty; concrete subclasses override it with their own entity
            // type.
            get { return Guid.Empty; }
        }

        /// <summary>
        /// Gets or sets the zoom of the camera.
        /// </summary>
        public double Zoom { get; set; }

        /// <summary>
        /// Creates the view.
        /// </summary>
        public override IMapObjectView CreateView()
        {
            // This abstract base returns no view; each subclass supplies its own.
            return null;
        }

        /// <summary>
        /// The base entity fill runs first, then the field of view values are applied on top.
        /// </summary>
        protected override void FillWithSerializedData(IDatastoreProxy proxy, Guid mapId, SerializedData data)
        {
            base.FillWithSerializedData(proxy, mapId, data);

            // Data of another type is ignored, so all field of view values stay as they are.
            var fieldOfViewEntityData = data as FieldOfViewEntitySerializedData;
            if (fieldOfViewEntityData != null)
            {
                // This list must match the constructor of FieldOfViewEntitySerializedData field
                // for field, or values are lost in the save and load round trip.
                Altitude = fieldOfViewEntityData.Altitude;
                FovColor = fieldOfViewEntityData.FovColor;
                Angle = fieldOfViewEntityData.Angle;
                AngleOfView = fieldOfViewEntityData.AngleOfView;
                Distance = fieldOfViewEntityData.Distance;
                HardwareOffset = fieldOfViewEntityData.HardwareOffset;
                IsReversed = fieldOfViewEntityData.IsReversed;
                MaxDistance = fieldOfViewEntityData.MaxDistance;
                Offset = fieldOfViewEntityData.Offset;
                Pan = fieldOfViewEntityData.Pan;
                // ShowFieldOfView is set through its property, so a changed value invalidates the
                // drawing during the restore.
                ShowFieldOfView = fieldOfViewEntityData.ShowFieldOfView;
                Tilt = fieldOfViewEntityData.Tilt;
                Zoom = fieldOfViewEntityData.Zoom;
            }
        }

        /// <summary>
        /// Field of View Entity Serialized Data
        /// </summary>
        [XmlRoot("FieldOfViewEntity")]
        public class FieldOfViewEntitySerializedData : EntitySerializedData
        {
            /// <summary>
            /// Gets or sets the camera altitude.
            /// </summary>
            [XmlElement("Altitude")]
            public double Altitude { get; set; }

            /// <summary>
            /// Gets or sets the color of the field of view.
            /// </summary>
            [XmlElement("FovColor")]
            public Color FovColor { get; set; }

            /// <summary>
            /// Gets or sets the camera angle.
            /// </summary>
            [XmlElement("Angle")]
            public double Angle { get; set; }

            /// <summary>
            /// Gets or sets the angle of view.
            /// </summary>
            [XmlElement("AngleOfView")]
            public double AngleOfView { get; set; }

            /// <summary>
            /// Gets or sets the distance where person is on camera
            /// </summary>
            [XmlElement("Distance")]
            public double Distance { get; set; }

            /// <summary>
            /// Gets or sets the hardware offset of the camera.
            /// </summary>
            [XmlElement("HardwareOffset")]
            public double HardwareOffset { get; set; }

            /// <summary>
            /// Gets or sets the offset of the camera.
            /// </summary>
            [XmlElement("Offset")]
            public double Offset { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether this instance is reversed.
            /// </summary>
            [XmlElement("IsReversed")]
            public bool IsReversed { get; set; }

            /// <summary>
            /// Gets or sets the max distance.
            /// </summary>
            [XmlElement("MaxDistance")]
            public double MaxDistance { get; set; }

            /// <summary>
            /// Gets or sets the pan of the camera.
            /// </summary>
            [XmlElement("Pan")]
            public double Pan { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether [show field of view].
            /// </summary>
            [XmlElement("ShowFieldOfView")]
            public bool ShowFieldOfView { get; set; }

            /// <summary>
            /// Gets or sets the tilt of the camera.
            /// </summary>
            [XmlElement("Tilt")]
            public double Tilt { get; set; }

            /// <summary>
            /// Gets or sets the zoom of the camera.
            /// </summary>
            [XmlElement("Zoom")]
            public double Zoom { get; set; }

            /// <summary>
            /// Initializes a new instance of the <see cref="FieldOfViewEntitySerializedData"/> class.
            /// </summary>
            public FieldOfViewEntitySerializedData()
            {
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="FieldOfViewEntitySerializedData"/> class.
            /// </summary>
            /// <param name="fieldOfViewEntity">The field of view entity.</param>
            public FieldOfViewEntitySerializedData(MOFieldOfViewEntity fieldOfViewEntity)
                : base(fieldOfViewEntity)
            {
                // Every field of view value is copied one by one. A new property must be added
                // here, in FillWithSerializedData and as an XmlElement.
                Altitude = fieldOfViewEntity.Altitude;
                FovColor = fieldOfViewEntity.FovColor;
                Angle = fieldOfViewEntity.Angle;
                AngleOfView = fieldOfViewEntity.AngleOfView;
                Distance = fieldOfViewEntity.Distance;
                HardwareOffset = fieldOfViewEntity.HardwareOffset;
                IsReversed = fieldOfViewEntity.IsReversed;
                Offset = fieldOfViewEntity.Offset;
                MaxDistance = fieldOfViewEntity.MaxDistance;
                Pan = fieldOfViewEntity.Pan;
                ShowFieldOfView = fieldOfViewEntity.ShowFieldOfView;
                Tilt = fieldOfViewEntity.Tilt;
                Zoom = fieldOfViewEntity.Zoom;
            }
        }
    }
}
