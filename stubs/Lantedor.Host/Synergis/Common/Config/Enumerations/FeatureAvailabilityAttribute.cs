// Stand-in for the host platform's Lantedor.Synergis.Common.Config.Enumerations.FeatureAvailabilityAttribute (the licensed features, as GUID strings, a type or member needs).
using System;

namespace Lantedor.Synergis.Common.Config.Enumerations
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
    public class FeatureAvailabilityAttribute : Attribute
    {
        public FeatureAvailabilityAttribute(params string[] features)
        {
            Features = features ?? new string[0];
        }

        public string[] Features { get; }
    }
}
