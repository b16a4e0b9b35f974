namespace Lantedor.Platform.Windows.Controls.Filters
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// A filter on a text: what is typed in its text box becomes a <see cref="StringCriteria"/> ("contains").
    /// </summary>
    public class StringFilter : FilterBase
    {
        /// <summary>Told of every change of the text while the filter is not being set up.</summary>
        public delegate void TextSearchChangedHandler(StringFilter filter, string value);

        private readonly TextBox m_textBox;
        private StringFilterConfig m_config;
        private int m_setupCount;
        private bool m_isUpdatingText;

        public StringFilter()
        {
            m_textBox = new TextBox();
            m_textBox.TextChanged += OnTextBoxTextChanged;
            m_textBox.PreviewTextInput += OnTextBoxPreviewTextInput;
            Content = m_textBox;
        }

        /// <summary>Gets or sets the handler told of the text's changes (besides the config's callback).</summary>
        public TextSearchChangedHandler TextSearchChanged { get; set; }

        /// <summary>Gets or sets the text searched for.</summary>
        public string TextSearch
        {
            get { return m_textBox.Text; }
            set { m_textBox.Text = value ?? string.Empty; }
        }

        /// <summary>Starts loading a value: text changes are not reported until <see cref="EndSetup"/>.</summary>
        public void BeginSetup()
        {
            m_setupCount++;
        }

        public void EndSetup()
        {
            if (m_setupCount > 0)
            {
                m_setupCount--;
            }
        }

        /// <summary>
        /// The first parameter, when it is the type of a <see cref="StringFilterConfig"/> subclass, configures the text box.
        /// </summary>
        public override void SetParameters(params object[] objParams)
        {
            base.SetParameters(objParams);
            if (objParams == null || objParams.Length == 0 || !(objParams[0] is Type type) || !type.IsSubclassOf(typeof(StringFilterConfig)) || type.IsAbstract)
            {
                return;
            }

            m_config = (StringFilterConfig)Activator.CreateInstance(type);
            m_textBox.MaxLength = m_config.MaxLength;
            var setters = m_config.StyleSetterCollection;
            if (setters != null)
            {
                var style = new Style(typeof(TextBox), m_textBox.Style);
                foreach (var setter in setters)
                {
                    style.Setters.Add(setter);
                }

                m_textBox.Style = style;
            }

            ValidateState();
        }

        public override void Reset()
        {
            base.Reset();
            TextSearch = string.Empty;
        }

        protected override void InitializeValue()
        {
            ShowValue();
        }

        protected override void RefreshValue()
        {
            Value = string.IsNullOrEmpty(TextSearch) ? null : new StringCriteria(TextSearch);
        }

        protected override void ValidateState()
        {
            // With a config callback the callback decides (it sets IsStateValid); otherwise any text is valid.
            if (m_config?.TextSearchChangedCallback != null)
            {
                m_config.TextSearchChangedCallback(this, TextSearch);
            }
            else
            {
                IsStateValid = true;
            }
        }

        protected override void OnValueChanged()
        {
            ShowValue();
            base.OnValueChanged();
        }

        private void ShowValue()
        {
            var text = (Value as StringCriteria)?.Value ?? string.Empty;
            if (text != TextSearch)
            {
                m_isUpdatingText = true;
                try
                {
                    TextSearch = text;
                }
                finally
                {
                    m_isUpdatingText = false;
                }
            }
        }

        private void OnTextBoxPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (m_config == null)
            {
                return;
            }

            if (!m_config.AllowSpaces && e.Text.IndexOf(' ') >= 0)
            {
                e.Handled = true;
            }
            else if (m_config.IsNumeric && !IsNumericInput(e.Text))
            {
                e.Handled = true;
            }
        }

        private static bool IsNumericInput(string text)
        {
            var format = NumberFormatInfo.CurrentInfo;
            foreach (char c in text)
            {
                if (!char.IsDigit(c) && format.NegativeSign.IndexOf(c) < 0 && format.NumberDecimalSeparator.IndexOf(c) < 0)
                {
                    return false;
                }
            }

            return true;
        }

        private void OnTextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            if (m_isUpdatingText)
            {
                return;
            }

            if (m_setupCount == 0)
            {
                RefreshValue();
            }

            ValidateState();
            if (m_setupCount == 0)
            {
                TextSearchChanged?.Invoke(this, TextSearch);
            }
        }
    }
}
