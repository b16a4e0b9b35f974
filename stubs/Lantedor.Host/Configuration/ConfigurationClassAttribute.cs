// Stand-in for the host platform's configuration library: marks a class as a configuration section.
using System;

namespace Lantedor.Configuration
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ConfigurationClassAttribute : Attribute
    {
        /// <summary>The section name used when the caller gives none.</summary>
        public string DefaultName { get; set; }
    }
}
