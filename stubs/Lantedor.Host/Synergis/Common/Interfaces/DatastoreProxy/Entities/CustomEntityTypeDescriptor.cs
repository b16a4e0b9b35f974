// Stand-in for the host platform's descriptor of a custom entity type (its name).
using System;
using System.Globalization;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public class CustomEntityTypeDescriptor
    {
        public CustomEntityTypeDescriptor(Guid id, string name)
        {
            Id = id;
            Name = name;
        }

        public Guid Id { get; }

        public string Name { get; }

        /// <summary>The name of the type in that culture: the one name it has here.</summary>
        public string GetTypeName(CultureInfo culture) => Name;
    }
}
