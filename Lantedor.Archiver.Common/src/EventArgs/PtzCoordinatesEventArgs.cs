using System;
using System.Runtime.Serialization;
using System.Text;

namespace Lantedor.Archiver.Common.EventArgs
{
    /// <summary>
    /// Groups all the information for the OnPtzCoordinates callback.
    /// This class contains the coordinates of the lense position, along with a context for recording/replay.
    /// </summary>
    [DataContract]
    public class PtzCoordinatesEventArgs : System.EventArgs
    {
        /// <summary>
        /// User context to be bookmarked in the archive along w/ relative timestamp.
        /// </summary>
        [DataMember]
        public Int32 ContextData { get; private set; }

        /// <summary>
        /// The ID of the unit emitting a Ptz Coordinates callback.
        /// </summary>
        /// <value>The PTZ camera id.</value>
        [DataMember]
        public Guid VideoEncoder { get; private set; }

        /// <summary>
        /// X position.
        /// </summary>
        [DataMember]
        public float X { get; private set; }

        /// <summary>
        /// Y position.
        /// </summary>
        [DataMember]
        public float Y { get; private set; }

        /// <summary>
        /// Z position.
        /// </summary>
        [DataMember]
        public float Z { get; private set; }

        /// <summary>
        /// Xml serialized track position in a form of normalized position.
        /// </summary>
        [DataMember]
        public string XmlNormalizedPosition { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:PtzCoordinates"/> class. Contains the coordinates of the lense position, along with a context for recording/replay.
        /// </summary>
        /// <param name="videoEncoder">The current encoder id.</param>
        /// <param name="x">The x position.</param>
        /// <param name="y">The y position.</param>
        /// <param name="z">The z position.</param>
        /// <param name="contextData">The user context to be bookmarked in the archive along w/ relative timestamp.</param>
        /// <param name="xmlNormalizedPosition">The xml serialized track position in a form of normalized position</param>
        public PtzCoordinatesEventArgs(Guid videoEncoder, float x, float y, float z, Int32 contextData, string xmlNormalizedPosition) : base()
        {
            // All values are set only here; private setters keep the event fixed after
            // construction.
            VideoEncoder = videoEncoder;
            X = x;
            Y = y;
            Z = z;
            ContextData = contextData;
            XmlNormalizedPosition = xmlNormalizedPosition;
        }

        #region Object Overrides

        /// <summary>
        /// Defines a string representation of the type.
        /// </summary>
        /// <returns>The string.</returns>
        public override String ToString()
        {
            StringBuilder buffer = new StringBuilder();

            // XmlNormalizedPosition is left out of the text; floats print in the current culture,
            // so the decimal separator can vary.
            buffer.AppendFormat("encoder {0} pos ({1},{2},{3}) context {4}", VideoEncoder, X, Y, Z, ContextData);

            return buffer.ToString();
        }

        #endregion Object Overrides
    }
}
