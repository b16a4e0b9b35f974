/*
 * Hosts a password-change form inside a workspace and checks the new password against the system's
 * complexity rules as the user types. Initialize must run first: it builds the PasswordValidator
 * from the workspace's system configuration, loads UserInfos and only then sets IsReady, so until
 * then validation is skipped. IsNewPasswordValid is the one check shared by the Save command's
 * CanExecute, the Loaded handler, the Password getter and the Save handler, and it also pushes
 * IsPasswordValid and PasswordWarningMsg to the view. Saving either hands the password back to the
 * caller or, when AutoChangePassword is true, changes it through the proxy before closing.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Windows;
using System.Windows.Input;
using Lantedor.Directory.Proxy;
using Lantedor.Directory.Proxy.Helpers;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Interfaces.Security;
using Lantedor.Sentinel.Resources;
using Lantedor.Threading.Tasks;
using Lantedor.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls.Dialogs
{
    /// <summary>
    /// Interaction logic for ChangePasswordCtl.xaml
    /// </summary>
    public partial class ChangePasswordCtl : WorkspaceUserControl
    {
        /// <summary>
        /// Null until Initialize creates it. AllowEmptyPassword forwards to it, so that property
        /// needs Initialize to have run, and each Initialize call replaces the validator with a
        /// fresh one.
        /// </summary>
        private PasswordValidator m_passwordValidator;

        /// <summary>
        /// Defaults to true, so saving changes the password through the proxy. When false, the
        /// dialog only closes with Ok and the caller reads Password.
        /// </summary>
        public static readonly DependencyProperty AutoChangePasswordProperty =
            DependencyProperty.Register(nameof(AutoChangePassword), typeof(bool), typeof(ChangePasswordCtl), new PropertyMetadata(true));

        /// <summary>
        /// Backs PasswordWarningMsg despite its field name. IsNewPasswordValid writes the
        /// validator's message here only when the check fails, so the last failure text stays after
        /// the password turns valid.
        /// </summary>
        public static readonly DependencyProperty ComplexityWarningMsgProperty =
            DependencyProperty.Register(nameof(PasswordWarningMsg), typeof(string), typeof(ChangePasswordCtl));

        /// <summary>
        /// Starts true and is overwritten by every IsNewPasswordValid call after Initialize.
        /// </summary>
        public static readonly DependencyProperty IsPasswordValidProperty =
            DependencyProperty.Register(nameof(IsPasswordValid), typeof(bool), typeof(ChangePasswordCtl), new PropertyMetadata(true));

        public static readonly DependencyProperty UserInfosProperty =
            DependencyProperty.Register(nameof(UserInfos), typeof(List<string>), typeof(ChangePasswordCtl), new PropertyMetadata(null));

        public static RoutedUICommand CloseWindow = new RoutedUICommand(nameof(CloseWindow), nameof(CloseWindow), typeof(ChangePasswordCtl));
        public static RoutedUICommand SavePassword = new RoutedUICommand(nameof(SavePassword), nameof(SavePassword), typeof(ChangePasswordCtl));

        public bool AllowEmptyPassword
        {
            get
            {
                return m_passwordValidator.AllowEmptyPassword;
            }
            set
            {
                m_passwordValidator.AllowEmptyPassword = value;
            }
        }

        public bool AutoChangePassword
        {
            get { return (bool)GetValue(AutoChangePasswordProperty); }
            set { SetValue(AutoChangePasswordProperty, value); }
        }

        public bool IsPasswordValid
        {
            get { return (bool)GetValue(IsPasswordValidProperty); }
            set { SetValue(IsPasswordValidProperty, value); }
        }

        /// <summary>
        /// Returns the plain-text new password only when it passes validation, otherwise null.
        /// Before Initialize, validation is skipped and the box contents are returned as they are.
        /// </summary>
        public string Password
        {
            get
            {
                if (IsNewPasswordValid())
                {
                    return _pwdBoxNewPassword.Password;
                }
                return null;
            }
        }

        public string PasswordWarningMsg
        {
            get { return (string)GetValue(ComplexityWarningMsgProperty); }
            set { SetValue(ComplexityWarningMsgProperty, value); }
        }

        /// <summary>
        /// Set last in Initialize. While it is false, IsNewPasswordValid reports valid without
        /// touching the validator, which is still null.
        /// </summary>
        private bool IsReady { get; set; }

        public List<string> UserInfos
        {
            get { return (List<string>)GetValue(UserInfosProperty); }
            set { SetValue(UserInfosProperty, value); }
        }

        public ChangePasswordCtl()
        {
            InitializeComponent();

            Loaded += OnLoaded;
            // Return runs the save command and Escape the close command; the gestures are added to
            // the shared static commands.
            SavePassword.InputGestures.Add(new KeyGesture(Key.Return));
            CloseWindow.InputGestures.Add(new KeyGesture(Key.Escape));
            // Shows the Caps Lock warning from the start if Caps Lock is already on; OnKeyDown
            // keeps it current afterwards.
            RefreshCapsLockWarning();
            FlowDirection = TLanguage.CultureFlowDirection;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Loaded -= OnLoaded;
            }
            base.Dispose(disposing);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Key == Key.Capital)
            {
                RefreshCapsLockWarning();
            }
        }

        private void OnCommandCloseWindowExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            Modal.Close(this, EmoMessageBoxInput.No);
        }

        private void OnCommandSavePasswordCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // WPF re-queries CanExecute as input arrives, so this call also refreshes
            // IsPasswordValid and the warning while the user types, and it disables Save while the
            // password fails.
            e.CanExecute = IsNewPasswordValid();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Focuses the old-password box when the view shows it, otherwise the new-password box.
            if (_pwdBoxOldPassword.Visibility == Visibility.Visible)
            {
                Keyboard.Focus(_pwdBoxOldPassword);
            }
            else
            {
                Keyboard.Focus(_pwdBoxNewPassword);
            }
            // Runs one validation so the warning state matches the boxes as soon as the form
            // appears.
            IsNewPasswordValid();
        }

        private void OnSavePasswordExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Without automatic change, the dialog closes with Ok without validating here. The
            // caller then reads Password, which is null if the input is invalid.
            if (!AutoChangePassword)
            {
                Modal.Close(this, EmoMessageBoxInput.Ok);
                return;
            }

            if (Proxy == null)
            {
                throw new InvalidOperationException("Cannot save new password without a valid Proxy.");
            }

            // Rechecked before contacting the server. On failure a localized warning is shown and
            // the dialog stays open.
            if (!IsNewPasswordValid())
            {
                EmoMessageBox.Show(TLanguage.GetString(1661), string.Empty, TLanguage.GetString(19), EmoMessageBoxImage.Warning);
                return;
            }

            try
            {
                // Waits synchronously for the asynchronous change. Any exception reaching the
                // catch shows its message and leaves the dialog open, so the user can try again.
                TaskEx.WaitOrRethrow(Proxy.Login.ChangeOwnPasswordAsync(_pwdBoxNewPassword.SecurePassword));
                EmoMessageBox.Show(TLanguage.GetString(522), string.Empty, TLanguage.GetString(19), EmoMessageBoxImage.Confirmation);
                Modal.Close(this, EmoMessageBoxInput.Ok);
            }
            catch (Exception ex)
            {
                EmoMessageBox.Show(TLanguage.GetString(1661), ex.Message, TLanguage.GetString(19), EmoMessageBoxImage.Warning);
            }
        }

        public override void Initialize(IWorkspace workspace)
        {
            // Uses Guid.Empty as the user id when none is given.
            Initialize(workspace, Guid.Empty);
        }

        public void Initialize(IWorkspace workspace, Guid userId)
        {
            base.Initialize(workspace);

            m_passwordValidator = new PasswordValidator();
            // Complexity rules come from the workspace proxy's system configuration, converted by
            // PasswordComplexitySettingsHelper.
            m_passwordValidator.Initialize(PasswordComplexitySettingsHelper.Convert(workspace.Proxy.EntityManager.SystemConfiguration));

            var userInfo = new UserInfo();
            userInfo.Initialize(workspace, userId);
            // UserInfos is filled from the user identified by userId.
            UserInfos = userInfo.GetUserInfos();

            IsReady = true;
        }

        private bool IsNewPasswordValid()
        {
            if (!IsReady)
            {
                return true;
            }

            string passwordWarningMsg;
            // Checks the new password together with its confirmation; storing the result lets
            // anything bound to IsPasswordValid follow every check.
            IsPasswordValid = m_passwordValidator.ValidatePassword(_pwdBoxNewPassword.Password, _pwdBoxConfirmPassword.Password, out passwordWarningMsg);
            if (!IsPasswordValid)
            {
                PasswordWarningMsg = passwordWarningMsg;
            }

            return IsPasswordValid;
        }

        private void RefreshCapsLockWarning()
        {
            // Reads whether Caps Lock is toggled on, not whether the key is held down.
            m_capsLockWarning.Visibility = Keyboard.IsKeyToggled(Key.Capital) ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
