using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Windows.Data.Application
{
    /// <summary>
    /// This attributes documents the kind of applications that supports this operation.
    /// If the attribute is not specified, the operation is supported by all product type.
    /// </summary>
    public class SupportedApplicationTypeAttribute : Attribute
    {
        /// <summary>
        /// An empty list results when the attribute is applied with no arguments.
        /// </summary>
        public IList<ApplicationType> ApplicationTypes { get; private set; }

        public SupportedApplicationTypeAttribute(params ApplicationType[] applicationTypes)
        {
            // The array passed in is stored as-is, so fixed-size IList semantics apply: Add or
            // Remove throws.
            ApplicationTypes = applicationTypes;
        }
    }
}
