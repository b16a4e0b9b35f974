using System;

namespace TelroTo.Business.Attributes
{
    /// <summary>
    /// Custom value attribute.
    /// </summary>
    public abstract class ValueAttribute : Attribute
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the ValueAttribute class.
        /// </summary>
        /// <param name="value">The value.</param>
        protected ValueAttribute(string value)
        {
            // Derived attributes pass their value through here; the setter is public, so the value
            // is not fixed after construction.
            Value = value;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public string Value { get; set; }

        #endregion
    }
}
