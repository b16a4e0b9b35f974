namespace Lantedor.Platform.Windows.Controls.Tools
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Media;
    using System.Windows.Data;

    /// <summary>
    /// Defines the radio button tool for <see cref="Designer"/>
    /// </summary>
    public class RadioButtonTool : DesignerTool
    {
        #region Events

        /// <summary>
        /// Happen when the radio button tool is clicked.
        /// </summary>
        public event EventHandler IsClicked;

        /// <summary>
        /// Happen when the radio button is checked.
        /// </summary>
        public event EventHandler IsCheckChanged;

        /// <summary>
        /// Happen when the radio button is unchecked.
        /// </summary>
        public event EventHandler IsUncheckChanged;

        #endregion

        #region Members

        /// <summary>
        /// The icon property
        /// </summary>
        public static readonly DependencyProperty IconProperty = DependencyProperty.Register("Icon", typeof(ImageSource), typeof(RadioButtonTool));

        /// <summary>
        /// The title property
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(RadioButtonTool));

        #endregion

        /// <summary>
        /// Gets or sets icon.
        /// </summary>
        /// <value>The icon.</value>
        public ImageSource Icon
        {
            get => (ImageSource)GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }

        /// <summary>
        /// Gets or sets title.
        /// </summary>
        /// <value>The title.</value>
        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        /// <summary>
        /// Initializes static members of the <see cref="RadioButtonTool"/> class.
        /// </summary>
        static RadioButtonTool()
        {
            IsEnabledProperty.OverrideMetadata(typeof(RadioButtonTool), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.Inherits));
            // Overrides IsChecked metadata on this type with a default of true, inherited down the
            // tree.
            ToggleButton.IsCheckedProperty.OverrideMetadata(typeof(RadioButtonTool), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.Inherits));
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RadioButtonTool), new FrameworkPropertyMetadata(typeof(RadioButtonTool)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RadioButtonTool"/> class.
        /// </summary>
        public RadioButtonTool()
        {
            // Removed from keyboard tab order.
            IsTabStop = false;
        }

        /// <summary>
        /// Occurs when the <see cref="T:System.Windows.Controls.Control.Template"/> property changes.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The template must contain a RadioButton named PART_RadioButtonMap; without one, no
            // selection sync or events occur.
            var radio = Template.FindName("PART_RadioButtonMap", this) as RadioButton;

            if (radio != null)
            {
                // A two-way binding keeps the radio's checked state and IsSelected in step, so
                // checking selects the tool and the reverse.
                var bind = new Binding { Source = this, Path = new PropertyPath(IsSelectedProperty.Name), Mode = BindingMode.TwoWay };
                radio.SetBinding(ToggleButton.IsCheckedProperty, bind);
                // Each time a template is applied, handlers are attached to that template's radio
                // button.
                radio.Checked += radioButton_Checked;
                radio.Unchecked += radioButton_Unchecked;
                radio.Click += radioButton_Click;
            }
        }

        private void radioButton_Unchecked(object sender, RoutedEventArgs e)
        {
            OnIsUncheckChanged();
        }

        private void radioButton_Checked(object sender, RoutedEventArgs e)
        {
            OnIsCheckChanged();
        }

        private void radioButton_Click(object sender, RoutedEventArgs e)
        {
            OnIsClick();
        }

        /// <summary>
        /// Throws events when the radio button is unchecked.
        /// </summary>
        protected virtual void OnIsUncheckChanged()
        {
            if (IsUncheckChanged != null)
                IsUncheckChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Throws events when the radio button is checked.
        /// </summary>
        protected virtual void OnIsCheckChanged()
        {
            if (IsCheckChanged != null)
                IsCheckChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Throws events when the radio button tool is clicked.
        /// </summary>
        protected virtual void OnIsClick()
        {
            if (IsClicked != null)
                IsClicked(this, EventArgs.Empty);
        }
    }
}
