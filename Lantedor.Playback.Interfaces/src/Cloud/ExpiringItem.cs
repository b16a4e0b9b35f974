/*
 * Pairs a value with a TimeSpan lifetime in an immutable struct that deconstructs to (item,
 * duration). A static helper builds one from two arguments or from a tuple, so the generic type is
 * inferred.
 */
using System;

namespace Lantedor.Playback.Interfaces.Cloud
{
    public readonly struct ExpiringItem<TValue>
    {
        public readonly TValue Item;

        /// <summary>
        /// A span rather than an absolute expiry time; the struct holds no start instant.
        /// </summary>
        public readonly TimeSpan Duration;

        public ExpiringItem(TValue item, TimeSpan duration)
        {
            Item = item;
            Duration = duration;
        }

        public void Deconstruct(out TValue item, out TimeSpan duration)
        {
            item = Item;
            duration = Duration;
        }
    }

    public static class ExpiringItem
    {
        public static ExpiringItem<TValue> Build<TValue>(TValue item, TimeSpan duration)
        {
            return new ExpiringItem<TValue>(item, duration);
        }

        public static ExpiringItem<TValue> Build<TValue>((TValue Item1, TimeSpan Item2) valueTuple)
        {
            return new ExpiringItem<TValue>(valueTuple.Item1, valueTuple.Item2);
        }
    }
}
