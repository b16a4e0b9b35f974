/*
 * Bundles the guard collections for cardholder details, cardholder groups, cardholders, cardholder
 * parents and credentials into one object. Its fields are assigned only in the constructor, so
 * updates go through With, which builds a new instance.
 */
using System.Collections.Generic;
using System.Collections.Immutable;

namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    public class GuardsState
    {
        /// <summary>
        /// Every collection starts with no entries, so consumers can enumerate Empty without null
        /// checks.
        /// </summary>
        public static GuardsState Empty = new GuardsState(
            new System.Collections.Generic.Dictionary<uint, long>(),
            new long[0],
            new long[0],
            new int[0],
            System.Collections.Immutable.ImmutableDictionary<int, long[]>.Empty);

        public readonly Dictionary<uint, long> CardholderDetailsGuards;
        public readonly long[] CardholderGroupsGuards;
        public readonly long[] CardholderGuards;
        public readonly int[] CardholderParentsGuards;
        public readonly ImmutableDictionary<int, long[]> CredentialGuards;

        public GuardsState(Dictionary<uint, long> CardholderDetailsGuards, long[] CardholderGroupsGuards, long[] CardholderGuards, int[] CardholderParentsGuards, ImmutableDictionary<int, long[]> CredentialGuards)
        {
            this.CardholderDetailsGuards = CardholderDetailsGuards;
            this.CardholderGroupsGuards = CardholderGroupsGuards;
            this.CardholderGuards = CardholderGuards;
            this.CardholderParentsGuards = CardholderParentsGuards;
            this.CredentialGuards = CredentialGuards;
        }
        // copy
        public GuardsState With(Dictionary<uint, long> CardholderDetailsGuards = null, long[] CardholderGroupsGuards = null, long[] CardholderGuards = null, int[] CardholderParentsGuards = null, ImmutableDictionary<int, long[]> CredentialGuards = null)
        {
            // A null argument keeps the current field, so With can never set a field to null. The
            // new instance holds the same collection references rather than copies of them.
            return new GuardsState(
               CardholderDetailsGuards ?? this.CardholderDetailsGuards,
               CardholderGroupsGuards ?? this.CardholderGroupsGuards,
               CardholderGuards ?? this.CardholderGuards,
               CardholderParentsGuards ?? this.CardholderParentsGuards,
               CredentialGuards ?? this.CredentialGuards);
        }




    }
}
