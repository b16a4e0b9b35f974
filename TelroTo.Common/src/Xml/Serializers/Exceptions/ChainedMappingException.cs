using System;

namespace TelroTo.Common.Xml.Serializers.Exceptions
{
    /// <summary>
    /// Exception thrown when attempting to chain maps to the target type 
    /// </summary>
    public class ChainedMappingException : Exception
    {
    }
}
