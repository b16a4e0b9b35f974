using System;
using System.Collections.Generic;

namespace Lantedor.Media.Common
{
    /// <summary>
    /// Tagged union holding a value of one of its generic types.
    /// </summary>
    public abstract class Union<T1>
    {
        /// <summary>
        /// Each case calls only the delegate at its own position. A null delegate means that case
        /// is not handled: Eval gives default(T) and Do does nothing.
        /// </summary>
        public abstract T Eval<T>(Func<T1, T> f1 = null);
        public abstract void Do(Action<T1> f1 = null);

        /// <summary>
        /// Abstract so each case must supply value equality. The == operator treats two nulls as
        /// equal and a null left side as unequal to anything else; otherwise it calls these
        /// overrides.
        /// </summary>
        public abstract override bool Equals(object other);
        public abstract override int GetHashCode();

        /// <summary>Create a Union holding the given value</summary>
        public static Case1 Create(T1 t1) => new Case1(t1);

        /// <summary>
        /// This is the implicit cast that sets the appropriate entry in the Union
        /// based on the given content.
        /// </summary>
        public static implicit operator Union<T1>(T1 t1) => new Case1(t1);

        /// <summary>Equality operator</summary>
        public static bool operator ==(Union<T1> u1, Union<T1> u2) => ReferenceEquals(u1, u2) || (!ReferenceEquals(u1, null) && u1.Equals(u2));

        /// <summary>Different operator</summary>
        public static bool operator !=(Union<T1> u1, Union<T1> u2) => !(u1 == u2);
        #region Internal definition of the Union

        /// <summary>Do not use directly, types are used to restrict the features to exhaustive pattern matches</summary>
        protected Union() { }

        public sealed class Case1 : Union<T1>
        {
            // According to the guidelines, there shouldn't be properties
            // that can't be omitted until it has gone through a deprecation phase.
            // However, we are following the functional design pattern where the
            // type definition is the best way to express the definition.
            // Having a public or read-only property would give us extra flexibility
            // so we aren't required to go through the deprecation phase.
            public readonly T1 Item;

            /// <summary>
            /// A null Item is accepted here for reference and nullable types.
            /// </summary>
            public Case1(T1 item)
            {
                Item = item;
            }

            /// <summary>Pattern match with a return value, gives the default value when the matching function is not specified</summary>
            public override T Eval<T>(Func<T1, T> f1 = null) => f1 == null ? default(T) : f1(Item);
            /// <summary>Pattern match with no return value, optional functions</summary>
            public override void Do(Action<T1> f1 = null) { if (!(f1 is null)) f1(Item); }

            /// <summary>
            /// Items are compared with EqualityComparer&lt;T1&gt;.Default, so two null Items are
            /// equal and a null other is never equal.
            /// </summary>
            public bool Equals(Case1 other) => !ReferenceEquals(other, null) && EqualityComparer<T1>.Default.Equals(Item, other.Item);
            /// <summary>
            /// The as cast yields null for any object that is not a Case1, so those objects always
            /// compare unequal.
            /// </summary>
            public override bool Equals(object other) => Equals(other as Case1);
            /// <summary>
            /// The item is hashed with the same default comparer Equals uses, so a null Item is
            /// accepted here too.
            /// </summary>
            public override int GetHashCode() => EqualityComparer<T1>.Default.GetHashCode(Item);
            /// <summary>
            /// Prints the type name and the item: an int 5 gives "Int32 { 5 } " with a trailing
            /// space, and a null Item prints as nothing.
            /// </summary>
            public override string ToString() => typeof(T1).Name + " { " + Item + " } ";
        }
        #endregion
    }

    /// <summary>
    /// Tagged union holding a value of one of its generic types.
    /// </summary>
    public abstract class Union<T1, T2>
    {
        /// <summary>
        /// The delegate used depends only on the case held. Case1 calls f1 and Case2 calls f2; the
        /// other argument is ignored even when given.
        /// </summary>
        public abstract T Eval<T>(Func<T1, T> f1 = null, Func<T2, T> f2 = null);
        public abstract void Do(Action<T1> f1 = null, Action<T2> f2 = null);

        /// <summary>
        /// Equality never crosses cases, so == holds only between two instances of the same case
        /// with equal items.
        /// </summary>
        public abstract override bool Equals(object other);
        public abstract override int GetHashCode();

        /// <summary>Create a Union holding the given value</summary>
        public static Case1 Create(T1 t1) => new Case1(t1);
        /// <summary>Create a Union holding the given value</summary>
        public static Case2 Create(T2 t2) => new Case2(t2);

        /// <summary>
        /// This is the implicit cast that sets the appropriate entry in the Union
        /// based on the given content.
        /// </summary>
        public static implicit operator Union<T1, T2>(T1 t1) => new Case1(t1);
        /// <summary>
        /// This is the implicit cast that sets the appropriate entry in the Union
        /// based on the given content.
        /// </summary>
        public static implicit operator Union<T1, T2>(T2 t2) => new Case2(t2);

        /// <summary>Equality operator</summary>
        public static bool operator ==(Union<T1, T2> u1, Union<T1, T2> u2) => ReferenceEquals(u1, u2) || (!ReferenceEquals(u1, null) && u1.Equals(u2));

        /// <summary>Different operator</summary>
        public static bool operator !=(Union<T1, T2> u1, Union<T1, T2> u2) => !(u1 == u2);
        #region Internal definition of the Union

        /// <summary>Do not use directly, types are used to restrict the features to exhaustive pattern matches</summary>
        protected Union() { }

        /// <summary>
        /// When T1 and T2 are the same type, the Create overloads and implicit conversions are
        /// ambiguous at the call site. Construct Case1 or Case2 directly instead.
        /// </summary>
        public sealed class Case1 : Union<T1, T2>
        {
            // According to the guidelines, there shouldn't be properties
            // that can't be omitted until it has gone through a deprecation phase.
            // However, we are following the functional design pattern where the
            // type definition is the best way to express the definition.
            // Having a public or read-only property would give us extra flexibility
            // so we aren't required to go through the deprecation phase.
            public readonly T1 Item;

            public Case1(T1 item)
            {
                Item = item;
            }

            /// <summary>Pattern match with a return value, gives the default value when the matching function is not specified</summary>
            public override T Eval<T>(Func<T1, T> f1 = null, Func<T2, T> f2 = null) => f1 == null ? default(T) : f1(Item);
            /// <summary>Pattern match with no return value, optional functions</summary>
            public override void Do(Action<T1> f1 = null, Action<T2> f2 = null) { if (!(f1 is null)) f1(Item); }

            /// <summary>
            /// A Case1 and a Case2 are never equal, even with equal items of the same type, because
            /// each Equals(object) casts only to its own case.
            /// </summary>
            public bool Equals(Case1 other) => !ReferenceEquals(other, null) && EqualityComparer<T1>.Default.Equals(Item, other.Item);
            public override bool Equals(object other) => Equals(other as Case1);
            /// <summary>
            /// A null Item is hashed in the same way as in the single-type union.
            /// </summary>
            public override int GetHashCode() => EqualityComparer<T1>.Default.GetHashCode(Item);
            public override string ToString() => typeof(T1).Name + " { " + Item + " } ";
        }
        /// <summary>
        /// Holds the T2 value; its Eval and Do read only f2.
        /// </summary>
        public sealed class Case2 : Union<T1, T2>
        {
            // According to the guidelines, there shouldn't be properties
            // that can't be omitted until it has gone through a deprecation phase.
            // However, we are following the functional design pattern where the
            // type definition is the best way to express the definition.
            // Having a public or read-only property would give us extra flexibility
            // so we aren't required to go through the deprecation phase.
            public readonly T2 Item;

            public Case2(T2 item)
            {
                Item = item;
            }

            /// <summary>Pattern match with a return value, gives the default value when the matching function is not specified</summary>
            public override T Eval<T>(Func<T1, T> f1 = null, Func<T2, T> f2 = null) => f2 == null ? default(T) : f2(Item);
            /// <summary>Pattern match with no return value, optional functions</summary>
            public override void Do(Action<T1> f1 = null, Action<T2> f2 = null) { if (!(f2 is null)) f2(Item); }

            /// <summary>
            /// Items are compared with EqualityComparer&lt;T2&gt;.Default, so null Items are
            /// handled here but not in GetHashCode.
            /// </summary>
            public bool Equals(Case2 other) => !ReferenceEquals(other, null) && EqualityComparer<T2>.Default.Equals(Item, other.Item);
            public override bool Equals(object other) => Equals(other as Case2);
            public override int GetHashCode() => EqualityComparer<T2>.Default.GetHashCode(Item);
            public override string ToString() => typeof(T2).Name + " { " + Item + " } ";
        }
        #endregion
    }

    /// <summary>
    /// Tagged union holding a value of one of its generic types.
    /// </summary>
    public abstract class Union<T1, T2, T3>
    {
        /// <summary>
        /// Named arguments let unhandled cases be left out. u.Eval(f2: s =&gt; s.Length) returns
        /// default(T) whenever u holds a Case1 or a Case3.
        /// </summary>
        public abstract T Eval<T>(Func<T1, T> f1 = null, Func<T2, T> f2 = null, Func<T3, T> f3 = null);
        public abstract void Do(Action<T1> f1 = null, Action<T2> f2 = null, Action<T3> f3 = null);

        /// <summary>
        /// Each case compares only with its own case; == delegates here after its reference and
        /// null checks.
        /// </summary>
        public abstract override bool Equals(object other);
        public abstract override int GetHashCode();

        /// <summary>Create a Union holding the given value</summary>
        public static Case1 Create(T1 t1) => new Case1(t1);
        /// <summary>Create a Union holding the given value</summary>
        public static Case2 Create(T2 t2) => new Case2(t2);
        /// <summary>Create a Union holding the given value</summary>
        public static Case3 Create(T3 t3) => new Case3(t3);

        /// <summary>
        /// This is the implicit cast that sets the appropriate entry in the Union
        /// based on the given content.
        /// </summary>
        public static implicit operator Union<T1, T2, T3>(T1 t1) => new Case1(t1);
        /// <summary>
        /// This is the implicit cast that sets the appropriate entry in the Union
        /// based on the given content.
        /// </summary>
        public static implicit operator Union<T1, T2, T3>(T2 t2) => new Case2(t2);
        /// <summary>
        /// This is the implicit cast that sets the appropriate entry in the Union
        /// based on the given content.
        /// </summary>
        public static implicit operator Union<T1, T2, T3>(T3 t3) => new Case3(t3);

        /// <summary>Equality operator</summary>
        public static bool operator ==(Union<T1, T2, T3> u1, Union<T1, T2, T3> u2) => ReferenceEquals(u1, u2) || (!ReferenceEquals(u1, null) && u1.Equals(u2));

        /// <summary>Different operator</summary>
        public static bool operator !=(Union<T1, T2, T3> u1, Union<T1, T2, T3> u2) => !(u1 == u2);
        #region Internal definition of the Union

        /// <summary>Do not use directly, types are used to restrict the features to exhaustive pattern matches</summary>
        protected Union() { }

        /// <summary>
        /// With any two of T1, T2 and T3 the same type, Create and the implicit conversions for
        /// those types are ambiguous. Construct the case class directly.
        /// </summary>
        public sealed class Case1 : Union<T1, T2, T3>
        {
            // According to the guidelines, there shouldn't be properties
            // that can't be omitted until it has gone through a deprecation phase.
            // However, we are following the functional design pattern where the
            // type definition is the best way to express the definition.
            // Having a public or read-only property would give us extra flexibility
            // so we aren't required to go through the deprecation phase.
            public readonly T1 Item;

            public Case1(T1 item)
            {
                Item = item;
            }

            /// <summary>Pattern match with a return value, gives the default value when the matching function is not specified</summary>
            public override T Eval<T>(Func<T1, T> f1 = null, Func<T2, T> f2 = null, Func<T3, T> f3 = null) => f1 == null ? default(T) : f1(Item);
            /// <summary>Pattern match with no return value, optional functions</summary>
            public override void Do(Action<T1> f1 = null, Action<T2> f2 = null, Action<T3> f3 = null) { if (!(f1 is null)) f1(Item); }

            public bool Equals(Case1 other) => !ReferenceEquals(other, null) && EqualityComparer<T1>.Default.Equals(Item, other.Item);
            public override bool Equals(object other) => Equals(other as Case1);
            /// <summary>
            /// A null Item is hashed by the default comparer, so any case can be used as a hash key.
            /// </summary>
            public override int GetHashCode() => EqualityComparer<T1>.Default.GetHashCode(Item);
            public override string ToString() => typeof(T1).Name + " { " + Item + " } ";
        }
        /// <summary>
        /// Holds the T2 value; Eval and Do read only f2.
        /// </summary>
        public sealed class Case2 : Union<T1, T2, T3>
        {
            // According to the guidelines, there shouldn't be properties
            // that can't be omitted until it has gone through a deprecation phase.
            // However, we are following the functional design pattern where the
            // type definition is the best way to express the definition.
            // Having a public or read-only property would give us extra flexibility
            // so we aren't required to go through the deprecation phase.
            public readonly T2 Item;

            public Case2(T2 item)
            {
                Item = item;
            }

            /// <summary>Pattern match with a return value, gives the default value when the matching function is not specified</summary>
            public override T Eval<T>(Func<T1, T> f1 = null, Func<T2, T> f2 = null, Func<T3, T> f3 = null) => f2 == null ? default(T) : f2(Item);
            /// <summary>Pattern match with no return value, optional functions</summary>
            public override void Do(Action<T1> f1 = null, Action<T2> f2 = null, Action<T3> f3 = null) { if (!(f2 is null)) f2(Item); }

            public bool Equals(Case2 other) => !ReferenceEquals(other, null) && EqualityComparer<T2>.Default.Equals(Item, other.Item);
            public override bool Equals(object other) => Equals(other as Case2);
            public override int GetHashCode() => EqualityComparer<T2>.Default.GetHashCode(Item);
            public override string ToString() => typeof(T2).Name + " { " + Item + " } ";
        }
        /// <summary>
        /// Holds the T3 value; Eval and Do read only f3.
        /// </summary>
        public sealed class Case3 : Union<T1, T2, T3>
        {
            // According to the guidelines, there shouldn't be properties
            // that can't be omitted until it has gone through a deprecation phase.
            // However, we are following the functional design pattern where the
            // type definition is the best way to express the definition.
            // Having a public or read-only property would give us extra flexibility
            // so we aren't required to go through the deprecation phase.
            public readonly T3 Item;

            public Case3(T3 item)
            {
                Item = item;
            }

            /// <summary>Pattern match with a return value, gives the default value when the matching function is not specified</summary>
            public override T Eval<T>(Func<T1, T> f1 = null, Func<T2, T> f2 = null, Func<T3, T> f3 = null) => f3 == null ? default(T) : f3(Item);
            /// <summary>Pattern match with no return value, optional functions</summary>
            public override void Do(Action<T1> f1 = null, Action<T2> f2 = null, Action<T3> f3 = null) { if (!(f3 is null)) f3(Item); }

            /// <summary>
            /// EqualityComparer&lt;T3&gt;.Default treats two null Items as equal; a Case1 or Case2
            /// with an equal item is still unequal.
            /// </summary>
            public bool Equals(Case3 other) => !ReferenceEquals(other, null) && EqualityComparer<T3>.Default.Equals(Item, other.Item);
            public override bool Equals(object other) => Equals(other as Case3);
            public override int GetHashCode() => EqualityComparer<T3>.Default.GetHashCode(Item);
            public override string ToString() => typeof(T3).Name + " { " + Item + " } ";
        }
        #endregion
    }

    /// <summary>
    /// Tagged union holding a value of one of its generic types.
    /// </summary>
    public abstract class Union<T1, T2, T3, T4>
    {
        /// <summary>
        /// Every case overrides these with all four delegates in the same order, so a position here
        /// must keep matching the case that reads it.
        /// </summary>
        public abstract T Eval<T>(Func<T1, T> f1 = null, Func<T2, T> f2 = null, Func<T3, T> f3 = null, Func<T4, T> f4 = null);
        public abstract void Do(Action<T1> f1 = null, Action<T2> f2 = null, Action<T3> f3 = null, Action<T4> f4 = null);

        /// <summary>
        /// Equality never crosses cases; two unions are equal only when they hold the same case
        /// with equal items.
        /// </summary>
        public abstract override bool Equals(object other);
        public abstract override int GetHashCode();

        /// <summary>Create a Union holding the given value</summary>
        public static Case1 Create(T1 t1) => new Case1(t1);
        /// <summary>Create a Union holding the given value</summary>
        public static Case2 Create(T2 t2) => new Case2(t2);
        /// <summary>Create a Union holding the given value</summary>
        public static Case3 Create(T3 t3) => new Case3(t3);
        /// <summary>Create a Union holding the given value</summary>
        public static Case4 Create(T4 t4) => new Case4(t4);

        /// <summary>
        /// This is the implicit cast that sets the appropriate entry in the Union
        /// based on the given content.
        /// </summary>
        public static implicit operator Union<T1, T2, T3, T4>(T1 t1) => new Case1(t1);
        /// <summary>
        /// This is the implicit cast that sets the appropriate entry in the Union
        /// based on the given content.
        /// </summary>
        public static implicit operator Union<T1, T2, T3, T4>(T2 t2) => new Case2(t2);
        /// <summary>
        /// This is the implicit cast that sets the appropriate entry in the Union
        /// based on the given content.
        /// </summary>
        public static implicit operator Union<T1, T2, T3, T4>(T3 t3) => new Case3(t3);
        /// <summary>
        /// This is the implicit cast that sets the appropriate entry in the Union
        /// based on the given content.
        /// </summary>
        public static implicit operator Union<T1, T2, T3, T4>(T4 t4) => new Case4(t4);

        /// <summary>Equality operator</summary>
        public static bool operator ==(Union<T1, T2, T3, T4> u1, Union<T1, T2, T3, T4> u2) => ReferenceEquals(u1, u2) || (!ReferenceEquals(u1, null) && u1.Equals(u2));

        /// <summary>Different operator</summary>
        public static bool operator !=(Union<T1, T2, T3, T4> u1, Union<T1, T2, T3, T4> u2) => !(u1 == u2);
        #region Internal definition of the Union

        /// <summary>Do not use directly, types are used to restrict the features to exhaustive pattern matches</summary>
        protected Union() { }

        /// <summary>
        /// If two of the four type arguments are the same type, Create and the implicit conversions
        /// for them are ambiguous. Use the case constructors.
        /// </summary>
        public sealed class Case1 : Union<T1, T2, T3, T4>
        {
            // According to the guidelines, there shouldn't be properties
            // that can't be omitted until it has gone through a deprecation phase.
            // However, we are following the functional design pattern where the
            // type definition is the best way to express the definition.
            // Having a public or read-only property would give us extra flexibility
            // so we aren't required to go through the deprecation phase.
            public readonly T1 Item;

            public Case1(T1 item)
            {
                Item = item;
            }

            /// <summary>Pattern match with a return value, gives the default value when the matching function is not specified</summary>
            public override T Eval<T>(Func<T1, T> f1 = null, Func<T2, T> f2 = null, Func<T3, T> f3 = null, Func<T4, T> f4 = null) => f1 == null ? default(T) : f1(Item);
            /// <summary>Pattern match with no return value, optional functions</summary>
            public override void Do(Action<T1> f1 = null, Action<T2> f2 = null, Action<T3> f3 = null, Action<T4> f4 = null) { if (!(f1 is null)) f1(Item); }

            public bool Equals(Case1 other) => !ReferenceEquals(other, null) && EqualityComparer<T1>.Default.Equals(Item, other.Item);
            public override bool Equals(object other) => Equals(other as Case1);
            /// <summary>
            /// A null Item is hashed by the default comparer, as Equals accepts it.
            /// </summary>
            public override int GetHashCode() => EqualityComparer<T1>.Default.GetHashCode(Item);
            public override string ToString() => typeof(T1).Name + " { " + Item + " } ";
        }
        /// <summary>
        /// Holds the T2 value; Eval and Do read only f2.
        /// </summary>
        public sealed class Case2 : Union<T1, T2, T3, T4>
        {
            // According to the guidelines, there shouldn't be properties
            // that can't be omitted until it has gone through a deprecation phase.
            // However, we are following the functional design pattern where the
            // type definition is the best way to express the definition.
            // Having a public or read-only property would give us extra flexibility
            // so we aren't required to go through the deprecation phase.
            public readonly T2 Item;

            public Case2(T2 item)
            {
                Item = item;
            }

            /// <summary>Pattern match with a return value, gives the default value when the matching function is not specified</summary>
            public override T Eval<T>(Func<T1, T> f1 = null, Func<T2, T> f2 = null, Func<T3, T> f3 = null, Func<T4, T> f4 = null) => f2 == null ? default(T) : f2(Item);
            /// <summary>Pattern match with no return value, optional functions</summary>
            public override void Do(Action<T1> f1 = null, Action<T2> f2 = null, Action<T3> f3 = null, Action<T4> f4 = null) { if (!(f2 is null)) f2(Item); }

            public bool Equals(Case2 other) => !ReferenceEquals(other, null) && EqualityComparer<T2>.Default.Equals(Item, other.Item);
            public override bool Equals(object other) => Equals(other as Case2);
            public override int GetHashCode() => EqualityComparer<T2>.Default.GetHashCode(Item);
            public override string ToString() => typeof(T2).Name + " { " + Item + " } ";
        }
        /// <summary>
        /// Holds the T3 value; Eval and Do read only f3.
        /// </summary>
        public sealed class Case3 : Union<T1, T2, T3, T4>
        {
            // According to the guidelines, there shouldn't be properties
            // that can't be omitted until it has gone through a deprecation phase.
            // However, we are following the functional design pattern where the
            // type definition is the best way to express the definition.
            // Having a public or read-only property would give us extra flexibility
            // so we aren't required to go through the deprecation phase.
            public readonly T3 Item;

            public Case3(T3 item)
            {
                Item = item;
            }

            /// <summary>Pattern match with a return value, gives the default value when the matching function is not specified</summary>
            public override T Eval<T>(Func<T1, T> f1 = null, Func<T2, T> f2 = null, Func<T3, T> f3 = null, Func<T4, T> f4 = null) => f3 == null ? default(T) : f3(Item);
            /// <summary>Pattern match with no return value, optional functions</summary>
            public override void Do(Action<T1> f1 = null, Action<T2> f2 = null, Action<T3> f3 = null, Action<T4> f4 = null) { if (!(f3 is null)) f3(Item); }

            public bool Equals(Case3 other) => !ReferenceEquals(other, null) && EqualityComparer<T3>.Default.Equals(Item, other.Item);
            public override bool Equals(object other) => Equals(other as Case3);
            public override int GetHashCode() => EqualityComparer<T3>.Default.GetHashCode(Item);
            public override string ToString() => typeof(T3).Name + " { " + Item + " } ";
        }
        /// <summary>
        /// Holds the T4 value; Eval and Do read only f4.
        /// </summary>
        public sealed class Case4 : Union<T1, T2, T3, T4>
        {
            // According to the guidelines, there shouldn't be properties
            // that can't be omitted until it has gone through a deprecation phase.
            // However, we are following the functional design pattern where the
            // type definition is the best way to express the definition.
            // Having a public or read-only property would give us extra flexibility
            // so we aren't required to go through the deprecation phase.
            public readonly T4 Item;

            public Case4(T4 item)
            {
                Item = item;
            }

            /// <summary>Pattern match with a return value, gives the default value when the matching function is not specified</summary>
            public override T Eval<T>(Func<T1, T> f1 = null, Func<T2, T> f2 = null, Func<T3, T> f3 = null, Func<T4, T> f4 = null) => f4 == null ? default(T) : f4(Item);
            /// <summary>Pattern match with no return value, optional functions</summary>
            public override void Do(Action<T1> f1 = null, Action<T2> f2 = null, Action<T3> f3 = null, Action<T4> f4 = null) { if (!(f4 is null)) f4(Item); }

            public bool Equals(Case4 other) => !ReferenceEquals(other, null) && EqualityComparer<T4>.Default.Equals(Item, other.Item);
            public override bool Equals(object other) => Equals(other as Case4);
            public override int GetHashCode() => EqualityComparer<T4>.Default.GetHashCode(Item);
            /// <summary>
            /// For a generic item type the name keeps its arity suffix, such as "List`1", since
            /// Type.Name is used rather than a formatted name.
            /// </summary>
            public override string ToString() => typeof(T4).Name + " { " + Item + " } ";
        }
        #endregion
    }
}
