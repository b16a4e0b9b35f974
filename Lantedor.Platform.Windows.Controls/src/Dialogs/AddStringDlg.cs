/*
 * Shows a dialog that asks for one line of text, checks it on load and after every edit, and
 * returns it to the caller through ValueText when OK is pressed. Validators is a multicast
 * delegate: the constructor adds a default check, and callers can add more. ValidateInput runs
 * them in order, stops at the first failure and publishes the result in the IsValid and
 * ErrorMessage dependency properties. Mode only sets the OK button caption from AddActionText or
 * EditActionText.
 */
using Lantedor.Sentinel.Resources;
using Lantedor.Windows.Controls.CustomWindow;
using System.Collections.Generic;
using System.Windows;
using System;
using System.Windows.Controls;
using System.Windows.Input;

namespace Lantedor.Platform.Windows.Controls.Dialogs
{
    public partial class AddStringDlg : CustomWindow
    {
        #region Public Delegates

        /// <summary>
        /// A validator returns true to accept the text and must always assign errorMessage, which
        /// is shown when it returns false.
        /// </summary>
        public delegate bool Validate(string text, out string errorMessage);

        #endregion Public Delegates

        #region Public Constructors

        public AddStringDlg()
        {
            InitializeComponent();
            Loaded += OnLoaded;
            Exceptions = new List<string>();
            // Added here so it runs before any validator a caller adds with +=. Setting Validators
            // with = instead drops this check.
            Validators += this.AddDefaultStringValidator;
            this.FlowDirection = TLanguage.CultureFlowDirection;
        }

        #endregion Public Constructors

        #region Public Properties

        public string AddActionText
        {
            get { return (string)GetValue(AddActionTextProperty); }
            set { SetValue(AddActionTextProperty, value); }
        }

        public string EditActionText
        {
            get { return (string)GetValue(EditActionTextProperty); }
            set { SetValue(EditActionTextProperty, value); }
        }

        public string ErrorMessage
        {
            get { return (string)GetValue(ErrorMessageProperty); }
            set { SetValue(ErrorMessageProperty, value); }
        }

        public int MaxCharactersInTextbox
        {
            get { return (int)GetValue(MaxCharactersInTextboxProperty); }
            set { SetValue(MaxCharactersInTextboxProperty, value); }
        }

        public List<string> Exceptions { get; private set; }

        public bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            set { SetValue(IsValidProperty, value); }
        }

        public string LabelText
        {
            get { return (string)GetValue(LabelTextProperty); }
            set { SetValue(LabelTextProperty, value); }
        }

        /// <summary>
        /// Setter only. It copies the caption at the moment it is set, so change AddActionText or
        /// EditActionText before setting Mode. Other DialogMode values leave the button unchanged.
        /// </summary>
        public DialogMode Mode
        {
            set
            {
                if (value == DialogMode.Add)
                {
                    m_btnOk.Content = AddActionText;
                }
                if (value == DialogMode.Edit)
                {
                    m_btnOk.Content = EditActionText;
                }
            }
        }

        public int TextBoxFontSize
        {
            get { return (int)GetValue(TextBoxFontSizeProperty); }
            set { SetValue(TextBoxFontSizeProperty, value); }
        }

        public int TextBoxWidth
        {
            get { return (int)GetValue(TextBoxWidthProperty); }
            set { SetValue(TextBoxWidthProperty, value); }
        }

        public Validate Validators { get; set; }

        public string ValueText
        {
            // Trimmed on every read, so "  abc " comes back as "abc". A null value stays null.
            get { return ((string)GetValue(ValueTextProperty))?.Trim(); }
            set
            {
                SetValue(ValueTextProperty, value);
            }
        }

        #endregion Public Properties

        #region Private Event Handlers

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Queued at Input priority so focus and selection run after Loaded returns. Selecting
            // pre-filled text lets the first keystroke replace it.
            Dispatcher.BeginInvoke((Action)delegate ()
            {
                Keyboard.Focus(m_tbValue);
                if (!string.IsNullOrEmpty(ValueText))
                {
                    m_tbValue.SelectAll();
                }
            }, System.Windows.Threading.DispatcherPriority.Input);

            // Sets IsValid and ErrorMessage for the starting text before the user types anything.
            ValidateInput();
        }

        #endregion Private Event Handlers

        #region Protected Methods

        protected void ValidateInput()
        {
            // Validators get the raw, untrimmed TextBox text, not ValueText.
            var value = m_tbValue.Text;

            if (Validators != null)
            {
                // Cleared first, so when every validator passes the message stays empty. If
                // Validators is null, IsValid and ErrorMessage keep their earlier values.
                ErrorMessage = string.Empty;

                // Runs in the order the validators were added. Example: with the default check and
                // a length check, empty text fails the default check and the length check never
                // runs.
                foreach (Validate validate in Validators.GetInvocationList())
                {
                    string errorMessage;
                    IsValid = validate(value, out errorMessage);
                    if (!IsValid)
                    {
                        ErrorMessage = errorMessage;
                        break;
                    }
                }
            }
        }

        #endregion Protected Methods

        #region Public Fields

        /// <summary>
        /// The default captions are looked up once, when the type is first initialized.
        /// </summary>
        public static readonly DependencyProperty AddActionTextProperty = DependencyProperty.Register("AddActionText", typeof(string), typeof(AddStringDlg), new PropertyMetadata(TLanguage.GetString(15)));
        public static readonly DependencyProperty EditActionTextProperty = DependencyProperty.Register("EditActionText", typeof(string), typeof(AddStringDlg), new PropertyMetadata(TLanguage.GetString(3376)));
        public static readonly DependencyProperty ErrorMessageProperty = DependencyProperty.Register("ErrorMessage", typeof(string), typeof(AddStringDlg));
        public static readonly DependencyProperty IsValidProperty = DependencyProperty.Register("IsValid", typeof(bool), typeof(AddStringDlg));
        public static readonly DependencyProperty LabelTextProperty = DependencyProperty.Register("LabelText", typeof(string), typeof(AddStringDlg));
        public static readonly DependencyProperty TextBoxFontSizeProperty = DependencyProperty.Register("TextBoxFontSize", typeof(int), typeof(AddStringDlg), new PropertyMetadata(16));
        public static readonly DependencyProperty TextBoxWidthProperty = DependencyProperty.Register("TextBoxWidth", typeof(int), typeof(AddStringDlg), new PropertyMetadata(250));
        public static readonly DependencyProperty ValueTextProperty = DependencyProperty.Register("ValueText", typeof(string), typeof(AddStringDlg));

        #endregion Public Fields

        #region Private Methods

        /// <summary>
        /// Checks Exceptions before emptiness. Example: with Exceptions holding "foo", the input "
        /// foo " trims to "foo" and gets the first message. The input "   " trims to "" and gets
        /// the second message, unless Exceptions holds "". Contains uses case-sensitive string
        /// equality.
        /// </summary>
        private bool AddDefaultStringValidator(string text, out string errorMessage)
        {
            if (Exceptions.Contains(text.Trim()) == true)
            {
                errorMessage = TLanguage.GetString(7360);
                return false;
            }

            if (text.Trim().Length > 0)
            {
                errorMessage = string.Empty;
                return true;
            }

            errorMessage = TLanguage.GetString(7518);
            return false;
        }

        private void OnOkClicked(object sender, RoutedEventArgs e)
        {
            // The caller sees true from ShowDialog and then reads ValueText.
            DialogResult = true;
            Close();
        }

        private void OnValueTextChanged(object sender, TextChangedEventArgs e)
        {
            // Runs on every text change, so IsValid always matches the current text.
            ValidateInput();
        }

        #endregion Private Methods

        #region Public Fields

        /// <summary>
        /// The text box limit defaults to 80 characters.
        /// </summary>
        public static readonly DependencyProperty MaxCharactersInTextboxProperty = DependencyProperty.Register(nameof(MaxCharactersInTextbox), typeof(int), typeof(AddStringDlg), new PropertyMetadata(80));

        #endregion Public Fields
    }
}
