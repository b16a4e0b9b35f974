// Stand-in for the host platform's configuration library: marks a list property of a configuration section.
using System;

namespace Lantedor.Configuration
{
    [AttributeUsage(AttributeTargets.Property)]
    public class ConfigurationCollectionAttribute : Attribute
    {
        /// <summary>The element that holds the list in the configuration file.</summary>
        public string Name { get; set; }
    }
}
