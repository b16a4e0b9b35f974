using System;

namespace TelroTo.Common.Xml.Serializers.Exceptions
{
    /// <summary>
    /// Exception thrown when the serialization type for the type to be serialized could not be found.
    /// </summary>
    public class LoadSerializationTypesException : Exception
    {
    }
}
