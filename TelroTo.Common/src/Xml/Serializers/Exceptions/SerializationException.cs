using System;

namespace TelroTo.Common.Xml.Serializers.Exceptions
{
    /// <summary>
    /// Exception to be thrown when attempting to serialize a version type
    /// </summary>
    public class SerializationException : Exception
    {
    }
}
