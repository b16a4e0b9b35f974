/*
 * Checks LoginPolicyValidator against one fixed password policy, laid on top of the builder
 * defaults. A password needs 8 to 16 characters, at least two digits and at least one upper-case
 * letter. Each broken rule adds one line to the details text, and a valid password leaves the
 * details empty. The last test checks that the password-change response survives a data-contract
 * round trip.
 */
using System.Security;
using Lantedor.UnitAssistant.Interface.Helper;
using Lantedor.UnitAssistant.Interface.Provider;
using Lantedor.UnitAssistant.Security.Interface.UserManagement;
using Lantedor.UnitAssistant.Security.Interface.UserManagement.Policy;
using Lantedor.UnitAssistant.Security.Interface.UserManagement.Routables;
using Xunit;

namespace Lantedor.UnitAssistant.Security.Interface.Tests
{
    public class PasswordPolicyTests
    {
        /// <summary>
        /// Copies the text into a SecureString one character at a time, because the validator takes
        /// a SecureString.
        /// </summary>
        private static SecureString Secure(string text)
        {
            var secure = new SecureString();
            foreach (char c in text) secure.AppendChar(c);
            return secure;
        }

        /// <summary>
        /// Built once and shared by every test; nothing changes it after it is built.
        /// </summary>
        private static readonly LoginPolicy s_policy = new LoginPolicyBuilder().WithDefaultUsernamePolicy()
            .WithPasswordPolicy(new CredentialPolicyBuilder().WithDefaultPolicy()
                .WithMinimumLength(8)
                .WithMaximumLength(16)
                .WithDigitPolicy(new CharacterSetPolicyBuilder().WithCharacterSet(CharacterSetPolicyBuilder.DefaultDigitCharacters).WithMinimumRequired(2).Build())
                .WithUpperCasePolicy(new CharacterSetPolicyBuilder().WithCharacterSet(CharacterSetPolicyBuilder.DefaultUpperCaseCharacters).WithMinimumRequired(1).Build())
                .Build())
            .Build();

        /// <summary>
        /// Makes a new validator on each call, with the platform string provider supplying the text
        /// of the detail lines.
        /// </summary>
        private static bool Validate(string password, out string details)
            => new LoginPolicyValidator(new PlatformLocalizedStringProvider()).IsPasswordValid(s_policy, Secure(password), out details);

        [Fact]
        public void A_password_that_meets_every_rule_is_valid_with_no_details()
        {
            // Eleven characters, two digits and one upper-case letter, so every rule passes.
            Assert.True(Validate("Gatehouse42", out var details));
            Assert.Equal(string.Empty, details);
        }

        [Fact]
        public void Every_broken_rule_is_reported_on_its_own_line()
        {
            // Splitting with RemoveEmptyEntries keeps a trailing newline from counting as an extra
            // line.
            Assert.False(Validate("gate4", out var details));

            // too short, one digit short, no upper case letter
            Assert.Equal(3, details.Split(new[] { System.Environment.NewLine }, System.StringSplitOptions.RemoveEmptyEntries).Length);
        }

        [Fact]
        public void Length_bounds_and_non_ascii_characters_are_enforced()
        {
            // Twenty-two characters, over the maximum of sixteen.
            Assert.False(Validate("Gatehouse42Gatehouse42", out _));
            // Same length, digits and upper case as the valid password; only the é makes it fail.
            Assert.False(Validate("Gatéhouse42", out _));
        }

        [Fact]
        public void A_password_change_response_round_trips_as_a_data_contract()
        {
            // AccountBlocked must still be the result after the response crosses the data-contract
            // serializer.
            var xml = DataContractSerializationHelper.Serialize(new ChangeActiveUserPasswordResponse(UserManagementErrorCode.AccountBlocked));

            Assert.Equal(UserManagementErrorCode.AccountBlocked, DataContractSerializationHelper.Deserialize<ChangeActiveUserPasswordResponse>(xml)?.Result);
        }
    }
}
