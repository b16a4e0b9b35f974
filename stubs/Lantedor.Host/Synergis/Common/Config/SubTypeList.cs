// Stand-in for the host's list of an entity type's subtypes, as a set of entity types hands it out and takes it.
using System.Collections.Generic;

namespace Lantedor.Synergis.Common.Config
{
    public class SubTypeList : List<byte>
    {
        public SubTypeList()
        {
        }

        public SubTypeList(IEnumerable<byte> subTypes)
            : base(subTypes)
        {
        }

        public static implicit operator SubTypeList(byte[] subTypes) => new SubTypeList(subTypes ?? new byte[0]);
    }
}
