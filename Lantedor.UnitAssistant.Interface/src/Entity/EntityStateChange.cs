/*
 * Immutable record of one entity's transition from a previous EntityState to a current one.
 */
using System;

namespace Lantedor.UnitAssistant.Interface.Entity
{
    public class EntityStateChange
    {
        public EntityStateChange(Guid entityGuid, EntityState previousState, EntityState currentState)
        {
            EntityGuid = entityGuid;
            PreviousState = previousState;
            CurrentState = currentState;
        }

        public Guid EntityGuid { get; }
        public EntityState PreviousState { get; }
        public EntityState CurrentState { get; }
    }
}
