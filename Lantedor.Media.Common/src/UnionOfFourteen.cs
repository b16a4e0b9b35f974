/*
 * Holds a value that is exactly one of fourteen possible types, each kept in its own nested case
 * class derived from the abstract base. Values come in through the static Create overloads, which
 * return the specific case. They also come in through implicit conversions, which pick the case
 * from the compile-time type of the source expression. Callers read a value with Eval, which
 * returns a result, or Do, which runs side effects; both take one optional delegate per slot, and
 * each nested case calls only the delegate for its own slot. Two values are equal only when they
 * are the same case holding equal items.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Lantedor.Media.Common
{
    /// <summary>
    /// The base declares the dispatch methods and makes every concrete subclass supply Equals and
    /// GetHashCode. It holds no state of its own, so each case's single Item field is the whole
    /// value.
    /// </summary>
    public abstract class
        Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14>
    {
        /// <summary>
        /// Holds a T1 value. It answers only to the f1 delegate of Eval and Do and ignores the
        /// other thirteen.
        /// </summary>
        public sealed class Case1
            : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14>
        {
            /// <summary>
            /// Set once by the constructor and readonly afterwards. If T1 is a mutable reference
            /// type, the object it points to can still change, and that changes what Equals and
            /// GetHashCode return.
            /// </summary>
            public readonly T1 Item;
            /// <summary>
            /// Stores the item as given, with no null check, so a reference or nullable T1 case can
            /// hold null. Equals, GetHashCode and ToString below all handle a null item.
            /// </summary>
            public Case1(T1 item)
            {
                this.Item = item;
            }

            /// <summary>
            /// Chooses the handler by slot position, not by type. Only f1 is read here, so passing
            /// f2 through f14 has no effect on a Case1 even when those delegates accept the same
            /// type. Named arguments such as f1: x =&gt; x * 2 let callers skip the rest.
            /// </summary>
            public override T Eval<T>(Func<T1, T> f1 = null, Func<T2, T> f2 = null, Func<T3, T> f3 = null, Func<T4, T> f4 = null, Func<T5, T> f5 = null, Func<T6, T> f6 = null, Func<T7, T> f7 = null, Func<T8, T> f8 = null, Func<T9, T> f9 = null, Func<T10, T> f10 = null, Func<T11, T> f11 = null, Func<T12, T> f12 = null, Func<T13, T> f13 = null, Func<T14, T> f14 = null)
            {
                // A missing handler is not an error, which lets callers handle only the cases they
                // care about.
                if (f1 != null)
                {
                    return f1(this.Item);
                }
                // Falls back to default(T) when f1 was not supplied, e.g. 0 for int or null for
                // string. A caller therefore cannot tell an unhandled case from a handler that
                // returned that same default value.
                return default(T);
            }
            /// <summary>
            /// Same dispatch as Eval but with no result: f1 runs with the item and every other
            /// action is ignored.
            /// </summary>
            public override void Do(Action<T1> f1 = null, Action<T2> f2 = null, Action<T3> f3 = null, Action<T4> f4 = null, Action<T5> f5 = null, Action<T6> f6 = null, Action<T7> f7 = null, Action<T8> f8 = null, Action<T9> f9 = null, Action<T10> f10 = null, Action<T11> f11 = null, Action<T12> f12 = null, Action<T13> f13 = null, Action<T14> f14 = null)
            {
                // When f1 is null the call does nothing and throws nothing.
                if (f1 != null)
                {
                    f1(this.Item);
                }
            }


            /// <summary>
            /// Typed equality between two Case1 instances. A different case never reaches this as
            /// equal, because Equals(object) turns it into null first.
            /// </summary>
            public bool Equals(Case1 other)
            {
                // The null test binds to the base class != operator, not to a plain reference
                // check. For a non-null other, that operator calls other.Equals(object) with null,
                // which comes back here with a null argument; there ReferenceEquals(null, null)
                // makes != false and the chain ends. The items are then compared with the default
                // comparer, so a null item equals another null item.
                return other != null && EqualityComparer<T1>.Default.Equals(Item, other.Item);
            }

            /// <summary>
            /// Fulfils the base's abstract Equals(object) for this case; == on the base type ends
            /// up here through virtual dispatch.
            /// </summary>
            public override bool Equals(Object other)
            {
                // The as cast gives null for any other case or type. For example, a Case1 holding
                // 5 compared with a Case2 holding 5 gives false, even when T1 and T2 are both int.
                return Equals(other as Case1);
            }

            /// <summary>
            /// Hashes only the item, through the same default comparer as Equals, so equal cases
            /// share a hash, and a null item hashes to 0. A Case2 holding the same value may get
            /// the same hash, which is allowed because those values are unequal anyway.
            /// </summary>
            public override int GetHashCode() => EqualityComparer<T1>.Default.GetHashCode(Item);
            /// <summary>
            /// Joins the short name of T1, the item and braces. For example, T1 = int with item 42
            /// gives "Int32 { 42 } " including the trailing space. A null item leaves two spaces
            /// between the braces, and a generic T1 shows its arity suffix, as in List`1.
            /// </summary>
            public override string ToString() => (typeof(T1).Name + " { " + Item + " } ");
        }

        /// <summary>
        /// Holds a T2 value and answers only to f2, following the same pattern as Case1 throughout.
        /// A Case2 never equals a Case1, even when both items are equal.
        /// </summary>
        public sealed class Case2
            : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14>
        {
            public readonly T2 Item;
            public Case2(T2 item)
            {
                this.Item = item;
            }

            public override T Eval<T>(Func<T1, T> f1 = null, Func<T2, T> f2 = null, Func<T3, T> f3 = null, Func<T4, T> f4 = null, Func<T5, T> f5 = null, Func<T6, T> f6 = null, Func<T7, T> f7 = null, Func<T8, T> f8 = null, Func<T9, T> f9 = null, Func<T10, T> f10 = null, Func<T11, T> f11 = null, Func<T12, T> f12 = null, Func<T13, T> f13 = null, Func<T14, T> f14 = null)
            {
                if (f2 != null)
                {
                    return f2(this.Item);
                }
                // For example, u.Eval(f1: a => 1, f3: c => 3) on a Case2 returns default(int),
                // which is 0, because f2 was not passed.
                return default(T);
            }
            public override void Do(Action<T1> f1 = null, Action<T2> f2 = null, Action<T3> f3 = null, Action<T4> f4 = null, Action<T5> f5 = null, Action<T6> f6 = null, Action<T7> f7 = null, Action<T8> f8 = null, Action<T9> f9 = null, Action<T10> f10 = null, Action<T11> f11 = null, Action<T12> f12 = null, Action<T13> f13 = null, Action<T14> f14 = null)
            {
                if (f2 != null)
                {
                    f2(this.Item);
                }
            }

            public bool Equals(Case2 other)
            {
                return other != null && EqualityComparer<T2>.Default.Equals(Item, other.Item);
            }

            public override bool Equals(Object other)
            {
                return Equals(other as Case2);
            }

            public override int GetHashCode() => EqualityComparer<T2>.Default.GetHashCode(Item);
            public override string ToString() => (typeof(T2).Name + " { " + Item + " } ");
        }

        /// <summary>
        /// Holds a T3 value; Eval and Do here read only f3.
        /// </summary>
        public sealed class Case3
            : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14>
        {
            public readonly T3 Item;
            public Case3(T3 item)
            {
                this.Item = item;
            }

            public override T Eval<T>(Func<T1, T> f1 = null, Func<T2, T> f2 = null, Func<T3, T> f3 = null, Func<T4, T> f4 = null, Func<T5, T> f5 = null, Func<T6, T> f6 = null, Func<T7, T> f7 = null, Func<T8, T> f8 = null, Func<T9, T> f9 = null, Func<T10, T> f10 = null, Func<T11, T> f11 = null, Func<T12, T> f12 = null, Func<T13, T> f13 = null, Func<T14, T> f14 = null)
            {
                if (f3 != null)
                {
                    return f3(this.Item);
                }
                return default(T);
            }
            public override void Do(Action<T1> f1 = null, Action<T2> f2 = null, Action<T3> f3 = null, Action<T4> f4 = null, Action<T5> f5 = null, Action<T6> f6 = null, Action<T7> f7 = null, Action<T8> f8 = null, Action<T9> f9 = null, Action<T10> f10 = null, Action<T11> f11 = null, Action<T12> f12 = null, Action<T13> f13 = null, Action<T14> f14 = null)
            {
                if (f3 != null)
                {
                    f3(this.Item);
                }
            }
            public bool Equals(Case3 other)
            {
                return other != null && EqualityComparer<T3>.Default.Equals(Item, other.Item);
            }

            public override bool Equals(Object other)
            {
                // The cast fails for Case4 or any other case, so a comparison across cases returns
                // false before any items are compared.
                return Equals(other as Case3);
            }

            public override int GetHashCode() => EqualityComparer<T3>.Default.GetHashCode(Item);
            public override string ToString() => (typeof(T3).Name + " { " + Item + " } ");
        }


        /// <summary>
        /// Holds a T4 value and dispatches only to f4; its item is set once by the constructor.
        /// </summary>
        public sealed class Case4
            : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14>
        {
            public readonly T4 Item;
            public Case4(T4 item)
            {
                this.Item = item;
            }

            public override T Eval<T>(Func<T1, T> f1 = null, Func<T2, T> f2 = null, Func<T3, T> f3 = null, Func<T4, T> f4 = null, Func<T5, T> f5 = null, Func<T6, T> f6 = null, Func<T7, T> f7 = null, Func<T8, T> f8 = null, Func<T9, T> f9 = null, Func<T10, T> f10 = null, Func<T11, T> f11 = null, Func<T12, T> f12 = null, Func<T13, T> f13 = null, Func<T14, T> f14 = null)
            {
                if (f4 != null)
                {
                    return f4(this.Item);
                }
                return default(T);
            }
            public override void Do(Action<T1> f1 = null, Action<T2> f2 = null, Action<T3> f3 = null, Action<T4> f4 = null, Action<T5> f5 = null, Action<T6> f6 = null, Action<T7> f7 = null, Action<T8> f8 = null, Action<T9> f9 = null, Action<T10> f10 = null, Action<T11> f11 = null, Action<T12> f12 = null, Action<T13> f13 = null, Action<T14> f14 = null)
            {
                // A Do call that supplies only f1 and f2 runs nothing on a Case4.
                if (f4 != null)
                {
                    f4(this.Item);
                }
            }
            public bool Equals(Case4 other)
            {
                return other != null && EqualityComparer<T4>.Default.Equals(Item, other.Item);
            }

            public override bool Equals(Object other)
            {
                return Equals(other as Case4);
            }

            public override int GetHashCode() => EqualityComparer<T4>.Default.GetHashCode(Item);
            public override string ToString() => (typeof(T4).Name + " { " + Item + " } ");
        }

        /// <summary>
        /// Holds a T5 value; dispatch reads only f5.
        /// </summary>
        public sealed class Case5
            : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14>
        {
            public readonly T5 Item;
            public Case5(T5 item)
            {
                this.Item = item;
            }

            public override T Eval<T>(Func<T1, T> f1 = null, Func<T2, T> f2 = null, Func<T3, T> f3 = null, Func<T4, T> f4 = null, Func<T5, T> f5 = null, Func<T6, T> f6 = null, Func<T7, T> f7 = null, Func<T8, T> f8 = null, Func<T9, T> f9 = null, Func<T10, T> f10 = null, Func<T11, T> f11 = null, Func<T12, T> f12 = null, Func<T13, T> f13 = null, Func<T14, T> f14 = null)
            {
                if (f5 != null)
                {
                    return f5(this.Item);
                }
                return default(T);
            }
            public override void Do(Action<T1> f1 = null, Action<T2> f2 = null, Action<T3> f3 = null, Action<T4> f4 = null, Action<T5> f5 = null, Action<T6> f6 = null, Action<T7> f7 = null, Action<T8> f8 = null, Action<T9> f9 = null, Action<T10> f10 = null, Action<T11> f11 = null, Action<T12> f12 = null, Action<T13> f13 = null, Action<T14> f14 = null)
            {
                if (f5 != null)
                {
                    f5(this.Item);
                }
            }
            public bool Equals(Case5 other)
            {
                // Uses EqualityComparer<T5>.Default, so a T5 that implements IEquatable<T5> is
                // compared through that interface, and any other type through its Equals(object).
                return other != null && EqualityComparer<T5>.Default.Equals(Item, other.Item);
            }

            public override bool Equals(Object other)
            {
                return Equals(other as Case5);
            }

            public override int GetHashCode() => EqualityComparer<T5>.Default.GetHashCode(Item);
            public override string ToString() => (typeof(T5).Name + " { " + Item + " } ");
        }

        /// <summary>
        /// Holds a T6 value and answers only to f6.
        /// </summary>
        public sealed class Case6
            : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14>
        {
            public readonly T6 Item;
            public Case6(T6 item)
            {
                this.Item = item;
            }

            public override T Eval<T>(Func<T1, T> f1 = null, Func<T2, T> f2 = null, Func<T3, T> f3 = null, Func<T4, T> f4 = null, Func<T5, T> f5 = null, Func<T6, T> f6 = null, Func<T7, T> f7 = null, Func<T8, T> f8 = null, Func<T9, T> f9 = null, Func<T10, T> f10 = null, Func<T11, T> f11 = null, Func<T12, T> f12 = null, Func<T13, T> f13 = null, Func<T14, T> f14 = null)
            {
                if (f6 != null)
                {
                    return f6(this.Item);
                }
                return default(T);
            }
            public override void Do(Action<T1> f1 = null, Action<T2> f2 = null, Action<T3> f3 = null, Action<T4> f4 = null, Action<T5> f5 = null, Action<T6> f6 = null, Action<T7> f7 = null, Action<T8> f8 = null, Action<T9> f9 = null, Action<T10> f10 = null, Action<T11> f11 = null, Action<T12> f12 = null, Action<T13> f13 = null, Action<T14> f14 = null)
            {
                if (f6 != null)
                {
                    f6(this.Item);
                }
            }
            public bool Equals(Case6 other)
            {
                return other != null && EqualityComparer<T6>.Default.Equals(Item, other.Item);
            }

            public override bool Equals(Object other)
            {
                return Equals(other as Case6);
            }

            /// <summary>
            /// Shares its comparer with Equals, so two equal Case6 values always produce the same
            /// hash.
            /// </summary>
            public override int GetHashCode() => EqualityComparer<T6>.Default.GetHashCode(Item);
            public override string ToString() => (typeof(T6).Name + " { " + Item + " } ");
        }

        /// <summary>
        /// Holds a T7 value; f7 is the only delegate it reads.
        /// </summary>
        public sealed class Case7
            : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14>
        {
            public readonly T7 Item;
            public Case7(T7 item)
            {
                this.Item = item;
            }

            public override T Eval<T>(Func<T1, T> f1 = null, Func<T2, T> f2 = null, Func<T3, T> f3 = null, Func<T4, T> f4 = null, Func<T5, T> f5 = null, Func<T6, T> f6 = null, Func<T7, T> f7 = null, Func<T8, T> f8 = null, Func<T9, T> f9 = null, Func<T10, T> f10 = null, Func<T11, T> f11 = null, Func<T12, T> f12 = null, Func<T13, T> f13 = null, Func<T14, T> f14 = null)
            {
                if (f7 != null)
                {
                    return f7(this.Item);
                }
                // Returns default(T) when f7 is absent, e.g. null when T is a reference type.
                return default(T);
            }
            public override void Do(Action<T1> f1 = null, Action<T2> f2 = null, Action<T3> f3 = null, Action<T4> f4 = null, Action<T5> f5 = null, Action<T6> f6 = null, Action<T7> f7 = null, Action<T8> f8 = null, Action<T9> f9 = null, Action<T10> f10 = null, Action<T11> f11 = null, Action<T12> f12 = null, Action<T13> f13 = null, Action<T14> f14 = null)
            {
                if (f7 != null)
                {
                    f7(this.Item);
                }
            }
            public bool Equals(Case7 other)
            {
                return other != null && EqualityComparer<T7>.Default.Equals(Item, other.Item);
            }

            public override bool Equals(Object other)
            {
                return Equals(other as Case7);
            }

            public override int GetHashCode() => EqualityComparer<T7>.Default.GetHashCode(Item);
            public override string ToString() => (typeof(T7).Name + " { " + Item + " } ");
        }

        /// <summary>
        /// Holds a T8 value and responds only to f8.
        /// </summary>
        public sealed class Case8
            : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14>
        {
            public readonly T8 Item;
            public Case8(T8 item)
            {
                this.Item = item;
            }

            public override T Eval<T>(Func<T1, T> f1 = null, Func<T2, T> f2 = null, Func<T3, T> f3 = null, Func<T4, T> f4 = null, Func<T5, T> f5 = null, Func<T6, T> f6 = null, Func<T7, T> f7 = null, Func<T8, T> f8 = null, Func<T9, T> f9 = null, Func<T10, T> f10 = null, Func<T11, T> f11 = null, Func<T12, T> f12 = null, Func<T13, T> f13 = null, Func<T14, T> f14 = null)
            {
                if (f8 != null)
                {
                    return f8(this.Item);
                }
                return default(T);
            }
            public override void Do(Action<T1> f1 = null, Action<T2> f2 = null, Action<T3> f3 = null, Action<T4> f4 = null, Action<T5> f5 = null, Action<T6> f6 = null, Action<T7> f7 = null, Action<T8> f8 = null, Action<T9> f9 = null, Action<T10> f10 = null, Action<T11> f11 = null, Action<T12> f12 = null, Action<T13> f13 = null, Action<T14> f14 = null)
            {
                if (f8 != null)
                {
                    f8(this.Item);
                }
            }
            public bool Equals(Case8 other)
            {
                return other != null && EqualityComparer<T8>.Default.Equals(Item, other.Item);
            }

            public override bool Equals(Object other)
            {
                return Equals(other as Case8);
            }

            public override int GetHashCode() => EqualityComparer<T8>.Default.GetHashCode(Item);
            /// <summary>
            /// Uses only the short name of T8, so two types with the same name in different
            /// namespaces print the same.
            /// </summary>
            public override string ToString() => (typeof(T8).Name + " { " + Item + " } ");
        }

        /// <summary>
        /// Holds a T9 value; only f9 is called.
        /// </summary>
        public sealed class Case9
            : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14>
        {
            public readonly T9 Item;
            public Case9(T9 item)
            {
                this.Item = item;
            }

            public override T Eval<T>(Func<T1, T> f1 = null, Func<T2, T> f2 = null, Func<T3, T> f3 = null, Func<T4, T> f4 = null, Func<T5, T> f5 = null, Func<T6, T> f6 = null, Func<T7, T> f7 = null, Func<T8, T> f8 = null, Func<T9, T> f9 = null, Func<T10, T> f10 = null, Func<T11, T> f11 = null, Func<T12, T> f12 = null, Func<T13, T> f13 = null, Func<T14, T> f14 = null)
            {
                if (f9 != null)
                {
                    // Any exception thrown by the delegate reaches the caller of Eval unchanged,
                    // because nothing here catches it.
                    return f9(this.Item);
                }
                return default(T);
            }
            public override void Do(Action<T1> f1 = null, Action<T2> f2 = null, Action<T3> f3 = null, Action<T4> f4 = null, Action<T5> f5 = null, Action<T6> f6 = null, Action<T7> f7 = null, Action<T8> f8 = null, Action<T9> f9 = null, Action<T10> f10 = null, Action<T11> f11 = null, Action<T12> f12 = null, Action<T13> f13 = null, Action<T14> f14 = null)
            {
                if (f9 != null)
                {
                    f9(this.Item);
                }
            }
            public bool Equals(Case9 other)
            {
                return other != null && EqualityComparer<T9>.Default.Equals(Item, other.Item);
            }

            public override bool Equals(Object other)
            {
                return Equals(other as Case9);
            }

            public override int GetHashCode() => EqualityComparer<T9>.Default.GetHashCode(Item);
            public override string ToString() => (typeof(T9).Name + " { " + Item + " } ");
        }

        /// <summary>
        /// Holds a T10 value and answers only to f10.
        /// </summary>
        public sealed class Case10
            : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14>
        {
            public readonly T10 Item;
            public Case10(T10 item)
            {
                this.Item = item;
            }

            public override T Eval<T>(Func<T1, T> f1 = null, Func<T2, T> f2 = null, Func<T3, T> f3 = null, Func<T4, T> f4 = null, Func<T5, T> f5 = null, Func<T6, T> f6 = null, Func<T7, T> f7 = null, Func<T8, T> f8 = null, Func<T9, T> f9 = null, Func<T10, T> f10 = null, Func<T11, T> f11 = null, Func<T12, T> f12 = null, Func<T13, T> f13 = null, Func<T14, T> f14 = null)
            {
                if (f10 != null)
                {
                    return f10(this.Item);
                }
                return default(T);
            }
            public override void Do(Action<T1> f1 = null, Action<T2> f2 = null, Action<T3> f3 = null, Action<T4> f4 = null, Action<T5> f5 = null, Action<T6> f6 = null, Action<T7> f7 = null, Action<T8> f8 = null, Action<T9> f9 = null, Action<T10> f10 = null, Action<T11> f11 = null, Action<T12> f12 = null, Action<T13> f13 = null, Action<T14> f14 = null)
            {
                if (f10 != null)
                {
                    f10(this.Item);
                }
            }
            public bool Equals(Case10 other)
            {
                // A null other ends the comparison as false before the item comparer runs.
                return other != null && EqualityComparer<T10>.Default.Equals(Item, other.Item);
            }

            public override bool Equals(Object other)
            {
                return Equals(other as Case10);
            }

            public override int GetHashCode() => EqualityComparer<T10>.Default.GetHashCode(Item);
            public override string ToString() => (typeof(T10).Name + " { " + Item + " } ");
        }

        /// <summary>
        /// Holds a T11 value; dispatch reads only f11.
        /// </summary>
        public sealed class Case11
            : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14>
        {
            public readonly T11 Item;
            public Case11(T11 item)
            {
                this.Item = item;
            }

            public override T Eval<T>(Func<T1, T> f1 = null, Func<T2, T> f2 = null, Func<T3, T> f3 = null, Func<T4, T> f4 = null, Func<T5, T> f5 = null, Func<T6, T> f6 = null, Func<T7, T> f7 = null, Func<T8, T> f8 = null, Func<T9, T> f9 = null, Func<T10, T> f10 = null, Func<T11, T> f11 = null, Func<T12, T> f12 = null, Func<T13, T> f13 = null, Func<T14, T> f14 = null)
            {
                if (f11 != null)
                {
                    return f11(this.Item);
                }
                return default(T);
            }
            public override void Do(Action<T1> f1 = null, Action<T2> f2 = null, Action<T3> f3 = null, Action<T4> f4 = null, Action<T5> f5 = null, Action<T6> f6 = null, Action<T7> f7 = null, Action<T8> f8 = null, Action<T9> f9 = null, Action<T10> f10 = null, Action<T11> f11 = null, Action<T12> f12 = null, Action<T13> f13 = null, Action<T14> f14 = null)
            {
                // Runs f11 at most once per call, with the stored item.
                if (f11 != null)
                {
                    f11(this.Item);
                }
            }
            public bool Equals(Case11 other)
            {
                return other != null && EqualityComparer<T11>.Default.Equals(Item, other.Item);
            }

            public override bool Equals(Object other)
            {
                return Equals(other as Case11);
            }

            public override int GetHashCode() => EqualityComparer<T11>.Default.GetHashCode(Item);
            public override string ToString() => (typeof(T11).Name + " { " + Item + " } ");
        }

        /// <summary>
        /// Holds a T12 value and answers only to f12.
        /// </summary>
        public sealed class Case12
            : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14>
        {
            public readonly T12 Item;
            public Case12(T12 item)
            {
                this.Item = item;
            }

            public override T Eval<T>(Func<T1, T> f1 = null, Func<T2, T> f2 = null, Func<T3, T> f3 = null, Func<T4, T> f4 = null, Func<T5, T> f5 = null, Func<T6, T> f6 = null, Func<T7, T> f7 = null, Func<T8, T> f8 = null, Func<T9, T> f9 = null, Func<T10, T> f10 = null, Func<T11, T> f11 = null, Func<T12, T> f12 = null, Func<T13, T> f13 = null, Func<T14, T> f14 = null)
            {
                if (f12 != null)
                {
                    return f12(this.Item);
                }
                // The default(T) fallback here matches every other case, so an Eval call that
                // leaves out f12 cannot tell an unmatched Case12 apart from a handler that
                // returned the default.
                return default(T);
            }
            public override void Do(Action<T1> f1 = null, Action<T2> f2 = null, Action<T3> f3 = null, Action<T4> f4 = null, Action<T5> f5 = null, Action<T6> f6 = null, Action<T7> f7 = null, Action<T8> f8 = null, Action<T9> f9 = null, Action<T10> f10 = null, Action<T11> f11 = null, Action<T12> f12 = null, Action<T13> f13 = null, Action<T14> f14 = null)
            {
                if (f12 != null)
                {
                    f12(this.Item);
                }
            }
            public bool Equals(Case12 other)
            {
                return other != null && EqualityComparer<T12>.Default.Equals(Item, other.Item);
            }

            public override bool Equals(Object other)
            {
                return Equals(other as Case12);
            }

            public override int GetHashCode() => EqualityComparer<T12>.Default.GetHashCode(Item);
            public override string ToString() => (typeof(T12).Name + " { " + Item + " } ");
        }

        /// <summary>
        /// Holds a T13 value; f13 is the only delegate read by Eval and Do.
        /// </summary>
        public sealed class Case13
            : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14>
        {
            public readonly T13 Item;
            public Case13(T13 item)
            {
                this.Item = item;
            }

            public override T Eval<T>(Func<T1, T> f1 = null, Func<T2, T> f2 = null, Func<T3, T> f3 = null, Func<T4, T> f4 = null, Func<T5, T> f5 = null, Func<T6, T> f6 = null, Func<T7, T> f7 = null, Func<T8, T> f8 = null, Func<T9, T> f9 = null, Func<T10, T> f10 = null, Func<T11, T> f11 = null, Func<T12, T> f12 = null, Func<T13, T> f13 = null, Func<T14, T> f14 = null)
            {
                if (f13 != null)
                {
                    return f13(this.Item);
                }
                return default(T);
            }
            public override void Do(Action<T1> f1 = null, Action<T2> f2 = null, Action<T3> f3 = null, Action<T4> f4 = null, Action<T5> f5 = null, Action<T6> f6 = null, Action<T7> f7 = null, Action<T8> f8 = null, Action<T9> f9 = null, Action<T10> f10 = null, Action<T11> f11 = null, Action<T12> f12 = null, Action<T13> f13 = null, Action<T14> f14 = null)
            {
                if (f13 != null)
                {
                    f13(this.Item);
                }
            }
            public bool Equals(Case13 other)
            {
                // Two Case13 values holding null items are equal, because the default comparer
                // treats two nulls as equal.
                return other != null && EqualityComparer<T13>.Default.Equals(Item, other.Item);
            }

            public override bool Equals(Object other)
            {
                return Equals(other as Case13);
            }

            public override int GetHashCode() => EqualityComparer<T13>.Default.GetHashCode(Item);
            public override string ToString() => (typeof(T13).Name + " { " + Item + " } ");
        }

        /// <summary>
        /// Holds a T14 value, the last slot; f14 is the only delegate it reads.
        /// </summary>
        public sealed class Case14
            : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14>
        {
            public readonly T14 Item;
            public Case14(T14 item)
            {
                this.Item = item;
            }

            public override T Eval<T>(Func<T1, T> f1 = null, Func<T2, T> f2 = null, Func<T3, T> f3 = null, Func<T4, T> f4 = null, Func<T5, T> f5 = null, Func<T6, T> f6 = null, Func<T7, T> f7 = null, Func<T8, T> f8 = null, Func<T9, T> f9 = null, Func<T10, T> f10 = null, Func<T11, T> f11 = null, Func<T12, T> f12 = null, Func<T13, T> f13 = null, Func<T14, T> f14 = null)
            {
                if (f14 != null)
                {
                    return f14(this.Item);
                }
                return default(T);
            }
            public override void Do(Action<T1> f1 = null, Action<T2> f2 = null, Action<T3> f3 = null, Action<T4> f4 = null, Action<T5> f5 = null, Action<T6> f6 = null, Action<T7> f7 = null, Action<T8> f8 = null, Action<T9> f9 = null, Action<T10> f10 = null, Action<T11> f11 = null, Action<T12> f12 = null, Action<T13> f13 = null, Action<T14> f14 = null)
            {
                if (f14 != null)
                {
                    f14(this.Item);
                }
            }
            public bool Equals(Case14 other)
            {
                return other != null && EqualityComparer<T14>.Default.Equals(Item, other.Item);
            }

            public override bool Equals(Object other)
            {
                return Equals(other as Case14);
            }

            public override int GetHashCode() => EqualityComparer<T14>.Default.GetHashCode(Item);
            /// <summary>
            /// Formats the same way as the other cases, e.g. T14 = string with item "a" gives
            /// "String { a } ".
            /// </summary>
            public override string ToString() => (typeof(T14).Name + " { " + Item + " } ");
        }

        /// <summary>
        /// Each nested case overrides this to call only the delegate whose position matches its own
        /// slot, and returns default(T) when that delegate is null. Nothing checks that at least
        /// one delegate was supplied, so a call with no arguments returns default(T) for each of
        /// the fourteen cases.
        /// </summary>
        public abstract T Eval<T>(
          Func<T1, T> f1 = null,
          Func<T2, T> f2 = null,
          Func<T3, T> f3 = null,
          Func<T4, T> f4 = null,
          Func<T5, T> f5 = null,
          Func<T6, T> f6 = null,
          Func<T7, T> f7 = null,
          Func<T8, T> f8 = null,
          Func<T9, T> f9 = null,
          Func<T10, T> f10 = null,
          Func<T11, T> f11 = null,
          Func<T12, T> f12 = null,
          Func<T13, T> f13 = null,
          Func<T14, T> f14 = null);

        /// <summary>
        /// The action version of Eval. Each nested case runs the action for its own slot and
        /// silently skips a null one, so a missing handler leaves no trace.
        /// </summary>
        public abstract void Do(
          Action<T1> f1 = null,
          Action<T2> f2 = null,
          Action<T3> f3 = null,
          Action<T4> f4 = null,
          Action<T5> f5 = null,
          Action<T6> f6 = null,
          Action<T7> f7 = null,
          Action<T8> f8 = null,
          Action<T9> f9 = null,
          Action<T10> f10 = null,
          Action<T11> f11 = null,
          Action<T12> f12 = null,
          Action<T13> f13 = null,
          Action<T14> f14 = null);

        /// <summary>
        /// Declared abstract so that each concrete subclass must define equality itself; the ==
        /// operator below relies on this virtual call.
        /// </summary>
        public abstract override bool Equals(Object other);
        /// <summary>
        /// Likewise makes each subclass supply a hash that agrees with its own Equals.
        /// </summary>
        public abstract override int GetHashCode();


        /// <summary>
        /// Returns the concrete Case1 rather than the base, so callers can reach Item directly.
        /// When two type arguments are the same type, overloads such as Create(T1) and Create(T2)
        /// have identical parameter types at the call site and the call is ambiguous; the case must
        /// then be built with its constructor.
        /// </summary>
        public static Case1 Create(T1 t1)
        {
            return new Case1(t1);
        }

        /// <summary>
        /// Overload resolution picks among these factories by the compile-time type of the
        /// argument, not by the runtime type of the value.
        /// </summary>
        public static Case2 Create(T2 t2)
        {
            return new Case2(t2);
        }

        /// <summary>
        /// Each call allocates a new case object, even for an item that is already held elsewhere.
        /// </summary>
        public static Case3 Create(T3 t3)
        {
            return new Case3(t3);
        }

        public static Case4 Create(T4 t4)
        {
            return new Case4(t4);
        }

        public static Case5 Create(T5 t5)
        {
            return new Case5(t5);
        }

        public static Case6 Create(T6 t6)
        {
            return new Case6(t6);
        }

        public static Case7 Create(T7 t7)
        {
            return new Case7(t7);
        }

        public static Case8 Create(T8 t8)
        {
            return new Case8(t8);
        }

        public static Case9 Create(T9 t9)
        {
            return new Case9(t9);
        }

        public static Case10 Create(T10 t10)
        {
            return new Case10(t10);
        }

        public static Case11 Create(T11 t11)
        {
            return new Case11(t11);
        }

        public static Case12 Create(T12 t12)
        {
            return new Case12(t12);
        }

        public static Case13 Create(T13 t13)
        {
            return new Case13(t13);
        }

        /// <summary>
        /// The last factory; together with the thirteen above it gives one entry point per slot,
        /// each with the same result-type rule.
        /// </summary>
        public static Case14 Create(T14 t14)
        {
            return new Case14(t14);
        }

        /// <summary>
        /// Lets a bare T1 value be assigned or passed where the union is expected, producing a
        /// Case1. Unlike Create, the result is typed as the base, so reaching Item needs a cast or
        /// Eval or Do.
        /// </summary>
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14>(T1 t1)
        {
            return new Case1(t1);
        }

        /// <summary>
        /// The compiler chooses among these conversions by the user-defined conversion rules
        /// applied to the source expression's compile-time type. If no single best conversion
        /// exists, the code does not compile.
        /// </summary>
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14>(T2 t2)
        {
            return new Case2(t2);
        }

        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14>(T3 t3)
        {
            return new Case3(t3);
        }

        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14>(T4 t4)
        {
            return new Case4(t4);
        }

        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14>(T5 t5)
        {
            return new Case5(t5);
        }

        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14>(T6 t6)
        {
            return new Case6(t6);
        }

        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14>(T7 t7)
        {
            return new Case7(t7);
        }

        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14>(T8 t8)
        {
            return new Case8(t8);
        }

        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14>(T9 t9)
        {
            return new Case9(t9);
        }

        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14>(T10 t10)
        {
            return new Case10(t10);
        }

        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14>(T11 t11)
        {
            return new Case11(t11);
        }

        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14>(T12 t12)
        {
            return new Case12(t12);
        }

        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14>(T13 t13)
        {
            return new Case13(t13);
        }

        /// <summary>
        /// Each conversion allocates a new case, so converting the same value twice gives two
        /// distinct instances that are still equal under == and Equals.
        /// </summary>
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14>(T14 t14)
        {
            return new Case14(t14);
        }

        /// <summary>
        /// Checking reference equality first covers the same instance and the case where both sides
        /// are null, so null == null is true. A null left side with a non-null right side gives
        /// false without calling Equals. Otherwise the left operand's virtual Equals decides, and
        /// it returns false for a null right side.
        /// </summary>
        public static bool operator ==(Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14> u1, Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14> u2)
        {
            return object.ReferenceEquals(u1, u2) || (u1 is object && u1.Equals(u2));
        }

        /// <summary>
        /// Defined as the exact negation of ==, so the two operators never disagree. Each case's
        /// typed Equals relies on this operator for its null test.
        /// </summary>
        public static bool operator !=(Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14> u1, Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14> u2)
        {
            return !(u1 == u2);
        }
    }
}
