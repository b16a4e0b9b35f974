using System;
using System.Security;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.Services;
using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;

namespace Lantedor.Platform.Windows.Controls.Logon
{
    /// <summary>
    /// Base of the logon controls: keeps the directory, user name and last logon message, starts and cancels the
    /// logon through the workspace's directory service and follows its progress.
    /// </summary>
    public class LogonControlBase : UserControl, IDisposable
    {
        public static readonly DependencyProperty LastEventProperty = DependencyProperty.Register(
            nameof(LastEvent), typeof(string), typeof(LogonControlBase), new PropertyMetadata(null));

        public static readonly DependencyProperty DirectoryProperty = DependencyProperty.Register(
            nameof(Directory), typeof(string), typeof(LogonControlBase),
            new PropertyMetadata(null, (o, a) => ((LogonControlBase)o).OnDirectoryChanged()));

        public static readonly DependencyProperty UsernameProperty = DependencyProperty.Register(
            nameof(Username), typeof(string), typeof(LogonControlBase), new PropertyMetadata(null));

        public static readonly DependencyProperty IsConnectingProperty = DependencyProperty.Register(
            nameof(IsConnecting), typeof(bool), typeof(LogonControlBase), new PropertyMetadata(false));

        protected IDirectoryService m_directoryService;

        protected IInputElement m_lastFocusedElement;

        private TaskCompletionSource<bool> m_logonEnded;

        private bool m_isDisposed;

        /// <summary>The last message of the logon (progress or error).</summary>
        public string LastEvent
        {
            get => (string)GetValue(LastEventProperty);
            set => SetValue(LastEventProperty, value);
        }

        /// <summary>The directory to log on to.</summary>
        public string Directory
        {
            get => (string)GetValue(DirectoryProperty);
            set => SetValue(DirectoryProperty, value);
        }

        public string Username
        {
            get => (string)GetValue(UsernameProperty);
            set => SetValue(UsernameProperty, value);
        }

        /// <summary>Whether a logon is in progress.</summary>
        public bool IsConnecting
        {
            get => (bool)GetValue(IsConnectingProperty);
            protected set => SetValue(IsConnectingProperty, value);
        }

        /// <summary>Whether the logon must name a directory (an empty directory is refused).</summary>
        public bool ForceLogonDirectory { get; set; }

        public IWorkspace Workspace { get; private set; }

        /// <summary>The password typed by the user.</summary>
        public virtual SecureString Password => null;

        /// <summary>The bar shown while connecting, or null when the control shows its own progress.</summary>
        protected virtual ProgressBar ProgressBar => null;

        public virtual void SetStatusDetailsToVisible()
        {
        }

        /// <summary>Gives the control its workspace and follows the workspace's directory service.</summary>
        public void Initialize(IWorkspace workspace)
        {
            Workspace = workspace ?? throw new ArgumentNullException(nameof(workspace));
            if (m_directoryService != null)
            {
                UnsubscribeDirectory();
            }

            m_directoryService = workspace.Services.Get<IDirectoryService>();
            if (m_directoryService != null)
            {
                SubscribeDirectory();
            }

            Initialize();
        }

        /// <summary>Starts a logon with the directory, user name and password; false when it could not start.</summary>
        public bool Connect()
        {
            if (m_directoryService == null || IsConnecting)
            {
                return false;
            }

            if (ForceLogonDirectory && string.IsNullOrWhiteSpace(Directory))
            {
                return false;
            }

            IsConnecting = true;
            m_logonEnded = new TaskCompletionSource<bool>();
            SetProgressVisible(true);
            OnConnecting();
            m_directoryService.LogOn(Directory, Username, Password);
            return true;
        }

        /// <summary>Stops the logon in progress; the task ends once the directory service reports the end of it.</summary>
        public Task Cancel()
        {
            if (!IsConnecting || m_directoryService == null)
            {
                return Task.CompletedTask;
            }

            var logonEnded = m_logonEnded;
            m_directoryService.CancelLogOn();
            return logonEnded?.Task ?? Task.CompletedTask;
        }

        /// <summary>Shows a message of the logon.</summary>
        protected void LogEvent(string message)
        {
            LastEvent = message;
        }

        protected virtual void Initialize()
        {
        }

        protected virtual void SetFocus()
        {
        }

        protected virtual void OnConnecting()
        {
        }

        /// <summary>The logon was cancelled (by the user or the directory service).</summary>
        protected virtual void OnCancelled()
        {
            EndLogon();
        }

        protected virtual void OnDirectoryChanged()
        {
        }

        protected virtual void SubscribeDirectory()
        {
            m_directoryService.LogonStatus += OnDirectoryLogonStatus;
        }

        protected virtual void UnsubscribeDirectory()
        {
            m_directoryService.LogonStatus -= OnDirectoryLogonStatus;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (m_isDisposed)
            {
                return;
            }

            m_isDisposed = true;
            if (disposing && m_directoryService != null)
            {
                UnsubscribeDirectory();
            }
        }

        private void OnDirectoryLogonStatus(object sender, LogonStatusEventArgs e)
        {
            // The service reports from its own thread.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                switch (e.Code)
                {
                    case LogonResult.Success:
                    case LogonResult.AUTH_SUCCESS:
                        EndLogon();
                        break;
                    case LogonResult.Cancelled:
                        OnCancelled();
                        break;
                    case LogonResult.None:
                        break;
                    default:
                        LogEvent(e.Code.ToString());
                        EndLogon();
                        SetFocus();
                        break;
                }
            }));
        }

        private void EndLogon()
        {
            IsConnecting = false;
            SetProgressVisible(false);
            var logonEnded = m_logonEnded;
            m_logonEnded = null;
            logonEnded?.TrySetResult(true);
        }

        private void SetProgressVisible(bool visible)
        {
            if (ProgressBar != null)
            {
                ProgressBar.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
            }
        }
    }
}
