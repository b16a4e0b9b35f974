// Stand-in for the host platform's attribute naming the type whose saved data a class stands for.
using System;

namespace Lantedor.Epsilon.Common.Interfaces.Serialization
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class SerializationServiceSurrogateAttribute : Attribute
    {
        public SerializationServiceSurrogateAttribute(Type type)
        {
            Type = type;
        }

        public Type Type { get; }
    }
}
