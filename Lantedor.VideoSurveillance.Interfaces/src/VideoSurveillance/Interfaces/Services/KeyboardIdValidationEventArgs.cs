using System;
using System.Runtime.Serialization;

using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Serialization;

namespace Lantedor.VideoSurveillance.Interfaces.Services
{
    /// <summary>
    /// Event arguments class for keyboard id validation event.
    /// </summary>
    [DataContract]
    [BackwardCompatibilityIgnore(true)]
    public class KeyboardIdValidationEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>
        /// The id.
        /// </value>
        [DataMember]
        public uint Id { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is valid.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is valid; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsValid { get; set; }

        /// <summary>
        /// Gets or sets the type of the id to check.
        /// </summary>
        /// <value>
        /// The type of the id to check.
        /// </value>
        [DataMember]
        public EntityType TypeOfIdToCheck { get; set; }
        

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyboardIdValidationEventArgs"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="entityType">The type of entity id to validate.</param>
        public KeyboardIdValidationEventArgs(uint id, EntityType entityType)
        {
            // Id and type are set by the raiser. IsValid is the answer that a handler fills in.
            Id = id;
            TypeOfIdToCheck = entityType;
            // Starts as false, so an id stays invalid unless a handler confirms it.
            IsValid = false;
        }
    }
}
