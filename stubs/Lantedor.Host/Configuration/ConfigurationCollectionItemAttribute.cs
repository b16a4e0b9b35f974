// Stand-in for the host platform's configuration library: names the element of each item of a list property.
using System;

namespace Lantedor.Configuration
{
    [AttributeUsage(AttributeTargets.Property)]
    public class ConfigurationCollectionItemAttribute : Attribute
    {
        public string Name { get; set; }

        /// <summary>The type of the list's items.</summary>
        public Type Type { get; set; }
    }
}
