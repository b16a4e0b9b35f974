/*
 * Defines a statistic identified by source, name and type. A base class gives value equality on
 * those three fields, and a generic subclass adds a mutable value. The value takes no part in
 * equality or hashing, so two statistics with the same identity but different values compare
 * equal.
 */
using System;
using Lantedor.Drawing;
using Lantedor.Network;
using Lantedor.Utils;

namespace Lantedor.Archiver.Common.Statistics 
{
    public interface IStatistic : IEquatable<IStatistic>
    {
        String Name { get; }
        String Source { get; }
        StatisticType Type { get; }
    }

    public class BaseStatistic : IStatistic 
    { 
        public String Name { get; private set; }
        public String Source { get; private set; }
        public StatisticType Type { get; private set; }

        public BaseStatistic(String source, String name, StatisticType type) 
        {
            Source = source;
            Name   = name;
            Type   = type;
        }

        public override bool Equals(object other)
        {
            // Any object that is not a BaseStatistic falls back to object's reference equality.
            return other is BaseStatistic ? Equals(other as BaseStatistic) : base.Equals(other);
        }

        public bool Equals(IStatistic other)
        {
            return Source == other.Source && Name == other.Name && Type == other.Type;
        }

        public override Int32 GetHashCode()
        {
            // Combines the same three fields that Equals uses, with XOR; a null Source or Name
            // throws a NullReferenceException here.
            return Source.GetHashCode()^Name.GetHashCode()^Type.GetHashCode();
        }
    }

	public class Statistic<T> : BaseStatistic 
    {
        public T Value { get; set; }

        public Statistic(String source, String name, StatisticType type, T value) : base(source, name, type) 
        {
            Value = value;
        }
	}
}
