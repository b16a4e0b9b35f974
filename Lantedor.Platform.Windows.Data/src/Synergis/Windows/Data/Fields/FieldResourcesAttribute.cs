using System;

namespace Lantedor.Synergis.Windows.Data.Fields
{
    /// <summary>
    /// Specifies what resource to load to provide field information and settings.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public class FieldResourcesAttribute : Attribute
    {
        /// <summary>
        /// Specifies what resource to load to provide field information and settings.
        /// </summary>
        /// <param name="location">The location of the XAML resource to load.</param>
        public FieldResourcesAttribute(string location)
        {
            // Location is a path inside the assembly; FieldResourcesProvider prefixes the assembly
            // name to it.
            Location = location;
        }

        /// <summary>
        /// Gets the location of the XAML resource to load.
        /// </summary>
        public string Location { get; private set; }
    }
}
