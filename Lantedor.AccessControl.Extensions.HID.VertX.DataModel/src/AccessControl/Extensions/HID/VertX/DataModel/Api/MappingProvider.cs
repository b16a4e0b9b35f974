using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Api
{
    /// <summary>
    /// This class contains all the mapping between two values.
    /// </summary>
    /// <typeparam name="T">Value type.</typeparam>
    /// <typeparam name="U">Mapped value type.</typeparam>
    public class MappingProvider<T, U>
    {
		#region private
		/// <summary>
		/// Holds a one-to-one map: SetMapping refuses to add a key whose mapped value already
		/// belongs to another key.
		/// </summary>
		private readonly Dictionary<T, U> m_mapping = new Dictionary<T, U>();
		#endregion

		#region public
		/// <summary>
		/// Gets the mapping.
		/// </summary>
		/// <value>The mapping.</value>
		internal Dictionary<T, U> Mapping
		{
			get
			{
				return m_mapping;
			}
		}

		/// <summary>
		/// Gets the number of mappings.
		/// </summary>
		/// <value>The number of mappings.</value>
		internal int Count
		{
			get
			{
				return m_mapping.Count;
			}
		}

		/// <summary>
		/// Gets the mapped value.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="mappedValue">The mapped value.</param>
		/// <returns>True if a corresponding mapping exists.</returns>
		internal bool GetMappedValue(T value, out U mappedValue)
		{
			if (m_mapping.ContainsKey(value))
			{
				mappedValue = m_mapping[value];
				return true;
			}
            mappedValue = default(U);
			return false;
		}

		/// <summary>
		/// Sets the mapped value to a given value.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="mappedValue">The mapped value.</param>
		/// <returns>True if the operation succeded.</returns>
		internal bool SetMapping(T value, U mappedValue)
		{
			U currentValue;
			// An existing key is never remapped; asking for the same pair again succeeds, asking
			// for a different value fails.
			if (GetMappedValue(value, out currentValue))
			{
				// Throws NullReferenceException when U is a reference type and mappedValue is
				// null.
				if (mappedValue.Equals(currentValue))
				{
					return true;
				}
				return false;
			}

			// Keeps values unique so the mapping can be read backwards without ambiguity.
			if (IsMappedValueUsedForADifferentValue(value, mappedValue))
			{
				return false;
			}

			m_mapping[value] = mappedValue;
			return true;
		}

		private bool IsMappedValueUsedForADifferentValue(T value, U mappedValue)
		{
			if (!m_mapping.ContainsValue(mappedValue))
			{
				return false;
			}

			// Linear scan over all pairs; the ContainsValue check above guarantees First finds a
			// match.
			T currentValue = m_mapping.First(p => p.Value.Equals(mappedValue)).Key;
			return !currentValue.Equals(value);
		}
		#endregion
	}
}
