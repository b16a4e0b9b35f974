/*
 * Models a value that holds one item in one of fifteen type slots: an abstract generic base with
 * one sealed nested case class per slot, each wrapping a single readonly Item. Values come in
 * through the Create overloads or the implicit conversions, and both pick the case from the
 * argument's static type at compile time. Callers use a value by passing per-slot handlers to
 * Eval, which returns a result, or to Do, which runs an action. Each case calls only the handler
 * for its own slot. Equality, hashing and the == and != operators first require the same case
 * class, then compare the wrapped items with the default equality comparer.
 */
using System;
using System.Collections.Generic;

namespace Lantedor.Media.Common
{
    /// <summary>
    /// Manipulate unions without risk.
    /// </summary>
    /// <typeparam name="T1"></typeparam>
    /// <typeparam name="T2"></typeparam>
    /// <typeparam name="T3"></typeparam>
    /// <typeparam name="T4"></typeparam>
    /// <typeparam name="T5"></typeparam>
    /// <typeparam name="T6"></typeparam>
    /// <typeparam name="T7"></typeparam>
    /// <typeparam name="T8"></typeparam>
    /// <typeparam name="T9"></typeparam>
    /// <typeparam name="T10"></typeparam>
    /// <typeparam name="T11"></typeparam>
    /// <typeparam name="T12"></typeparam>
    /// <typeparam name="T13"></typeparam>
    /// <typeparam name="T14"></typeparam>
    /// <typeparam name="T15"></typeparam>
    public abstract class Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>
    {
        /// <summary>
        /// The constructor is protected, so the abstract base is never created directly. Instances
        /// come from subclasses, here the fifteen nested sealed cases built by Create or by the
        /// implicit conversions.
        /// </summary>
        protected Union()
        {
        }

        #region Cases

        /// <summary>
        /// Holds a value for the first slot. It is nested in the generic base and shares its type
        /// arguments, so Case1 of one union instantiation is a different type from Case1 of
        /// another. The `as` cast in Equals depends on that.
        /// </summary>
        public sealed class Case1 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>
        {
            /// <summary>
            /// Set once in the constructor and never reassigned. If T1 is a reference type, the
            /// object it points to can still change, and Equals, GetHashCode and ToString read it
            /// again on each call.
            /// </summary>
            public readonly T1 Item;

            /// <summary>
            /// Any T1 is accepted, including null for a reference type. No check runs here, so a
            /// null Item later reaches f1 in Eval and Do as a null argument.
            /// </summary>
            public Case1(T1 item)
            {
                Item = item;
            }

            /// <summary>
            /// Dispatch for the first slot looks only at f1 and ignores f2 through f15, even when
            /// they are supplied. Example with T1 = int and Item 4: Eval&lt;string&gt;(f1: n =&gt;
            /// "n" + n) returns "n4", while Eval&lt;string&gt;(f2: ...) returns null.
            /// </summary>
            public override T Eval<T>(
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
                Func<T14, T> f14 = null,
                Func<T15, T> f15 = null)
            {
                // A missing handler is not an error and the result falls back to default(T): null
                // for reference types, 0 for int. A caller therefore cannot tell a skipped case
                // from a handler that returned that default.
                if (f1 != null)
                    return f1(Item);
                else
                    return default(T);
            }

            /// <summary>
            /// Side-effect counterpart of Eval for the first slot. It runs f1 with Item when f1 is
            /// given, does nothing otherwise, and returns nothing that shows whether an action ran.
            /// </summary>
            public override void Do(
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
                Action<T14> f14 = null,
                Action<T15> f15 = null)
            {
                // Exceptions thrown by f1 are not caught here and pass straight to the caller of
                // Do.
                if (f1 != null)
                    f1(Item);
            }


            /// <summary>
            /// Typed equality, used by the object overload below and directly by callers that hold
            /// a Case1. It is a plain overload, not an override.
            /// </summary>
            public bool Equals(Case1 other)
            {
                // A null other gives false before Item is touched. Otherwise the items are
                // compared with the default comparer for T1. With T1 = string, two separate "abc"
                // strings count as equal, and two null items count as equal too.
                return !ReferenceEquals(other, null) && EqualityComparer<T1>.Default.Equals(Item, other.Item);
            }

            /// <summary>
            /// Override required by the abstract declaration in the base. The == operator reaches
            /// this method through virtual dispatch.
            /// </summary>
            public override bool Equals(object other)
            {
                // The `as` cast yields null for null, for any other case class and for unrelated
                // objects, and the typed overload turns that null into false. For example, a Case2
                // holding the same value as this Case1 is not equal to it.
                return Equals(other as Case1);
            }

            /// <summary>
            /// Hashing uses only Item, matching Equals. Cases of different slots holding equal
            /// values get the same hash but compare unequal, which hash containers handle as an
            /// ordinary collision.
            /// </summary>
            public override int GetHashCode()
            {
                // For a null Item the default comparer returns 0 instead of throwing.
                return EqualityComparer<T1>.Default.GetHashCode(Item);
            }

            /// <summary>
            /// Debug-style text made of the short name of T1 (without namespace), the item, and
            /// braces.
            /// </summary>
            public override string ToString()
            {
                // Example with T1 = int and Item 5: "Int32 { 5 } ", including the trailing space
                // after the closing brace. String concatenation calls Item's ToString and boxes
                // value types.
                return typeof(T1).Name + " { " + Item + " } ";
            }
        }

        /// <summary>
        /// Holds a value for the second slot. Its layout mirrors Case1, with T2 and f2 in place of
        /// T1 and f1.
        /// </summary>
        public sealed class Case2 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>
        {
            /// <summary>
            /// Readonly after construction. When T2 is a value type, the stored copy cannot be
            /// changed through this field at all.
            /// </summary>
            public readonly T2 Item;

            /// <summary>
            /// Accepts null when T2 is a reference type. The result is still a Case2 object, not a
            /// null union.
            /// </summary>
            public Case2(T2 item)
            {
                Item = item;
            }

            /// <summary>
            /// Only f2 is consulted. Example with T2 = string and Item "abc": Eval&lt;int&gt;(f2: s
            /// =&gt; s.Length) returns 3, and Eval&lt;int&gt;(f1: x =&gt; 1) returns 0 because f1
            /// is never called on a Case2.
            /// </summary>
            public override T Eval<T>(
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
                Func<T14, T> f14 = null,
                Func<T15, T> f15 = null)
            {
                // Falls back to default(T) when f2 is absent, so Eval on a Case2 returns normally
                // unless f2 itself throws.
                if (f2 != null)
                    return f2(Item);
                else
                    return default(T);
            }

            /// <summary>
            /// Runs f2 with Item if it is supplied. All other actions are skipped, even when
            /// passed.
            /// </summary>
            public override void Do(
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
                Action<T14> f14 = null,
                Action<T15> f15 = null)
            {
                // Item is not checked before the call, so f2 must handle a null Item when T2 is a
                // reference type.
                if (f2 != null)
                    f2(Item);
            }


            /// <summary>
            /// Equality between two Case2 values of the same union instantiation.
            /// </summary>
            public bool Equals(Case2 other)
            {
                // The && short-circuits, so other.Item is read only after other is known to be
                // non-null.
                return !ReferenceEquals(other, null) && EqualityComparer<T2>.Default.Equals(Item, other.Item);
            }

            /// <summary>
            /// Object-level equality, reached from == and from hash-based collections.
            /// </summary>
            public override bool Equals(object other)
            {
                // A Case1 whose Item equals this Item still fails the cast and compares unequal,
                // so the slot is part of a value's identity.
                return Equals(other as Case2);
            }

            /// <summary>
            /// Hash computed from Item alone through the default comparer for T2.
            /// </summary>
            public override int GetHashCode()
            {
                // With T2 = string the hash comes from the string's contents, consistent with the
                // content-based Equals above.
                return EqualityComparer<T2>.Default.GetHashCode(Item);
            }

            /// <summary>
            /// Text form for the second slot.
            /// </summary>
            public override string ToString()
            {
                // Example with T2 = string and Item "hi": "String { hi } ".
                return typeof(T2).Name + " { " + Item + " } ";
            }
        }

        /// <summary>
        /// Holds a value for the third slot, with the same shape as the other cases using T3 and
        /// f3.
        /// </summary>
        public sealed class Case3 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>
        {
            /// <summary>
            /// Public and readonly, so code that has a Case3 (as Create returns) can read the value
            /// directly without going through Eval.
            /// </summary>
            public readonly T3 Item;

            /// <summary>
            /// Stores the argument as given, with no validation.
            /// </summary>
            public Case3(T3 item)
            {
                Item = item;
            }

            public override T Eval<T>(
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
                Func<T14, T> f14 = null,
                Func<T15, T> f15 = null)
            {
                // Example with T3 = bool and Item true: Eval<string>(f3: b => b ? "yes" : "no")
                // returns "yes". Without f3 the call returns null.
                if (f3 != null)
                    return f3(Item);
                else
                    return default(T);
            }

            /// <summary>
            /// Runs only f3. A call with no arguments is legal and does nothing, because every
            /// parameter defaults to null.
            /// </summary>
            public override void Do(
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
                Action<T14> f14 = null,
                Action<T15> f15 = null)
            {
                // The action runs synchronously, before Do returns.
                if (f3 != null)
                    f3(Item);
            }


            /// <summary>
            /// Typed equality for the third slot.
            /// </summary>
            public bool Equals(Case3 other)
            {
                // With T3 a value type such as bool, the default comparer compares values, so true
                // equals true.
                return !ReferenceEquals(other, null) && EqualityComparer<T3>.Default.Equals(Item, other.Item);
            }

            public override bool Equals(object other)
            {
                // Returns false when other is a Case3 of a union with different type arguments,
                // because that is a different constructed type and the cast fails.
                return Equals(other as Case3);
            }

            public override int GetHashCode()
            {
                // Equal items produce equal hashes here, which keeps hashing consistent with
                // Equals.
                return EqualityComparer<T3>.Default.GetHashCode(Item);
            }

            public override string ToString()
            {
                // With T3 a reference type and a null Item, the null concatenates as an empty
                // string, giving for example "String {  } " with two spaces inside the braces.
                return typeof(T3).Name + " { " + Item + " } ";
            }
        }

        /// <summary>
        /// Holds a value for the fourth slot.
        /// </summary>
        public sealed class Case4 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>
        {
            /// <summary>
            /// The case class, not the runtime type of Item, decides which handler runs. An object
            /// stored here is always routed to f4, whatever its actual class.
            /// </summary>
            public readonly T4 Item;

            public Case4(T4 item)
            {
                Item = item;
            }

            public override T Eval<T>(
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
                Func<T14, T> f14 = null,
                Func<T15, T> f15 = null)
            {
                // Example with T4 = double and Item 2.5: Eval<double>(f4: d => d * 2) returns 5.0,
                // and Eval<double>() with no handlers returns 0.0.
                if (f4 != null)
                    return f4(Item);
                else
                    return default(T);
            }

            /// <summary>
            /// Invokes f4 with Item when it is given. The other fourteen actions are not consulted.
            /// </summary>
            public override void Do(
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
                Action<T14> f14 = null,
                Action<T15> f15 = null)
            {
                if (f4 != null)
                    f4(Item);
            }


            public bool Equals(Case4 other)
            {
                // Items are compared with the default comparer for T4. For double this follows
                // double.Equals, under which NaN equals NaN, although == on two NaN doubles is
                // false.
                return !ReferenceEquals(other, null) && EqualityComparer<T4>.Default.Equals(Item, other.Item);
            }

            public override bool Equals(object other)
            {
                // Any object that is not a Case4 of this exact instantiation yields false.
                return Equals(other as Case4);
            }

            public override int GetHashCode()
            {
                // The hash follows T4's own hashing, so two equal doubles give the same hash.
                return EqualityComparer<T4>.Default.GetHashCode(Item);
            }

            public override string ToString()
            {
                // With T4 = List<int>, typeof(T4).Name gives "List`1", since Name leaves out
                // generic arguments. The list's own ToString text follows it.
                return typeof(T4).Name + " { " + Item + " } ";
            }
        }

        /// <summary>
        /// Holds a value for the fifth slot.
        /// </summary>
        public sealed class Case5 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>
        {
            public readonly T5 Item;

            /// <summary>
            /// The constructor is public, so callers may build a Case5 directly instead of through
            /// Create. Both produce the same kind of object.
            /// </summary>
            public Case5(T5 item)
            {
                Item = item;
            }

            public override T Eval<T>(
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
                Func<T14, T> f14 = null,
                Func<T15, T> f15 = null)
            {
                // Example with T5 = char and Item 'x': Eval<string>(f5: c => c.ToString()) returns
                // "x". Any handler supplied only for other slots gives null.
                if (f5 != null)
                    return f5(Item);
                else
                    return default(T);
            }

            /// <summary>
            /// Runs f5 with Item. When f5 is null the call is a no-op.
            /// </summary>
            public override void Do(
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
                Action<T14> f14 = null,
                Action<T15> f15 = null)
            {
                if (f5 != null)
                    f5(Item);
            }


            public bool Equals(Case5 other)
            {
                // Returns true only when other is a non-null Case5 whose Item equals this one
                // under the default comparer for T5.
                return !ReferenceEquals(other, null) && EqualityComparer<T5>.Default.Equals(Item, other.Item);
            }

            public override bool Equals(object other)
            {
                // Routes through the typed overload, so the null and wrong-case checks live in one
                // place.
                return Equals(other as Case5);
            }

            public override int GetHashCode()
            {
                // If Item's hash depends on mutable state, this value changes whenever that state
                // does.
                return EqualityComparer<T5>.Default.GetHashCode(Item);
            }

            public override string ToString()
            {
                // Example with T5 = char and Item 'x': "Char { x } ".
                return typeof(T5).Name + " { " + Item + " } ";
            }
        }

        /// <summary>
        /// Holds a value for the sixth slot.
        /// </summary>
        public sealed class Case6 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>
        {
            /// <summary>
            /// The sixth-slot value, readable by any holder of a Case6.
            /// </summary>
            public readonly T6 Item;

            public Case6(T6 item)
            {
                Item = item;
            }

            public override T Eval<T>(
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
                Func<T14, T> f14 = null,
                Func<T15, T> f15 = null)
            {
                // Example with T6 = long and Item 7: Eval<long>(f6: v => v + 1) returns 8, and any
                // other handler set leaves the result at 0.
                if (f6 != null)
                    return f6(Item);
                else
                    return default(T);
            }

            /// <summary>
            /// Runs only f6, so a Do call that names only other slots silently does nothing on a
            /// Case6.
            /// </summary>
            public override void Do(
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
                Action<T14> f14 = null,
                Action<T15> f15 = null)
            {
                if (f6 != null)
                    f6(Item);
            }


            public bool Equals(Case6 other)
            {
                // For reference types without their own equality, the default comparer falls back
                // to Object.Equals, which is reference identity unless T6 overrides it.
                return !ReferenceEquals(other, null) && EqualityComparer<T6>.Default.Equals(Item, other.Item);
            }

            public override bool Equals(object other)
            {
                // Called by == with the right-hand operand, which may be null or a different case.
                return Equals(other as Case6);
            }

            public override int GetHashCode()
            {
                // Hash of the sixth-slot item, or 0 when the item is null.
                return EqualityComparer<T6>.Default.GetHashCode(Item);
            }

            public override string ToString()
            {
                // Type name first, then the item's text inside braces, with a trailing space.
                return typeof(T6).Name + " { " + Item + " } ";
            }
        }

        /// <summary>
        /// Holds a value for the seventh slot.
        /// </summary>
        public sealed class Case7 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>
        {
            public readonly T7 Item;

            /// <summary>
            /// Wraps the given value. Conversion from T7 and Create(T7) both end here.
            /// </summary>
            public Case7(T7 item)
            {
                Item = item;
            }

            public override T Eval<T>(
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
                Func<T14, T> f14 = null,
                Func<T15, T> f15 = null)
            {
                // Example with T7 = int[] and Item {1, 2}: Eval<int>(f7: a => a.Length) returns 2,
                // while a call naming only f1 returns 0.
                if (f7 != null)
                    return f7(Item);
                else
                    return default(T);
            }

            /// <summary>
            /// Runs f7 with Item if supplied, otherwise skips it.
            /// </summary>
            public override void Do(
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
                Action<T14> f14 = null,
                Action<T15> f15 = null)
            {
                if (f7 != null)
                    f7(Item);
            }


            public bool Equals(Case7 other)
            {
                // For arrays the default comparer compares references, so two Case7 values holding
                // separate arrays with the same elements are unequal.
                return !ReferenceEquals(other, null) && EqualityComparer<T7>.Default.Equals(Item, other.Item);
            }

            public override bool Equals(object other)
            {
                // A null other becomes a null Case7 after the cast, and the typed overload returns
                // false.
                return Equals(other as Case7);
            }

            public override int GetHashCode()
            {
                // Array hashes follow reference identity, matching the Equals behaviour above.
                return EqualityComparer<T7>.Default.GetHashCode(Item);
            }

            public override string ToString()
            {
                // With T7 = int[], typeof(T7).Name is "Int32[]".
                return typeof(T7).Name + " { " + Item + " } ";
            }
        }

        /// <summary>
        /// Holds a value for the eighth slot.
        /// </summary>
        public sealed class Case8 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>
        {
            public readonly T8 Item;

            /// <summary>
            /// No copy is made, so a reference-type argument is shared between the caller and this
            /// case.
            /// </summary>
            public Case8(T8 item)
            {
                Item = item;
            }

            public override T Eval<T>(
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
                Func<T14, T> f14 = null,
                Func<T15, T> f15 = null)
            {
                // Example with T8 = string and Item "": Eval<bool>(f8: s => s.Length == 0) returns
                // true. The handler receives the empty string unchanged.
                if (f8 != null)
                    return f8(Item);
                else
                    return default(T);
            }

            /// <summary>
            /// Runs f8 only. The return value of the action type is void, so nothing comes back
            /// from the call.
            /// </summary>
            public override void Do(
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
                Action<T14> f14 = null,
                Action<T15> f15 = null)
            {
                if (f8 != null)
                    f8(Item);
            }


            public bool Equals(Case8 other)
            {
                // Equality for the eighth slot; under the default comparer two null items are
                // equal.
                return !ReferenceEquals(other, null) && EqualityComparer<T8>.Default.Equals(Item, other.Item);
            }

            public override bool Equals(object other)
            {
                // Any non-Case8 argument gives false.
                return Equals(other as Case8);
            }

            public override int GetHashCode()
            {
                // Hash taken from Item only, so it stays stable while Item's own hash does.
                return EqualityComparer<T8>.Default.GetHashCode(Item);
            }

            public override string ToString()
            {
                // Text form for the eighth slot; an empty string Item gives "String {  } ".
                return typeof(T8).Name + " { " + Item + " } ";
            }
        }

        /// <summary>
        /// Holds a value for the ninth slot.
        /// </summary>
        public sealed class Case9 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>
        {
            public readonly T9 Item;

            /// <summary>
            /// Stores the argument exactly as passed.
            /// </summary>
            public Case9(T9 item)
            {
                Item = item;
            }

            public override T Eval<T>(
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
                Func<T14, T> f14 = null,
                Func<T15, T> f15 = null)
            {
                // Example with T9 = int and Item -3: Eval<int>(f9: Math.Abs) returns 3. When f9 is
                // missing, 0 is returned, the same as a handler result of 0.
                if (f9 != null)
                    return f9(Item);
                else
                    return default(T);
            }

            /// <summary>
            /// Runs f9 with the stored item, or does nothing.
            /// </summary>
            public override void Do(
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
                Action<T14> f14 = null,
                Action<T15> f15 = null)
            {
                if (f9 != null)
                    f9(Item);
            }


            public bool Equals(Case9 other)
            {
                // Requires a non-null Case9 and equal T9 items; for -3 and -3 the result is true.
                return !ReferenceEquals(other, null) && EqualityComparer<T9>.Default.Equals(Item, other.Item);
            }

            public override bool Equals(object other)
            {
                // A Case10 or any other case class fails the cast and compares unequal.
                return Equals(other as Case9);
            }

            public override int GetHashCode()
            {
                // Uses T9's hash, so for int the hash is the number itself.
                return EqualityComparer<T9>.Default.GetHashCode(Item);
            }

            public override string ToString()
            {
                // Example with T9 = int and Item -3: "Int32 { -3 } ".
                return typeof(T9).Name + " { " + Item + " } ";
            }
        }

        /// <summary>
        /// Holds a value for the tenth slot.
        /// </summary>
        public sealed class Case10 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>
        {
            public readonly T10 Item;

            /// <summary>
            /// Any T10 is stored, including a default value such as 0 or null.
            /// </summary>
            public Case10(T10 item)
            {
                Item = item;
            }

            public override T Eval<T>(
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
                Func<T14, T> f14 = null,
                Func<T15, T> f15 = null)
            {
                // Example with T10 = decimal and Item 1.5m: Eval<decimal>(f10: d => d * 2) returns
                // 3.0m, and with no f10 the result is 0m.
                if (f10 != null)
                    return f10(Item);
                else
                    return default(T);
            }

            /// <summary>
            /// Invokes f10 alone, matching the slot this case represents.
            /// </summary>
            public override void Do(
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
                Action<T14> f14 = null,
                Action<T15> f15 = null)
            {
                if (f10 != null)
                    f10(Item);
            }


            public bool Equals(Case10 other)
            {
                // Decimal items compare by numeric value here, so 1.5m equals 1.50m.
                return !ReferenceEquals(other, null) && EqualityComparer<T10>.Default.Equals(Item, other.Item);
            }

            public override bool Equals(object other)
            {
                // Object overload delegating to the typed one after the cast.
                return Equals(other as Case10);
            }

            public override int GetHashCode()
            {
                // Hash of the decimal item. Equal decimal values give equal hashes, consistent
                // with Equals.
                return EqualityComparer<T10>.Default.GetHashCode(Item);
            }

            public override string ToString()
            {
                // Type name then item text. With T10 = decimal, Name is "Decimal".
                return typeof(T10).Name + " { " + Item + " } ";
            }
        }

        /// <summary>
        /// Holds a value for the eleventh slot.
        /// </summary>
        public sealed class Case11 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>
        {
            public readonly T11 Item;

            /// <summary>
            /// The value is stored without inspection.
            /// </summary>
            public Case11(T11 item)
            {
                Item = item;
            }

            public override T Eval<T>(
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
                Func<T14, T> f14 = null,
                Func<T15, T> f15 = null)
            {
                // Example with T11 = string and Item "a,b": Eval<int>(f11: s =>
                // s.Split(',').Length) returns 2. Handlers given only for other slots produce 0.
                if (f11 != null)
                    return f11(Item);
                else
                    return default(T);
            }

            /// <summary>
            /// Runs f11 when present, leaving all other actions untouched.
            /// </summary>
            public override void Do(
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
                Action<T14> f14 = null,
                Action<T15> f15 = null)
            {
                if (f11 != null)
                    f11(Item);
            }


            public bool Equals(Case11 other)
            {
                // Compares string items by content through the default comparer, so "a,b" equals
                // another "a,b".
                return !ReferenceEquals(other, null) && EqualityComparer<T11>.Default.Equals(Item, other.Item);
            }

            public override bool Equals(object other)
            {
                // Reached from the == operator. A null argument yields false.
                return Equals(other as Case11);
            }

            public override int GetHashCode()
            {
                // Content-based string hash, matching the content-based equality.
                return EqualityComparer<T11>.Default.GetHashCode(Item);
            }

            public override string ToString()
            {
                // Example: "String { a,b } ".
                return typeof(T11).Name + " { " + Item + " } ";
            }
        }

        /// <summary>
        /// Holds a value for the twelfth slot.
        /// </summary>
        public sealed class Case12 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>
        {
            public readonly T12 Item;

            /// <summary>
            /// Captures the given value in the readonly field.
            /// </summary>
            public Case12(T12 item)
            {
                Item = item;
            }

            public override T Eval<T>(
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
                Func<T14, T> f14 = null,
                Func<T15, T> f15 = null)
            {
                // Example with T12 = bool and Item false: Eval<bool>(f12: b => !b) returns true.
                // With no f12 the result is false, the same as default(bool).
                if (f12 != null)
                    return f12(Item);
                else
                    return default(T);
            }

            /// <summary>
            /// Calls f12 with the item or nothing at all.
            /// </summary>
            public override void Do(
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
                Action<T14> f14 = null,
                Action<T15> f15 = null)
            {
                if (f12 != null)
                    f12(Item);
            }


            public bool Equals(Case12 other)
            {
                // Two Case12 values are equal when their bool items match.
                return !ReferenceEquals(other, null) && EqualityComparer<T12>.Default.Equals(Item, other.Item);
            }

            public override bool Equals(object other)
            {
                // Anything that is not a Case12 of this union instantiation is unequal.
                return Equals(other as Case12);
            }

            public override int GetHashCode()
            {
                // Delegates hashing to the default comparer for T12.
                return EqualityComparer<T12>.Default.GetHashCode(Item);
            }

            public override string ToString()
            {
                // Example with T12 = bool and Item false: "Boolean { False } ", since bool's text
                // form is capitalized.
                return typeof(T12).Name + " { " + Item + " } ";
            }
        }

        /// <summary>
        /// Holds a value for the thirteenth slot.
        /// </summary>
        public sealed class Case13 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>
        {
            public readonly T13 Item;

            /// <summary>
            /// Assigns the readonly field once.
            /// </summary>
            public Case13(T13 item)
            {
                Item = item;
            }

            public override T Eval<T>(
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
                Func<T14, T> f14 = null,
                Func<T15, T> f15 = null)
            {
                // Example with T13 = int and Item 10: Eval<string>(f13: n => n.ToString()) returns
                // "10". Without f13 the result is null.
                if (f13 != null)
                    return f13(Item);
                else
                    return default(T);
            }

            /// <summary>
            /// Runs f13 only.
            /// </summary>
            public override void Do(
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
                Action<T14> f14 = null,
                Action<T15> f15 = null)
            {
                if (f13 != null)
                    f13(Item);
            }


            public bool Equals(Case13 other)
            {
                // Requires a non-null Case13 with an equal item.
                return !ReferenceEquals(other, null) && EqualityComparer<T13>.Default.Equals(Item, other.Item);
            }

            public override bool Equals(object other)
            {
                // The cast filters out other slots and unrelated objects.
                return Equals(other as Case13);
            }

            public override int GetHashCode()
            {
                // The hash of 10 under the default int comparer is 10.
                return EqualityComparer<T13>.Default.GetHashCode(Item);
            }

            public override string ToString()
            {
                // Example: "Int32 { 10 } ".
                return typeof(T13).Name + " { " + Item + " } ";
            }
        }

        /// <summary>
        /// Holds a value for the fourteenth slot.
        /// </summary>
        public sealed class Case14 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>
        {
            public readonly T14 Item;

            /// <summary>
            /// Stores the value given by Create, the implicit conversion or a direct constructor
            /// call.
            /// </summary>
            public Case14(T14 item)
            {
                Item = item;
            }

            public override T Eval<T>(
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
                Func<T14, T> f14 = null,
                Func<T15, T> f15 = null)
            {
                // Example with T14 = string and Item null: Eval<int>(f14: s => s == null ? -1 :
                // s.Length) returns -1. The handler must be prepared for the null it receives.
                if (f14 != null)
                    return f14(Item);
                else
                    return default(T);
            }

            /// <summary>
            /// Invokes f14 only.
            /// </summary>
            public override void Do(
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
                Action<T14> f14 = null,
                Action<T15> f15 = null)
            {
                if (f14 != null)
                    f14(Item);
            }


            public bool Equals(Case14 other)
            {
                // A Case14 holding null equals another Case14 holding null, because the default
                // comparer treats two nulls as equal.
                return !ReferenceEquals(other, null) && EqualityComparer<T14>.Default.Equals(Item, other.Item);
            }

            public override bool Equals(object other)
            {
                // Delegates to the typed overload after the `as` cast.
                return Equals(other as Case14);
            }

            public override int GetHashCode()
            {
                // A null item hashes to 0.
                return EqualityComparer<T14>.Default.GetHashCode(Item);
            }

            public override string ToString()
            {
                // With a null item the text is "String {  } ".
                return typeof(T14).Name + " { " + Item + " } ";
            }
        }

        /// <summary>
        /// Holds a value for the fifteenth and last slot.
        /// </summary>
        public sealed class Case15 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>
        {
            public readonly T15 Item;

            /// <summary>
            /// Stores the value in the readonly field.
            /// </summary>
            public Case15(T15 item)
            {
                Item = item;
            }

            public override T Eval<T>(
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
                Func<T14, T> f14 = null,
                Func<T15, T> f15 = null)
            {
                // Example with T15 = int and Item 9: Eval<int>(f15: n => n * n) returns 81. This
                // is the last optional parameter, so callers usually pass it by name.
                if (f15 != null)
                    return f15(Item);
                else
                    return default(T);
            }

            /// <summary>
            /// Runs f15 when given.
            /// </summary>
            public override void Do(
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
                Action<T14> f14 = null,
                Action<T15> f15 = null)
            {
                if (f15 != null)
                    f15(Item);
            }


            public bool Equals(Case15 other)
            {
                // Last-slot equality, using the same null-first, then item-comparison order as the
                // other cases.
                return !ReferenceEquals(other, null) && EqualityComparer<T15>.Default.Equals(Item, other.Item);
            }

            public override bool Equals(object other)
            {
                // Non-Case15 arguments compare unequal.
                return Equals(other as Case15);
            }

            public override int GetHashCode()
            {
                // Hash of the fifteenth-slot item.
                return EqualityComparer<T15>.Default.GetHashCode(Item);
            }

            public override string ToString()
            {
                // Example with T15 = int and Item 9: "Int32 { 9 } ".
                return typeof(T15).Name + " { " + Item + " } ";
            }
        }

        #endregion

        #region Union methods

        /// <summary>
        /// Evals the specified f.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="f1">The f1.</param>
        /// <param name="f2">The f2.</param>
        /// <param name="f3">The f3.</param>
        /// <param name="f4">The f4.</param>
        /// <param name="f5">The f5.</param>
        /// <param name="f6">The f6.</param>
        /// <param name="f7">The f7.</param>
        /// <param name="f8">The f8.</param>
        /// <param name="f9">The f9.</param>
        /// <param name="f10">The f10.</param>
        /// <param name="f11">The f11.</param>
        /// <param name="f12">The f12.</param>
        /// <param name="f13">The f13.</param>
        /// <param name="f14">The f14.</param>
        /// <param name="f15">The f15.</param>
        /// <returns></returns>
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
            Func<T14, T> f14 = null,
            Func<T15, T> f15 = null);

        /// <summary>
        /// Abstract action dispatcher; each nested case overrides it to invoke the one action for
        /// its slot. All parameters are optional, so callers name only the handlers they need, e.g.
        /// Do(f1: x =&gt; ..., f3: y =&gt; ...), and slots without a handler are skipped.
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
            Action<T14> f14 = null,
            Action<T15> f15 = null);

        /// <summary>
        /// Declared as an abstract override, so every subclass must supply its own equality instead
        /// of inheriting reference equality from object. The == operator relies on it.
        /// </summary>
        public abstract override bool Equals(object other);

        /// <summary>
        /// Required together with Equals so that equal unions hash the same in dictionaries and
        /// sets.
        /// </summary>
        public abstract override int GetHashCode();

        #endregion

        #region Static constructors

        /// <summary>
        /// Create the union with the first type
        /// </summary>
        /// <param name="t1">The object.</param>
        /// <returns>A new union object.</returns>
        public static Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>.Case1 Create(T1 t1)
        {
            // Returns the concrete Case1 rather than the base type, so the caller can read Item
            // right away; the result still converts implicitly to the base union type. Overload
            // resolution on the argument's static type picks the slot: with T1 = object and T2 =
            // string, Create("x") selects the string overload and yields a Case2.
            return new Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>.Case1(t1);
        }

        /// <summary>
        /// Create the union with the second type
        /// </summary>
        /// <param name="t2">The object.</param>
        /// <returns>A new union object.</returns>
        public static Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>.Case2 Create(T2 t2)
        {
            // If two type arguments are the same type, e.g. T1 = T2 = int, Create(T1) and
            // Create(T2) take the same parameter type, and a call such as Create(5) cannot be
            // resolved between them.
            return new Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>.Case2(t2);
        }

        /// <summary>
        /// Create the union with the third type
        /// </summary>
        /// <param name="t3">The object.</param>
        /// <returns>A new union object.</returns>
        public static Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>.Case3 Create(T3 t3)
        {
            // Each call allocates a new Case3. Two calls with equal values give distinct objects
            // that == still reports as equal.
            return new Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>.Case3(t3);
        }

        /// <summary>
        /// Create the union with the fourth type
        /// </summary>
        /// <param name="t4">The object.</param>
        /// <returns>A new union object.</returns>
        public static Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>.Case4 Create(T4 t4)
        {
            // A null reference argument produces a Case4 holding null. The method never returns
            // null.
            return new Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>.Case4(t4);
        }

        /// <summary>
        /// Create the union with the fifth type
        /// </summary>
        /// <param name="t5">The object.</param>
        /// <returns>A new union object.</returns>
        public static Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>.Case5 Create(T5 t5)
        {
            // Same result as the implicit conversion from T5 below, but typed as Case5 instead of
            // the base union.
            return new Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>.Case5(t5);
        }

        /// <summary>
        /// Create the union with the sixth type
        /// </summary>
        /// <param name="t6">The object.</param>
        /// <returns>A new union object.</returns>
        public static Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>.Case6 Create(T6 t6)
        {
            // Builds a Case6 from the sixth-slot value.
            return new Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>.Case6(t6);
        }

        /// <summary>
        /// Create the union with the seventh type
        /// </summary>
        /// <param name="t7">The object.</param>
        /// <returns>A new union object.</returns>
        public static Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>.Case7 Create(T7 t7)
        {
            // Builds a Case7. The argument's static type, not its runtime type, decides that this
            // overload is chosen.
            return new Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>.Case7(t7);
        }

        /// <summary>
        /// Create the union with the eighth type
        /// </summary>
        /// <param name="t8">The object.</param>
        /// <returns>A new union object.</returns>
        public static Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>.Case8 Create(T8 t8)
        {
            // Builds a Case8 holding the argument.
            return new Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>.Case8(t8);
        }

        /// <summary>
        /// Create the union with the ninth type
        /// </summary>
        /// <param name="t9">The object.</param>
        /// <returns>A new union object.</returns>
        public static Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>.Case9 Create(T9 t9)
        {
            // Builds a Case9 holding the argument.
            return new Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>.Case9(t9);
        }

        /// <summary>
        /// Create the union with the tenth type
        /// </summary>
        /// <param name="t10">The object.</param>
        /// <returns>A new union object.</returns>
        public static Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>.Case10 Create(T10 t10)
        {
            // Builds a Case10 holding the argument.
            return new Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>.Case10(t10);
        }

        /// <summary>
        /// Create the union with the eleventh type
        /// </summary>
        /// <param name="t11">The object.</param>
        /// <returns>A new union object.</returns>
        public static Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>.Case11 Create(T11 t11)
        {
            // Builds a Case11 holding the argument.
            return new Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>.Case11(t11);
        }

        /// <summary>
        /// Create the union with the twelfth type
        /// </summary>
        /// <param name="t12">The object.</param>
        /// <returns>A new union object.</returns>
        public static Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>.Case12 Create(T12 t12)
        {
            // Builds a Case12 holding the argument.
            return new Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>.Case12(t12);
        }

        /// <summary>
        /// Create the union with the thirteenth type
        /// </summary>
        /// <param name="t13">The object.</param>
        /// <returns>A new union object.</returns>
        public static Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>.Case13 Create(T13 t13)
        {
            // Builds a Case13 holding the argument.
            return new Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>.Case13(t13);
        }

        /// <summary>
        /// Create the union with the fourteenth type
        /// </summary>
        /// <param name="t14">The object.</param>
        /// <returns>A new union object.</returns>
        public static Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>.Case14 Create(T14 t14)
        {
            // Builds a Case14 holding the argument.
            return new Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>.Case14(t14);
        }

        /// <summary>
        /// Create the union with the fifteenth type
        /// </summary>
        /// <param name="t15">The object.</param>
        /// <returns>A new union object.</returns>
        public static Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>.Case15 Create(T15 t15)
        {
            // Builds a Case15, the last slot, holding the argument.
            return new Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>.Case15(t15);
        }

        /// <summary>
        /// Perform implicit conversion of T1 into a union
        /// </summary>
        /// <param name="t1">The object to implicitly convert into a union.</param>
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>(T1 t1)
        {
            // Lets a T1 value be used wherever the union type is expected, such as an assignment
            // or a return statement. It builds a Case1 just as Create does, but the result is
            // typed as the base union.
            return new Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>.Case1(t1);
        }

        /// <summary>
        /// Perform implicit conversion of T2 into a union
        /// </summary>
        /// <param name="t2">The object to implicitly convert into a union.</param>
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>(T2 t2)
        {
            // A null T2 reference converts to a Case2 holding null, so the union variable itself
            // is never null after this conversion.
            return new Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>.Case2(t2);
        }

        /// <summary>
        /// Perform implicit conversion of T3 into a union
        /// </summary>
        /// <param name="t3">The object to implicitly convert into a union.</param>
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>(T3 t3)
        {
            // The conversion runs at each use, so converting the same value twice yields two
            // separate objects.
            return new Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>.Case3(t3);
        }

        /// <summary>
        /// Perform implicit conversion of T4 into a union
        /// </summary>
        /// <param name="t4">The object to implicitly convert into a union.</param>
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>(T4 t4)
        {
            // Wraps a T4 as a Case4.
            return new Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>.Case4(t4);
        }

        /// <summary>
        /// Perform implicit conversion of T5 into a union
        /// </summary>
        /// <param name="t5">The object to implicitly convert into a union.</param>
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>(T5 t5)
        {
            // Wraps a T5 as a Case5.
            return new Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>.Case5(t5);
        }

        /// <summary>
        /// Perform implicit conversion of T6 into a union
        /// </summary>
        /// <param name="t6">The object to implicitly convert into a union.</param>
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>(T6 t6)
        {
            // Wraps a T6 as a Case6.
            return new Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>.Case6(t6);
        }

        /// <summary>
        /// Perform implicit conversion of T7 into a union
        /// </summary>
        /// <param name="t7">The object to implicitly convert into a union.</param>
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>(T7 t7)
        {
            // Wraps a T7 as a Case7.
            return new Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>.Case7(t7);
        }

        /// <summary>
        /// Perform implicit conversion of T8 into a union
        /// </summary>
        /// <param name="t8">The object to implicitly convert into a union.</param>
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>(T8 t8)
        {
            // Wraps a T8 as a Case8.
            return new Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>.Case8(t8);
        }

        /// <summary>
        /// Perform implicit conversion of T9 into a union
        /// </summary>
        /// <param name="t9">The object to implicitly convert into a union.</param>
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>(T9 t9)
        {
            // Wraps a T9 as a Case9.
            return new Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>.Case9(t9);
        }

        /// <summary>
        /// Perform implicit conversion of T10 into a union
        /// </summary>
        /// <param name="t10">The object to implicitly convert into a union.</param>
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>(T10 t10)
        {
            // Wraps a T10 as a Case10.
            return new Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>.Case10(t10);
        }

        /// <summary>
        /// Perform implicit conversion of T11 into a union
        /// </summary>
        /// <param name="t11">The object to implicitly convert into a union.</param>
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>(T11 t11)
        {
            // Wraps a T11 as a Case11.
            return new Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>.Case11(t11);
        }

        /// <summary>
        /// Perform implicit conversion of T12 into a union
        /// </summary>
        /// <param name="t12">The object to implicitly convert into a union.</param>
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>(T12 t12)
        {
            // Wraps a T12 as a Case12.
            return new Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>.Case12(t12);
        }

        /// <summary>
        /// Perform implicit conversion of T13 into a union
        /// </summary>
        /// <param name="t13">The object to implicitly convert into a union.</param>
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>(T13 t13)
        {
            // Wraps a T13 as a Case13.
            return new Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>.Case13(t13);
        }

        /// <summary>
        /// Perform implicit conversion of T14 into a union
        /// </summary>
        /// <param name="t14">The object to implicitly convert into a union.</param>
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>(T14 t14)
        {
            // Wraps a T14 as a Case14.
            return new Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>.Case14(t14);
        }

        /// <summary>
        /// Perform implicit conversion of T15 into a union
        /// </summary>
        /// <param name="t15">The object to implicitly convert into a union.</param>
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>(T15 t15)
        {
            // Wraps a T15 as a Case15.
            return new Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15>.Case15(t15);
        }

        #endregion

        /// <summary>
        /// Compare unions
        /// </summary>
        /// <param name="u1">The u1.</param>
        /// <param name="u2">The u2.</param>
        /// <returns></returns>
        public static bool operator ==(Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15> u1, Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15> u2)
        {
            // ReferenceEquals returns true for the same instance and for two nulls. Because &&
            // binds tighter than ||, the rest reads: u1 is non-null and u1.Equals(u2). Traces:
            // null == Case1(5) gives false without calling Equals; Case1(5) == null calls
            // Equals(null), the cast yields null and the result is false; Case1(5) == Case1(5)
            // reaches the item comparison and gives true.
            return ReferenceEquals(u1, u2) || !ReferenceEquals(u1, null) && u1.Equals(u2);
        }

        /// <summary>
        /// Compare unions
        /// </summary>
        /// <param name="u1">The u1.</param>
        /// <param name="u2">The u2.</param>
        /// <returns></returns>
        public static bool operator !=(Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15> u1, Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15> u2)
        {
            // Defined as the negation of == so the two operators never disagree.
            return !(u1 == u2);
        }
    }
}
