using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Lantedor.Media.Common
{
    /// <summary>
    /// This exception is thrown when an encoding <see cref="EncodingType"/> is not supported.
    /// </summary>
    [DataContract]
    public class EncodingCodecException : Exception
    {
        /// <summary>
        /// Exception that specifies the unsupported encoding.
        /// </summary>
        [DataMember]
        public EncodingType UnsupportedEncoding { get; }


        /// <summary>
        /// Constructor for EncodingCodecException (with a specific unsupported encoding, a message and an inner exception).
        /// </summary>
        public EncodingCodecException(EncodingType unsupportedEncoding, string message, Exception exception)
            :
                base(string.Format("{0} (Unsupported encoding {1})", message, unsupportedEncoding), exception)
        {
            // Kept as a property so catchers can read the codec without parsing the message text.
            UnsupportedEncoding = unsupportedEncoding;
        }

        /// <summary>
        /// Constructor for EncodingCodecException (with a specific unsupported encoding and a message).
        /// </summary>
        public EncodingCodecException(EncodingType unsupportedEncoding, string message)
            : base(string.Format("{0} (Unsupported encoding {1}.)", message, unsupportedEncoding))
        {
            // The message text ends in a period inside the parentheses, unlike the constructor
            // taking an inner exception.
            UnsupportedEncoding = unsupportedEncoding;
        }

        /// <summary>
        /// Constructor for EncodingCodecException (with a specific unsupported encoding).
        /// </summary>
        public EncodingCodecException(EncodingType unsupportedEncoding)
            : base(string.Format("Unsupported encoding {0}.", unsupportedEncoding))
        {
            // The message is built only from the encoding value.
            UnsupportedEncoding = unsupportedEncoding;
        }
    }
}
