using System;

namespace TelroTo.Common.Xml.Serializers.Exceptions
{
    /// <summary>
    /// Exception thrown when a the target type is not registered in the serialization types.
    /// </summary>
    public class MissingSerializationTypeException : Exception
    {
        /// <summary>
        /// Constructor for <see cref="MissingSerializationTypeException"/>
        /// </summary>
        /// <param name="message">The exception message</param>
        public MissingSerializationTypeException(string message) : base(message)
        {
        }
    }
}
