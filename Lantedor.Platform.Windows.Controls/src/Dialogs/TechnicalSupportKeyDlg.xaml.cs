/*
 * Shows a technical support validation key from the licensing service for copying, takes an access
 * code typed or pasted back, and checks that code with the same service. Initialize must run
 * before AccessCode changes, because the change handler reads Workspace, which only Initialize
 * sets. Every AccessCode change decrypts the code and sets the read-only IsValid. Pressing OK with
 * Ctrl+Shift held only toggles AdvancedMode. Otherwise, when advanced mode is on and the code is
 * valid, OK starts Security Desk with the code and closes with OK; any other case closes with
 * Cancel.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Common.Interfaces.License;
using Lantedor.Windows.Controls;
using Lantedor.Workspace;
using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;

namespace Lantedor.Platform.Windows.Controls.Dialogs
{
    public partial class TechnicalSupportKeyDlg
    {
        /// <summary>
        /// The change callback, despite its name, fires on AccessCode changes and revalidates the
        /// code; the empty default raises no change, so IsValid keeps its false default until a
        /// value is set.
        /// </summary>
        public static readonly DependencyProperty AccessCodeProperty = DependencyProperty.Register(
            nameof(AccessCode), typeof(string), typeof(TechnicalSupportKeyDlg), new PropertyMetadata(string.Empty, OnPropertyAuthorizationKeyChanged));

        public static readonly DependencyProperty AdvancedModeProperty = DependencyProperty.Register(
            nameof(AdvancedMode), typeof(bool), typeof(TechnicalSupportKeyDlg), new PropertyMetadata(false));

        /// <summary>
        /// Read-only registrations: only the private setters in this class can write
        /// AuthorizationKey and IsValid.
        /// </summary>
        private static readonly DependencyPropertyKey AuthorizationKeyPropertyKey = DependencyProperty.RegisterReadOnly(
            nameof(AuthorizationKey), typeof(string), typeof(TechnicalSupportKeyDlg), new PropertyMetadata(string.Empty));

        private static readonly DependencyPropertyKey IsValidPropertyKey = DependencyProperty.RegisterReadOnly(
             nameof(IsValid), typeof(bool), typeof(TechnicalSupportKeyDlg), new PropertyMetadata(false));

        public string AccessCode
        {
            get { return (string)GetValue(AccessCodeProperty); }
            set { SetValue(AccessCodeProperty, value); }
        }

        public bool AdvancedMode
        {
            get { return (bool)GetValue(AdvancedModeProperty); }
            set { SetValue(AdvancedModeProperty, value); }
        }

        public string AuthorizationKey
        {
            get { return (string)GetValue(AuthorizationKeyPropertyKey.DependencyProperty); }
            private set { SetValue(AuthorizationKeyPropertyKey, value); }
        }

        public bool IsValid
        {
            get { return (bool)GetValue(IsValidPropertyKey.DependencyProperty); }
            private set { SetValue(IsValidPropertyKey, value); }
        }

        public IWorkspace Workspace { get; private set; }

        public TechnicalSupportKeyDlg()
        {
            InitializeComponent();
            Loaded += OnLoaded;
        }

        public void Initialize(IWorkspace workspace)
        {
            Workspace = workspace;
            var service = workspace.Services.Get<ILicensingService>();
            if (service != null)
            {
                // Without a licensing service AuthorizationKey keeps its empty default.
                AuthorizationKey = service.GetTechnicalSupportValidationKey();
            }
        }

        /// <summary>
        /// Static WPF callback that forwards to the instance; non-dialog senders are ignored.
        /// </summary>
        private static void OnPropertyAuthorizationKeyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TechnicalSupportKeyDlg ctrl = d as TechnicalSupportKeyDlg;
            if (ctrl != null)
            {
                ctrl.OnAuthorizationKeyChanged();
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
        }

        private void OnButtonCopyToClipboardClick(object sender, RoutedEventArgs e)
        {
            // Copies the current AuthorizationKey, which is empty unless Initialize found a
            // licensing service.
            Clipboard.SetText(AuthorizationKey);
        }

        private void OnButtonPasteFromClipboardClick(object sender, RoutedEventArgs e)
        {
            // Assigning AccessCode triggers the property callback, so pasted text is validated
            // immediately.
            AccessCode = Clipboard.GetText();
        }

        private void OnButtonCancelClick(object sender, RoutedEventArgs e)
        {
            Modal.Close(this, EmoMessageBoxInput.Cancel);
        }

        private void OnButtonOkClick(object sender, RoutedEventArgs e)
        {
            var modifiers = Keyboard.Modifiers;
            // Ctrl+Shift plus OK acts as a toggle, not a confirmation, so the dialog stays open.
            bool ctrlAndShift = modifiers.HasFlag(ModifierKeys.Control) && modifiers.HasFlag(ModifierKeys.Shift);
            if (ctrlAndShift is true)
            {
                AdvancedMode = !AdvancedMode;
                return;
            }

            // Defaults to Cancel, so every path that does not start the application closes as a
            // cancel.
            var startTechnicalSupport = EmoMessageBoxInput.Cancel;

            if (AdvancedMode && IsValid)
            {
                var shellService = Workspace.Services.Get<IShellService>();
                if (shellService is not null)
                {
                    // The access code is passed verbatim after the /auth switch on the launched
                    // application's command line.
                    string arg = $"/auth {AccessCode}";
                    shellService.StartApplication(ApplicationType.SecurityDesk, arg);
                    startTechnicalSupport = EmoMessageBoxInput.OK;
                }
            }

            Modal.Close(this, startTechnicalSupport);
        }

        private void OnAuthorizationKeyChanged()
        {
            bool isValid = false;
            var service = Workspace.Services.Get<ILicensingService>();
            if (service != null)
            {
                // Only the last output is used; isValid stays false when there is no licensing
                // service.
                service.DecryptTechnicalSupportValidationKey(AccessCode, out _, out _, out isValid);
            }
            IsValid = isValid;
        }
    }
}
