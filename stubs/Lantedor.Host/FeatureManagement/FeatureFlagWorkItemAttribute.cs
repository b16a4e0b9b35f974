// Stand-in for the host platform's feature flags: the work item a flag belongs to.
using System;

namespace Lantedor.FeatureManagement
{
    [AttributeUsage(AttributeTargets.Property)]
    public class FeatureFlagWorkItemAttribute : Attribute
    {
        public FeatureFlagWorkItemAttribute(int workItem) { WorkItem = workItem; }

        public int WorkItem { get; }
    }
}
