// Stand-in for the host's attribute marking an event property that rules can filter on.
using System;
using System.Collections.Generic;
using Lantedor.Sentinel.Common.Enumerations.Images;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Enumerations.Correlation;

namespace Lantedor.Synergis.Routables.Attributes
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = true)]
    public class EventFilterAttribute : Attribute
    {
        public EventFilterAttribute(string fieldName, int resourceId, ExtendedSearchParameterType type)
        {
            FieldName = fieldName;
            ResourceId = resourceId;
            Type = type;
        }

        public string FieldName { get; }
        public int ResourceId { get; }
        public ExtendedSearchParameterType Type { get; }
        public SmallImage Icon { get; set; }
        public EntityType[] EntityTypes { get; set; }
        public List<byte> SubTypes { get; set; }
        public string[] Features { get; set; }

        /// <summary>The default operator's name (a member of the operator enumeration the caller names).</summary>
        public string DefaultOperator { get; set; }

        public bool TryGetDefaultOperator<T>(out T result) where T : struct
        {
            return Enum.TryParse(DefaultOperator, out result) && DefaultOperator != null;
        }
    }
}
