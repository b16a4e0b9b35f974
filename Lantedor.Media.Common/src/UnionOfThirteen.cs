/*
 * Models a value that holds exactly one item whose type is one of thirteen type arguments. The
 * abstract union has one sealed nested case class per position. Values enter through Create or an
 * implicit conversion, and each of these picks the case from the argument's static type and stores
 * the item in a readonly field. Callers get the item back through Eval, which returns a result, or
 * through Do, which only runs an action; each case calls just the handler at its own position.
 * Equality, hashing and the == operator all dispatch to the case's own overrides, so the case kind
 * is part of a value's identity.
 */
using System;
using System.Collections.Generic;

namespace Lantedor.Media.Common
{
    /// <summary>
    /// A closed tagged value: each instance is exactly one of the nested Case types, and those are
    /// sealed so no other kind can be added from outside. Equality, hashing and dispatch all depend
    /// on which Case type an instance is.
    /// </summary>
    public abstract class Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13>
    {
        /// <summary>
        /// Case1 derives from the union it is nested in, so an instance can be stored or passed
        /// wherever the union type is expected. Because it is sealed, no subclass can override its
        /// dispatch or its equality.
        /// </summary>
        public sealed class Case1 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13>
        {
            /// <summary>
            /// Readonly, so the kind and the reference are fixed for the life of the instance; a
            /// mutable item can still change its contents, which would alter equality and hash
            /// after the value is stored in a hash-based collection.
            /// </summary>
            public readonly T1 Item;
            /// <summary>
            /// Accepts null for reference types without checking.
            /// </summary>
            public Case1(T1 item) { Item = item; }
            /// <summary>
            /// Only f1 is consulted; every other handler is ignored. With no f1 the result is
            /// default(T), so a missing handler and a handler that returns default(T) look the same
            /// to the caller.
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
                Func<T13, T> f13 = null)
            { return f1 != null ? f1(Item) : default(T) ; }
            /// <summary>
            /// Only f1 runs; if it is null nothing happens and no error is raised, so a forgotten
            /// handler fails silently.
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
                Action<T13> f13 = null)
            { if (f1 != null) f1(Item); }
            /// <summary>
            /// A null argument or a different case type gives false. Items are compared with the
            /// default equality comparer, so two cases holding null items are equal.
            /// </summary>
            public bool Equals(Case1 other) { return !ReferenceEquals(other, null) && EqualityComparer<T1>.Default.Equals(Item, other.Item); }
            /// <summary>
            /// The 'as' cast yields null for any other case type or any non-union object, which the
            /// typed overload turns into false.
            /// </summary>
            public override bool Equals(object other) { return Equals(other as Case1); }
            /// <summary>
            /// Hashes the item with the default comparer that Equals uses, so a null item hashes
            /// too. The hash is the bare item hash, so cases of different kinds with equal items
            /// share a hash code; Equals still tells them apart.
            /// </summary>
            public override int GetHashCode() { return EqualityComparer<T1>.Default.GetHashCode(Item); }
            /// <summary>
            /// Prints the type argument's short name, not the case number, so cases whose type
            /// arguments share a name print alike. A null item prints as nothing.
            /// </summary>
            public override string ToString() { return typeof(T1).Name + " { " + Item + " } "; }
        }
        /// <summary>
        /// Every case class repeats this shape with only the position changed. A change to
        /// dispatch, equality or printing must be made in all thirteen classes to keep them
        /// consistent.
        /// </summary>
        public sealed class Case2 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13>
        {
            /// <summary>
            /// When T2 is a value type, the field holds its own copy of the constructor argument,
            /// so later changes to the caller's variable do not reach it.
            /// </summary>
            public readonly T2 Item;
            /// <summary>
            /// Create(T2) and the implicit conversion from T2 both end here, so a check added to
            /// this constructor also covers those two paths.
            /// </summary>
            public Case2(T2 item) { Item = item; }
            /// <summary>
            /// Traced with T2 = int: a Case2 holding 4, given f2: x =&gt; x * 2, returns 8. Given
            /// only an f1 that returns int, it returns default(int), which is 0.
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
                Func<T13, T> f13 = null)
            { return f2 != null ? f2(Item) : default(T) ; }
            /// <summary>
            /// No try block surrounds the handler call, so an exception thrown by f2 reaches the
            /// caller of Do unchanged.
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
                Action<T13> f13 = null)
            { if (f2 != null) f2(Item); }
            /// <summary>
            /// With T2 = double and both items NaN, this returns true. The default comparer uses
            /// double.Equals, which treats NaN as equal to itself, unlike the == operator on
            /// doubles.
            /// </summary>
            public bool Equals(Case2 other) { return !ReferenceEquals(other, null) && EqualityComparer<T2>.Default.Equals(Item, other.Item); }
            /// <summary>
            /// A Case3 or a boxed raw T2 item fails the cast and gives false, so a union never
            /// equals its own raw item.
            /// </summary>
            public override bool Equals(object other) { return Equals(other as Case2); }
            /// <summary>
            /// Equal Case2 values always give the same hash, which Dictionary and HashSet lookups
            /// on the union depend on.
            /// </summary>
            public override int GetHashCode() { return EqualityComparer<T2>.Default.GetHashCode(Item); }
            /// <summary>
            /// Traced with T2 = int holding 7: the result is "Int32 { 7 } ", including the trailing
            /// space.
            /// </summary>
            public override string ToString() { return typeof(T2).Name + " { " + Item + " } "; }
        }
        /// <summary>
        /// The case classes do not implement IEquatable of themselves. EqualityComparer over a case
        /// or the union, as Dictionary and HashSet use it, therefore calls the object Equals
        /// override, not the typed overload.
        /// </summary>
        public sealed class Case3 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13>
        {
            /// <summary>
            /// Item is a public field, and reading it needs the concrete Case3 type. Create(T3)
            /// returns that type directly, while the implicit conversion returns the base union
            /// type.
            /// </summary>
            public readonly T3 Item;
            public Case3(T3 item) { Item = item; }
            /// <summary>
            /// Handlers can be passed by name, as in Eval(f3: s =&gt; s.Length), so callers list
            /// only the positions they handle. An unnamed first argument always binds to f1.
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
                Func<T13, T> f13 = null)
            { return f3 != null ? f3(Item) : default(T) ; }
            /// <summary>
            /// The handler receives the stored item itself. For a reference type, changes the
            /// handler makes to that object are visible through Item afterwards.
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
                Action<T13> f13 = null)
            { if (f3 != null) f3(Item); }
            /// <summary>
            /// Traced with T3 = string: Case3("a") equals another Case3("a") because strings
            /// compare by content. Items of a class that does not override Equals compare by
            /// reference.
            /// </summary>
            public bool Equals(Case3 other) { return !ReferenceEquals(other, null) && EqualityComparer<T3>.Default.Equals(Item, other.Item); }
            public override bool Equals(object other) { return Equals(other as Case3); }
            /// <summary>
            /// For a reference-type item that does not override GetHashCode, the hash follows the
            /// object's identity, in step with the reference comparison in Equals.
            /// </summary>
            public override int GetHashCode() { return EqualityComparer<T3>.Default.GetHashCode(Item); }
            /// <summary>
            /// Generic type arguments print with their arity marker: with T3 = List&lt;int&gt;, the
            /// prefix is "List`1", not "List&lt;Int32&gt;".
            /// </summary>
            public override string ToString() { return typeof(T3).Name + " { " + Item + " } "; }
        }
        /// <summary>
        /// No case declares its own == operator, so comparing two Case4 variables with == resolves
        /// to the union's operator. That operator checks for the same reference first and otherwise
        /// calls Equals.
        /// </summary>
        public sealed class Case4 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13>
        {
            /// <summary>
            /// When T4 is a nullable value type, an empty value is stored as it is and prints as
            /// nothing inside the braces.
            /// </summary>
            public readonly T4 Item;
            public Case4(T4 item) { Item = item; }
            /// <summary>
            /// T is inferred from the handlers' return types. When every handler is omitted, T must
            /// be given explicitly, as in Eval&lt;int&gt;(), and the call then returns 0 for any
            /// case.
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
                Func<T13, T> f13 = null)
            { return f4 != null ? f4(Item) : default(T) ; }
            /// <summary>
            /// Do returns nothing, so a caller that needs f4's result must use Eval, which passes
            /// that result back.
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
                Action<T13> f13 = null)
            { if (f4 != null) f4(Item); }
            /// <summary>
            /// A null argument is rejected before the comparer runs, so other.Item is never read
            /// through a null reference.
            /// </summary>
            public bool Equals(Case4 other) { return !ReferenceEquals(other, null) && EqualityComparer<T4>.Default.Equals(Item, other.Item); }
            /// <summary>
            /// A null argument reaches the typed overload as null and gives false there.
            /// </summary>
            public override bool Equals(object other) { return Equals(other as Case4); }
            public override int GetHashCode() { return EqualityComparer<T4>.Default.GetHashCode(Item); }
            /// <summary>
            /// The item's own ToString supplies the text between the braces. A type that does not
            /// override it prints its full type name there.
            /// </summary>
            public override string ToString() { return typeof(T4).Name + " { " + Item + " } "; }
        }
        /// <summary>
        /// To read the item without passing a handler, test the instance with a pattern such as 'u
        /// is Union&lt;...&gt;.Case5 c' and then use c.Item.
        /// </summary>
        public sealed class Case5 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13>
        {
            /// <summary>
            /// Nothing keeps T5 distinct from the other type arguments. If it matches another one,
            /// both cases still exist and differ only by class.
            /// </summary>
            public readonly T5 Item;
            public Case5(T5 item) { Item = item; }
            /// <summary>
            /// Traced with T5 = bool: a Case5 holding true, given f5: b =&gt; b ? "on" : "off",
            /// returns "on". Handlers given for other positions are not invoked.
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
                Func<T13, T> f13 = null)
            { return f5 != null ? f5(Item) : default(T) ; }
            /// <summary>
            /// Side effects placed in handlers for other positions never run for a Case5.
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
                Action<T13> f13 = null)
            { if (f5 != null) f5(Item); }
            /// <summary>
            /// With T5 = bool, Case5(true) equals Case5(true) but not Case5(false). Once the case
            /// types match, the item comparison decides the result.
            /// </summary>
            public bool Equals(Case5 other) { return !ReferenceEquals(other, null) && EqualityComparer<T5>.Default.Equals(Item, other.Item); }
            public override bool Equals(object other) { return Equals(other as Case5); }
            /// <summary>
            /// A bool hashes to 1 for true and 0 for false, so with T5 = bool only two hash codes
            /// occur across all Case5 values.
            /// </summary>
            public override int GetHashCode() { return EqualityComparer<T5>.Default.GetHashCode(Item); }
            /// <summary>
            /// typeof(T5).Name gives the CLR name, so with T5 = bool a true item prints as "Boolean
            /// { True } ".
            /// </summary>
            public override string ToString() { return typeof(T5).Name + " { " + Item + " } "; }
        }
        /// <summary>
        /// A value built with new Case6(x) equals one built by converting x to the union, since
        /// both hold the same item in the same case.
        /// </summary>
        public sealed class Case6 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13>
        {
            /// <summary>
            /// The field's static type is T6 even when the item's runtime type is more derived, so
            /// a cast is needed to reach derived members.
            /// </summary>
            public readonly T6 Item;
            public Case6(T6 item) { Item = item; }
            /// <summary>
            /// Traced with T6 = long: a Case6 holding 3000000000, given f6: n =&gt; n / 1000,
            /// returns 3000000.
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
                Func<T13, T> f13 = null)
            { return f6 != null ? f6(Item) : default(T) ; }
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
                Action<T13> f13 = null)
            { if (f6 != null) f6(Item); }
            /// <summary>
            /// With T6 = long, two Case6 values holding 5L are equal. A Case6 holding 5 never
            /// equals a case at another position holding 5, even one whose item is an int.
            /// </summary>
            public bool Equals(Case6 other) { return !ReferenceEquals(other, null) && EqualityComparer<T6>.Default.Equals(Item, other.Item); }
            public override bool Equals(object other) { return Equals(other as Case6); }
            /// <summary>
            /// A long hashes by combining its high and low 32 bits with XOR. Case6(1L &lt;&lt; 32)
            /// and Case6(1L) therefore share the hash 1, yet they are not equal.
            /// </summary>
            public override int GetHashCode() { return EqualityComparer<T6>.Default.GetHashCode(Item); }
            /// <summary>
            /// With T6 = long holding 42, this prints "Int64 { 42 } ".
            /// </summary>
            public override string ToString() { return typeof(T6).Name + " { " + Item + " } "; }
        }
        /// <summary>
        /// Outside code names this class with all thirteen type arguments spelled out. Create and
        /// the implicit conversions avoid writing that name.
        /// </summary>
        public sealed class Case7 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13>
        {
            /// <summary>
            /// When T7 is an array type, readonly fixes which array is held, but its elements can
            /// still be written through Item.
            /// </summary>
            public readonly T7 Item;
            public Case7(T7 item) { Item = item; }
            /// <summary>
            /// Traced with T7 = int[]: a Case7 holding {1, 2, 3}, given f7: a =&gt; a.Length,
            /// returns 3.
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
                Func<T13, T> f13 = null)
            { return f7 != null ? f7(Item) : default(T) ; }
            /// <summary>
            /// Traced with T7 = int[]: Do(f7: a =&gt; a[0] = 9) writes into the stored array, so
            /// Item[0] reads 9 afterwards.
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
                Action<T13> f13 = null)
            { if (f7 != null) f7(Item); }
            /// <summary>
            /// The default comparer compares arrays by reference, so two Case7 values holding
            /// different arrays with the same elements are not equal.
            /// </summary>
            public bool Equals(Case7 other) { return !ReferenceEquals(other, null) && EqualityComparer<T7>.Default.Equals(Item, other.Item); }
            public override bool Equals(object other) { return Equals(other as Case7); }
            /// <summary>
            /// An array item hashes by identity, which matches the reference comparison in Equals.
            /// </summary>
            public override int GetHashCode() { return EqualityComparer<T7>.Default.GetHashCode(Item); }
            /// <summary>
            /// An array type's Name keeps its brackets, so an int[] item prints as "Int32[] {
            /// System.Int32[] } ".
            /// </summary>
            public override string ToString() { return typeof(T7).Name + " { " + Item + " } "; }
        }
        /// <summary>
        /// Any value converted from T8 becomes a Case8, whichever union variable it is later stored
        /// in.
        /// </summary>
        public sealed class Case8 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13>
        {
            /// <summary>
            /// When T8 is a struct with a mutating method, calling that method through this
            /// readonly field changes only a copy, never the stored value.
            /// </summary>
            public readonly T8 Item;
            public Case8(T8 item) { Item = item; }
            /// <summary>
            /// Traced with T8 = string: a Case8 holding null, given f8: s =&gt; s?.Length ?? -1,
            /// returns -1, because the null item is passed to the handler unchanged.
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
                Func<T13, T> f13 = null)
            { return f8 != null ? f8(Item) : default(T) ; }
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
                Action<T13> f13 = null)
            { if (f8 != null) f8(Item); }
            /// <summary>
            /// With T8 = string, the comparison is ordinal and case-sensitive, so Case8("A") does
            /// not equal Case8("a").
            /// </summary>
            public bool Equals(Case8 other) { return !ReferenceEquals(other, null) && EqualityComparer<T8>.Default.Equals(Item, other.Item); }
            public override bool Equals(object other) { return Equals(other as Case8); }
            /// <summary>
            /// The default comparer gives a null item the hash 0, so every Case8 holding null
            /// shares that hash with every other case holding null.
            /// </summary>
            public override int GetHashCode() { return EqualityComparer<T8>.Default.GetHashCode(Item); }
            /// <summary>
            /// With T8 = string holding "ab", this prints "String { ab } " without quotes, so
            /// spaces inside the item cannot be told apart from the separators.
            /// </summary>
            public override string ToString() { return typeof(T8).Name + " { " + Item + " } "; }
        }
        /// <summary>
        /// Like every case, Case9 has no parameterless constructor, so it always receives an item,
        /// even if that item is default(T9).
        /// </summary>
        public sealed class Case9 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13>
        {
            public readonly T9 Item;
            public Case9(T9 item) { Item = item; }
            /// <summary>
            /// Traced with T9 = decimal: a Case9 holding 1.5m, given f9: d =&gt; d * 2, returns
            /// 3.0m, since a decimal product keeps the scale of its operands.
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
                Func<T13, T> f13 = null)
            { return f9 != null ? f9(Item) : default(T) ; }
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
                Action<T13> f13 = null)
            { if (f9 != null) f9(Item); }
            /// <summary>
            /// Decimal equality ignores scale, so Case9(1.0m) equals Case9(1.00m) even though the
            /// two print differently.
            /// </summary>
            public bool Equals(Case9 other) { return !ReferenceEquals(other, null) && EqualityComparer<T9>.Default.Equals(Item, other.Item); }
            public override bool Equals(object other) { return Equals(other as Case9); }
            /// <summary>
            /// Equal decimals of different scale also hash alike, which keeps the hash in step with
            /// Equals in a HashSet.
            /// </summary>
            public override int GetHashCode() { return EqualityComparer<T9>.Default.GetHashCode(Item); }
            /// <summary>
            /// Under a culture with a decimal period, 1.00m prints "Decimal { 1.00 } " and 1.0m
            /// prints "Decimal { 1.0 } ".
            /// </summary>
            public override string ToString() { return typeof(T9).Name + " { " + Item + " } "; }
        }
        /// <summary>
        /// The base class is generic, so a Case10 of one union and a Case10 of a union with
        /// different type arguments are unrelated types, and Equals between them returns false.
        /// </summary>
        public sealed class Case10 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13>
        {
            public readonly T10 Item;
            public Case10(T10 item) { Item = item; }
            /// <summary>
            /// Traced with T10 = char: a Case10 holding 'A', given f10: c =&gt; (int)c, returns 65.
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
                Func<T13, T> f13 = null)
            { return f10 != null ? f10(Item) : default(T) ; }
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
                Action<T13> f13 = null)
            { if (f10 != null) f10(Item); }
            /// <summary>
            /// With T10 = char, Case10('A') and Case10('a') are unequal, because char equality
            /// compares UTF-16 code units.
            /// </summary>
            public bool Equals(Case10 other) { return !ReferenceEquals(other, null) && EqualityComparer<T10>.Default.Equals(Item, other.Item); }
            public override bool Equals(object other) { return Equals(other as Case10); }
            public override int GetHashCode() { return EqualityComparer<T10>.Default.GetHashCode(Item); }
            /// <summary>
            /// With T10 = char holding 'A', this prints "Char { A } ".
            /// </summary>
            public override string ToString() { return typeof(T10).Name + " { " + Item + " } "; }
        }
        /// <summary>
        /// A case holds no state besides Item, so two Case11 instances with equal items give the
        /// same results from Equals, GetHashCode and ToString.
        /// </summary>
        public sealed class Case11 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13>
        {
            public readonly T11 Item;
            public Case11(T11 item) { Item = item; }
            /// <summary>
            /// Traced with T11 = double: a Case11 holding 2.5, given f11: d =&gt; Math.Floor(d),
            /// returns 2.0 as a double.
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
                Func<T13, T> f13 = null)
            { return f11 != null ? f11(Item) : default(T) ; }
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
                Action<T13> f13 = null)
            { if (f11 != null) f11(Item); }
            /// <summary>
            /// With T11 = double, items 0.0 and -0.0 compare equal, since double.Equals treats the
            /// two zeros as equal.
            /// </summary>
            public bool Equals(Case11 other) { return !ReferenceEquals(other, null) && EqualityComparer<T11>.Default.Equals(Item, other.Item); }
            public override bool Equals(object other) { return Equals(other as Case11); }
            public override int GetHashCode() { return EqualityComparer<T11>.Default.GetHashCode(Item); }
            /// <summary>
            /// A double item prints in the current culture, so 2.5 prints as "Double { 2,5 } "
            /// under a culture that uses a decimal comma.
            /// </summary>
            public override string ToString() { return typeof(T11).Name + " { " + Item + " } "; }
        }
        /// <summary>
        /// Matching on case types in a switch, as in case Union&lt;...&gt;.Case12 c:, gets no
        /// exhaustiveness check over the thirteen kinds from the compiler.
        /// </summary>
        public sealed class Case12 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13>
        {
            public readonly T12 Item;
            public Case12(T12 item) { Item = item; }
            /// <summary>
            /// Traced with T12 = int? holding no value: f12: n =&gt; n.HasValue returns false,
            /// because the empty nullable is passed on unchanged.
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
                Func<T13, T> f13 = null)
            { return f12 != null ? f12(Item) : default(T) ; }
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
                Action<T13> f13 = null)
            { if (f12 != null) f12(Item); }
            /// <summary>
            /// With T12 = int?, two empty items compare equal, and an empty item never equals one
            /// holding 0.
            /// </summary>
            public bool Equals(Case12 other) { return !ReferenceEquals(other, null) && EqualityComparer<T12>.Default.Equals(Item, other.Item); }
            public override bool Equals(object other) { return Equals(other as Case12); }
            /// <summary>
            /// An empty nullable hashes to 0, the same as a nullable holding 0, but Equals still
            /// tells the two apart.
            /// </summary>
            public override int GetHashCode() { return EqualityComparer<T12>.Default.GetHashCode(Item); }
            /// <summary>
            /// typeof(int?).Name is "Nullable`1", so this prints "Nullable`1 { 5 } " for 5 and
            /// "Nullable`1 {  } " when empty.
            /// </summary>
            public override string ToString() { return typeof(T12).Name + " { " + Item + " } "; }
        }
        /// <summary>
        /// This is the last position. A union that needs fewer than thirteen kinds must still
        /// supply all thirteen type arguments, and the unused positions keep their cases and
        /// overloads.
        /// </summary>
        public sealed class Case13 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13>
        {
            public readonly T13 Item;
            public Case13(T13 item) { Item = item; }
            /// <summary>
            /// Traced with T13 = byte: a Case13 holding 255, given f13: b =&gt; b + 1, returns 256
            /// as an int, because byte arithmetic widens to int.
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
                Func<T13, T> f13 = null)
            { return f13 != null ? f13(Item) : default(T) ; }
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
                Action<T13> f13 = null)
            { if (f13 != null) f13(Item); }
            /// <summary>
            /// With T13 = byte, two Case13 values holding 255 are equal. Unlike the union's ==
            /// operator, this overload has no same-reference shortcut and always compares the
            /// items.
            /// </summary>
            public bool Equals(Case13 other) { return !ReferenceEquals(other, null) && EqualityComparer<T13>.Default.Equals(Item, other.Item); }
            public override bool Equals(object other) { return Equals(other as Case13); }
            /// <summary>
            /// A byte hashes to its own value, so Case13(255) hashes to 255.
            /// </summary>
            public override int GetHashCode() { return EqualityComparer<T13>.Default.GetHashCode(Item); }
            /// <summary>
            /// For the byte 255 this prints "Byte { 255 } ".
            /// </summary>
            public override string ToString() { return typeof(T13).Name + " { " + Item + " } "; }
        }
        
        /// <summary>
        /// Runs the handler for this instance's kind and returns its result. Handlers for other
        /// kinds are never called. If the matching handler is omitted, the result is default(T)
        /// instead of an exception, so callers that need a value should pass every handler they can
        /// receive.
        /// </summary>
        public abstract T Eval<T>(
            Func <T1 , T> f1 = null,
            Func <T2 , T> f2 = null,
            Func <T3 , T> f3 = null,
            Func <T4 , T> f4 = null,
            Func <T5 , T> f5 = null,
            Func <T6 , T> f6 = null,
            Func <T7 , T> f7 = null,
            Func <T8 , T> f8 = null,
            Func <T9 , T> f9 = null,
            Func <T10 , T> f10 = null,
            Func <T11 , T> f11 = null,
            Func <T12 , T> f12 = null,
            Func <T13 , T> f13 = null);
            
        /// <summary>
        /// Runs the handler for this instance's kind, if one was given; an omitted handler means
        /// nothing happens.
        /// </summary>
        public abstract void Do(
            Action <T1 > f1 = null,
            Action <T2 > f2 = null,
            Action <T3 > f3 = null,
            Action <T4 > f4 = null,
            Action <T5 > f5 = null,
            Action <T6 > f6 = null,
            Action <T7 > f7 = null,
            Action <T8 > f8 = null,
            Action <T9 > f9 = null,
            Action <T10 > f10 = null,
            Action <T11 > f11 = null,
            Action <T12 > f12 = null,
            Action <T13 > f13 = null);
        
        /// <summary>
        /// Declared abstract so that every case must supply its own equality, which is what keeps
        /// values of different kinds from ever comparing equal.
        /// </summary>
        public abstract override bool Equals(object other);
        
        /// <summary>
        /// Abstract alongside Equals so each case pairs its hash with its own equality rule.
        /// </summary>
        public abstract override int GetHashCode();
        
        /// <summary>
        /// Each overload picks the case from the static type of the argument. When two type
        /// arguments are the same type, these overloads clash and a call becomes ambiguous at
        /// compile time; the Case constructors can still be called directly.
        /// </summary>
        public static Case1 Create(T1 t1) { return new Case1(t1); }
        /// <summary>
        /// Each overload returns the concrete case rather than the union, so Create(x).Item
        /// compiles without a cast.
        /// </summary>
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
        /// <summary>
        /// A null literal passed to Create is ambiguous when more than one type argument accepts
        /// null, so the intended case has to be named or the null cast to its type.
        /// </summary>
        public static Case13 Create(T13 t13) { return new Case13(t13); }
        /// <summary>
        /// Lets a plain value be assigned where the union is expected. C# does not allow a
        /// user-defined conversion from an interface or from object, so such type arguments need
        /// Create or a Case constructor instead. As with Create, identical type arguments make
        /// these conversions ambiguous.
        /// </summary>
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13>(T1 t1) { return new Case1(t1); }
        /// <summary>
        /// Each conversion builds a new case object on every use, so converting the same value
        /// twice gives two instances that are equal but not the same reference.
        /// </summary>
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13>(T2 t2) { return new Case2(t2); }
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13>(T3 t3) { return new Case3(t3); }
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13>(T4 t4) { return new Case4(t4); }
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13>(T5 t5) { return new Case5(t5); }
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13>(T6 t6) { return new Case6(t6); }
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13>(T7 t7) { return new Case7(t7); }
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13>(T8 t8) { return new Case8(t8); }
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13>(T9 t9) { return new Case9(t9); }
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13>(T10 t10) { return new Case10(t10); }
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13>(T11 t11) { return new Case11(t11); }
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13>(T12 t12) { return new Case12(t12); }
        /// <summary>
        /// A conversion applies to the item's static type, so a T13 value held in an object
        /// variable is not converted until it is cast back to T13.
        /// </summary>
        public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13>(T13 t13) { return new Case13(t13); }
        /// <summary>
        /// Because each case's Equals takes only its own case type, values of different kinds are
        /// never equal even when their items compare equal, e.g. a Case1 holding 5 and a Case2
        /// holding 5 when T1 and T2 are both int.
        /// </summary>
        public static bool operator ==(Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13> u1, Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13> u2) { return ReferenceEquals(u1, u2) || (!ReferenceEquals(u1, null) && u1.Equals(u2)); }
        /// <summary>
        /// Defined as the negation of == so the two operators can never disagree, including for
        /// null operands.
        /// </summary>
        public static bool operator !=(Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13> u1, Union<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13> u2) { return !(u1 == u2); }
    }
}
