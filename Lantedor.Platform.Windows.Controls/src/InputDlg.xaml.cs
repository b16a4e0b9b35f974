using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Resources;
using Lantedor.Windows.Controls.CustomWindow;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Interaction logic for InputDlg.xaml
    /// </summary>
    public partial class InputDlg : CustomWindow
    {
        /// <summary>
        /// Dependency property for ActionText
        /// </summary>
        public static readonly DependencyProperty ActionTextProperty = DependencyProperty.Register("ActionText", typeof(string), typeof(InputDlg), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Dependency property for CheckBoxLabelText
        /// </summary>
        public static readonly DependencyProperty CheckBoxLabelTextProperty = DependencyProperty.Register("CheckBoxLabelText", typeof(string), typeof(InputDlg), new PropertyMetadata(TLanguage.GetString(2569)));

        /// <summary>
        /// Dependency property for IsCheckboxChecked
        /// </summary>
        public static readonly DependencyProperty IsCheckboxCheckedProperty = DependencyProperty.Register("IsCheckboxChecked", typeof(bool), typeof(InputDlg));

        /// <summary>
        /// Dependency property for IsCheckboxShown
        /// </summary>
        public static readonly DependencyProperty IsCheckboxShownProperty = DependencyProperty.Register("IsCheckboxShown", typeof(bool), typeof(InputDlg));

        /// <summary>
        /// Dependency property for IsUserLoggedOn
        /// </summary>
        public static readonly DependencyProperty IsUserLoggedOnProperty = DependencyProperty.Register("IsUserLoggedOn", typeof(bool), typeof(InputDlg));

        /// <summary>
        /// Dependency property for IsValid
        /// </summary>
        public static readonly DependencyProperty IsValidProperty = DependencyProperty.Register("IsValid", typeof(bool), typeof(InputDlg));

        /// <summary>
        /// Dependency property for LabelText
        /// </summary>
        public static readonly DependencyProperty LabelTextProperty = DependencyProperty.Register("LabelText", typeof(string), typeof(InputDlg));

        /// <summary>
        /// Dependency property for InputText
        /// </summary>
        public static readonly DependencyProperty InputTextProperty = DependencyProperty.Register("InputText", typeof(string), typeof(InputDlg), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Dependency property for MaxLength
        /// </summary>
        public static readonly DependencyProperty MaxLengthProperty = DependencyProperty.Register("MaxLength", typeof(int), typeof(InputDlg), new PropertyMetadata(80));

        /// <summary>
        /// Gets or sets the action text.
        /// </summary>
        public string ActionText
        {
            get => (string)GetValue(ActionTextProperty);
            set => SetValue(ActionTextProperty, value);
        }

        /// <summary>
        /// Gets or sets the check box label text.
        /// </summary>
        public string CheckBoxLabelText
        {
            get => (string)GetValue(CheckBoxLabelTextProperty);
            set => SetValue(CheckBoxLabelTextProperty, value);
        }

        /// <summary>
        /// The regular expression that input should not match.
        /// </summary>
        public Regex InvalidRegex { get; set; }

        /// <summary>
        /// The regular expression that input should match to be valid.
        /// </summary>
        public Regex ValidRegex { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the check box is available.
        /// </summary>
        public bool IsCheckboxShown
        {
            get => (bool)GetValue(IsCheckboxShownProperty);
            set => SetValue(IsCheckboxShownProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the check box is checked.
        /// </summary>
        public bool IsCheckboxChecked
        {
            get => (bool)GetValue(IsCheckboxCheckedProperty);
            set => SetValue(IsCheckboxCheckedProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user is logged on.
        /// </summary>
        public bool IsUserLoggedOn
        {
            get => (bool)GetValue(IsUserLoggedOnProperty);
            set => SetValue(IsUserLoggedOnProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the input is valid.
        /// </summary>
        public bool IsValid
        {
            get => (bool)GetValue(IsValidProperty);
            set => SetValue(IsValidProperty, value);
        }

        /// <summary>
        /// Gets or sets the <see cref="TextBlock"/> label text.
        /// </summary>
        public string LabelText
        {
            get => (string)GetValue(LabelTextProperty);
            set => SetValue(LabelTextProperty, value);
        }

        /// <summary>
        /// Gets or sets the <see cref="TextBox"/> input text.
        /// </summary>
        public string InputText
        {
            get => (string)GetValue(InputTextProperty);
            // Bound two-way on every keystroke, so this holds the current text even while it is
            // invalid.
            set => SetValue(InputTextProperty, value);
        }

        /// <summary>
        /// Gets or sets the <see cref="TextBox"/> maximum length.
        /// </summary>
        public int MaxLength
        {
            // Only used for validation in OnInputTextChanged; the text box itself does not bind
            // this value, so longer text can be typed but disables the action.
            get => (int)GetValue(MaxLengthProperty);
            set => SetValue(MaxLengthProperty, value);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InputDlg"/> class.
        /// </summary>
        public InputDlg()
        {
            // Defaults for the label and action text are assigned after InitializeComponent, so
            // callers setting them after construction override these values.
            InitializeComponent();
            LabelText = TLanguage.GetString(159);
            ActionText = TLanguage.GetString(1447);
            FlowDirection = TLanguage.CultureFlowDirection;
        }

        /// <summary>
        /// The custom OnLoaded behavior.
        /// </summary>
        protected override void OnLoaded()
        {
            base.OnLoaded();
            // Focus and selection happen on load so any initial InputText is highlighted and
            // replaced by the first keystroke.
            m_tbInput.Focus();
            m_tbInput.SelectAll();
        }

        /// <summary>
        /// Button Action Click handler
        /// </summary>
        private void OnButtonActionClick(object sender, RoutedEventArgs e)
        {
            ExecuteAction();
        }

        /// <summary>
        /// Input text changed handler.
        /// </summary>
        private void OnInputTextChanged(object sender, TextChangedEventArgs e)
        {
            // Length and whitespace are checked first; the pattern tests run only on non-blank
            // text within MaxLength, for example 81 characters fail at the default of 80 without
            // evaluating any regex.
            IsValid = !string.IsNullOrWhiteSpace(m_tbInput.Text) && m_tbInput.Text.Length <= MaxLength;

            // IsValid is the only gate on the action button, because its IsEnabled is bound here;
            // the Enter key goes through the same button since it is the default.
            if (IsValid)
            {
                // A null InvalidRegex never rejects; only a true match makes the input invalid.
                IsValid = IsValid && InvalidRegex?.IsMatch(m_tbInput.Text) != true;
                // A null ValidRegex accepts everything; when set, the whole text must produce a
                // match somewhere, so anchors in the pattern decide whether a partial match is
                // enough.
                IsValid = IsValid && (ValidRegex?.IsMatch(m_tbInput.Text) ?? true);
            }
        }

        /// <summary>
        /// Initializes the <see cref="InputDlg"/> with a <see cref="IWorkspace"/>.
        /// </summary>
        /// <param name="workspace">The workspace to use.</param>
        public virtual void Initialize(IWorkspace workspace)
        {
            // Workspace, Proxy and Login are dereferenced without checks, so a null anywhere in
            // that chain throws here.
            IsUserLoggedOn = workspace.Proxy.Login.IsLoggedOn;
        }

        /// <summary>
        /// Common action to be performed on confirm button click.
        /// </summary>
        protected virtual void ExecuteAction()
        {
            // Setting DialogResult closes a window shown modally with ShowDialog; the explicit
            // Close also covers a non-modal window, where setting DialogResult throws instead.
            DialogResult = true;
            Close();
        }
    }
}
