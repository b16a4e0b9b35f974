using System;
using System.Security.Policy;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Resources;
using Lantedor.Windows.Controls;
using Lantedor.Platform.Windows.Data;
using Lantedor.Workspace;
using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;


namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Modal popup inviting the user to input a string that matches, or not, a regex.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
        Justification = "Part of old code (since version 1.0.3)")]
    public partial class InputPopup : Lantedor.Windows.Controls.ModalPopup
    {
        #region Properties

        /// <summary>
        /// Identifies the 'ActionText' dependency property.
        /// </summary>
        public static readonly DependencyProperty ActionTextProperty =
            DependencyProperty.Register(nameof(ActionText), typeof(string), typeof(InputPopup),
                new PropertyMetadata(string.Empty));         // Initial value

        /// <summary>
        /// Identifies the 'CheckBoxLabelText' dependency property.
        /// </summary>
        public static readonly DependencyProperty CheckBoxLabelTextProperty =
            DependencyProperty.Register(nameof(CheckBoxLabelText), typeof(string), typeof(InputPopup),
                new PropertyMetadata(TLanguage.GetString(2569)));      // Initial value

        /// <summary>
        /// Identifies the 'IsCheckboxChecked' dependency property.
        /// </summary>
        public static readonly DependencyProperty IsCheckboxCheckedProperty =
            DependencyProperty.Register(nameof(IsCheckboxChecked), typeof(bool), typeof(InputPopup));

        /// <summary>
        /// Identifies the 'IsCheckboxShown' dependency property.
        /// </summary>
        public static readonly DependencyProperty IsCheckboxShownProperty =
            DependencyProperty.Register(nameof(IsCheckboxShown), typeof(bool), typeof(InputPopup));

        /// <summary>
        /// Identifies the 'IsUserLoggedOn' dependency property.
        /// </summary>
        public static readonly DependencyProperty IsUserLoggedOnProperty =
            DependencyProperty.Register(nameof(IsUserLoggedOn), typeof(bool), typeof(InputPopup));

        /// <summary>
        /// Identifies the 'IsValid' dependency property.
        /// </summary>
        public static readonly DependencyProperty IsValidProperty =
            DependencyProperty.Register(nameof(IsValid), typeof(bool), typeof(InputPopup));

        /// <summary>
        /// Identifies the 'LabelText' dependency property.
        /// </summary>
        public static readonly DependencyProperty LabelTextProperty =
            DependencyProperty.Register(nameof(LabelText), typeof(string), typeof(InputPopup));

        /// <summary>
        /// Identifies the 'InputText' dependency property.
        /// </summary>
        public static readonly DependencyProperty InputTextProperty =
            DependencyProperty.Register(nameof(InputText), typeof(string), typeof(InputPopup),
                new PropertyMetadata(string.Empty));    // Initial value

        /// <summary>
        /// Gets or sets the Action button label.
        /// </summary>
        public string ActionText
        {
            get { return (string)GetValue(ActionTextProperty); }
            set { SetValue(ActionTextProperty, value); }
        }

        /// <summary>
        /// Gets or sets the checkbox label text.
        /// </summary>
        public string CheckBoxLabelText
        {
            get { return (string)GetValue(CheckBoxLabelTextProperty); }
            set { SetValue(CheckBoxLabelTextProperty, value); }
        }

        /// <summary>
        /// Gets or sets the validity of the user input.
        /// </summary>
        public bool DialogResult { get; set; }

        /// <summary>
        /// Gets or sets an optional invalid-Regex that will make the input invalid.
        /// Default is <c>null</c>. Regex engine used is the .NET-Framework one.
        /// </summary>
        public Regex InvalidRegex { get; set; }

        /// <summary>
        /// Gets or sets the checkbox value.
        /// </summary>
        public bool IsCheckboxChecked
        {
            get { return (bool)GetValue(IsCheckboxCheckedProperty); }
            set { SetValue(IsCheckboxCheckedProperty, value); }
        }

        /// <summary>
        /// Gets or sets the checkbox visibility.
        /// </summary>
        public bool IsCheckboxShown
        {
            get { return (bool)GetValue(IsCheckboxShownProperty); }
            set { SetValue(IsCheckboxShownProperty, value); }
        }

        /// <summary> 
        /// Gets or sets whether the user is connected or not.
        /// </summary>
        public bool IsUserLoggedOn
        {
            get { return (bool)GetValue(IsUserLoggedOnProperty); }
            set { SetValue(IsUserLoggedOnProperty, value); }
        }

        /// <summary>
        /// Gets or sets the validity of the user input.
        /// </summary>
        public bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            set { SetValue(IsValidProperty, value); }
        }

        /// <summary>
        /// Gets or sets the label text.
        /// </summary>
        public string LabelText
        {
            get { return (string)GetValue(LabelTextProperty); }
            set { SetValue(LabelTextProperty, value); }
        }

        /// <summary>
        /// Gets or sets the input text.
        /// </summary>
        public string InputText
        {
            get { return (string)GetValue(InputTextProperty); }
            set { SetValue(InputTextProperty, value); }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of <see cref="InputPopup"/>.
        /// </summary>
        public InputPopup()
        {
            InitializeComponent();

            // These defaults are set after InitializeComponent, so values set in XAML on the
            // instance are overwritten.
            LabelText = TLanguage.GetString(159);
            ActionText = TLanguage.GetString(1447);
            FlowDirection = TLanguage.CultureFlowDirection;
        }

        #endregion

        #region Event handling

        /// <summary>
        /// Handles the popup being shown.
        /// </summary>
        protected override void OnShow()
        {
            base.OnShow();

            // Selecting all the text lets the user type over the prefilled input right away.
            m_tbInput.SelectAll();
            if (Keyboard.Focus(m_tbInput) != m_tbInput)
            {
                // Sometimes we need to resend the focus in the Loaded event because something brings back the focus on
                // the close button on load.
                Action action = () =>
                {
                    Keyboard.Focus(m_tbInput);
                };
                // Loaded priority runs after layout, which is after the control that takes focus
                // on load.
                Dispatcher.BeginInvoke(DispatcherPriority.Loaded, action);
            }
        }

        /// <summary>
        /// Handles the action button click event.
        /// </summary>
        private void OnButtonActionClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            // The box binds InputText one way, so the typed text is copied back only on this
            // action.
            InputText = m_tbInput.Text;
            Close();
        }

        /// <summary>
        /// Handles the cancel button click event.
        /// </summary>
        private void OnButtonCancelClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// Handles the key down event.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Escape is checked after the base handler; marking it handled keeps it from going
            // further up.
            base.OnKeyDown(e);

            // Hide on escape key
            if (e.Key == Key.Escape)
            {
                DialogResult = false;
                Close();

                e.Handled = true;
            }
        }

        /// <summary>
        /// Handles the text changed event.
        /// </summary>
        private void OnInputTextChanged(object sender, TextChangedEventArgs e)
        {
            // Input is valid only when it has a non-whitespace character and at most 100
            // characters; for example "   " and a 101-character string are both invalid.
            IsValid = !string.IsNullOrWhiteSpace(m_tbInput.Text) && m_tbInput.Text.Length <= 100;
            // Process Regex
            if (IsValid && InvalidRegex != null)
                IsValid = !InvalidRegex.IsMatch(m_tbInput.Text);
        }

        #endregion

        #region Declarative onInitialize

        /// <summary>
        /// Register the workspace this modal dialog is on.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        public void Initialize(Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace)
        {
            // Calls the base Initialize only, so this popup subscribes to no logoff event.
            base.Initialize(workspace);
            // Read once at initialize; later logon changes do not update the checkbox's enabled
            // state.
            IsUserLoggedOn = workspace.Proxy.Login.IsLoggedOn;

        }

        #endregion
    }
}
