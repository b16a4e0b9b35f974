// Stand-in for the host platform's configuration library: a setting's description.
using System;

namespace Lantedor.Configuration
{
    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyDescriptionAttribute : Attribute
    {
        public PropertyDescriptionAttribute() { }
        public PropertyDescriptionAttribute(string description) { Description = description; }
        public string Description { get; set; }
    }
}
