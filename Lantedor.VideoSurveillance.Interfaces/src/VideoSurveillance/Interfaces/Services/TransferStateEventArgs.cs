using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.VideoSurveillance.Interfaces.Services
{
    /// <summary>
    /// This class contains information that the <see cref="ITransferManagerService"/>
    /// uses to communicate state changes between the <see cref="ITransferManagerCommunicator"/>.
    /// </summary>
    public sealed class TransferStateEventArgs : EventArgs
    {

        /// <summary>
        /// Gets or sets a list of transfer group states for any affected groups.
        /// </summary>
        public IList<TransferGroupState> TransferGroupStates { get; private set; }

        /// <summary>
        /// Gets collection of information about active transfers.
        /// </summary>
        public IList<TransferItemState> TransferItemStates { get; private set; }

        /// <summary>
        ///  Gets or sets the flag that tells the Agent to remove all previous states attached to this EventArgs
        /// </summary>
        /// <remarks>
        ///  This flag should only be set by the WorkUnit requesting the reset, which should generally happen when a Peer (Archiver)
        ///  went offline. It basicaly tells the agent that it should invalidate any cached state.
        /// </remarks>
        public bool RemoveAttachedStates { get; set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="TransferStateEventArgs" /> class.
        /// </summary>
        public TransferStateEventArgs()
        {
            // Both lists always exist, even when empty, so consumers can enumerate them without
            // checking for null.
            TransferGroupStates = new List<TransferGroupState>();
            TransferItemStates = new List<TransferItemState>();
            RemoveAttachedStates = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TransferStateEventArgs" /> class.
        /// </summary>
        /// <param name="transferGroupStates">The collection of archive transfer group states to transmit to the service.</param>
        public TransferStateEventArgs(IEnumerable<TransferGroupState> transferGroupStates)
        {
            // The input is copied into a new list, so the sender may reuse its own collection. A
            // null argument throws.
            TransferGroupStates = new List<TransferGroupState>(transferGroupStates);
            TransferItemStates = new List<TransferItemState>();
            // RemoveAttachedStates starts as false in every constructor. It must be set on purpose
            // to make receivers drop the states they have cached.
            RemoveAttachedStates = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TransferStateEventArgs" /> class.
        /// </summary>
        /// <param name="transferItemStates">The collection of archive transfer item states to transmit to the service.</param>
        public TransferStateEventArgs(IEnumerable<TransferItemState> transferItemStates)
        {
            TransferGroupStates = new List<TransferGroupState>();
            // An event carries either group states or item states from these constructors, never
            // both. The other list is left empty.
            TransferItemStates = new List<TransferItemState>(transferItemStates);
            RemoveAttachedStates = false;
        }
    }
    /// <summary>
    /// Event arguments for TransferRemoved
    /// </summary>
    public sealed class TransferRemovedEventArgs
    {
        /// <summary>
        /// Get the ids of transfer groups that have been removed.
        /// </summary>
        public IList<Guid> TransferGroupIds { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TransferRemovedEventArgs" /> class.
        /// </summary>
        /// <param name="transferGroupIds">The list of Ids of transfer group removed from the service</param>
        public TransferRemovedEventArgs(IEnumerable<Guid> transferGroupIds)
        {
            // The ids are copied, so later changes by the sender do not reach receivers. A null
            // argument throws.
            TransferGroupIds = new List<Guid>(transferGroupIds);
        }
    }
}
