// Stand-in for the host platform's element of the system configuration (its kind, id and text).
using System;
using Lantedor.Serialization;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Config
{
    public class SystemConfigElement
    {
        public SystemConfigElement(SystemConfigurationType type, Guid id, string data)
        {
            Type = type;
            Id = id;
            Data = new CompressedStringContainer(data);
        }

        public SystemConfigurationType Type { get; }

        public Guid Id { get; }

        public CompressedStringContainer Data { get; }

        /// <summary>The entity the element belongs to; empty for the system's own elements.</summary>
        public Guid Owner { get; set; }
    }
}
