// Stand-in for the host platform's map engine library (Lantedor.Mapping.Interface): marks a map engine class with its kind and provider id.
using System;

namespace Lantedor.Mapping.Interface
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class MappingTypeAttribute : Attribute
    {
        public MappingTypeAttribute(MappingType type, string id)
        {
            Type = type;
            Id = new Guid(id);
        }

        public MappingType Type { get; }

        public Guid Id { get; }
    }
}
