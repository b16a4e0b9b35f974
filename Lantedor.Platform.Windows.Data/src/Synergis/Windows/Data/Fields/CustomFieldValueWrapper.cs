using System;

namespace Lantedor.Synergis.Windows.Data.Fields
{
    /// <summary>
    /// Generic class that can be used to wrap the value of a custom field.    
    /// </summary>
    public sealed class CustomFieldValueWrapper : IComparable
    {
        /// <summary>
        /// Custom field Guid
        /// </summary>
        public Guid CustomField
        {
            // Set only in the constructor; the wrapper is immutable after creation.
            get;
            private set;
        }

        /// <summary>
        /// Entity Guid
        /// </summary>
        public Guid Entity
        {
            get;
            private set;
        }

        /// <summary>
        /// Value
        /// </summary>
        public object Value
        {
            get;
            private set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomFieldValueWrapper"/> class.
        /// </summary>
        /// <param name="entity">Entity Guid</param>
        /// <param name="customField">Custom field Guid</param>
        /// <param name="value">Custom field value</param>
        public CustomFieldValueWrapper(Guid entity, Guid customField, object value)
        {
            Entity = entity;
            CustomField = customField;
            Value = value;
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            // The output starts with the runtime type name, for example "CustomFieldValueWrapper :
            // 42". A null value prints as an empty string after the colon.
            string strName = this.GetType().Name;
            return string.Format("{0} : {1}", strName, Value);
        }

        /// <summary>
        /// Compares the current instance with another object of the same type and returns an integer that indicates whether the current instance precedes, follows, or occurs in the same position in the sort order as the other object. 
        /// </summary>
        /// <param name="obj">An object to compare with this instance.</param>
        /// <returns>
        /// A signed number indicating the relative values of this instance and the value parameter.
        /// </returns>
        /// <remarks>Implementation based on CompareTo of the natural type "Type".</remarks>
        public int CompareTo(object obj)
        {
            // A null, or any object that is not a wrapper, sorts after this instance because the
            // method returns -1.
            var other = obj as CustomFieldValueWrapper;

            if (other == null)
            {
                return -1;
            }

            // Values compare only when both wrappers belong to the same custom field and this
            // value is IComparable. The other value is passed as it is, so a value of a different
            // type may make CompareTo throw.
            if (other.CustomField.Equals(CustomField) && Value is IComparable)
            {
                return (Value as IComparable).CompareTo(other.Value);
            }

            // Wrappers of different custom fields, or with non-comparable values, are treated as
            // equal in sort order.
            return 0;
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to be compared with the current object.</param>
        /// <returns>
        /// true if the specified object is  equal to the current object; otherwise, false.
        /// </returns>
        public override bool Equals(object obj)
        {
            var other = obj as CustomFieldValueWrapper;
            if (other == null)
            {
                return false;
            }

            // Entity is not part of equality: the same value on two entities of the same custom
            // field is equal.
            return CustomField.Equals(other.CustomField) && object.Equals(Value, other.Value);
        }

        /// <summary>
        /// Serves as a hash function for a particular type. GetHashCode is suitable for use in hashing algorithms and data structures such as a hash table. 
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // The hash uses the same members as Equals (custom field and value), so equal wrappers
            // always hash alike.
            int hashcode = CustomField.GetHashCode();

            // A null value leaves only the custom field's hash, which matches Equals treating two
            // null values as equal.
            if (Value != null)
            {
                hashcode ^= Value.GetHashCode();
            }

            return hashcode;
        }
    }
}
