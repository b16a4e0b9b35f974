/*
 * Maps the platform RunningState to the unit assistant's EntityState.
 */
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.UnitAssistant.Interface.Entity
{
    public static class EntityStateExtensions
    {
        public static EntityState ToEntityState(this RunningState runningState)
        {
            switch (runningState)
            {
                case RunningState.Offline:
                    return EntityState.Unavailable;
                case RunningState.Warning:
                    return EntityState.Warning;
                case RunningState.Online:
                    return EntityState.Available;
                default:
                    // Any RunningState other than Offline, Warning and Online throws
                    // ArgumentException rather than falling back to a default state.
                    throw new ArgumentException($"Unexpected {nameof(RunningState)} value: {runningState}.");
            }
        }
    }
}
