using System;

namespace Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization
{
    /// <summary>
    /// An interface module the host owns and configures on the unit, as a synchronisation sends it.
    /// </summary>
    public class InterfaceModule
    {
        public InterfaceModule(Guid entityGuid, string name)
        {
            EntityGuid = entityGuid;
            Name = name;
        }

        public Guid EntityGuid { get; }

        public string Name { get; }

        public override string ToString() => $"InterfaceModule {Name} ({EntityGuid})";
    }
}
