using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Windows.Data.FeatureManager;

namespace Lantedor.Platform.Windows.Controls.Filters
{
    /// <summary>
    /// Class to define the configuration of the EnumerationFilter with all values of the 
    /// specified Enumeration
    /// </summary>
    public class AllValuesEnumerationFilterConfig<T> : EnumerationFilterConfig
    {
        private readonly List<Enum> m_acceptedValues = new List<Enum>();
        /// <summary>
        /// Retrieves all accepted enumeration values
        /// </summary>
        public override IList<Enum> AcceptedValues => m_acceptedValues;

        /// <summary>
        /// Default Ctor.
        /// Builds all the accepted values for a generic Enumeration T
        /// </summary>
        public AllValuesEnumerationFilterConfig()
        {
            var type = typeof(T);
            if (!type.IsEnum)
            {
                throw new NotSupportedException("This class is meant to be used with a type T which is an enum.");
            }

            foreach (Enum enumValue in type.GetEnumValues())
            {
                // Unit types hidden by feature availability are left out; other enums are not
                // checked.
                if (type == typeof(UnitType) && !FeatureAvailabilityManager.Instance.IsAvailable((UnitType)(object)enumValue))
                {
                    continue;
                }

                var attribute = Synergis.Common.Enumerations.Extension.GetEnumerationAttribute(enumValue);
                // Values without an enumeration attribute are left out, as they have no display
                // name.
                if (attribute != null)
                {
                    m_acceptedValues.Add(enumValue);
                }
            }
        }
    }
}
