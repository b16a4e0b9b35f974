using System;
using System.Collections.Generic;

namespace Lantedor.Archiver.Common.EventArgs
{
    /// <summary>
    /// Groups all the information for the MastershipChanged callback.
    /// This object is a list of all the entities that changed.
    /// </summary>
    public class MastershipnessChangedExEventArgs : System.EventArgs
    {
        /// <summary>
        /// Information about the entities.
        /// </summary>
        /// <value>The entities changes.</value>
        public Dictionary<Guid, EntityChange> EntitiesChanges { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:MastershipnessChangedExEventArgs"/> class.
        /// </summary>
        /// <param name="changes">The changes.</param>
        public MastershipnessChangedExEventArgs(Dictionary<Guid, EntityChange> changes)
        {
            // The dictionary is kept by reference, so later changes by the caller show through
            // EntitiesChanges.
            EntitiesChanges = changes;
        }

        /// <summary>
        /// Represents a modification of the entity
        /// </summary>
        public class EntityChange
        {
            /// <summary>
            /// Gets or sets the entity's unique identifier.
            /// </summary>
            /// <value>The entity unique identifier.</value>
            public Guid EntityGuid { get; set; }

            /// <summary>
            /// Gets or sets the current master agent.
            /// </summary>
            /// <value>The current master agent.</value>
            public Guid CurrentMasterAgent { get; set; }

            /// <summary>
            /// Gets or sets the primary agent.
            /// </summary>
            /// <value>The primary agent.</value>
            public Guid PrimaryAgent { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether this <see cref="T:EntityChange"/> is running.
            /// </summary>
            /// <value><c>true</c> if running; otherwise, <c>false</c>.</value>
            public bool EntityRunning { get; set; }
        }
    }
}
