// Stand-in for the host platform's configuration library: marks a property of a configuration section.
using System;

namespace Lantedor.Configuration
{
    [AttributeUsage(AttributeTargets.Property)]
    public class ConfigurationPropertyAttribute : Attribute
    {
        /// <summary>The key in the configuration file; the property name when null.</summary>
        public string Name { get; set; }

        /// <summary>The value given to the property when the file holds none.</summary>
        public object DefaultValue { get; set; }

        /// <summary>Whether the file must hold the key.</summary>
        public bool IsRequired { get; set; }
    }
}
