using System;
using Lantedor.UnitAssistant.Interface.Model;
using Lantedor.UnitAssistant.Interface.Persistence;

namespace Lantedor.UnitAssistant.Interface.Operation
{
    /// <summary>
    /// Represents a pending operation
    /// </summary>
    public class PendingOperation : IPersistedModel<PendingOperation>
    {
        /// <summary>
        /// Constructor of the pendingOperation
        /// </summary>
        /// <param name="id">The operation id</param>
        /// <param name="unitId">The id of the <see cref="IVideoUnit"/> on which the operation must be performed</param>
        /// <param name="type">The operation type</param>
        public PendingOperation(Guid id, Guid unitId, CommandType type)
        {
            // The id alone need not be unique; IsSameId compares both id and unit id.
            Id = id;
            UnitId = unitId;
            Type = type;
        }

        /// <summary>
        /// The setters are public for the same reason.
        /// </summary>
        private PendingOperation()
        {
            //For serializer/deserializer purpose
        }

        /// <summary>
        /// The operation id
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// The id of the <see cref="IVideoUnit"/> on which the operation must be performed
        /// </summary>
        public Guid UnitId { get; set; }

        /// <summary>
        /// The type of operation on the video unit
        /// </summary>
        public CommandType Type { get; set; }

        /// <summary>
        /// deep clones the entity
        /// </summary>
        public PendingOperation Clone()
        {
            // All members are value types, so copying them gives a full copy.
            return new PendingOperation(Id, UnitId, Type);
        }

        /// <summary>
        /// Returns true if the pendingOperation guid and unit guid are identical between two pending operation
        /// </summary>
        public bool IsSameId(PendingOperation other)
        {
            // Throws when other is null.
            return this.UnitId == other.UnitId && this.Id == other.Id;
        }
    }
}
