/*
 * Lets a user choose a new password in a standalone window, validating it against complexity
 * settings the caller passes in. Initialize must run before validation takes effect: it builds the
 * PasswordValidator, stores an optional previous password and sets IsReady. IsNewPasswordValid
 * combines the validator's result with a check that the password differs from the previous one,
 * and it drives IsPasswordValid and PasswordWarningMsg. The Save command, the Loaded handler and
 * the Password getter all call it. On success the caller collects the result as a SecureString
 * through Password.
 */
using System.Security;
using System.Windows;
using System.Windows.Input;
using Lantedor.Directory.Proxy.Helpers;
using Lantedor.Platform.Interfaces.Security;
using Lantedor.Sentinel.Resources;
using Lantedor.Windows.Controls;
using Lantedor.Windows.Controls.CustomWindow;

namespace Lantedor.Platform.Windows.Controls.Dialogs
{
    public partial class OfflineChangePasswordDlg : CustomWindow
    {
        /// <summary>
        /// Null until Initialize creates it; AllowEmptyPassword reads from it, so that property
        /// needs Initialize to have run first.
        /// </summary>
        private PasswordValidator m_passwordValidator;
        /// <summary>
        /// Optional; when null, the same-as-previous check is turned off.
        /// </summary>
        private SecureString m_previousPassword;
        public static readonly DependencyProperty ComplexityWarningMsgProperty =
            DependencyProperty.Register(nameof(PasswordWarningMsg), typeof(string), typeof(OfflineChangePasswordDlg));

        public static readonly DependencyProperty IsPasswordValidProperty =
            DependencyProperty.Register(nameof(IsPasswordValid), typeof(bool), typeof(OfflineChangePasswordDlg), new PropertyMetadata(true));

        public static RoutedUICommand CloseWindow = new RoutedUICommand(nameof(CloseWindow), nameof(CloseWindow), typeof(OfflineChangePasswordDlg));
        public static RoutedUICommand SavePassword = new RoutedUICommand(nameof(SavePassword), nameof(SavePassword), typeof(OfflineChangePasswordDlg));

        public bool AllowEmptyPassword => m_passwordValidator.AllowEmptyPassword;

        public bool IsPasswordValid
        {
            get { return (bool)GetValue(IsPasswordValidProperty); }
            set { SetValue(IsPasswordValidProperty, value); }
        }

        /// <summary>
        /// Returns the new password as a SecureString only while it passes validation, otherwise
        /// null.
        /// </summary>
        public SecureString Password
        {
            get
            {
                return IsNewPasswordValid() ? _pwdBoxNewPassword.SecurePassword : null;
            }
        }

        public string PasswordWarningMsg
        {
            get { return (string)GetValue(ComplexityWarningMsgProperty); }
            set { SetValue(ComplexityWarningMsgProperty, value); }
        }

        /// <summary>
        /// While false, IsNewPasswordValid reports valid and skips the validator.
        /// </summary>
        private bool IsReady { get; set; }

        public OfflineChangePasswordDlg()
        {
            InitializeComponent();

            Loaded += OnLoaded;
            SavePassword.InputGestures.Add(new KeyGesture(Key.Return));
            CloseWindow.InputGestures.Add(new KeyGesture(Key.Escape));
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
            // Closes without setting DialogResult.
            Close();
        }

        private void OnCommandSavePasswordCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = IsNewPasswordValid();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (_pwdBoxOldPassword.Visibility == Visibility.Visible)
            {
                Keyboard.Focus(_pwdBoxOldPassword);
            }
            else
            {
                Keyboard.Focus(_pwdBoxNewPassword);
            }
            IsNewPasswordValid();
        }

        private void OnSavePasswordExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Rechecks before accepting; a valid password sets DialogResult to true, and the
            // caller can then read Password.
            if (IsNewPasswordValid())
            {
                DialogResult = true;
                Close();
            }
            else
            {
                DialogResult = false;
                EmoMessageBox.Show(TLanguage.GetString(1661), string.Empty, TLanguage.GetString(19), EmoMessageBoxImage.Warning, null, null);
            }
        }

        public void Initialize(PasswordComplexitySettings passwordComplexitySettings, SecureString previousPassword = null)
        {
            m_passwordValidator = new PasswordValidator();
            m_passwordValidator.Initialize(passwordComplexitySettings);

            m_previousPassword = previousPassword;

            IsReady = true;
        }

        private bool IsNewPasswordValid()
        {
            if (!IsReady)
            {
                return true;
            }

            string passwordWarningMsg;
            // The result is kept in a local so the previous-password check can still adjust it
            // before IsPasswordValid is set.
            var passwordValid = m_passwordValidator.ValidatePassword(_pwdBoxNewPassword.Password, _pwdBoxConfirmPassword.Password, out passwordWarningMsg);
            if (!passwordValid)
            {
                PasswordWarningMsg = passwordWarningMsg;
            }

            // A reused password replaces any validator warning with a localized message. It also
            // makes the result invalid even when the complexity check passed.
            var isSameAsPrevious = IsSameAsPrevious();
            if (isSameAsPrevious)
            {
                PasswordWarningMsg = TLanguage.GetString(12262);
            }

            // Valid only if complexity passes and the password is new. For example, a compliant
            // password equal to the previous one yields false.
            IsPasswordValid = passwordValid && !isSameAsPrevious;

            return IsPasswordValid;
        }

        private bool IsSameAsPrevious()
        {
            // Compares against the confirmation box; with no previous password supplied, this is
            // false.
            return m_previousPassword != null && m_previousPassword.IsEqualTo(_pwdBoxConfirmPassword.SecurePassword);
        }

        private void RefreshCapsLockWarning()
        {
            m_capsLockWarning.Visibility = Keyboard.IsKeyToggled(Key.Capital) ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
