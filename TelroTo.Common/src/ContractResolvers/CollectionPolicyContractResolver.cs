/*
 * Json.NET contract resolver that stops serializing any member whose IgnoreCollectionPolicy
 * attribute shares a flag with the policy passed in. Every other member keeps the default
 * contract.
 */
using TelroTo.Common.Attributes;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System.Linq;
using System.Reflection;

namespace TelroTo.Common.ContractResolvers
{
    public class CollectionPolicyContractResolver : DefaultContractResolver
    {
        private readonly CollectionPolicyFlags _collectionPolicy;

        public CollectionPolicyContractResolver(CollectionPolicyFlags collectionPolicy)
        {
            _collectionPolicy = collectionPolicy;
        }

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            // SingleOrDefault throws if a member carries more than one such attribute; with none
            // it gives null and the default property is returned.
            var attribute = member.GetCustomAttributes(typeof(IgnoreCollectionPolicyAttribute)).SingleOrDefault();

            if (attribute == null) return base.CreateProperty(member, memberSerialization);

            var collectionPolicyAttribute = attribute as IgnoreCollectionPolicyAttribute;

            if (collectionPolicyAttribute == null) return base.CreateProperty(member, memberSerialization);

            // Bitwise test: a policy of A|B with an attribute of B gives nonzero, so the member is
            // hidden. An attribute of C gives zero, so it serializes.
            if ((_collectionPolicy & collectionPolicyAttribute.CollectionPolicy) == 0)
                return base.CreateProperty(member, memberSerialization);

            var property = base.CreateProperty(member, memberSerialization);

            // We don't want to serialize it if it's marked as non collectible.
            property.ShouldSerialize = i => false;

            return property;
        }
    }
}
