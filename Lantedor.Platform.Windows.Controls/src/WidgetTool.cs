using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Interfaces;
using Lantedor.Platform.Interfaces.Dashboard;
using Lantedor.Sentinel.Common.Interfaces.Dashboard;
using System;
using System.Windows;
using System.Windows.Media;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// This class create an widget and the specific settings needed to properly create and edit the widget :
    /// the corresponding icon and the type of widget.
    /// The setting can be shown inside a Gallery by binding the following properties Name/Description/Thumbnail/Type.
    /// </summary>
    public class WidgetTool : DependencyObject, IDisposable
    {
        /// <summary>
        /// Kept for the tool's whole life so CreateWidget and HasPrivilege can call back into it;
        /// Dispose releases it.
        /// </summary>
        private readonly IWidgetBuilder m_builder;

        /// <summary>
        /// Category used by the gallery view.
        /// </summary>
        public IWidgetCategory Category { get; }

        /// <summary>
        /// Widget description.
        /// </summary>
        public string Description
        {
            // Backed by a dependency property so a gallery can bind to it; defaults to an empty
            // string until the constructor copies the builder's text.
            get => (string)GetValue(DescriptionProperty);
            private set => SetValue(DescriptionProperty, value);
        }

        /// <summary>
        /// Is the widget enabled or not.
        /// </summary>
        public bool IsEnabled
        {
            // The only public setter among the bound properties, so callers can toggle
            // availability while the builder's values stay fixed; defaults to true.
            get => (bool)GetValue(IsEnabledProperty);
            set => SetValue(IsEnabledProperty, value);
        }

        /// <summary>
        /// Indicates if the widget supports multi-instance or not.
        /// </summary>
        public bool IsSingleton { get; }

        /// <summary>
        /// Widget thumbnail.
        /// </summary>
        public ImageSource Thumbnail
        {
            get => (ImageSource)GetValue(ThumbnailProperty);
            private set => SetValue(ThumbnailProperty, value);
        }

        /// <summary>
        /// The widget type that is presented (it is the unique id of the widget builder).
        /// </summary>
        public Guid Type { get; }

        /// <summary>
        /// Widget name.
        /// </summary>
        public string WidgetName
        {
            get => (string)GetValue(WidgetNameProperty);
            private set => SetValue(WidgetNameProperty, value);
        }

        /// <summary>
        /// Internal constructor.
        /// </summary>
        /// <param name="widgetBuilder">An IWidgetBuilder. Required.</param>
        /// <param name="category">The category where the widget will be displayed.</param>
        internal WidgetTool(IWidgetBuilder widgetBuilder, IWidgetCategory category)
        {
            m_builder = widgetBuilder;
            // The builder's values are read once here, so later changes on the builder do not
            // reach the gallery.
            WidgetName = widgetBuilder.WidgetName;
            Description = widgetBuilder.Description;
            IsSingleton = widgetBuilder.IsSingleton;
            Thumbnail = widgetBuilder.Thumbnail;
            Category = category;
            // The builder's UniqueId is used both as the gallery type and as the id passed to each
            // new widget, so two tools over one builder report the same Type.
            Type = widgetBuilder.UniqueId;
        }

        /// <summary>
        /// Try to create an widget using this tool with the specified configuration.
        /// </summary>
        internal IWidget CreateWidget(IWorkspace workspace, IDashboardContext dashboardContext)
        {
            // A fresh builder context is passed on every call, so each call yields a separate
            // widget instance.
            IWidget widget = m_builder.CreateWidget(new WidgetBuilderContext(m_builder.UniqueId));
            // Initialization runs before edit mode is switched on, so the widget already has its
            // workspace and dashboard context when IsEditMode changes.
            widget.Initialize(workspace, dashboardContext);

            // Widgets without edit-mode support are returned as initialized, with no error.
            if (widget is IWidgetEditMode editMode)
            {
                editMode.IsEditMode = true;
            }

            return widget;
        }

        /// <summary>
        /// Whether the widget can be created or not.
        /// </summary>
        internal bool HasPrivilege(IWorkspace workspace)
        {
            return m_builder.HasPrivilege(workspace);
        }

        /// <summary>
        /// Disposes the widget builder.
        /// </summary>
        public void Dispose()
        {
            // The null check lets Dispose run even though the constructor does not reject a
            // missing builder.
            m_builder?.Dispose();
        }

        /// <summary>
        /// Identifies the Description dependency property.
        /// </summary>
        public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register(nameof(Description), typeof(string), typeof(WidgetTool), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Identifies the IsEnabled dependency property.
        /// </summary>
        public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.Register(nameof(IsEnabled), typeof(bool), typeof(WidgetTool), new PropertyMetadata(true));

        /// <summary>
        /// Identifies the Thumbnail dependency property.
        /// </summary>
        public static readonly DependencyProperty ThumbnailProperty = DependencyProperty.Register(nameof(Thumbnail), typeof(ImageSource), typeof(WidgetTool), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the WidgetName dependency property.
        /// </summary>
        public static readonly DependencyProperty WidgetNameProperty = DependencyProperty.Register(nameof(WidgetName), typeof(string), typeof(WidgetTool), new PropertyMetadata(string.Empty));
    }
}
