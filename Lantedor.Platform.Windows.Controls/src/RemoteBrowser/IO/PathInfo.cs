using System;
using System.Security;
using System.Windows;

namespace Lantedor.Platform.Windows.Controls.RemoteBrowser.IO
{
    /// <summary>
    /// Contains information about a specific path.
    /// </summary>
    public sealed class PathInfo : DependencyObject, IEquatable<PathInfo>, IDisposable
    {
        /// <summary>
        /// Gets or sets whether the path is valid against the network share vs the user or not.
        /// </summary>
        public bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            private set { SetValue(IsValidProperty, value); }
        }

        /// <summary>
        /// Gets or sets the password for the network share.
        /// </summary>
        public SecureString Password
        {
            get { return (SecureString)GetValue(PasswordProperty); }
            private set { SetValue(PasswordProperty, value); }
        }

        /// <summary>
        /// Gets or sets the path for your network share.
        /// </summary>
        public string Path
        {
            get { return (string)GetValue(PathProperty); }
            private set { SetValue(PathProperty, value); }
        }

        /// <summary>
        /// Gets or sets the username for the network share.
        /// </summary>
        public string Username
        {
            get { return (string)GetValue(UsernameProperty); }
            private set { SetValue(UsernameProperty, value); }
        }

        public static readonly DependencyProperty IsValidProperty;
        public static readonly DependencyProperty PasswordProperty;
        public static readonly DependencyProperty PathProperty;
        public static readonly DependencyProperty UsernameProperty;

        /// <summary>
        /// Default constructor.
        /// </summary>
        static PathInfo()
        {
            PasswordProperty = DependencyProperty.Register("Password", typeof(SecureString), typeof(PathInfo));
            PathProperty = DependencyProperty.Register("Path", typeof(string), typeof(PathInfo));
            UsernameProperty = DependencyProperty.Register("Username", typeof(string), typeof(PathInfo));
            IsValidProperty = DependencyProperty.Register("IsValid", typeof(bool), typeof(PathInfo));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PathInfo"/> class.
        /// </summary>
        public PathInfo()
        {
            Path = String.Empty;
            Username = String.Empty;
            Password = new SecureString();
            IsValid = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PathInfo"/> class.
        /// </summary>
        /// <param name="path">path.</param>
        /// <param name="username">username.</param>
        /// <param name="password">password.</param>
        /// <param name="isValid">isValid.</param>
        public PathInfo(string path, string username, SecureString password, bool isValid)
        {
            Path = path;
            IsValid = isValid;
            // Credentials are kept only for UNC paths. The password is copied, so this instance
            // owns its copy and disposes it.
            if (Win32.PathIsUNC(path))
            {
                Username = username;
                Password = password == null ? new SecureString() : password.Copy();
            }
            else
            {
                Username = string.Empty;
                Password = new SecureString();
            }
        }

        private bool m_disposed;

        /// <summary>
        /// Release all resources used by this instance.
        /// </summary>
        public void Dispose()
        {
            // Dispose can safely be called twice. After disposal, Password holds a disposed
            // SecureString.
            if (m_disposed)
                return;

            Password.Dispose();
            m_disposed = true;
        }

        /// <seealso cref="IEquatable{T}.Equals(T)"/>
        public bool Equals(PathInfo otherPathInfo)
        {
            if (null == otherPathInfo)
                return false;

            // The path is compared ignoring case; the username is compared with case.
            return String.Equals(Path, otherPathInfo.Path, StringComparison.CurrentCultureIgnoreCase)
                && String.Equals(Username, otherPathInfo.Username, StringComparison.CurrentCulture)
                && Password.IsEqualTo(otherPathInfo.Password);
        }
    }
}
