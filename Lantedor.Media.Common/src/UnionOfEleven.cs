using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Lantedor.Media.Common
{
    /// <summary>
    /// An union of 11 types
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
    public abstract class Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11>
    {
        /// <summary>
        /// Union is immutable by design, this constructor is only accessible to derived classes
        /// </summary>
        protected Union() { }

        /// <summary>
        /// Evaluate a function on current value.
        /// Only one function should be non-null and the return value of that function will be returned to the client side.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="f1">function for first type T1</param>
        /// <param name="f2">function for second type T2</param>
        /// <param name="f3">function for third type T3</param>
        /// <param name="f4">function for fourth type T4</param>
        /// <param name="f5">function for fifth type T5</param>
        /// <param name="f6">function for sixth type T6</param>
        /// <param name="f7">function for seventh type T7</param>
        /// <param name="f8">function for eighth type T8</param>
        /// <param name="f9">function for ninth type T9</param>
        /// <param name="f10">function for tenth type T10</param>
        /// <param name="f11">function for eleventh type T11</param>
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
            Func<T11, T> f11 = null);

        /// <summary>
        /// A void function that handles more than one type. At least one function is
        /// required to be not null but there should be only one function that gets executed.
        /// </summary>
        /// <param name="f1">function to execute when type is T1</param>
        /// <param name="f2">function to execute when type is T2</param>
        /// <param name="f3">function to execute when type is T3</param>
        /// <param name="f4">function to execute when type is T4</param>
        /// <param name="f5">function to execute when type is T5</param>
        /// <param name="f6">function to execute when type is T6</param>
        /// <param name="f7">function to execute when type is T7</param>
        /// <param name="f8">function to execute when type is T8</param>
        /// <param name="f9">function to execute when type is T9</param>
        /// <param name="f10">function to execute when type is T10</param>
        /// <param name="f11">function to execute when type is T11</param>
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
            Action<T11> f11 = null);

        /// <summary>
        /// FOR INTERNAL USE ONLY
        /// There is no easy way to know if any of type parameters implements IEquatable so let default equalitycomparer do that
        /// See <see cref="System.Collections.Generic.EqualityComparer{T}"/>
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public abstract override bool Equals(object other);
        /// <summary>
        /// FOR INTERNAL USE ONLY
        /// There is no easy way to know if any of type parameters implements IEquatable so let default equalitycomparer do that
        /// See <see cref="System.Collections.Generic.EqualityComparer{T}"/>
        /// </summary>
        /// <returns></returns>
        public abstract override int GetHashCode();

        /// <summary>
        /// Instance type T1
        /// </summary>
        /// <param name="t1">value of the first union type of type T1</param>
        /// <returns></returns>
        public static Case1 Create(T1 t1)
        {
            // Create returns the concrete Case1 type, while the implicit conversion returns the
            // base Union type. Either way a new instance is allocated on every call; nothing is
            // cached or shared.
            return new Case1(t1);
        }

        /// <summary>
        /// Instance type T2
        /// </summary>
        /// <param name="t2">value of the second union type of type T2</param>
        /// <returns></returns>
        public static Case2 Create(T2 t2)
        {
            // Each call allocates a new Case2. Overload resolution on the argument's static type
            // picks the case.
            return new Case2(t2);
        }

        /// <summary>
        /// Instance type T3
        /// </summary>
        /// <param name="t3">value of the third union type of type T3</param>
        /// <returns></returns>
        public static Case3 Create(T3 t3)
        {
            // Each call allocates a new Case3.
            return new Case3(t3);
        }

        /// <summary>
        /// Instance type T4
        /// </summary>
        /// <param name="t4">value of the fourth union type of type T4</param>
        /// <returns></returns>
        public static Case4 Create(T4 t4)
        {
            // Each call allocates a new Case4.
            return new Case4(t4);
        }

        /// <summary>
        /// Instance type T5
        /// </summary>
        /// <param name="t5">value of the fifth union type of type T5</param>
        /// <returns></returns>
        public static Case5 Create(T5 t5)
        {
            // Each call allocates a new Case5.
            return new Case5(t5);
        }

        /// <summary>
        /// Instance type T6
        /// </summary>
        /// <param name="t6">value of the sixth union type of type T6</param>
        /// <returns></returns>
        public static Case6 Create(T6 t6)
        {
            // Each call allocates a new Case6.
            return new Case6(t6);
        }

        /// <summary>
        /// Instance type T7
        /// </summary>
        /// <param name="t7">value of the seventh union type of type T7</param>
        /// <returns></returns>
        public static Case7 Create(T7 t7)
        {
            // Each call allocates a new Case7.
            return new Case7(t7);
        }

        /// <summary>
        /// Instance type T8
        /// </summary>
        /// <param name="t8">value of the eigth union type of type T8</param>
        /// <returns></returns>
        public static Case8 Create(T8 t8)
        {
            // Each call allocates a new Case8.
            return new Case8(t8);
        }

        /// <summary>
        /// Instance type T9
        /// </summary>
        /// <param name="t9">value of the ninth union type of type T9</param>
        /// <returns></returns>
        public static Case9 Create(T9 t9)
        {
            // Each call allocates a new Case9.
            return new Case9(t9);
        }

        /// <summary>
        /// Instance type T10
        /// </summary>
        /// <param name="t10">value of the tenth union type of type T10</param>
        /// <returns></returns>
        public static Case10 Create(T10 t10)
        {
            // Each call allocates a new Case10.
            return new Case10(t10);
        }

        /// <summary>
        /// Instance type T11
        /// </summary>
        /// <param name="t11">value of the eleventh union type of type T11</param>
        /// <returns></returns>
        public static Case11 Create(T11 t11)
        {
            // Each call allocates a new Case11.
            return new Case11(t11);
        }

        /// <summary>
        /// Holds a T1. It is sealed, so case dispatch in Eval, Do and Equals cannot be extended by
        /// further subclasses. Because it is nested in a generic class, Case1 of one Union
        /// instantiation is a different type from Case1 of another.
        /// </summary>
        public sealed class Case1 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11>
        {
            /// <summary>
            /// The readonly field keeps the reference fixed, but the union is only as immutable as
            /// T1 itself. An object referenced by Item can still change its own state.
            /// </summary>
            public readonly T1 Item;

            /// <summary>
            /// The constructor is public, so callers can build a case directly without Create or an
            /// implicit conversion; the result is the same.
            /// </summary>
            public Case1(T1 item)
            {
                Item = item;
            }

            /// <summary>
            /// Eval returns the result of the single function whose position matches this case's
            /// type index; the other positions are never called.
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
                Func<T11, T> f11 = null)
            {
                // Only f1 is consulted because this case holds a T1; every other function is
                // ignored even when non-null. If f1 is null no exception is thrown and default(T)
                // is returned, so a null for a reference T or 0 for an int can mean either a real
                // result or a missing handler.
                return f1 != null ? f1(Item) : default(T);
            }

            /// <summary>
            /// Do runs at most one action, the one at this case's position.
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
                Action<T11> f11 = null)
            {
                // Only f1 can run for this case. A null f1 silently does nothing, so passing
                // handlers for the other types only gives no error and no effect.
                if (f1 != null) f1(Item);
            }

            /// <summary>
            /// This typed overload is what the object overload and the == operator end up calling
            /// for two Case1 values.
            /// </summary>
            public bool Equals(Case1 other)
            {
                // ReferenceEquals is used instead of == because the inherited == operator calls
                // Equals again. EqualityComparer<T1>.Default uses IEquatable<T1> when T1
                // implements it and object.Equals otherwise, and it treats two null Items as
                // equal.
                return !ReferenceEquals(other, null) && EqualityComparer<T1>.Default.Equals(Item, other.Item);
            }

            /// <summary>
            /// The override replaces reference equality, so two separately created Case1 instances
            /// holding equal items compare equal.
            /// </summary>
            public override bool Equals(object other)
            {
                // The "as" cast yields null for any other case class, so a Case1 never equals a
                // Case2 even when both hold equal values of the same runtime type. The cast also
                // yields null for a plain object, and the typed overload then returns false.
                return Equals(other as Case1);
            }

            public override int GetHashCode()
            {
                // Equal Items give equal hashes, which keeps this consistent with Equals above. If
                // a mutable Item changes after the union is placed in a hash set or used as a
                // dictionary key, the stored hash no longer matches it.
                return EqualityComparer<T1>.Default.GetHashCode(Item);
            }

            public override string ToString()
            {
                // typeof(T1) is the declared type parameter, not the runtime type of Item. For
                // example, with T1 = object holding a string, the result starts with "Object". The
                // output always ends in " } " with a trailing space.
                return typeof(T1).Name + " { " + Item + " } ";
            }
        }


        /// <summary>
        /// Holds a T2. It behaves like Case1 but dispatches to f2 and compares with
        /// EqualityComparer&lt;T2&gt;.Default.
        /// </summary>
        public sealed class Case2 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11>
        {
            public readonly T2 Item;

            public Case2(T2 item)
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
                Func<T11, T> f11 = null)
            {
                // A null f2 returns default(T). Functions for other types are never called, even
                // when non-null.
                return f2 != null ? f2(Item) : default(T);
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
                Action<T11> f11 = null)
            {
                // A null f2 makes this a no-op.
                if (f2 != null) f2(Item);
            }

            public bool Equals(Case2 other)
            {
                return !ReferenceEquals(other, null) && EqualityComparer<T2>.Default.Equals(Item, other.Item);
            }

            public override bool Equals(object other)
            {
                // Any other case class casts to null here, so the result is false.
                return Equals(other as Case2);
            }

            public override int GetHashCode()
            {
                return EqualityComparer<T2>.Default.GetHashCode(Item);
            }

            public override string ToString()
            {
                return typeof(T2).Name + " { " + Item + " } ";
            }
        }

        /// <summary>
        /// Holds a T3. It behaves like Case1 but dispatches to f3.
        /// </summary>
        public sealed class Case3 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11>
        {
            public readonly T3 Item;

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
                Func<T11, T> f11 = null)
            {
                // A null f3 returns default(T).
                return f3 != null ? f3(Item) : default(T);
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
                Action<T11> f11 = null)
            {
                // A null f3 makes this a no-op.
                if (f3 != null) f3(Item);
            }

            public bool Equals(Case3 other)
            {
                return !ReferenceEquals(other, null) && EqualityComparer<T3>.Default.Equals(Item, other.Item);
            }

            public override bool Equals(object other)
            {
                return Equals(other as Case3);
            }

            public override int GetHashCode()
            {
                return EqualityComparer<T3>.Default.GetHashCode(Item);
            }

            public override string ToString()
            {
                return typeof(T3).Name + " { " + Item + " } ";
            }
        }

        /// <summary>
        /// Holds a T4. It behaves like Case1 but dispatches to f4.
        /// </summary>
        public sealed class Case4 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11>
        {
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
                Func<T11, T> f11 = null)
            {
                // A null f4 returns default(T).
                return f4 != null ? f4(Item) : default(T);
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
                Action<T11> f11 = null)
            {
                // A null f4 makes this a no-op.
                if (f4 != null) f4(Item);
            }

            public bool Equals(Case4 other)
            {
                return !ReferenceEquals(other, null) && EqualityComparer<T4>.Default.Equals(Item, other.Item);
            }

            public override bool Equals(object other)
            {
                return Equals(other as Case4);
            }

            public override int GetHashCode()
            {
                return EqualityComparer<T4>.Default.GetHashCode(Item);
            }

            public override string ToString()
            {
                return typeof(T4).Name + " { " + Item + " } ";
            }
        }

        /// <summary>
        /// Holds a T5. It behaves like Case1 but dispatches to f5.
        /// </summary>
        public sealed class Case5 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11>
        {
            public readonly T5 Item;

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
                Func<T11, T> f11 = null)
            {
                // A null f5 returns default(T).
                return f5 != null ? f5(Item) : default(T);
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
                Action<T11> f11 = null)
            {
                // A null f5 makes this a no-op.
                if (f5 != null) f5(Item);
            }

            public bool Equals(Case5 other)
            {
                return !ReferenceEquals(other, null) && EqualityComparer<T5>.Default.Equals(Item, other.Item);
            }

            public override bool Equals(object other)
            {
                return Equals(other as Case5);
            }

            public override int GetHashCode()
            {
                return EqualityComparer<T5>.Default.GetHashCode(Item);
            }

            public override string ToString()
            {
                return typeof(T5).Name + " { " + Item + " } ";
            }
        }

        /// <summary>
        /// Holds a T6. It behaves like Case1 but dispatches to f6.
        /// </summary>
        public sealed class Case6 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11>
        {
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
                Func<T11, T> f11 = null)
            {
                // A null f6 returns default(T).
                return f6 != null ? f6(Item) : default(T);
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
                Action<T11> f11 = null)
            {
                // A null f6 makes this a no-op.
                if (f6 != null) f6(Item);
            }

            public bool Equals(Case6 other)
            {
                return !ReferenceEquals(other, null) && EqualityComparer<T6>.Default.Equals(Item, other.Item);
            }

            public override bool Equals(object other)
            {
                return Equals(other as Case6);
            }

            public override int GetHashCode()
            {
                return EqualityComparer<T6>.Default.GetHashCode(Item);
            }

            public override string ToString()
            {
                return typeof(T6).Name + " { " + Item + " } ";
            }
        }

        /// <summary>
        /// Holds a T7. It behaves like Case1 but dispatches to f7.
        /// </summary>
        public sealed class Case7 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11>
        {
            public readonly T7 Item;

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
                Func<T11, T> f11 = null)
            {
                // A null f7 returns default(T).
                return f7 != null ? f7(Item) : default(T);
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
                Action<T11> f11 = null)
            {
                // A null f7 makes this a no-op.
                if (f7 != null) f7(Item);
            }

            public bool Equals(Case7 other)
            {
                return !ReferenceEquals(other, null) && EqualityComparer<T7>.Default.Equals(Item, other.Item);
            }

            public override bool Equals(object other)
            {
                return Equals(other as Case7);
            }

            public override int GetHashCode()
            {
                return EqualityComparer<T7>.Default.GetHashCode(Item);
            }

            public override string ToString()
            {
                return typeof(T7).Name + " { " + Item + " } ";
            }
        }

        /// <summary>
        /// Holds a T8. It behaves like Case1 but dispatches to f8.
        /// </summary>
        public sealed class Case8 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11>
        {
            public readonly T8 Item;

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
                Func<T11, T> f11 = null)
            {
                // A null f8 returns default(T).
                return f8 != null ? f8(Item) : default(T);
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
                Action<T11> f11 = null)
            {
                // A null f8 makes this a no-op.
                if (f8 != null) f8(Item);
            }

            public bool Equals(Case8 other)
            {
                return !ReferenceEquals(other, null) && EqualityComparer<T8>.Default.Equals(Item, other.Item);
            }

            public override bool Equals(object other)
            {
                return Equals(other as Case8);
            }

            public override int GetHashCode()
            {
                return EqualityComparer<T8>.Default.GetHashCode(Item);
            }

            public override string ToString()
            {
                return typeof(T8).Name + " { " + Item + " } ";
            }
        }

        /// <summary>
        /// Holds a T9. It behaves like Case1 but dispatches to f9.
        /// </summary>
        public sealed class Case9 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11>
        {
            public readonly T9 Item;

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
                Func<T11, T> f11 = null)
            {
                // A null f9 returns default(T).
                return f9 != null ? f9(Item) : default(T);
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
                Action<T11> f11 = null)
            {
                // A null f9 makes this a no-op.
                if (f9 != null) f9(Item);
            }

            public bool Equals(Case9 other)
            {
                return !ReferenceEquals(other, null) && EqualityComparer<T9>.Default.Equals(Item, other.Item);
            }

            public override bool Equals(object other)
            {
                return Equals(other as Case9);
            }

            public override int GetHashCode()
            {
                return EqualityComparer<T9>.Default.GetHashCode(Item);
            }

            public override string ToString()
            {
                return typeof(T9).Name + " { " + Item + " } ";
            }
        }

        /// <summary>
        /// Holds a T10. It behaves like Case1 but dispatches to f10.
        /// </summary>
        public sealed class Case10 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11>
        {
            public readonly T10 Item;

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
                Func<T11, T> f11 = null)
            {
                // A null f10 returns default(T).
                return f10 != null ? f10(Item) : default(T);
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
                Action<T11> f11 = null)
            {
                // A null f10 makes this a no-op.
                if (f10 != null) f10(Item);
            }

            public bool Equals(Case10 other)
            {
                return !ReferenceEquals(other, null) && EqualityComparer<T10>.Default.Equals(Item, other.Item);
            }

            public override bool Equals(object other)
            {
                return Equals(other as Case10);
            }

            public override int GetHashCode()
            {
                return EqualityComparer<T10>.Default.GetHashCode(Item);
            }

            public override string ToString()
            {
                return typeof(T10).Name + " { " + Item + " } ";
            }
        }

        /// <summary>
        /// Holds a T11. It behaves like Case1 but dispatches to f11.
        /// </summary>
        public sealed class Case11 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11>
        {
            public readonly T11 Item;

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
                Func<T11, T> f11 = null)
            {
                // A null f11 returns default(T).
                return f11 != null ? f11(Item) : default(T);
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
                Action<T11> f11 = null)
            {
                // A null f11 makes this a no-op.
                if (f11 != null) f11(Item);
            }

            public bool Equals(Case11 other)
            {
                return !ReferenceEquals(other, null) && EqualityComparer<T11>.Default.Equals(Item, other.Item);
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
                return typeof(T11).Name + " { " + Item + " } ";
            }
        }
        /// <summary>
        /// Implicitly converts a <see cref="T1"/> to a <see cref="Union{T1,T2,T3,T4,T5,T6,T7,T8,T9,T10,T11}"/>.
        /// </summary>
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11>(T1 t1)
        {
            // The conversion picks the case from the static type of the argument, so a value typed
            // as T1 always becomes Case1. It produces the same result as Create(t1) but is typed
            // as the base union.
            return new Case1(t1);
        }

        /// <summary>
        /// Implicitly converts a <see cref="T2"/> to a <see cref="Union{T1,T2,T3,T4,T5,T6,T7,T8,T9,T10,T11}"/>.
        /// </summary>
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11>(T2 t2)
        {
            // Each conversion allocates a new Case2.
            return new Case2(t2);
        }

        /// <summary>
        /// Implicitly converts a <see cref="T3"/> to a <see cref="Union{T1,T2,T3,T4,T5,T6,T7,T8,T9,T10,T11}"/>.
        /// </summary>
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11>(T3 t3)
        {
            // Each conversion allocates a new Case3.
            return new Case3(t3);
        }

        /// <summary>
        /// Implicitly converts a <see cref="T4"/> to a <see cref="Union{T1,T2,T3,T4,T5,T6,T7,T8,T9,T10,T11}"/>.
        /// </summary>
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11>(T4 t4)
        {
            // Each conversion allocates a new Case4.
            return new Case4(t4);
        }

        /// <summary>
        /// Implicitly converts a <see cref="T5"/> to a <see cref="Union{T1,T2,T3,T4,T5,T6,T7,T8,T9,T10,T11}"/>.
        /// </summary>
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11>(T5 t5)
        {
            // Each conversion allocates a new Case5.
            return new Case5(t5);
        }

        /// <summary>
        /// Implicitly converts a <see cref="T6"/> to a <see cref="Union{T1,T2,T3,T4,T5,T6,T7,T8,T9,T10,T11}"/>.
        /// </summary>
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11>(T6 t6)
        {
            // Each conversion allocates a new Case6.
            return new Case6(t6);
        }

        /// <summary>
        /// Implicitly converts a <see cref="T7"/> to a <see cref="Union{T1,T2,T3,T4,T5,T6,T7,T8,T9,T10,T11}"/>.
        /// </summary>
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11>(T7 t7)
        {
            // Each conversion allocates a new Case7.
            return new Case7(t7);
        }

        /// <summary>
        /// Implicitly converts a <see cref="T8"/> to a <see cref="Union{T1,T2,T3,T4,T5,T6,T7,T8,T9,T10,T11}"/>.
        /// </summary>
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11>(T8 t8)
        {
            // Each conversion allocates a new Case8.
            return new Case8(t8);
        }

        /// <summary>
        /// Implicitly converts a <see cref="T9"/> to a <see cref="Union{T1,T2,T3,T4,T5,T6,T7,T8,T9,T10,T11}"/>.
        /// </summary>
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11>(T9 t9)
        {
            // Each conversion allocates a new Case9.
            return new Case9(t9);
        }

        /// <summary>
        /// Implicitly converts a <see cref="T10"/> to a <see cref="Union{T1,T2,T3,T4,T5,T6,T7,T8,T9,T10,T11}"/>.
        /// </summary>
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11>(T10 t10)
        {
            // Each conversion allocates a new Case10.
            return new Case10(t10);
        }

        /// <summary>
        /// Implicitly converts a <see cref="T11"/> to a <see cref="Union{T1,T2,T3,T4,T5,T6,T7,T8,T9,T10,T11}"/>.
        /// </summary>
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11>(T11 t11)
        {
            // Each conversion allocates a new Case11.
            return new Case11(t11);
        }

        /// <summary>
        /// FOR INTERNAL USE ONLY.
        /// Determines if two variables of type <see cref="Union{T1,T2,T3,T4,T5,T6,T7,T8,T9,T10,T11}"/> are equal.
        /// </summary>
        public static bool operator ==(Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11> u1, Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11> u2)
        {
            // ReferenceEquals covers the case where both sides are null, or both are the same
            // instance, which gives true. A null u1 with a non-null u2 gives false without calling
            // a method on null. Otherwise the virtual Equals picks the case class of u1, so values
            // of different cases compare unequal.
            return ReferenceEquals(u1, u2) || (!ReferenceEquals(u1, null) && u1.Equals(u2));
        }

        /// <summary>
        /// FOR INTERNAL USE ONLY.
        /// Determines if two variables of type <see cref="Union{T1,T2,T3,T4,T5,T6,T7,T8,T9,T10,T11}"/> are not equal.
        /// </summary>
        public static bool operator !=(Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11> u1, Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11> u2)
        {
            // This is defined as the exact negation of ==, so the two operators can never
            // disagree.
            return !(u1 == u2);
        }
    }
}
