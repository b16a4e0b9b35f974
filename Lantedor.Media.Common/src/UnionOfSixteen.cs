/*
 * Holds a value that is one of sixteen type arguments, wrapped in one of sixteen sealed nested
 * case classes that each keep a single readonly Item. Values are built through the static Create
 * overloads or the implicit conversions, which choose the case from the compile-time type of the
 * argument. Callers read the value back with Eval, which runs the one handler matching the case
 * and returns its result, or with Do, which runs that handler for its side effect. Handlers for
 * other cases are ignored. Equality, hashing and == compare both the case and the wrapped item, so
 * two separately created values with the same case and equal items compare equal.
 */
using System;
using System.Collections.Generic;

namespace Lantedor.Media.Common
{
    /// <summary>
    /// Abstract base for the sixteen cases. A variable of this type can refer to any case, and the
    /// virtual Eval, Do, Equals and GetHashCode dispatch to the case it holds at run time.
    /// </summary>
    public abstract class Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15, T16>
    {
        /// <summary>
        /// Case for a value of the first type argument. Being sealed, its runtime type identifies
        /// the case exactly, which the as-casts in Equals rely on.
        /// </summary>
        public sealed class Case1 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15, T16>   // TYPE: T1
        {
            /// <summary>
            /// Readonly, so the reference or value cannot be reassigned after construction. A
            /// mutable reference type can still change internally, and that would change later
            /// Equals and GetHashCode results.
            /// </summary>
            public readonly T1 Item;
            /// <summary>
            /// Stores the argument as given. Null is accepted for a reference or nullable T1 and
            /// then flows unchanged into Eval, Do, Equals and ToString.
            /// </summary>
            public Case1(T1 item) { Item = item; }

            /// <summary>
            /// Of the sixteen handlers only f1 fits this case, since Item is a T1. Every other
            /// argument is ignored even when supplied, so callers usually pass handlers by name.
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
                Func<T15, T> f15 = null,
                Func<T16, T> f16 = null)
            {
                // Example: with T1 = int, Create(4).Eval(f1: n => n * 2, f2: s => s.Length) calls
                // only f1 and returns 8.
                if (f1 != null) return f1(Item);
                // A call without f1 still succeeds and yields default(T). A missing handler
                // therefore gives null for a reference T or 0 for int, rather than throwing.
                return default(T);
            }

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
                Action<T15> f15 = null,
                Action<T16> f16 = null)
            {
                // Without f1 this does nothing. An action given for another case is never invoked,
                // so passing the wrong handler goes unnoticed.
                if (f1 != null) f1(Item);
            }

            /// <summary>
            /// Strongly typed equality, reached from the object overload. Items are compared with
            /// the default comparer, so IEquatable&lt;T1&gt; or an overridden Equals on T1 decides
            /// the result.
            /// </summary>
            public bool Equals(Case1 other)
            {
                // other != null goes through Union's operator. For a non-null other that operator
                // calls Equals with null, which the reference check answers false, so the whole
                // expression ends up true.
                return other != null &&
                    EqualityComparer<T1>.Default.Equals(Item, other.Item);
            }

            public override bool Equals(object other)
            {
                // as Case1 yields null for any other case or type. So Case1(x) never equals
                // Case2(x), even when T1 and T2 are the same type and the items match.
                return Equals(other as Case1);
            }

            public override int GetHashCode()
            {
                // Only the item is hashed, with no case tag, and the default comparer gives 0 for
                // a null item. Equal Case1 values always share a hash, as Equals requires.
                return EqualityComparer<T1>.Default.GetHashCode(Item);
            }

            public override string ToString()
            {
                // Example: with T1 = int and Item 7 this returns "Int32 { 7 } ", trailing space
                // included. A null item concatenates as empty, giving "String {  } " for T1 =
                // string.
                return typeof(T1).Name + " { " + Item + " } ";
            }
        }

        /// <summary>
        /// Case for a value of the second type argument, produced by Create(T2) or by the implicit
        /// conversion from T2.
        /// </summary>
        public sealed class Case2 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15, T16>   // TYPE: T2
        {
            public readonly T2 Item;
            /// <summary>
            /// Takes ownership of nothing beyond the reference or value passed in; no copy of a
            /// reference-type item is made here.
            /// </summary>
            public Case2(T2 item) { Item = item; }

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
                Func<T15, T> f15 = null,
                Func<T16, T> f16 = null)
            {
                // Example: with T2 = string holding "abc", Eval(f2: s => s.Length) returns 3.
                // Eval(f1: n => n) alone returns default(T), since f1 does not apply to this case.
                if (f2 != null) return f2(Item);
                return default(T);
            }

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
                Action<T15> f15 = null,
                Action<T16> f16 = null)
            {
                // Runs f2 at most once per call and passes its exceptions straight to the caller.
                if (f2 != null) f2(Item);
            }

            public bool Equals(Case2 other)
            {
                return other != null &&
                    EqualityComparer<T2>.Default.Equals(Item, other.Item);
            }

            public override bool Equals(object other)
            {
                // Called virtually by Union's == as well as directly. A null or a value of another
                // case converts to null here and compares false.
                return Equals(other as Case2);
            }

            public override int GetHashCode()
            {
                return EqualityComparer<T2>.Default.GetHashCode(Item);
            }

            public override string ToString()
            {
                // typeof(T2).Name is the runtime name of the type argument without namespace. A
                // generic type shows its arity suffix, so List<int> appears as "List`1".
                return typeof(T2).Name + " { " + Item + " } ";
            }
        }

        /// <summary>
        /// Case for a value of the third type argument.
        /// </summary>
        public sealed class Case3 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15, T16>   // TYPE: T3
        {
            public readonly T3 Item;
            public Case3(T3 item) { Item = item; }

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
                Func<T15, T> f15 = null,
                Func<T16, T> f16 = null)
            {
                // Example: with T3 = double and Item 2.5, Eval(f3: d => (int)d) returns 2, because
                // the cast truncates toward zero.
                if (f3 != null) return f3(Item);
                // T is inferred from the handlers passed. If none is passed, T must be given
                // explicitly, as in Eval<string>(), which then returns null here.
                return default(T);
            }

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
                Action<T15> f15 = null,
                Action<T16> f16 = null)
            {
                if (f3 != null) f3(Item);
            }

            public bool Equals(Case3 other)
            {
                // The default comparer treats two null items as equal. So two Case3 values both
                // wrapping null compare equal.
                return other != null &&
                    EqualityComparer<T3>.Default.Equals(Item, other.Item);
            }

            public override bool Equals(object other)
            {
                return Equals(other as Case3);
            }

            public override int GetHashCode()
            {
                // Hash and Equals both go through EqualityComparer<T3>.Default, so they stay
                // consistent with each other for any T3.
                return EqualityComparer<T3>.Default.GetHashCode(Item);
            }

            public override string ToString()
            {
                return typeof(T3).Name + " { " + Item + " } ";
            }
        }

        /// <summary>
        /// Case for a value of the fourth type argument.
        /// </summary>
        public sealed class Case4 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15, T16>   // TYPE: T4
        {
            public readonly T4 Item;
            public Case4(T4 item) { Item = item; }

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
                Func<T15, T> f15 = null,
                Func<T16, T> f16 = null)
            {
                if (f4 != null) return f4(Item);
                // Reached whenever f4 is null, including an explicit f4: null argument. That call
                // behaves exactly like leaving f4 out.
                return default(T);
            }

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
                Action<T15> f15 = null,
                Action<T16> f16 = null)
            {
                // Example: with T4 = int and Item 9, Do(f4: n => total += n) adds 9 to total.
                // Do(f1: ...) leaves total unchanged.
                if (f4 != null) f4(Item);
            }

            public bool Equals(Case4 other)
            {
                return other != null &&
                    EqualityComparer<T4>.Default.Equals(Item, other.Item);
            }

            public override bool Equals(object other)
            {
                // A boxed T4 passed here is not a Case4, so Equals(9) on a Case4 wrapping 9
                // returns false. Only another Case4 can match.
                return Equals(other as Case4);
            }

            public override int GetHashCode()
            {
                return EqualityComparer<T4>.Default.GetHashCode(Item);
            }

            public override string ToString()
            {
                // Item is formatted through string concatenation, which calls its ToString. For a
                // T4 that does not override ToString, the output shows the type name instead of
                // the contents.
                return typeof(T4).Name + " { " + Item + " } ";
            }
        }

        /// <summary>
        /// Case for a value of the fifth type argument.
        /// </summary>
        public sealed class Case5 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15, T16>   // TYPE: T5
        {
            public readonly T5 Item;
            public Case5(T5 item) { Item = item; }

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
                Func<T15, T> f15 = null,
                Func<T16, T> f16 = null)
            {
                // The handler receives Item itself. For a reference type, changes the handler
                // makes to the object's members are visible through this case afterwards.
                if (f5 != null) return f5(Item);
                return default(T);
            }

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
                Action<T15> f15 = null,
                Action<T16> f16 = null)
            {
                // Example: with T5 = string and Item "x", Do(f5: Console.WriteLine) prints "x",
                // and any f1..f4 or f6..f16 passed alongside are skipped.
                if (f5 != null) f5(Item);
            }

            public bool Equals(Case5 other)
            {
                // Example: Create("a") and Create("a") for T5 = string are two instances, yet this
                // returns true, because string equality is by value.
                return other != null &&
                    EqualityComparer<T5>.Default.Equals(Item, other.Item);
            }

            public override bool Equals(object other)
            {
                return Equals(other as Case5);
            }

            public override int GetHashCode()
            {
                // For a T5 whose hash is by reference, equal-looking items in separate objects
                // hash differently, matching how their Equals behaves.
                return EqualityComparer<T5>.Default.GetHashCode(Item);
            }

            public override string ToString()
            {
                return typeof(T5).Name + " { " + Item + " } ";
            }
        }

        /// <summary>
        /// Case for a value of the sixth type argument.
        /// </summary>
        public sealed class Case6 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15, T16>   // TYPE: T6
        {
            public readonly T6 Item;
            public Case6(T6 item) { Item = item; }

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
                Func<T15, T> f15 = null,
                Func<T16, T> f16 = null)
            {
                // Example: with T6 = bool and Item true, Eval(f6: b => b ? "on" : "off") returns
                // "on".
                if (f6 != null) return f6(Item);
                // default(T) for a value-type result is its zero value, so with T = bool a missing
                // f6 gives false. That cannot be told apart from a handler returning false.
                return default(T);
            }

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
                Action<T15> f15 = null,
                Action<T16> f16 = null)
            {
                // Only f6 is tested; no check is made that the other fifteen are null.
                if (f6 != null) f6(Item);
            }

            public bool Equals(Case6 other)
            {
                return other != null &&
                    EqualityComparer<T6>.Default.Equals(Item, other.Item);
            }

            public override bool Equals(object other)
            {
                // Unlike ==, this can be called with a non-Union object, and any such object
                // yields false through the null from the as-cast.
                return Equals(other as Case6);
            }

            public override int GetHashCode()
            {
                return EqualityComparer<T6>.Default.GetHashCode(Item);
            }

            public override string ToString()
            {
                // Example: with T6 = bool and Item false the result is "Boolean { False } ".
                return typeof(T6).Name + " { " + Item + " } ";
            }
        }

        /// <summary>
        /// Case for a value of the seventh type argument.
        /// </summary>
        public sealed class Case7 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15, T16>   // TYPE: T7
        {
            public readonly T7 Item;
            public Case7(T7 item) { Item = item; }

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
                Func<T15, T> f15 = null,
                Func<T16, T> f16 = null)
            {
                // Handler exceptions are not caught, so an exception thrown inside f7 leaves Eval
                // without a result.
                if (f7 != null) return f7(Item);
                return default(T);
            }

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
                Action<T15> f15 = null,
                Action<T16> f16 = null)
            {
                // Example: for a Union variable u holding Case7, u.Do(f7: a, f1: b) runs a once
                // and never b.
                if (f7 != null) f7(Item);
            }

            public bool Equals(Case7 other)
            {
                // For a T7 that is an array, the default comparer compares references, so two
                // Case7 values over equal-content arrays compare false.
                return other != null &&
                    EqualityComparer<T7>.Default.Equals(Item, other.Item);
            }

            public override bool Equals(object other)
            {
                return Equals(other as Case7);
            }

            public override int GetHashCode()
            {
                // Example: a Case7 wrapping null and another wrapping null both hash to 0 and also
                // compare equal.
                return EqualityComparer<T7>.Default.GetHashCode(Item);
            }

            public override string ToString()
            {
                return typeof(T7).Name + " { " + Item + " } ";
            }
        }

        /// <summary>
        /// Case for a value of the eighth type argument.
        /// </summary>
        public sealed class Case8 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15, T16>   // TYPE: T8
        {
            public readonly T8 Item;
            public Case8(T8 item) { Item = item; }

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
                Func<T15, T> f15 = null,
                Func<T16, T> f16 = null)
            {
                // Example: with T8 = long and Item 5, Eval(f8: n => n + 1) returns 6 with T
                // inferred as long.
                if (f8 != null) return f8(Item);
                return default(T);
            }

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
                Action<T15> f15 = null,
                Action<T16> f16 = null)
            {
                // The action is invoked synchronously on the calling thread before Do returns.
                if (f8 != null) f8(Item);
            }

            public bool Equals(Case8 other)
            {
                return other != null &&
                    EqualityComparer<T8>.Default.Equals(Item, other.Item);
            }

            public override bool Equals(object other)
            {
                // The as-cast requires the exact Case8 of the same generic instantiation. A case
                // from a Union with different type arguments is a different type and compares
                // false.
                return Equals(other as Case8);
            }

            public override int GetHashCode()
            {
                return EqualityComparer<T8>.Default.GetHashCode(Item);
            }

            public override string ToString()
            {
                // Example: with T8 = long and Item 5 this returns "Int64 { 5 } ".
                return typeof(T8).Name + " { " + Item + " } ";
            }
        }

        /// <summary>
        /// Case for a value of the ninth type argument.
        /// </summary>
        public sealed class Case9 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15, T16>   // TYPE: T9
        {
            public readonly T9 Item;
            public Case9(T9 item) { Item = item; }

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
                Func<T15, T> f15 = null,
                Func<T16, T> f16 = null)
            {
                // Matching is by position in the parameter list, not by runtime type. A Case9 runs
                // f9 even if T9 is also listed as T1 and f1 is supplied.
                if (f9 != null) return f9(Item);
                return default(T);
            }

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
                Action<T15> f15 = null,
                Action<T16> f16 = null)
            {
                // Example: with T9 = char and Item 'q', Do(f9: c => sb.Append(c)) appends one 'q'
                // to sb.
                if (f9 != null) f9(Item);
            }

            public bool Equals(Case9 other)
            {
                // Short-circuits on a null other before touching the comparer, so null input
                // returns false without reading other.Item.
                return other != null &&
                    EqualityComparer<T9>.Default.Equals(Item, other.Item);
            }

            public override bool Equals(object other)
            {
                return Equals(other as Case9);
            }

            public override int GetHashCode()
            {
                // Delegates to T9's own GetHashCode through the default comparer. For a null item
                // no call is made on Item.
                return EqualityComparer<T9>.Default.GetHashCode(Item);
            }

            public override string ToString()
            {
                return typeof(T9).Name + " { " + Item + " } ";
            }
        }

        /// <summary>
        /// Case for a value of the tenth type argument.
        /// </summary>
        public sealed class Case10 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15, T16>   // TYPE: T10
        {
            public readonly T10 Item;
            public Case10(T10 item) { Item = item; }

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
                Func<T15, T> f15 = null,
                Func<T16, T> f16 = null)
            {
                // Example: with T10 = decimal and Item 1.5m, Eval(f10: d => d * 2) returns 3.0m.
                if (f10 != null) return f10(Item);
                return default(T);
            }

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
                Action<T15> f15 = null,
                Action<T16> f16 = null)
            {
                // Any number of other handlers may be passed without effect, because only f10 is
                // tested.
                if (f10 != null) f10(Item);
            }

            public bool Equals(Case10 other)
            {
                return other != null &&
                    EqualityComparer<T10>.Default.Equals(Item, other.Item);
            }

            public override bool Equals(object other)
            {
                // Gives the same answer as the typed overload whenever other is a Case10, so
                // collections using either overload agree.
                return Equals(other as Case10);
            }

            public override int GetHashCode()
            {
                return EqualityComparer<T10>.Default.GetHashCode(Item);
            }

            public override string ToString()
            {
                // Example: with T10 = decimal and Item 1.5m this returns "Decimal { 1.5 } " under
                // the current culture's formatting.
                return typeof(T10).Name + " { " + Item + " } ";
            }
        }

        /// <summary>
        /// Case for a value of the eleventh type argument.
        /// </summary>
        public sealed class Case11 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15, T16>   // TYPE: T11
        {
            public readonly T11 Item;
            public Case11(T11 item) { Item = item; }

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
                Func<T15, T> f15 = null,
                Func<T16, T> f16 = null)
            {
                // The result type T is shared by all handlers. f11 must therefore return the same
                // T that any other handlers passed in the same call return.
                if (f11 != null) return f11(Item);
                return default(T);
            }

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
                Action<T15> f15 = null,
                Action<T16> f16 = null)
            {
                // Example: with T11 = int[] and Item {1, 2}, Do(f11: a => a[0] = 5) changes the
                // wrapped array, and later Eval calls see 5.
                if (f11 != null) f11(Item);
            }

            public bool Equals(Case11 other)
            {
                // Equality holds only while both items compare equal. Mutating one item after
                // insertion into a hash set can hide it from lookups.
                return other != null &&
                    EqualityComparer<T11>.Default.Equals(Item, other.Item);
            }

            public override bool Equals(object other)
            {
                return Equals(other as Case11);
            }

            public override int GetHashCode()
            {
                return EqualityComparer<T11>.Default.GetHashCode(Item);
            }

            public override string ToString()
            {
                // Example: with T11 = int[] the result is "Int32[] { System.Int32[] } ", since
                // arrays format as their type name.
                return typeof(T11).Name + " { " + Item + " } ";
            }
        }

        /// <summary>
        /// Case for a value of the twelfth type argument.
        /// </summary>
        public sealed class Case12 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15, T16>   // TYPE: T12
        {
            public readonly T12 Item;
            public Case12(T12 item) { Item = item; }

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
                Func<T15, T> f15 = null,
                Func<T16, T> f16 = null)
            {
                // Example: with T12 = DateTime, Eval(f12: d => d.Year) returns the year of the
                // wrapped value.
                if (f12 != null) return f12(Item);
                return default(T);
            }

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
                Action<T15> f15 = null,
                Action<T16> f16 = null)
            {
                // The return value of an action is not captured, so use Eval when a result is
                // needed.
                if (f12 != null) f12(Item);
            }

            public bool Equals(Case12 other)
            {
                return other != null &&
                    EqualityComparer<T12>.Default.Equals(Item, other.Item);
            }

            public override bool Equals(object other)
            {
                // Case12 against a Case13 is false here regardless of items, because the case is
                // part of identity.
                return Equals(other as Case12);
            }

            public override int GetHashCode()
            {
                return EqualityComparer<T12>.Default.GetHashCode(Item);
            }

            public override string ToString()
            {
                // Item is converted with its culture-sensitive ToString when concatenated, so
                // formatted dates and numbers depend on the current culture.
                return typeof(T12).Name + " { " + Item + " } ";
            }
        }

        /// <summary>
        /// Case for a value of the thirteenth type argument.
        /// </summary>
        public sealed class Case13 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15, T16>   // TYPE: T13
        {
            public readonly T13 Item;
            public Case13(T13 item) { Item = item; }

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
                Func<T15, T> f15 = null,
                Func<T16, T> f16 = null)
            {
                // Example: with T13 = Guid, Eval(f13: g => g.ToString()) returns the wrapped
                // Guid's standard string form.
                if (f13 != null) return f13(Item);
                return default(T);
            }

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
                Action<T15> f15 = null,
                Action<T16> f16 = null)
            {
                // Do has no result, so a missing f13 cannot be detected from the return; callers
                // must supply the matching action.
                if (f13 != null) f13(Item);
            }

            public bool Equals(Case13 other)
            {
                // For a value-type T13 the default comparer avoids boxing when T13 implements
                // IEquatable<T13>.
                return other != null &&
                    EqualityComparer<T13>.Default.Equals(Item, other.Item);
            }

            public override bool Equals(object other)
            {
                return Equals(other as Case13);
            }

            public override int GetHashCode()
            {
                // Value-type items are hashed through the comparer, and a default-valued struct
                // item hashes like any other value.
                return EqualityComparer<T13>.Default.GetHashCode(Item);
            }

            public override string ToString()
            {
                return typeof(T13).Name + " { " + Item + " } ";
            }
        }

        /// <summary>
        /// Case for a value of the fourteenth type argument.
        /// </summary>
        public sealed class Case14 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15, T16>   // TYPE: T14
        {
            public readonly T14 Item;
            public Case14(T14 item) { Item = item; }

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
                Func<T15, T> f15 = null,
                Func<T16, T> f16 = null)
            {
                // Example: with T14 = TimeSpan of 90 seconds, Eval(f14: t => t.TotalMinutes)
                // returns 1.5.
                if (f14 != null) return f14(Item);
                return default(T);
            }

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
                Action<T15> f15 = null,
                Action<T16> f16 = null)
            {
                // Handlers may capture caller state; Do neither reads nor stores them after the
                // call.
                if (f14 != null) f14(Item);
            }

            public bool Equals(Case14 other)
            {
                return other != null &&
                    EqualityComparer<T14>.Default.Equals(Item, other.Item);
            }

            public override bool Equals(object other)
            {
                // Returns false for a null other, since null as Case14 is null and the typed
                // overload rejects it.
                return Equals(other as Case14);
            }

            public override int GetHashCode()
            {
                return EqualityComparer<T14>.Default.GetHashCode(Item);
            }

            public override string ToString()
            {
                // Example: with T14 = TimeSpan of 90 seconds the result is "TimeSpan { 00:01:30 }
                // ".
                return typeof(T14).Name + " { " + Item + " } ";
            }
        }

        /// <summary>
        /// Case for a value of the fifteenth type argument.
        /// </summary>
        public sealed class Case15 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15, T16>   // TYPE: T15
        {
            public readonly T15 Item;
            public Case15(T15 item) { Item = item; }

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
                Func<T15, T> f15 = null,
                Func<T16, T> f16 = null)
            {
                // Example: with T15 = byte and Item 200, Eval(f15: b => b + 100) returns 300 as
                // int, because byte arithmetic promotes to int.
                if (f15 != null) return f15(Item);
                return default(T);
            }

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
                Action<T15> f15 = null,
                Action<T16> f16 = null)
            {
                // Exceptions from f15 propagate to the caller unchanged.
                if (f15 != null) f15(Item);
            }

            public bool Equals(Case15 other)
            {
                return other != null &&
                    EqualityComparer<T15>.Default.Equals(Item, other.Item);
            }

            public override bool Equals(object other)
            {
                // Reached from the base == operator, so u == v for two Case15 values ends in the
                // item comparison in the typed overload.
                return Equals(other as Case15);
            }

            public override int GetHashCode()
            {
                return EqualityComparer<T15>.Default.GetHashCode(Item);
            }

            public override string ToString()
            {
                // Example: with T15 = byte and Item 200 this returns "Byte { 200 } ".
                return typeof(T15).Name + " { " + Item + " } ";
            }
        }

        /// <summary>
        /// Case for a value of the sixteenth and last type argument.
        /// </summary>
        public sealed class Case16 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15, T16>   // TYPE: T16
        {
            public readonly T16 Item;
            public Case16(T16 item) { Item = item; }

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
                Func<T15, T> f15 = null,
                Func<T16, T> f16 = null)
            {
                // Example: with T16 = string and Item "z", Eval(f16: s => s + s) returns "zz".
                // Every earlier handler is ignored.
                if (f16 != null) return f16(Item);
                return default(T);
            }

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
                Action<T15> f15 = null,
                Action<T16> f16 = null)
            {
                // As in every case, the handler is chosen by this class's fixed position, not by
                // inspecting Item.
                if (f16 != null) f16(Item);
            }

            public bool Equals(Case16 other)
            {
                return other != null &&
                    EqualityComparer<T16>.Default.Equals(Item, other.Item);
            }

            public override bool Equals(object other)
            {
                // Like the other fifteen cases, it rejects values of different cases through the
                // as-cast.
                return Equals(other as Case16);
            }

            public override int GetHashCode()
            {
                return EqualityComparer<T16>.Default.GetHashCode(Item);
            }

            public override string ToString()
            {
                // Example: with T16 = string and Item "z" this returns "String { z } ".
                return typeof(T16).Name + " { " + Item + " } ";
            }
        }


        /// <summary>
        /// Only derived types can call this constructor; each nested case calls it implicitly when
        /// constructed.
        /// </summary>
        protected Union()
        {
        }

        /// <summary>
        /// Each overload returns the specific case type, so the caller can read Item directly
        /// without a cast. When two type arguments are the same type, a call with that type matches
        /// two overloads and the compiler reports it as ambiguous.
        /// </summary>
        public static Case1 Create(T1 t1) { return new Case1(t1); }
        public static Case2 Create(T2 t2) { return new Case2(t2); }
        public static Case3 Create(T3 t3) { return new Case3(t3); }
        public static Case4 Create(T4 t4) { return new Case4(t4); }
        public static Case5 Create(T5 t5) { return new Case5(t5); }
        public static Case6 Create(T6 t6) { return new Case6(t6); }
        public static Case7 Create(T7 t7) { return new Case7(t7); }
        public static Case8 Create(T8 t8) { return new Case8(t8); }
        public static Case9 Create(T9 t9) { return new Case9(t9); }
        public static Case10 Create(T10 t10) { return new Case10(t10); }
        public static Case11 Create(T11 t11) { return new Case11(t11); }
        public static Case12 Create(T12 t12) { return new Case12(t12); }
        public static Case13 Create(T13 t13) { return new Case13(t13); }
        public static Case14 Create(T14 t14) { return new Case14(t14); }
        public static Case15 Create(T15 t15) { return new Case15(t15); }
        /// <summary>
        /// Overload resolution picks by the argument's compile-time type. Passing a value typed as
        /// object picks whichever Ti is object, if any, not the runtime type.
        /// </summary>
        public static Case16 Create(T16 t16) { return new Case16(t16); }

        /// <summary>
        /// Lets a T1 be assigned where the Union is expected, as in Union&lt;...&gt; u = 5 for T1 =
        /// int. Each conversion allocates a new case object.
        /// </summary>
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15, T16>(T1 t1) { return new Case1(t1); }
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15, T16>(T2 t2) { return new Case2(t2); }
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15, T16>(T3 t3) { return new Case3(t3); }
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15, T16>(T4 t4) { return new Case4(t4); }
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15, T16>(T5 t5) { return new Case5(t5); }
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15, T16>(T6 t6) { return new Case6(t6); }
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15, T16>(T7 t7) { return new Case7(t7); }
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15, T16>(T8 t8) { return new Case8(t8); }
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15, T16>(T9 t9) { return new Case9(t9); }
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15, T16>(T10 t10) { return new Case10(t10); }
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15, T16>(T11 t11) { return new Case11(t11); }
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15, T16>(T12 t12) { return new Case12(t12); }
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15, T16>(T13 t13) { return new Case13(t13); }
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15, T16>(T14 t14) { return new Case14(t14); }
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15, T16>(T15 t15) { return new Case15(t15); }
        /// <summary>
        /// Same rule as the other conversions: the target case follows the argument's static type,
        /// and null literals may match several of them.
        /// </summary>
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15, T16>(T16 t16) { return new Case16(t16); }

        /// <summary>
        /// Every handler defaults to null, so callers pass by name only the handlers for the cases
        /// they expect. A case whose handler is absent returns default(T).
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
            Func<T14, T> f14 = null,
            Func<T15, T> f15 = null,
            Func<T16, T> f16 = null
        );

        /// <summary>
        /// Side-effect counterpart of Eval. A case whose action is absent performs nothing and
        /// reports nothing.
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
            Action<T15> f15 = null,
            Action<T16> f16 = null
        );

        /// <summary>
        /// Compares by case and item rather than by reference, because Equals is overridden in
        /// every case.
        /// </summary>
        public static bool operator ==(Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15, T16> u1, Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15, T16> u2)
        {
            // Covers both the same instance and both operands null. Example: two null Union
            // variables compare true here.
            if ((object)u1 == (object)u2) return true;
            // A null left side with a non-null right side is false. Checking it first keeps the
            // next line from calling Equals on null.
            if ((object)u1 == null) return false;
            else return u1.Equals(u2);
        }

        /// <summary>
        /// Defined as the exact negation of ==, so the two operators can never disagree.
        /// </summary>
        public static bool operator !=(Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15, T16> u1, Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15, T16> u2)
        {
            return !(u1 == u2);
        }

        /// <summary>
        /// Declared abstract so every case must supply its own equality; the base class has no item
        /// to compare.
        /// </summary>
        public abstract override bool Equals(object other);
        /// <summary>
        /// Abstract alongside Equals so each case hashes with the same comparer it uses for
        /// equality.
        /// </summary>
        public abstract override int GetHashCode();
    }
}
