/*
 * Carries a CollectionPolicyFlags value, so several policies can combine, e.g. Off | Anonymous =
 * 3.
 */
using System;

namespace TelroTo.Common.Attributes
{
    public class IgnoreCollectionPolicyAttribute : Attribute
    {
        public CollectionPolicyFlags CollectionPolicy { get; set; }

        public IgnoreCollectionPolicyAttribute(CollectionPolicyFlags collectionPolicy)
        {
            CollectionPolicy = collectionPolicy;
        }
    }
}
