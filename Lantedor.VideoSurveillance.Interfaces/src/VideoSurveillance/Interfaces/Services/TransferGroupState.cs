using System;

using Lantedor.VideoSurveillance.Common.Enumerations;

namespace Lantedor.VideoSurveillance.Interfaces.Services
{
    /// <summary>
    /// All information that can be known at a moment in time of an archive transfer group.
    /// </summary>
    public sealed class TransferGroupState : TransferState
    {
        /// <summary>
        /// Gets or sets the name of transfer group.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the next start time of transfer.
        /// </summary>
        public DateTime NextTransferStart { get; set; }

        /// <summary>
        /// Gets or sets the Id to the user who requested a transfer action for this group.
        /// </summary>
        public Guid RequestingUser { get; set; }

        /// <summary>
        /// Gets or sets the transfer group type.
        /// </summary>
        public TransferGroupType Type { get; set; }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            // The log line shows only the group fields. The status and progress inherited from
            // TransferState are left out.
            return $"Name : {Name} Type : {Type} NextTransferStart : {Utils.Utilities.ToLogTime(NextTransferStart)} RequestingUser : {RequestingUser}";
        }
    }
}
