using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using Lantedor.Platform.Windows.Controls;
using Lantedor.Platform.Windows.Controls.Tools;

namespace Lantedor.Platform.Maps.Editor.Tools
{
    /// <summary>
    /// The template must contain a RadioButtonTool named PART_RadioButtonMap. Without it the tool
    /// still renders, but selection and clicks are not wired.
    /// </summary>
    [TemplatePart(Name = "PART_RadioButtonMap", Type = typeof(RadioButtonTool))]
    public abstract class RadioButtonMapEditorTool : MapEditorTool
    {
        /// <summary>
        /// Param: Icon used to display the map host button
        /// </summary>
        public static readonly DependencyProperty IconProperty = DependencyProperty.Register("Icon", typeof(ImageSource),
            typeof(RadioButtonMapEditorTool));

        /// <summary>
        /// Param: The title used to display the map host button
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string),
            typeof(RadioButtonMapEditorTool));

        /// <summary>
        /// Gets or sets the icon.
        /// </summary>
        /// <value>
        /// The icon.
        /// </value>
        public ImageSource Icon
        {
            get { return (ImageSource)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            protected set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// Initializes the <see cref="RadioButtonMapEditorTool"/> class.
        /// </summary>
        static RadioButtonMapEditorTool()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RadioButtonMapEditorTool),
                new FrameworkPropertyMetadata(typeof(RadioButtonMapEditorTool)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RadioButtonMapEditorTool"/> class.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="icon">The icon.</param>
        protected RadioButtonMapEditorTool(string title, ImageSource icon)
        {
            // Values set here are local values, which take precedence over style setters for Title
            // and Icon.
            Title = title;
            Icon = icon;
        }

        /// <summary>
        /// Called when the template gets applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            var bm = Template.FindName("PART_RadioButtonMap", this) as RadioButtonTool;
            if (bm != null)
            {
                // The TwoWay binding keeps the part's IsSelected and this tool's
                // IsSelectedProperty in step, whichever side changes.
                Binding b = new Binding()
                {
                    Source = this,
                    Path = new PropertyPath(IsSelectedProperty.Name),
                    Mode = BindingMode.TwoWay
                };
                bm.SetBinding(RadioButtonTool.IsSelectedProperty, b);

                // Handlers attach to the part found in the template currently applied.
                bm.IsSelectedChanged += new EventHandler<BoolEventArgs>(radioButtonTool_IsSelectedChanged);
                bm.IsClicked += new EventHandler(radioButtonTool_IsClicked);
            }
        }

        private void radioButtonTool_IsSelectedChanged(object sender, BoolEventArgs e)
        {

            var tool = Template.FindName("PART_RadioButtonMap", this) as RadioButtonTool;
        }

        private void radioButtonTool_IsClicked(object sender, EventArgs e)
        {
            // A click selects through the base class's SelectThroughClickEvent instead of setting
            // IsSelected directly.
            SelectThroughClickEvent();
        }
    }
}
