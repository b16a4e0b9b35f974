/*
 * Immutable value holding a cardholder's Guid and name; ToString prints the name followed by the
 * Guid in parentheses.
 */
using System;

namespace Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization
{
    /// <summary>
    /// A cardholder as a synchronisation sends it.
    /// </summary>
    public class Cardholder
    {
        public Cardholder(Guid entityGuid, string name)
        {
            EntityGuid = entityGuid;
            Name = name;
        }

        public Guid EntityGuid { get; }

        public string Name { get; }

        public override string ToString() => $"Cardholder {Name} ({EntityGuid})";
    }
}
