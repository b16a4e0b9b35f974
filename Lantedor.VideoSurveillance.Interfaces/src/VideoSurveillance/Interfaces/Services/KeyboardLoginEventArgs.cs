using System;
using System.Runtime.Serialization;

using Lantedor.Serialization;

namespace Lantedor.VideoSurveillance.Interfaces.Services
{
    /// <summary>
    /// Event arguments class for keyboard login event.
    /// </summary>
    [DataContract]
    [BackwardCompatibilityIgnore(true)]
    public class KeyboardLoginEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>
        /// The password.
        /// </value>
        [DataMember]
        public string Password { get; set; }

        /// <summary>
        /// Gets or sets the pin number.
        /// </summary>
        /// <value>
        /// The pin number.
        /// </value>
        [DataMember]
        public string PinNumber { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [return value].
        /// </summary>
        /// <value>
        /// <c>true</c> if [return value]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool ReturnValue { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyboardLoginEventArgs"/> class.
        /// </summary>
        /// <param name="pinNumber">The pin number.</param>
        /// <param name="password">The password.</param>
        public KeyboardLoginEventArgs(string pinNumber, string password)
        {
            // ReturnValue is left at false. It is set only by a handler that accepts the login, so
            // no handler means a refused login.
            PinNumber = pinNumber;
            // The password is kept as a plain string and is marked as a DataMember, so it is part
            // of the serialized contract.
            Password = password;
        }
    }
}
