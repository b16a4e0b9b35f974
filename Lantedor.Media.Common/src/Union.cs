/*
 * Holds a value of exactly one of nine type arguments by wrapping it in one of nine sealed nested
 * case classes, each of which stores the value in a readonly Item field. Values enter through the
 * static Create overloads or the implicit conversions, and both pick the case from the static type
 * of the argument. Callers read the value back through Eval or Do by passing handlers for the
 * cases they care about, and an instance runs only the handler that matches its own case. Equality
 * and hashing are defined per case, and the == operator calls them after a reference check.
 */
namespace Lantedor.Media.Common
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// The abstract base has no fields, and the nested case classes are its only derived types, so
	/// an instance's case is fixed by its runtime class.
	/// </summary>
	public abstract class Union<T1, T2, T3, T4, T5, T6, T7, T8, T9>
	{
		#region Methods

		/// <summary>
		/// Each handler is optional, and only the one in the position of the instance's case is
		/// used; a missing one yields default(T) rather than an error. For example, a Case2 holding
		/// "a" given f2 = s =&gt; s.Length returns 1, and the same call without f2 returns 0 when T
		/// is int.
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
			Func<T9, T> f9 = null);

		/// <summary>
		/// Dispatches the same way as Eval but for side effects: only the matching action runs, and
		/// the call does nothing when that action is null.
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
			Action<T9> f9 = null);

		/// <summary>
		/// Declared abstract so that each case must define equality from its own type and item; the
		/// base supplies no default.
		/// </summary>
		public abstract override bool Equals(object other);

		public abstract override int GetHashCode();

		/// <summary>
		/// The overload is chosen by the compile-time type of the argument. When two type arguments
		/// are the same type, a value of that type matches more than one Create overload and does
		/// not compile, so the caller must construct the case class directly.
		/// </summary>
		public static Case1 Create(T1 t1)
		{
			return new Case1(t1);
		}

		public static Case2 Create(T2 t2)
		{
			return new Case2(t2);
		}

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

		/// <summary>
		/// Lets a T1 value be assigned where the union is expected, producing a Case1. The other
		/// eight conversions follow the same pattern and become ambiguous in the same way when type
		/// arguments repeat.
		/// </summary>
		public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9>(T1 t1)
		{
			return new Case1(t1);
		}

		public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9>(T2 t2)
		{
			return new Case2(t2);
		}

		public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9>(T3 t3)
		{
			return new Case3(t3);
		}

		public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9>(T4 t4)
		{
			return new Case4(t4);
		}

		public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9>(T5 t5)
		{
			return new Case5(t5);
		}

		public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9>(T6 t6)
		{
			return new Case6(t6);
		}

		public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9>(T7 t7)
		{
			return new Case7(t7);
		}

		public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9>(T8 t8)
		{
			return new Case8(t8);
		}

		public static implicit operator Union<T1, T2, T3, T4, T5, T6, T7, T8, T9>(T9 t9)
		{
			return new Case9(t9);
		}

		/// <summary>
		/// ReferenceEquals makes two nulls, or the same instance, equal without calling Equals. If
		/// only u1 is null, the null-conditional gives null and ?? turns it into false. If only u2
		/// is null, the case's Equals receives null and returns false.
		/// </summary>
		public static bool operator ==(Union<T1, T2, T3, T4, T5, T6, T7, T8, T9> u1, Union<T1, T2, T3, T4, T5, T6, T7, T8, T9> u2)
		{
			return ReferenceEquals(u1, u2) || (u1?.Equals(u2) ?? false);
		}

		/// <summary>
		/// Defined as the exact negation of ==, so the two operators cannot disagree.
		/// </summary>
		public static bool operator !=(Union<T1, T2, T3, T4, T5, T6, T7, T8, T9> u1, Union<T1, T2, T3, T4, T5, T6, T7, T8, T9> u2)
		{
			return !(u1 == u2);
		}

		#endregion Methods

		#region Types

		/// <summary>
		/// There is one case class per type argument. Sealing it means the as casts in Equals match
		/// exactly this class and no subclass.
		/// </summary>
		public sealed class Case1 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9>
		{
			/// <summary>
			/// The field is readonly after construction, but the item may still be a mutable object
			/// or null; the constructor does not check for null.
			/// </summary>
			public readonly T1 Item;

			public Case1(T1 item)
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
				Func<T9, T> f9 = null)
			{
				// A Case1 can match only f1, so the other eight handlers are ignored even when
				// they are supplied.
				if (f1 != null)
					return f1(Item);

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
				Action<T9> f9 = null)
			{
				if (f1 != null)
					f1(Item);
			}

			/// <summary>
			/// Compares items with EqualityComparer&lt;T1&gt;.Default, which uses
			/// IEquatable&lt;T1&gt; when the item type implements it and treats two null items as
			/// equal. A null other makes the method return false.
			/// </summary>
			public bool Equals(Case1 other)
			{
				return other != null
					&& EqualityComparer<T1>.Default.Equals(Item, other.Item);
			}

			/// <summary>
			/// The as cast yields null for any object that is not this exact Case1, including a
			/// Case2 holding an equal value. Comparisons across cases are therefore false.
			/// </summary>
			public override bool Equals(object other)
			{
				return Equals(other as Case1);
			}

			/// <summary>
			/// Hashes only the item and not the case. When T1 and T2 are both int, a Case1 and a
			/// Case2 holding 5 get the same hash yet are unequal; equal objects still share a hash.
			/// A null item hashes to 0.
			/// </summary>
			public override int GetHashCode()
			{
				return EqualityComparer<T1>.Default.GetHashCode(Item);
			}

			/// <summary>
			/// With T1 = int and item 5, the result is "Int32 { 5 } ", trailing space included. A
			/// null item leaves nothing between the braces.
			/// </summary>
			public override string ToString()
			{
				return typeof(T1).Name + " { " + Item + " } ";
			}
		}

		public sealed class Case2 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9>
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
				Func<T9, T> f9 = null)
			{
				// A Case2 called with only f1 skips that handler and returns default(T).
				if (f2 != null)
					return f2(Item);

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
				Action<T9> f9 = null)
			{
				// A Case2 given only actions for other positions runs nothing and reports nothing.
				if (f2 != null)
					f2(Item);
			}

			public bool Equals(Case2 other)
			{
				return other != null
					&& EqualityComparer<T2>.Default.Equals(Item, other.Item);
			}

			public override bool Equals(object other)
			{
				// Each nested class belongs to one constructed union. A Case2 from a union with
				// different type arguments is therefore a different class, and the cast returns
				// null.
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

		public sealed class Case3 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9>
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
				Func<T9, T> f9 = null)
			{
				if (f3 != null)
					return f3(Item);

				// When T is a reference type this fallback is null, so a caller that uses the
				// result must handle the unmatched case itself.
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
				Action<T9> f9 = null)
			{
				if (f3 != null)
					f3(Item);
			}

			public bool Equals(Case3 other)
			{
				return other != null
					&& EqualityComparer<T3>.Default.Equals(Item, other.Item);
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

		public sealed class Case4 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9>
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
				Func<T9, T> f9 = null)
			{
				if (f4 != null)
					return f4(Item);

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
				Action<T9> f9 = null)
			{
				if (f4 != null)
					f4(Item);
			}

			public bool Equals(Case4 other)
			{
				// As in every case, value equality comes from the item, so two separately created
				// Case4 objects with equal items compare equal under == even though they are
				// distinct references.
				return other != null
					&& EqualityComparer<T4>.Default.Equals(Item, other.Item);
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

		public sealed class Case5 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9>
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
				Func<T9, T> f9 = null)
			{
				if (f5 != null)
					return f5(Item);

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
				Action<T9> f9 = null)
			{
				if (f5 != null)
					f5(Item);
			}

			public bool Equals(Case5 other)
			{
				return other != null
					&& EqualityComparer<T5>.Default.Equals(Item, other.Item);
			}

			public override bool Equals(object other)
			{
				return Equals(other as Case5);
			}

			public override int GetHashCode()
			{
				// Equals and GetHashCode use the same default comparer for T5, which keeps them
				// consistent when the union is used as a dictionary or hash set key.
				return EqualityComparer<T5>.Default.GetHashCode(Item);
			}

			public override string ToString()
			{
				return typeof(T5).Name + " { " + Item + " } ";
			}
		}

		public sealed class Case6 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9>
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
				Func<T9, T> f9 = null)
			{
				if (f6 != null)
					return f6(Item);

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
				Action<T9> f9 = null)
			{
				if (f6 != null)
					f6(Item);
			}

			public bool Equals(Case6 other)
			{
				return other != null
					&& EqualityComparer<T6>.Default.Equals(Item, other.Item);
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
				// Uses only typeof(T6), not the runtime type of the item, so a derived object
				// stored as T6 still shows T6's name.
				return typeof(T6).Name + " { " + Item + " } ";
			}
		}

		public sealed class Case7 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9>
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
				Func<T9, T> f9 = null)
			{
				if (f7 != null)
					return f7(Item);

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
				Action<T9> f9 = null)
			{
				if (f7 != null)
					f7(Item);
			}

			public bool Equals(Case7 other)
			{
				return other != null
					&& EqualityComparer<T7>.Default.Equals(Item, other.Item);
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

		public sealed class Case8 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9>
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
				Func<T9, T> f9 = null)
			{
				if (f8 != null)
					return f8(Item);

				// For a value-type T such as bool, an unmatched call returns false; the caller
				// cannot tell it apart from a handler that returned false.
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
				Action<T9> f9 = null)
			{
				if (f8 != null)
					f8(Item);
			}

			public bool Equals(Case8 other)
			{
				return other != null
					&& EqualityComparer<T8>.Default.Equals(Item, other.Item);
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

		public sealed class Case9 : Union<T1, T2, T3, T4, T5, T6, T7, T8, T9>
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
				Func<T9, T> f9 = null)
			{
				if (f9 != null)
					return f9(Item);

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
				Action<T9> f9 = null)
			{
				if (f9 != null)
					f9(Item);
			}

			public bool Equals(Case9 other)
			{
				// The null test on other comes before the item comparison, so Equals(null) returns
				// false without reading Item.
				return other != null
					&& EqualityComparer<T9>.Default.Equals(Item, other.Item);
			}

			public override bool Equals(object other)
			{
				return Equals(other as Case9);
			}

			public override int GetHashCode()
			{
				// A null T9 item and a default value-type item can hash alike across cases, but
				// Equals still separates them by case class.
				return EqualityComparer<T9>.Default.GetHashCode(Item);
			}

			public override string ToString()
			{
				return typeof(T9).Name + " { " + Item + " } ";
			}
		}

		#endregion Types
	}
}
