// Stand-in for the host platform's attribute that ties a member to features (available when one of them is).
using System;

namespace Lantedor.Synergis.Common.Enumerations
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class FeatureAvailabilityAttribute : Attribute
    {
        public FeatureAvailabilityAttribute(params string[] features)
        {
            Features = features;
        }

        /// <summary>The features' Guids as text.</summary>
        public string[] Features { get; }
    }
}
