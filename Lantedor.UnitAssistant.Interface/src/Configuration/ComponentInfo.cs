/*
 * Configuration-bound implementation of IComponentInfo that names a module's assembly and entry
 * type.
 */
using Lantedor.Configuration;
using Lantedor.UnitAssistant.Interface.Common;

namespace Lantedor.UnitAssistant.Interface.Configuration
{
    [Lantedor.Configuration.ConfigurationClass]
    public class ComponentInfo : IComponentInfo
    {
        [Lantedor.Configuration.ConfigurationProperty(Name = "AssemblyName", DefaultValue="", IsRequired=true)]
        public string AssemblyName { get; set; } = string.Empty;

        [Lantedor.Configuration.ConfigurationProperty(Name = "TypeName", DefaultValue="", IsRequired=true)]
        public string TypeName { get; set; } = string.Empty;

        /// <summary>
        /// The property has no initializer, so its value stays false until something assigns it.
        /// </summary>
        [Lantedor.Configuration.ConfigurationProperty(Name = "IsEnabled", DefaultValue=true, IsRequired=false)]
        public bool IsEnabled { get; set; }

        /// <summary>
        /// Valid only when both names are non-empty; IsEnabled does not affect validity.
        /// </summary>
        public bool IsValid() => !(string.IsNullOrEmpty(AssemblyName) || string.IsNullOrEmpty(TypeName));
    }
}
