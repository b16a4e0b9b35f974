using System;

namespace Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization
{
    /// <summary>
    /// A cardholder group as a synchronisation sends it.
    /// </summary>
    public class CardholderGroup
    {
        public CardholderGroup(Guid entityGuid, string name)
        {
            EntityGuid = entityGuid;
            Name = name;
        }

        public Guid EntityGuid { get; }

        public string Name { get; }

        /// <summary>
        /// The version of the group as the unit keeps it: a hash of what is sent of it, so that a group whose
        /// guard matches the unit's need not be sent again.
        /// </summary>
        public string Guard
        {
            get
            {
                using (var sha = System.Security.Cryptography.SHA1.Create())
                {
                    var bytes = sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(EntityGuid.ToString("D") + "|" + Name));
                    return System.BitConverter.ToString(bytes).Replace("-", string.Empty);
                }
            }
        }

        public override string ToString() => $"CardholderGroup {Name} ({EntityGuid})";
    }
}
