namespace Lantedor.UnitAssistant.Security.Interface.UserManagement.Policy
{
    using System;

    using static Lantedor.UnitAssistant.Security.Interface.UserManagement.Policy.CredentialPolicyBuilder;

    /// <summary>
    /// Builder for <see cref="LoginPolicy"/>
    /// </summary>
    public class LoginPolicyBuilder
    {
        /// <summary>
        /// Default maximum length for the login password
        /// </summary>
        public const uint DefaultMaximumPasswordLength = 32;

        /// <summary>
        /// Each With method wraps a fresh copy in a new builder, so a builder's policy is never
        /// changed by a later With call.
        /// </summary>
        private readonly LoginPolicy m_loginPolicy;

        /// <summary>
        /// Constructor
        /// </summary>
        public LoginPolicyBuilder()
        {
            // Both policies start null, so Build throws until both the username and password
            // policies are set.
            this.m_loginPolicy = new LoginPolicy();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="loginPolicy"> the login policy being built</param>
        internal LoginPolicyBuilder(LoginPolicy loginPolicy)
        {
            // The instance is used as given, without a copy. The public With methods only pass
            // instances they have just copied.
            this.m_loginPolicy = loginPolicy;
        }

        /// <summary>
        /// Use the default policy value for username and password.
        /// </summary>
        /// <returns>A builder with the expected username and password characters default policies</returns>
        public LoginPolicyBuilder WithDefaultPolicy() => this.WithDefaultUsernamePolicy()
                                                             .WithDefaultPasswordPolicy();

        /// <summary>
        /// Use the default policy value for username characters.
        /// </summary>
        /// <returns>A builder with the expected username characters default policies</returns>
        public LoginPolicyBuilder WithDefaultUsernamePolicy()
        {
            // The username default has no extra maximum length, unlike the password default.
            var credentialPolicy = new CredentialPolicyBuilder().WithDefaultPolicy().Build();
            return this.WithUsernamePolicy(credentialPolicy);
        }

        /// <summary>
        /// Use the default policy value for password characters.
        /// </summary>
        /// <returns>A builder with the expected password characters default policies</returns>
        public LoginPolicyBuilder WithDefaultPasswordPolicy()
        {
            // The password default is the username default plus a maximum length of
            // DefaultMaximumPasswordLength (32).
            var credentialPolicy = new CredentialPolicyBuilder().WithDefaultPolicy().WithMaximumLength(DefaultMaximumPasswordLength);
            return this.WithPasswordPolicy(credentialPolicy.Build());
        }

        /// <summary>
        /// Creates a copy of the login policy with the username policy
        /// </summary>
        /// <param name="usernamePolicy">The username credential policy</param>
        /// <returns>A copy builder with the username</returns>
        public LoginPolicyBuilder WithUsernamePolicy(CredentialPolicy usernamePolicy)
        {
            // The initializer runs after the copy constructor, so the given username policy
            // replaces the copied one and the copied password policy is kept. Passing null clears
            // it, and Build then throws.
            return new LoginPolicyBuilder(
                new LoginPolicy(this.m_loginPolicy)
                {
                    UsernamePolicy = usernamePolicy
                });
        }

        /// <summary>
        /// Creates a copy of the login policy with the password policy
        /// </summary>
        /// <param name="passwordPolicy">The password credential policy</param>
        /// <returns>A copy builder with the password</returns>
        public LoginPolicyBuilder WithPasswordPolicy(CredentialPolicy passwordPolicy)
        {
            // The initializer runs after the copy constructor, so the given password policy
            // replaces the copied one and the copied username policy is kept. Passing null clears
            // it, and Build then throws.
            return new LoginPolicyBuilder(
                new LoginPolicy(this.m_loginPolicy)
                {
                    PasswordPolicy = passwordPolicy
                });
        }

        /// <summary>
        /// Build the login policy
        /// </summary>
        /// <returns>A login policy with password and username policies</returns>
        public LoginPolicy Build()
        {
            // A policy missing either part is never returned.
            if (this.m_loginPolicy.UsernamePolicy == null || this.m_loginPolicy.PasswordPolicy == null)
            {
                throw new InvalidOperationException("The builder is missing the username and/or password policy to be able to build a LoginPolicy.");
            }

            // Each call returns the same instance, not a copy.
            return this.m_loginPolicy;
        }
    }
}
