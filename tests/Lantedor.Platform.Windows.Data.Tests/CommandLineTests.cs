/*
 * Checks how DefaultCommandLineArguments turns a command line into a directory connection.
 * Credential files encrypted by the class are read back and then deleted. A user name with a
 * domain part is split. A token becomes its own credential type. Auto-connection needs both a
 * directory and some credential. An unknown mode comes back as Unknown. Parse is the shared step:
 * it splits the string into arguments and processes them into a fresh argument object.
 */
using System.IO;
using Lantedor.Platform.Security.Credentials;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Windows.Data.CommandLine;
using Lantedor.Utils;
using Xunit;

namespace Lantedor.Platform.Windows.Data.Tests
{
    public class CommandLineTests
    {
        private static DefaultCommandLineArguments Parse(string commandLine)
        {
            var args = new DefaultCommandLineArguments();
            CommandLine.Process(args, CommandLine.SplitArguments(commandLine), null);
            return args;
        }

        [Fact]
        public void LoginBlobFileLogsOnWithItsCredentialsAndIsRemovedFromTemp()
        {
            // Returns a file name relative to the temp folder, holding a user credential and a
            // supervisor credential.
            var file = DefaultCommandLineArguments.GenerateEncryptedPasswordFile(
                new LoginCredentials("operator", "s3cret".ToSecureString(), "", false),
                new LoginCredentials("boss", "b0ss".ToSecureString(), "", false));
            // The plain password must not appear in the file's text.
            Assert.DoesNotContain("s3cret", File.ReadAllText(Path.Combine(Path.GetTempPath(), file)));

            // /d gives the directory and /lbf names the credential file; together they enable
            // auto-connection.
            var args = Parse($"/d localhost:5500 /lbf {file}");

            Assert.True(args.AutoConnect);
            var connection = (DirectoryConnection)args.CreateDirectoryConnection();
            Assert.Equal("localhost:5500", connection.Directory);
            var user = Assert.IsType<LoginCredentials>(connection.UserCredential);
            Assert.Equal("operator", user.Username);
            Assert.Equal("s3cret", user.Password.ToUnsecureString());
            Assert.Equal("b0ss", ((LoginCredentials)connection.SupervisorCredential).Password.ToUnsecureString());
            // Reading the file deletes it from the temp folder.
            Assert.False(File.Exists(Path.Combine(Path.GetTempPath(), file)));
        }

        [Fact]
        public void EncryptedPasswordFileGivesThePasswordOfTheNamedUser()
        {
            var file = DefaultCommandLineArguments.GenerateEncryptedPasswordFile("pa ss".ToSecureString());

            // The C# literal is CORP\op, which is split into domain CORP and user op and marked as
            // a Windows account.
            var connection = (DirectoryConnection)Parse($"/d host /u CORP\\op /we {file}").CreateDirectoryConnection();

            var user = (LoginCredentials)connection.UserCredential;
            Assert.Equal(("op", "CORP", true), (user.Username, user.Domain, user.IsWindowsAccount));
            // The space inside the password survives the round trip.
            Assert.Equal("pa ss", user.Password.ToUnsecureString());
        }

        [Fact]
        public void PasswordFileOnlyOpensUnderItsOwnName()
        {
            // The file name is the salt: a renamed file no longer decrypts, and the legacy Rijndael
            // fallback fails too (its key is not in this tree), so the password stays empty.
            var temp = Path.GetTempPath();
            var file = DefaultCommandLineArguments.GenerateEncryptedPasswordFile("secret".ToSecureString());
            // Appending x to the name changes the name the file is decrypted under.
            File.Move(Path.Combine(temp, file), Path.Combine(temp, file + "x"));

            var user = (LoginCredentials)((DirectoryConnection)Parse($"/d host /u op /we {file}x").CreateDirectoryConnection()).UserCredential;

            // A failed decryption leaves an empty password instead of throwing.
            Assert.Equal("", user.Password.ToUnsecureString());
            // The renamed file is still deleted after the attempt.
            Assert.False(File.Exists(Path.Combine(temp, file + "x")));
        }

        [Fact]
        public void LegacyEncryptionFailsWithoutItsKey()
        {
            // Returns false and sets the output to null.
            Assert.False(DefaultCommandLineArguments.EncryptTokenLegacy("token", out var encrypted));
            Assert.Null(encrypted);
        }

        [Fact]
        public void TokenLogsOnWithTheTokenAlone()
        {
            var args = Parse("/d host /u op /token abc");

            var connection = (DirectoryConnection)args.CreateDirectoryConnection();

            Assert.Equal("abc", Assert.IsType<SecurityCenterCredentials>(connection.UserCredential).Token);
            // A token alone, with no password, is enough to auto-connect.
            Assert.True(connection.AutoConnect);
        }

        [Fact]
        public void AutoConnectNeedsADirectoryAndACredential()
        {
            // A user name without a directory does not auto-connect.
            Assert.False(Parse("/u op").AutoConnect);
            Assert.False(Parse("/d host").AutoConnect);
            // /iwa counts as a credential, so the directory plus this flag enables
            // auto-connection.
            Assert.True(Parse("/d host /iwa").AutoConnect);
        }

        [Fact]
        public void UnknownModeIsUnknown()
        {
            // Lower-case "server" still maps to Server, so the mode name is matched without regard
            // to case.
            Assert.Equal(ApplicationMode.Server, Parse("/mode server").Mode);
            // An unrecognized name yields Unknown rather than an error.
            Assert.Equal(ApplicationMode.Unknown, Parse("/mode bogus").Mode);
        }
    }
}
