using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Lantedor.Media.Common
{
    /// <summary>
    /// A simple encoding type + payload analysis container
    /// </summary>
    [DataContract]
    public class EncodingFormatInfo
    {
        /// <summary>
        /// The encoding type extracted from given or default encoding type
        /// </summary>
        [DataMember]
        public EncodingType EncodingType { get; private set; }

        /// <summary>
        /// The Payload Analysis container, which contains the parsed sample data and the determined encoding type
        /// </summary>
        [DataMember]
        public IPayloadAnalysis PayloadAnalysis { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="encodingType">the requested encoding type</param>
        /// <param name="payloadAnalysis">raw data</param>
        public EncodingFormatInfo(EncodingType encodingType, IPayloadAnalysis payloadAnalysis)
        {
            // A null analysis throws here, so PayloadAnalysis is never null on a built instance.
            Guard.ArgumentNotNull(payloadAnalysis, "payloadAnalysis");

            EncodingType = encodingType;
            PayloadAnalysis = payloadAnalysis;
        }

        /// <summary>
        /// PayloadAnalysis isn't shown to the user, just the encodingtype... so just print this one
        /// </summary>
        public override string ToString()
        {
            // Only the encoding type is printed; the payload analysis is left out of the text.
            return EncodingType.ToString();
        }
    }
}
