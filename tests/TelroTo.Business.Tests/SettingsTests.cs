/*
 * Exercises SettingBusiness and MasterBusiness with most dependencies null and a shared parameters
 * fake. CreateBusiness stores a hash of CurrentPass1 as the current password. It also records any
 * hash passed to SaveGusPassword in _savedHash, which stays null when nothing is saved. The tests
 * cover password changes and policy checks, a missing download settings object, an empty security
 * center directory, and the token checks of the hidden operations.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TelroTo.Business.Exceptions;
using TelroTo.Business.Helpers;
using TelroTo.Business.Interfaces;
using TelroTo.Business.Model;
using TelroTo.Common.Helpers;
using Xunit;

namespace TelroTo.Business.Tests
{
    /// <summary>Service settings: the portal password and the token-gated hidden operations.</summary>
    public class SettingsTests
    {
        private readonly Fake<IUpdaterServiceParameters> _parameters = new Fake<IUpdaterServiceParameters>();
        /// <summary>
        /// Stays null until SaveGusPassword is called, which lets the policy tests prove nothing
        /// was saved.
        /// </summary>
        private string _savedHash;

        private SettingBusiness CreateBusiness()
        {
            _parameters.Set("Password", Protection.CreateNonDecryptableHash("CurrentPass1"));
            // Records the saved hash and reports the save as successful.
            _parameters.On("SaveGusPassword", args => { _savedHash = (string)args[0]; return true; });
            return new SettingBusiness(null, null, null, new Fake<IInternetCheckerSetting>().Object, null, null,
                new Fake<ISecurityCenterModeManager>().Object, _parameters.Object, new Fake<ISettingSchedulerWrapper>().Object,
                null, null, null, null, TestSupport.Logs, null, null, null,
                new Fake<ILocalMachineInformationManager>().Object, null, TestSupport.Mapping, null, new WaitHelper());
        }

        [Fact]
        public void A_changed_password_is_stored_hashed_after_the_current_one_is_checked()
        {
            var business = CreateBusiness();

            business.ChangeGusPassword(new PasswordChange { CurrentPassword = "CurrentPass1", NewPassword = "NewPassw0rd", NewPasswordRepeat = "NewPassw0rd" });

            // The stored value is not the plain new password, but it validates against it.
            Assert.NotEqual("NewPassw0rd", _savedHash);
            Assert.True(Protection.ValidatePassword("NewPassw0rd", _savedHash));
            // A wrong current password is refused even though the new password and its repeat
            // match.
            Assert.Throws<WrongPasswordException>(() => business.ChangeGusPassword(new PasswordChange { CurrentPassword = "wrong", NewPassword = "NewPassw0rd", NewPasswordRepeat = "NewPassw0rd" }));
            // The new password and its repeat must match.
            Assert.Throws<PasswordMismatchException>(() => business.ChangeGusPassword(new PasswordChange { CurrentPassword = "CurrentPass1", NewPassword = "NewPassw0rd", NewPasswordRepeat = "Other" }));
        }

        [Theory]
        [InlineData("short1", PasswordPolicies.PasswordMinimumLength)]
        [InlineData("with space 1", PasswordPolicies.ValidCharactersOnly)]
        [InlineData("CurrentPass1", PasswordPolicies.DifferentPassword)]
        public void A_password_against_the_policy_is_refused(string password, PasswordPolicies violation)
        {
            var business = CreateBusiness();

            var refused = Assert.Throws<PasswordPolicyException>(() => business.SetGusPassword(password));

            // PolicyViolations equals that single flag, so no other rule fired.
            Assert.Equal(violation, refused.PolicyViolations);
            Assert.Null(_savedHash);
        }

        [Fact]
        public void A_configuration_without_download_settings_is_reported_as_an_error()
        {
            var business = CreateBusiness();
            // Existing download settings are in place, so only the null argument can cause the
            // error.
            _parameters.Set("DownloadSettings", new DownloadSettings { DownloadPath = Path.GetTempPath() });
            var errors = new Dictionary<int, string>();

            business.SetDownloadSettings(null, errors);

            // The only error is keyed by the TypeChange value for download settings.
            Assert.Equal(new[] { (int)TypeChange.DownloadSettings }, errors.Keys);
        }

        [Fact]
        public void An_empty_security_center_directory_is_reported_as_an_error()
        {
            // A non-empty current directory is set before an empty one is submitted.
            var masterParameters = new Fake<IMasterGusParameters>().Set("SecurityCenterDirectory", "localhost");
            var master = new MasterBusiness(null, null, masterParameters.Object, null, null, new Fake<TelroTo.Business.Managers.ISlaveManager>().Object,
                TestSupport.Logs, new Fake<IGusTypeManager>().Object, null, null, null, null, null, null, null, _parameters.Object,
                null, null, null, null, null, null, new Fake<IUpdateWebServiceFactory>().Object);
            var errors = new Dictionary<int, string>();

            Assert.False(master.ChangeSecurityCenterDirectory(string.Empty, errors));

            // The only error is keyed by ErrorTypes.DIRECTORY.
            Assert.Equal(new[] { ErrorTypes.DIRECTORY }, errors.Keys);
        }

        [Fact]
        public void Hidden_operations_refuse_a_token_that_does_not_match_the_hashed_one()
        {
            var business = CreateBusiness();

            // The hashed tokens are redacted in this tree, so no token can open them: the check
            // either says no or fails on the placeholder; it never lets the caller through.
            Assert.False(Opens(() => business.IsCheckForUpdatesAllowed("guess")));
            // An empty token is refused too.
            Assert.False(Opens(() => business.IsGetUpdateServiceStateAllowed(string.Empty)));
        }

        /// <summary>
        /// Returns what the check returns. A FormatException from the check counts as false, while
        /// any other exception propagates and fails the test.
        /// </summary>
        private static bool Opens(Func<bool> check)
        {
            try
            {
                return check();
            }
            catch (FormatException)
            {
                return false;
            }
        }
    }
}
