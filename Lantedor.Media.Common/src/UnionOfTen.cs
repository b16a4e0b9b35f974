namespace Lantedor.Media.Common
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A generic discriminated union type.
    /// </summary>
    public abstract class Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10>
    {
        /// <summary>
        /// The Case1 class.
        /// </summary>
        public sealed class Case1 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10>
        {
            /// <summary>
            /// Create a Case1.
            /// </summary>
            /// <param name="item">The case item.</param>
            public Case1(T1 item) { Item = item; }

            /// <summary>
            /// This is set once by the constructor and never changes, so equality and hash results
            /// stay stable for the life of the value.
            /// </summary>
            public readonly T1 Item;

            /// <inheritdoc/>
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
                Func<T10, T> f10 = null)
            {
                // Only f1 is looked at, because this case holds a T1. Handlers for the other nine
                // cases are ignored even if they are given.
                if (f1 != null) return f1(Item);
                // If no handler for the held case is passed, the result is default(T) rather than
                // an exception. For a reference T this is null, and for an int it is 0, so callers
                // cannot tell a missing handler from a handler that returned that value.
                return default(T);
            }

            /// <inheritdoc/>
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
                Action<T10> f10 = null)
            {
                // If f1 is not given, nothing runs and no error is raised. Actions for the other
                // cases are never called.
                if (f1 != null) f1(Item);
            }

            /// <summary>
            /// Two Case1 values are equal only when both are Case1 and their items match under the
            /// default comparer for T1. A null item equals another null item.
            /// </summary>
            public bool Equals(Case1 other)
            {
                // The cast to object matters. Without it, != would bind to the Union operator,
                // which calls Equals, which comes back here and recurses without end.
                return (object)other != null &&
                        EqualityComparer<T1>.Default.Equals(Item, other.Item);
            }

            /// <inheritdoc/>
            public override bool Equals(object other) => Equals(other as Case1);

            /// <inheritdoc/>
            public override int GetHashCode() => EqualityComparer<T1>.Default.GetHashCode(Item);

            /// <inheritdoc/>
            public override string ToString() => typeof(T1).Name + " { " + Item + " } ";
        }

        /// <summary>
        /// The Case2 class.
        /// </summary>
        public sealed class Case2 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10>
        {
            /// <summary>
            /// Create a Case2.
            /// </summary>
            /// <param name="item">The case item.</param>
            public Case2(T2 item) { Item = item; }

            /// <summary>
            /// This is assigned once by the constructor. Hashing and ToString dereference it.
            /// </summary>
            public readonly T2 Item;

            /// <inheritdoc/>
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
                Func<T10, T> f10 = null)
            {
                // Only f2 applies to this case, so the other handlers are never invoked.
                if (f2 != null) return f2(Item);
                // If the handler for this case is missing, the result is default(T).
                return default(T);
            }

            /// <inheritdoc/>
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
                Action<T10> f10 = null)
            {
                // If f2 is missing, this does nothing.
                if (f2 != null) f2(Item);
            }

            /// <summary>
            /// A Case2 never equals a value of any other case, even one whose item compares equal.
            /// For example, if T1 and T2 are both int, Case1(5) and Case2(5) are not equal, because
            /// the "as Case2" cast yields null.
            /// </summary>
            public bool Equals(Case2 other)
            {
                // Casting to object keeps this check from going through the Union == operator.
                // That operator calls back into Equals, so using it here would recurse without
                // end.
                return (object)other != null &&
                        EqualityComparer<T2>.Default.Equals(Item, other.Item);
            }

            /// <inheritdoc/>
            public override bool Equals(object other) => Equals(other as Case2);

            /// <inheritdoc/>
            public override int GetHashCode() => EqualityComparer<T2>.Default.GetHashCode(Item);

            /// <inheritdoc/>
            public override string ToString() => typeof(T2).Name + " { " + Item + " } ";
        }

        /// <summary>
        /// The Case3 class.
        /// </summary>
        public sealed class Case3 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10>
        {
            /// <summary>
            /// Create a Case3.
            /// </summary>
            /// <param name="item">The case item.</param>
            public Case3(T3 item) { Item = item; }

            public readonly T3 Item;

            /// <inheritdoc/>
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
                Func<T10, T> f10 = null)
            {
                // Only f3 is consulted.
                if (f3 != null) return f3(Item);
                // If f3 is missing, the result is default(T).
                return default(T);
            }

            /// <inheritdoc/>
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
                Action<T10> f10 = null)
            {
                // If f3 is missing, this does nothing.
                if (f3 != null) f3(Item);
            }

            /// <summary>
            /// Values are equal only when both are Case3 and their items match under
            /// EqualityComparer&lt;T3&gt;.Default.
            /// </summary>
            public bool Equals(Case3 other)
            {
                // The object cast avoids the overloaded == operator and the mutual recursion with
                // Equals.
                return (object)other != null &&
                        EqualityComparer<T3>.Default.Equals(Item, other.Item);
            }

            /// <inheritdoc/>
            public override bool Equals(object other) => Equals(other as Case3);

            /// <inheritdoc/>
            public override int GetHashCode() => EqualityComparer<T3>.Default.GetHashCode(Item);

            /// <inheritdoc/>
            public override string ToString() => typeof(T3).Name + " { " + Item + " } ";
        }

        /// <summary>
        /// The Case4 class.
        /// </summary>
        public sealed class Case4 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10>
        {
            /// <summary>
            /// Create a Case4.
            /// </summary>
            /// <param name="item">The case item.</param>
            public Case4(T4 item) { Item = item; }

            public readonly T4 Item;

            /// <inheritdoc/>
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
                Func<T10, T> f10 = null)
            {
                // Only f4 is consulted.
                if (f4 != null) return f4(Item);
                // If f4 is missing, the result is default(T).
                return default(T);
            }

            /// <inheritdoc/>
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
                Action<T10> f10 = null)
            {
                // If f4 is missing, this does nothing.
                if (f4 != null) f4(Item);
            }

            /// <summary>
            /// Values are equal only when both are Case4 and their items match under
            /// EqualityComparer&lt;T4&gt;.Default.
            /// </summary>
            public bool Equals(Case4 other)
            {
                // The object cast avoids the overloaded == operator and the mutual recursion with
                // Equals.
                return (object)other != null &&
                        EqualityComparer<T4>.Default.Equals(Item, other.Item);
            }

            /// <inheritdoc/>
            public override bool Equals(object other) => Equals(other as Case4);

            /// <inheritdoc/>
            public override int GetHashCode() => EqualityComparer<T4>.Default.GetHashCode(Item);

            /// <inheritdoc/>
            public override string ToString() => typeof(T4).Name + " { " + Item + " } ";
        }

        /// <summary>
        /// The Case5 class.
        /// </summary>
        public sealed class Case5 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10>
        {
            /// <summary>
            /// Create a Case5.
            /// </summary>
            /// <param name="item">The case item.</param>
            public Case5(T5 item) { Item = item; }

            public readonly T5 Item;

            /// <inheritdoc/>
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
                Func<T10, T> f10 = null)
            {
                // Only f5 is consulted.
                if (f5 != null) return f5(Item);
                // If f5 is missing, the result is default(T).
                return default(T);
            }

            /// <inheritdoc/>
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
                Action<T10> f10 = null)
            {
                // If f5 is missing, this does nothing.
                if (f5 != null) f5(Item);
            }

            /// <summary>
            /// Values are equal only when both are Case5 and their items match under
            /// EqualityComparer&lt;T5&gt;.Default.
            /// </summary>
            public bool Equals(Case5 other)
            {
                // The object cast avoids the overloaded == operator and the mutual recursion with
                // Equals.
                return (object)other != null &&
                        EqualityComparer<T5>.Default.Equals(Item, other.Item);
            }

            /// <inheritdoc/>
            public override bool Equals(object other) => Equals(other as Case5);

            /// <inheritdoc/>
            public override int GetHashCode() => EqualityComparer<T5>.Default.GetHashCode(Item);

            /// <inheritdoc/>
            public override string ToString() => typeof(T5).Name + " { " + Item + " } ";
        }

        /// <summary>
        /// The Case6 class.
        /// </summary>
        public sealed class Case6 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10>
        {
            /// <summary>
            /// Create a Case6.
            /// </summary>
            /// <param name="item">The case item.</param>
            public Case6(T6 item) { Item = item; }

            public readonly T6 Item;

            /// <inheritdoc/>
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
                Func<T10, T> f10 = null)
            {
                // Only f6 is consulted.
                if (f6 != null) return f6(Item);
                // If f6 is missing, the result is default(T).
                return default(T);
            }

            /// <inheritdoc/>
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
                Action<T10> f10 = null)
            {
                // If f6 is missing, this does nothing.
                if (f6 != null) f6(Item);
            }

            /// <summary>
            /// Values are equal only when both are Case6 and their items match under
            /// EqualityComparer&lt;T6&gt;.Default.
            /// </summary>
            public bool Equals(Case6 other)
            {
                // The object cast avoids the overloaded == operator and the mutual recursion with
                // Equals.
                return (object)other != null &&
                        EqualityComparer<T6>.Default.Equals(Item, other.Item);
            }

            /// <inheritdoc/>
            public override bool Equals(object other) => Equals(other as Case6);

            /// <inheritdoc/>
            public override int GetHashCode() => EqualityComparer<T6>.Default.GetHashCode(Item);

            /// <inheritdoc/>
            public override string ToString() => typeof(T6).Name + " { " + Item + " } ";
        }

        /// <summary>
        /// The Case7 class.
        /// </summary>
        public sealed class Case7 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10>
        {
            /// <summary>
            /// Create a Case7.
            /// </summary>
            /// <param name="item">The case item.</param>
            public Case7(T7 item) { Item = item; }

            public readonly T7 Item;

            /// <inheritdoc/>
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
                Func<T10, T> f10 = null)
            {
                // Only f7 is consulted.
                if (f7 != null) return f7(Item);
                // If f7 is missing, the result is default(T).
                return default(T);
            }

            /// <inheritdoc/>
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
                Action<T10> f10 = null)
            {
                // If f7 is missing, this does nothing.
                if (f7 != null) f7(Item);
            }

            /// <summary>
            /// Values are equal only when both are Case7 and their items match under
            /// EqualityComparer&lt;T7&gt;.Default.
            /// </summary>
            public bool Equals(Case7 other)
            {
                // The object cast avoids the overloaded == operator and the mutual recursion with
                // Equals.
                return (object)other != null &&
                        EqualityComparer<T7>.Default.Equals(Item, other.Item);
            }

            /// <inheritdoc/>
            public override bool Equals(object other) => Equals(other as Case7);

            /// <inheritdoc/>
            public override int GetHashCode() => EqualityComparer<T7>.Default.GetHashCode(Item);

            /// <inheritdoc/>
            public override string ToString() => typeof(T7).Name + " { " + Item + " } ";
        }

        /// <summary>
        /// The Case8 class.
        /// </summary>
        public sealed class Case8 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10>
        {
            /// <summary>
            /// Create a Case8.
            /// </summary>
            /// <param name="item">The case item.</param>
            public Case8(T8 item) { Item = item; }

            public readonly T8 Item;

            /// <inheritdoc/>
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
                Func<T10, T> f10 = null)
            {
                // Only f8 is consulted.
                if (f8 != null) return f8(Item);
                // If f8 is missing, the result is default(T).
                return default(T);
            }

            /// <inheritdoc/>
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
                Action<T10> f10 = null)
            {
                // If f8 is missing, this does nothing.
                if (f8 != null) f8(Item);
            }

            /// <summary>
            /// Values are equal only when both are Case8 and their items match under
            /// EqualityComparer&lt;T8&gt;.Default.
            /// </summary>
            public bool Equals(Case8 other)
            {
                // The object cast avoids the overloaded == operator and the mutual recursion with
                // Equals.
                return (object)other != null &&
                        EqualityComparer<T8>.Default.Equals(Item, other.Item);
            }

            /// <inheritdoc/>
            public override bool Equals(object other) => Equals(other as Case8);

            /// <inheritdoc/>
            public override int GetHashCode() => EqualityComparer<T8>.Default.GetHashCode(Item);

            /// <inheritdoc/>
            public override string ToString() => typeof(T8).Name + " { " + Item + " } ";
        }

        /// <summary>
        /// The Case9 class.
        /// </summary>
        public sealed class Case9 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10>
        {
            /// <summary>
            /// Create a Case9.
            /// </summary>
            /// <param name="item">The case item.</param>
            public Case9(T9 item) { Item = item; }

            public readonly T9 Item;

            /// <inheritdoc/>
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
                Func<T10, T> f10 = null)
            {
                // Only f9 is consulted.
                if (f9 != null) return f9(Item);
                // If f9 is missing, the result is default(T).
                return default(T);
            }

            /// <inheritdoc/>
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
                Action<T10> f10 = null)
            {
                // If f9 is missing, this does nothing.
                if (f9 != null) f9(Item);
            }

            /// <summary>
            /// Values are equal only when both are Case9 and their items match under
            /// EqualityComparer&lt;T9&gt;.Default.
            /// </summary>
            public bool Equals(Case9 other)
            {
                // The object cast avoids the overloaded == operator and the mutual recursion with
                // Equals.
                return (object)other != null &&
                        EqualityComparer<T9>.Default.Equals(Item, other.Item);
            }

            /// <inheritdoc/>
            public override bool Equals(object other) => Equals(other as Case9);

            /// <inheritdoc/>
            public override int GetHashCode() => EqualityComparer<T9>.Default.GetHashCode(Item);

            /// <inheritdoc/>
            public override string ToString() => typeof(T9).Name + " { " + Item + " } ";
        }

        /// <summary>
        /// The Case10 class.
        /// </summary>
        public sealed class Case10 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10>
        {
            /// <summary>
            /// Create a Case10.
            /// </summary>
            /// <param name="item">The case item.</param>
            public Case10(T10 item) { Item = item; }

            public readonly T10 Item;

            /// <inheritdoc/>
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
                Func<T10, T> f10 = null)
            {
                // Only f10 is consulted.
                if (f10 != null) return f10(Item);
                // If f10 is missing, the result is default(T).
                return default(T);
            }

            /// <inheritdoc/>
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
                Action<T10> f10 = null)
            {
                // If f10 is missing, this does nothing.
                if (f10 != null) f10(Item);
            }

            /// <summary>
            /// Values are equal only when both are Case10 and their items match under
            /// EqualityComparer&lt;T10&gt;.Default.
            /// </summary>
            public bool Equals(Case10 other)
            {
                // The object cast avoids the overloaded == operator and the mutual recursion with
                // Equals.
                return (object)other != null &&
                        EqualityComparer<T10>.Default.Equals(Item, other.Item);
            }

            /// <inheritdoc/>
            public override bool Equals(object other) => Equals(other as Case10);

            /// <inheritdoc/>
            public override int GetHashCode() => EqualityComparer<T10>.Default.GetHashCode(Item);

            /// <inheritdoc/>
            public override string ToString() => typeof(T10).Name + " { " + Item + " } ";
        }

        /// <summary>
        /// Create a Case1.
        /// </summary>
        /// <param name="t1">The case item.</param>
        public static Case1 Create(T1 t1) => new Case1(t1);

        /// <summary>
        /// Create a Case2.
        /// </summary>
        /// <param name="t2">The case item.</param>
        public static Case2 Create(T2 t2) => new Case2(t2);

        /// <summary>
        /// Create a Case3.
        /// </summary>
        /// <param name="t3">The case item.</param>
        public static Case3 Create(T3 t3) => new Case3(t3);

        /// <summary>
        /// Create a Case4.
        /// </summary>
        /// <param name="t4">The case item.</param>
        public static Case4 Create(T4 t4) => new Case4(t4);

        /// <summary>
        /// Create a Case5.
        /// </summary>
        /// <param name="t5">The case item.</param>
        public static Case5 Create(T5 t5) => new Case5(t5);

        /// <summary>
        /// Create a Case6.
        /// </summary>
        /// <param name="t6">The case item.</param>
        public static Case6 Create(T6 t6) => new Case6(t6);

        /// <summary>
        /// Create a Case7.
        /// </summary>
        /// <param name="t7">The case item.</param>
        public static Case7 Create(T7 t7) => new Case7(t7);

        /// <summary>
        /// Create a Case8.
        /// </summary>
        /// <param name="t8">The case item.</param>
        public static Case8 Create(T8 t8) => new Case8(t8);

        /// <summary>
        /// Create a Case9.
        /// </summary>
        /// <param name="t9">The case item.</param>
        public static Case9 Create(T9 t9) => new Case9(t9);

        /// <summary>
        /// Create a Case10.
        /// </summary>
        /// <param name="t10">The case item.</param>
        public static Case10 Create(T10 t10) => new Case10(t10);

        /// <summary>
        /// Converts the item T1 to a Case1.
        /// </summary>
        /// <param name="t1">The case item.</param>
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10>(T1 t1) => new Case1(t1);

        /// <summary>
        /// Converts the item T2 to a Case2.
        /// </summary>
        /// <param name="t2">The case item.</param>
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10>(T2 t2) => new Case2(t2);

        /// <summary>
        /// Converts the item T3 to a Case3.
        /// </summary>
        /// <param name="t3">The case item.</param>
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10>(T3 t3) => new Case3(t3);

        /// <summary>
        /// Converts the item T4 to a Case4.
        /// </summary>
        /// <param name="t4">The case item.</param>
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10>(T4 t4) => new Case4(t4);

        /// <summary>
        /// Converts the item T5 to a Case5.
        /// </summary>
        /// <param name="t5">The case item.</param>
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10>(T5 t5) => new Case5(t5);

        /// <summary>
        /// Converts the item T6 to a Case6.
        /// </summary>
        /// <param name="t6">The case item.</param>
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10>(T6 t6) => new Case6(t6);

        /// <summary>
        /// Converts the item T7 to a Case7.
        /// </summary>
        /// <param name="t7">The case item.</param>
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10>(T7 t7) => new Case7(t7);

        /// <summary>
        /// Converts the item T8 to a Case8.
        /// </summary>
        /// <param name="t8">The case item.</param>
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10>(T8 t8) => new Case8(t8);

        /// <summary>
        /// Converts the item T9 to a Case9.
        /// </summary>
        /// <param name="t9">The case item.</param>
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10>(T9 t9) => new Case9(t9);

        /// <summary>
        /// Converts the item T10 to a Case10.
        /// </summary>
        /// <param name="t10">The case item.</param>
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10>(T10 t10) => new Case10(t10);

        /// <summary>
        /// Check equality between two values as part of case match.
        /// </summary>
        /// <param name="u1">The first union value to test.</param>
        /// <param name="u2">The second union value to test.</param>
        public static bool operator ==(Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10> u1, Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10> u2) =>
            ReferenceEquals(u1, u2) || (object)u1 != null && u1.Equals((object)u2);

        /// <summary>
        /// Check inequality between two values as part of case match.
        /// </summary>
        /// <param name="u1">The first union value to test.</param>
        /// <param name="u2">The second union value to test.</param>
        public static bool operator !=(Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10> u1, Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10> u2) =>
            !(u1 == u2);

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" /> is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="System.Object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public abstract override bool Equals(object other);

        /// <summary>
        /// The hash code for this object.
        /// </summary>
        public abstract override int GetHashCode();

        /// Eval underlying item with a function that takes it as an argument.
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
            Func<T10, T> f10 = null);

        /// Execute an action that takes the underlying item as an argument.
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
            Action<T10> f10 = null);
    }
}
