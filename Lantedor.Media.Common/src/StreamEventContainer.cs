using System;
using System.Collections.Generic;
using System.Linq;

using Lantedor.Memory;
using Lantedor.Utils;
using Lantedor.VideoSurveillance.Common.Definitions;

namespace Lantedor.Media.Common
{
    /// <summary>
    /// A container to which we can attach a StreamInfo and message.
    /// </summary>
    public class StreamEventContainer : ReferenceCountedBase, ISinkData
    {
        /// <summary>
        /// This list is filled once in the constructor and is never null afterwards.
        /// </summary>
        private readonly IReadOnlyList<IStreamEvent> m_messages;

        /// <summary>
        /// Frame kind reported for this container.
        /// </summary>
        public FrameKind FrameKind => FrameKind.SchemaOnly | FrameKind.MetadataOnly | FrameKind.NotSpecial;

        /// <summary>
        /// Not a key frame, but can be considered one by some consumers.
        /// </summary>
        public bool IsKeyFrame => false;

        /// <summary>
        /// It's Aggregate Otherdata (message kind of data).
        /// </summary>
        public CommonDataKind Kind => CommonDataKind.AggregateOtherData;

        /// <summary>
        /// Generation is signed onto this element. Anyone processing it must propagate within the 
        /// messages contained.
        /// </summary>
        public Generation Generation { get; set; }

        /// <summary>
        /// Available from <see cref="ISinkData"/> and <see cref="IGopContent"/>
        /// </summary>
        public DateTime Timestamp { get; set; }

        /// <summary>
        /// Use this constructor to specify the messages that are included in this container.
        /// </summary>
        /// <param name="time">The GOP or sink time.</param>
        /// <param name="generation">Generation supplied by producer.</param>
        /// <param name="messages">Messages included in container.</param>
        public StreamEventContainer(DateTime time, Generation generation, params IStreamEvent[] messages) : this(time, generation, (IEnumerable<IStreamEvent>)messages)
        { }

        /// <summary>
        /// Use this constructor to specify the messages.
        /// </summary>
        /// <param name="time"></param>
        /// <param name="generation"></param>
        /// <param name="messages"></param>
        public StreamEventContainer(DateTime time, Generation generation, IEnumerable<IStreamEvent> messages)
        {
            Timestamp = time;
            Generation = generation;
            // ToList copies the sequence, so later changes to the caller's collection are not
            // seen. A null sequence throws ArgumentNullException.
            m_messages = messages.ToList();
        }

        /// <summary>
        /// Reports the time and messages to the text
        /// </summary>
        /// <returns>Logging safe info.</returns>
        public override string ToString()
        {
            return $"{Timestamp.ToLogTime()} messages: {m_messages.StringJoin(", ")}";
        }

        /// <summary>
        /// Verify if this container contains a message of the given type.
        /// </summary>
        /// <typeparam name="TMessage">The type of the messages to lookup.</typeparam>
        /// <returns><value>true</value> if at least one message of the type is defined.</returns>
        public bool HasMessage<TMessage>() where TMessage : class, IStreamEvent
        {
            var message = GetMessage<TMessage>();
            // The lookup is by runtime type, so a message of a type derived from TMessage also
            // counts.
            return !Equals(message, null);
        }

        /// <summary>
        /// Retrieve the first message of the given type found if any.
        /// </summary>
        /// <typeparam name="TMessage">The type of the messages to lookup.</typeparam>
        /// <returns>The message if any or null.</returns>
        public TMessage GetMessage<TMessage>() where TMessage : class, IStreamEvent
        {
            // Returns the first match in insertion order. Later messages of the same type can only
            // be reached through GetMessages.
            return m_messages.OfType<TMessage>().FirstOrDefault();
        }

        /// <summary>
        /// Returns all messages from this container.
        /// </summary>
        /// <returns>All messages from this container.</returns>
        public IReadOnlyList<IStreamEvent> GetMessages()
        {
            // The list is set in every constructor, so this returns the stored list itself.
            return m_messages ?? new List<IStreamEvent>();
        }
    }

}
