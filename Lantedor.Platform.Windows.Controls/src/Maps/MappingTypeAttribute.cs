using System;

namespace Lantedor.Platform.Windows.Controls.Maps
{
    /// <summary>
    /// Marks a map engine class with the kind of map it draws and the id of its provider;
    /// <see cref="MappingHelper"/> reads it to create the engine of a kind or to find the kind of an engine.
    /// </summary>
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
