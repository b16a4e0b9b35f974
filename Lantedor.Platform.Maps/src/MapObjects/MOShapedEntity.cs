namespace Lantedor.Platform.Maps.MapObjects
{
    using System.Xml.Serialization;

    /// <summary>
    /// Shapded entity map object.
    /// </summary>
    public abstract class MOShapedEntity : MOPolygon
    {
        /// <summary>
        /// The protected constructor allows only subclasses such as MOArea to be created.
        /// </summary>
        protected MOShapedEntity()
        {
        }

        /// <summary>
        /// ShapedEntity Serialized Data.
        /// </summary>
        [XmlRoot("ShapedEntity")]
        public abstract class ShapedEntitySerializedData : PolygonSerializedData
        {
            /// <summary>
            /// Initializes a new instance of the ShapedEntitySerializedData class.
            /// </summary>
            protected ShapedEntitySerializedData()
            {
            }

            /// <summary>
            /// Initializes a new instance of the ShapedEntitySerializedData class.
            /// </summary>
            /// <param name="entity">MOShapedEntity to initialize from.</param>
            protected ShapedEntitySerializedData(MOShapedEntity entity)
                : base(entity)
            {
            }
        }
    }
}
