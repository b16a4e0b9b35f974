using System;
using System.Diagnostics.CodeAnalysis;
using System.DirectoryServices.ActiveDirectory;
using System.Security;
using System.Security.Principal;
using System.Text;

namespace Lantedor.Platform.Windows.Controls.RemoteBrowser.IO
{
    /// <summary>
    /// Encapsulates a state of collaborative objects in order to validate the network credentials.
    /// </summary>
    internal sealed class ContextSnapshot
    {
        /// <summary>
        /// Gets the selection type property of the browser.
        /// </summary>
        public RemoteFileBrowser.BrowserSelectionType BrowserSelectionType { get; private set; }

        /// <summary>
        /// Gets the error message identifier and associated with specific context.
        /// </summary>
        public int ErrorMsgId { get; private set; }

        /// <summary>
        /// Gets the reason of the failure.
        /// </summary>
        public FailureReason FailureReason { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the username corresponds to a local machine user.
        /// </summary>
        public bool IsLocalUser
        {
            // Treated as local when neither domain equals or contains the other, e.g. "pc01"
            // against "corp.local". Empty domains contain each other, so they count as not local.
            get
            {
                var computerDomain = GetComputerDomain().ToLower();
                var userNameDomain = GetDomain(Username).ToLower();

                return !userNameDomain.Equals(computerDomain) && !userNameDomain.Contains(computerDomain) && !computerDomain.Contains(userNameDomain);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the path specified is a UNC network share.
        /// </summary>
        public bool IsNetworkShare
        {
            // Empty paths are checked first so PathIsUNC is never given an empty string.
            get { return !String.IsNullOrEmpty(Path) && Win32.PathIsUNC(Path); }
        }

        /// <summary>
        /// Gets a value indicating whether the browser is allowed to have a empty path or not.
        /// </summary>
        public bool IsPathEmptyAllowed { get; private set; }

        /// <summary>
        /// Gets the filter assoicated with the browser. For exapmle: Text Documents(*.txt)|*.txt|Comma-separated values files(*.csv)|*.csv
        /// </summary>
        public string Filter { get; private set; }

        /// <summary>
        /// Gets or sets whether the browser is validating against a server or an actual remote machine.
        /// </summary>
        public bool IsServerAvailable { get; set; }

        /// <summary>
        /// Gets a value indicating whether the validation was successful or not.
        /// </summary>
        public bool IsValid { get; private set; }

        /// <summary>
        /// Gets the first password associated with the path.
        /// </summary>
        public SecureString Password1 { get; private set; }

        /// <summary>
        /// Gets the second password associated with the path.
        /// </summary>
        public SecureString Password2 { get; private set; }

        /// <summary>
        /// Gets a potential network share path that must be validated against the underlying snapshot.
        /// </summary>
        public string Path { get; private set; }

        /// <summary>
        /// Gets a potential username associated with the path.
        /// </summary>
        public string Username { get; private set; }

        /// <summary>
        /// Builds a new <see cref="ContextSnapshot"/> object.
        /// </summary>
        /// <param name="path">The path. It cannot be null.</param>
        /// <param name="userName">The username. It cannot be null.</param>
        /// <param name="password1">The first password. It cannot be null.</param>
        /// <param name="password2">The second password. It cannot be null.</param>
        /// <param name="browserSelectionType">The selection type of the browser.</param>
        /// <param name="isPathEmptyAllowed">Whether an empty path is allowed.</param>
        /// <param name="isServerAvailable">Whether a server is available.</param>
        /// <param name="filter">The filter of the browser.</param>
        /// <returns>The new snapshot.</returns>
        public static ContextSnapshot Build(string path, string userName, SecureString password1, SecureString password2, RemoteFileBrowser.BrowserSelectionType browserSelectionType, bool isPathEmptyAllowed, bool isServerAvailable, string filter)
        {
            // Filter is the only reference argument that may be null.
            if(path == null)
                throw new ArgumentNullException("path", "The path has not been specified.");
            if (userName == null)
                throw new ArgumentNullException("userName", "The username has not been specified.");
            if (password1 == null)
                throw new ArgumentNullException("password1", "The first password has not been specified.");
            if (password2 == null)
                throw new ArgumentNullException("password2", "The second password has not been specified.");

            return new ContextSnapshot
            {
                Path = path,
                Username = userName,
                Password1 = password1,
                Password2 = password2,
                BrowserSelectionType = browserSelectionType,
                IsPathEmptyAllowed = isPathEmptyAllowed,
                IsServerAvailable = isServerAvailable,
                Filter = filter
            };
        }

        /// <summary>
        /// Casting throws InvalidCastException for a non-snapshot argument. Only path, username and
        /// both passwords are compared; the selection type, flags and filter are not.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = (ContextSnapshot)obj;
            if (null == other)
                return false;

            if (ReferenceEquals(other, this))
                return true;

            if (!String.Equals(Path, other.Path, StringComparison.CurrentCulture))
                return false;

            if (!String.Equals(Username, other.Username, StringComparison.CurrentCulture))
                return false;

            if (!Password1.IsEqualTo(other.Password1))
                return false;

            if (!Password2.IsEqualTo(other.Password2))
                return false;

            return true;
        }

        /// <summary>
        /// Hashes the same fields Equals compares. The SecureString values contribute only their
        /// lengths, so snapshots that IsEqualTo considers equal hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return Path.GetHashCode()
                ^ Username.GetHashCode()
                ^ Password1.Length.GetHashCode()
                ^ (Password2.Length.GetHashCode() << 16);
        }

        /// <summary>
        /// Marks the state not valid because it contains an empty path while empty paths are not allowed.
        /// </summary>
        /// <param name="errMsgId">The error message identifier.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "User has not provided a custom error message.")]
        public void MarkEmptyPathNotAllowed(int errMsgId = 0)
        {
            // Each snapshot records exactly one result; a second Mark call throws.
            if (m_validationCompleted)
                throw new InvalidOperationException("The validation has already been completed.");

            this.FailureReason = FailureReason.PathRequired;
            // 0 means no message was given, so the default identifier is used.
            this.ErrorMsgId = errMsgId == 0 ? 5824 : errMsgId;
            m_validationCompleted = true;
            this.IsValid = false;
        }

        /// <summary>
        /// Marks the snapshot state not valid because contains invalid credentials.
        /// </summary>
        /// <param name="usernameFailure">A value indicating whether the username argument is valid.</param>
        /// <param name="passwordFailure">A value indicating whether the password argument is valid.</param>
        public void MarkInvalidCredentials(FailureReason usernameFailure, FailureReason passwordFailure)
        {
            if (m_validationCompleted)
                throw new InvalidOperationException("The validation has already been completed.");

            // Combines the two reasons, so the enum is assumed to be a flags set.
            FailureReason = usernameFailure | passwordFailure;
            m_validationCompleted = true;
            IsValid = false;
        }

        /// <summary>
        /// Marks the snapshot state not valid because contains invalid credentials. 
        /// </summary>
        /// <param name="errorMsgId">The error description associate with the state.</param>
        public void MarkInvalidCredentials(int errorMsgId)
        {
            if (m_validationCompleted)
                throw new InvalidOperationException("The validation has already been completed.");

            FailureReason = FailureReason.InvalidCredentials;
            ErrorMsgId = errorMsgId;
            m_validationCompleted = true;
            IsValid = false;
        }

        /// <summary>
        /// Marks the state not valid because is the case of an invalid file extension.
        /// </summary>
        /// <param name="errorMsgId">The error message identifier.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "User has not provided a custom error message.")]
        public void MarkInvalidFileExtension(int errorMsgId = 0)
        {
            if (m_validationCompleted)
                throw new InvalidOperationException("The validation has already been completed.");

            this.FailureReason = FailureReason.InvalidFileFormat;
            this.ErrorMsgId = errorMsgId == 0 ? 9191 : errorMsgId;
            m_validationCompleted = true;
            this.IsValid = false;
        }

        /// <summary>
        /// Marks the snapshot state not valid because contains an invalid path.
        /// </summary>
        /// <param name="errMsgId">The error message identifier.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "User has not provided a custom error message")]
        public void MarkPathRequired(int errMsgId = 0)
        {
            if (m_validationCompleted)
                throw new InvalidOperationException("The validation has already been completed.");

            FailureReason = FailureReason.InvalidPath;
            ErrorMsgId = errMsgId == 0 ? 6643 : errMsgId;
            m_validationCompleted = true;
            IsValid = false;
        }

        /// <summary>
        /// Marks the snapshot state valid.
        /// </summary>
        public void MarkValid()
        {
            if (m_validationCompleted)
                throw new InvalidOperationException("The validation has already been completed.");

            FailureReason = FailureReason.None;
            m_validationCompleted = true;
            IsValid = true;
        }

        public override string ToString()
        {
            var sbuilder = new StringBuilder();
            sbuilder.AppendLine(Path);
            sbuilder.AppendLine(Username);

            return sbuilder.ToString();
        }

        /// <summary>
        /// ".\" prefixes map to the machine name. A name without a backslash falls back to the
        /// current Windows user, or to the computer domain when running as System; "." is returned
        /// when no domain can be found.
        /// </summary>
        private static string GetDomain(string fullUsername)
        {
            var domain = ".";
            // Throws on a null username before the empty check below; Build rejects nulls.
            if (fullUsername.StartsWith(@".\"))
            {
                return Environment.MachineName;
            }

            if (String.IsNullOrEmpty(fullUsername) || fullUsername.IndexOf("\\", StringComparison.Ordinal) == -1)
            {
                var current = WindowsIdentity.GetCurrent();
                if (current != null)
                {
                    if (current.IsSystem)
                    {
                        return GetComputerDomain();
                    }

                    fullUsername = current.Name;
                }
            }

            if (fullUsername != null && fullUsername.IndexOf("\\", StringComparison.Ordinal) != -1)
            {
                domain = fullUsername.Split(new[] { '\\' })[0];
            }

            return domain;
        }

        /// <summary>
        /// Domain.GetComputerDomain throws on machines not joined to a domain, so the user domain
        /// is used instead.
        /// </summary>
        private static string GetComputerDomain()
        {
            try
            {
                return Domain.GetComputerDomain().Name;
            }
            catch (Exception)
            {
                return Environment.UserDomainName;
            }
        }

        private bool m_validationCompleted;
    }
}
