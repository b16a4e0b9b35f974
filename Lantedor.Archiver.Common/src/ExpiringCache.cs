/*
 * Remembers elements for a fixed duration after they are added and answers whether an equal
 * element was added within that window.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Lantedor.Diagnostics.Timing;
using Lantedor.Utils;

namespace Lantedor.Archiver.Common
{
    public class ExpiringCache<T>
    {
        private readonly TimeSpan m_expiryDuration;
        private readonly Queue<(DateTime eventTime, T element)> m_queue = new Queue<(DateTime eventTime, T element)>();

        public ExpiringCache(TimeSpan expiryDuration)
        {
            m_expiryDuration = expiryDuration;
        }

        public bool IsInCache(T element)
        {
            DateTime expirationTime = TimeEx.UtcNow - m_expiryDuration;

            // Entries are queued in insertion order, so expired ones sit at the front and pruning
            // stops at the first live entry; with 10 s, an element added 11 s ago is dropped.
            while (m_queue.Any() && m_queue.Peek().eventTime < expirationTime)
            {
                m_queue.Dequeue();
            }

            // Linear scan using Equals; duplicate entries may coexist.
            return m_queue.Any(e => e.element.Equals(element));
        }

        public void Add(T element)
        {
            m_queue.Enqueue((TimeEx.UtcNow, element));
        }

        public override string ToString()
        {
            var stringBuilder = new StringBuilder();
            foreach (var item in m_queue)
            {
                stringBuilder.AppendLine($"item:{item.element} expiration:{item.eventTime.ToLogTime()}");
            }

            return stringBuilder.ToString();
        }
    }
}
