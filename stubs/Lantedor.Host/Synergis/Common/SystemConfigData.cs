// Stand-in for the host platform's system configuration data of one element (its kind, id and text), as the
// system configuration's elements give it.
using System;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common
{
    public class SystemConfigData
    {
        public SystemConfigData(SystemConfigurationType type, Guid id, string data)
        {
            Type = type;
            Id = id;
            Data = data;
        }

        public SystemConfigurationType Type { get; }

        public Guid Id { get; }

        public string Data { get; }

        /// <summary>The data of a system configuration element (its text uncompressed).</summary>
        public static implicit operator SystemConfigData(SystemConfigElement element)
            => element == null ? null : new SystemConfigData(element.Type, element.Id, element.Data);
    }
}
