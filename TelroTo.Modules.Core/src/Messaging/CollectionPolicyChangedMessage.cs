using System;
using TelroTo.Common;
using TelroTo.Modules.Messages;

namespace TelroTo.Modules.Core.Messaging
{
    /// <summary>
    /// Published when the directory's data collection policy is seen to change.
    /// </summary>
    public class CollectionPolicyChangedMessage : IMessage
    {
        public CollectionPolicyChangedMessage(CollectionPolicy previousPolicy, CollectionPolicy collectionPolicy)
        {
            PreviousPolicy = previousPolicy;
            CollectionPolicy = collectionPolicy;
        }

        public Guid Id { get; } = Guid.NewGuid();
        public CollectionPolicy PreviousPolicy { get; }
        public CollectionPolicy CollectionPolicy { get; }
    }
}
