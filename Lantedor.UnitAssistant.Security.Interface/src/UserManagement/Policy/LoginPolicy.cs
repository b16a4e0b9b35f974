namespace Lantedor.UnitAssistant.Security.Interface.UserManagement.Policy
{
    using System;

    using Newtonsoft.Json;

    /// <summary>
    /// Defines a Login policy to be used when adding/modifying/authenticating a Unit user with credentials
    /// </summary>
    public sealed class LoginPolicy : IEquatable<LoginPolicy>
    {
        /// <summary>
        /// Minimum constructor
        /// </summary>
        public LoginPolicy()
        {
        }

        /// <summary>
        /// Performs a copy
        /// </summary>
        /// <param name="other">the policy to copy</param>
        internal LoginPolicy(LoginPolicy other)
        {
            // A null username or password policy stays null instead of being handed to the
            // CredentialPolicy copy constructor. The builder's With methods depend on this copy,
            // so the builder they are called on keeps its own policy.
            this.UsernamePolicy = other.UsernamePolicy != null ? new CredentialPolicy(other.UsernamePolicy) : null;
            this.PasswordPolicy = other.PasswordPolicy != null ? new CredentialPolicy(other.PasswordPolicy) : null;
        }

        /// <summary>
        /// Constructor to be used when creating the object from json. Needs to be left internal since we don't want it to be externally serializable.
        /// </summary>
        /// <param name="usernamePolicy"></param>
        /// <param name="passwordPolicy"></param>
        [JsonConstructor]
        internal LoginPolicy(CredentialPolicy usernamePolicy, CredentialPolicy passwordPolicy)
        {
            // Deserialized instances skip LoginPolicyBuilder.Build, so either policy may be null
            // here.
            this.UsernamePolicy = usernamePolicy;
            this.PasswordPolicy = passwordPolicy;
        }

        /// <summary>
        /// Get the username policy
        /// </summary>
        public CredentialPolicy UsernamePolicy { get; internal set; }

        /// <summary>
        /// Get the password policy
        /// </summary>
        public CredentialPolicy PasswordPolicy { get; internal set; }

        /// <summary>
        /// Compare with another login policy
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(LoginPolicy other)
        {
            if (other == null)
            {
                return false;
            }

            // The == operator is not overloaded for this type, so this is a reference check that
            // skips the member comparison.
            if (this == other)
            {
                return true;
            }

            // The static object.Equals treats two nulls as equal and a single null as unequal
            // before it calls the policy's own Equals.
            return Equals(this.UsernamePolicy, other.UsernamePolicy) && Equals(this.PasswordPolicy, other.PasswordPolicy);
        }

        /// <summary>
        /// Compare with any objet
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // Checked before the type test so that comparing an instance with itself never reaches
            // the member comparison.
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // An object of any other type is never equal.
            return obj is LoginPolicy other && this.Equals(other);
        }

        /// <summary>
        /// Get the hash code
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode() => 1997;
    }
}
