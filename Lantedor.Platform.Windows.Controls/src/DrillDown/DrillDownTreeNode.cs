/*
 * Provides a tree view item for the drill-down tree whose header (icon, text and an optional item
 * count) is built on first render and bound to the node's own dependency properties, so later
 * changes to Icon, Text, ItemsCount or ShowItemsCount show up in the header. The static
 * constructor gives the subclass a style based on the application's TreeViewItem style.
 * Navigability is fixed at construction. SetEntityNodeState recolors the node from an entity type
 * and its running or enabled state.
 */
#pragma warning disable 1591

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using Lantedor.Platform.Interfaces.DrillDown;
using Lantedor.Sentinel.Common.Enumerations.Images;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Windows.Data.Converters;

namespace Lantedor.Platform.Windows.Controls.DrillDown
{
    /// <summary>
    /// <see cref="TreeViewItem"/> that also implement <see cref="IDrillDownTreeNode"/> to be use with <see cref="DrillDownTreeView"/>.
    /// </summary>
    public class DrillDownTreeNode : TreeViewItem, IDrillDownTreeNode
    {
        #region Properties

        /// <summary>
        /// Fixed by the constructor argument. Both text-and-image constructors set it to false.
        /// Subclasses may override it.
        /// </summary>
        public virtual bool CanNavigateTo => m_fCanNavigateTo;

        public ImageSource Icon
        {
            get { return (ImageSource)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Shown in the header as "(n)" only while ShowItemsCount is true. The defaults are 0 and
        /// false.
        /// </summary>
        public int ItemsCount
        {
            get { return (int)GetValue(ItemsCountProperty); }
            set { SetValue(ItemsCountProperty, value); }
        }

        public bool ShowItemsCount
        {
            get { return (bool)GetValue(ShowItemsCountProperty); }
            set { SetValue(ShowItemsCountProperty, value); }
        }
        #endregion

        #region Fields

        private readonly bool m_fCanNavigateTo;
        /// <summary>
        /// Header panel built on the first render. Null means the header has not been built yet.
        /// </summary>
        private StackPanel m_panel;

        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register("Icon", typeof(ImageSource), typeof(DrillDownTreeNode),
                                        new PropertyMetadata(null));

        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(DrillDownTreeNode),
                                        new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty ItemsCountProperty =
            DependencyProperty.Register("ItemsCount", typeof(int), typeof(DrillDownTreeNode),
                                        new PropertyMetadata(0));

        public static readonly DependencyProperty ShowItemsCountProperty =
            DependencyProperty.Register("ShowItemsCount", typeof(bool), typeof(DrillDownTreeNode),
                                        new PropertyMetadata(false));
        #endregion

        /// <summary>
        /// Runs once, before the type is first used, and needs Application.Current to exist. An
        /// implicit style keyed on TreeViewItem does not apply to this subclass. So when one
        /// exists, a style based on it is registered under this type's key. When none exists,
        /// nothing is registered.
        /// </summary>
        static DrillDownTreeNode()
        {
            var style = Application.Current.Resources[typeof(TreeViewItem)] as Style;
            if (style != null)
            {
                var extendedStyle = new Style(typeof(DrillDownTreeNode), style);
                Application.Current.Resources.Add(typeof(DrillDownTreeNode), extendedStyle);
            }
        }

        public DrillDownTreeNode(bool fCanNavigateTo)
        {
            m_fCanNavigateTo = fCanNavigateTo;
        }

        /// <summary>
        /// Both convenience constructors chain to this(false), so these nodes never allow
        /// navigation.
        /// </summary>
        public DrillDownTreeNode(string text, ImageSource imageSource)
            : this(false)
        {
            Text = text;
            Icon = imageSource;
        }

        public DrillDownTreeNode(string text, SmallImage image)
            : this(false)
        {
            Text = text;
            // The icon is resolved through ImageProvider from the SmallImage value.
            Icon = ImageProvider.GetImageSource(image);
        }

        /// <summary>
        /// The header is built lazily here, and the null check keeps it to the first render only.
        /// Assigning Header replaces any header set before that first render.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            if (m_panel == null)
            {
                Binding binding = null;

                //Icon
                m_panel = new StackPanel() { Orientation = Orientation.Horizontal };
                var icon = new Image() { VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(2), Height = 16, Width = 16 };
                // Binding with Source set to this, rather than relying on DataContext, ties each
                // header part to this node's own properties.
                binding = new Binding() { Source = this, Path = new PropertyPath(nameof(Icon)) };
                icon.SetBinding(Image.SourceProperty, binding);

                //Text
                var label = new TextBlock() { Margin = new Thickness(2), VerticalAlignment = VerticalAlignment.Center };
                binding = new Binding() { Source = this, Path = new PropertyPath(nameof(Text)) };
                label.SetBinding(TextBlock.TextProperty, binding);

                //items count
                Binding stringFormat;
                Binding visibilityBinding;
                var itemsCountLabel = new TextBlock() { Margin = new Thickness(2), VerticalAlignment = VerticalAlignment.Center };
                // The string format wraps the count in parentheses. For example, ItemsCount 5
                // displays "(5)" and the default 0 displays "(0)".
                stringFormat = new Binding() { Source = this, Path = new PropertyPath(nameof(ItemsCount)), StringFormat = "({0})" };
                // Visibility of the count label follows ShowItemsCount through
                // BoolToVisibilityConverter.
                visibilityBinding = new Binding()
                {
                    Source = this,
                    Path = new PropertyPath(nameof(ShowItemsCount)),
                    Converter = new BoolToVisibilityConverter(),
                };
                itemsCountLabel.SetBinding(TextBlock.TextProperty, stringFormat);
                itemsCountLabel.SetBinding(VisibilityProperty, visibilityBinding);

                m_panel.Children.Add(icon);
                m_panel.Children.Add(label);
                m_panel.Children.Add(itemsCountLabel);


                Header = m_panel;
            }

            // The base render still runs on every call, including the first one after the header
            // is built.
            base.OnRender(drawingContext);
        }

        #region IDrillDownTreeNode

        /// <summary>
        /// The node already is a TreeViewItem, so it returns itself.
        /// </summary>
        public TreeViewItem ToTreeViewItem()
        {
            return this;
        }

        #endregion

        #region IDrillDownCommon

        /// <summary>
        /// Explicit implementation that maps the interface's ToolTip onto the control's own ToolTip
        /// property.
        /// </summary>
        object IDrillDownCommon.ToolTip
        {
            get => ToolTip;
            set => ToolTip = value;
        }
        #endregion

        /// <summary>
        /// When the entity is running or enabled, every type gets a white foreground. When it is
        /// not, the color depends on the type: Camera, Door, Elevator, Floor and OutputBehavior
        /// turn red, while Zone and Area turn gray. Any other type keeps its current foreground.
        /// For example, a Door passed false turns red and a later call with true makes it white.
        /// </summary>
        public void SetEntityNodeState(EntityType entityType, bool isRunningOrEnabled)
        {
            if (isRunningOrEnabled == false)
            {
                switch (entityType)
                {
                    case EntityType.Camera:
                    case EntityType.Door:
                    case EntityType.Elevator:
                    case EntityType.Floor:
                    case EntityType.OutputBehavior:
                        //Just a red color to notify user about stopped or disabled role
                        Foreground = Brushes.Red;
                        break;
                    case EntityType.Zone:
                    case EntityType.Area:
                        //Just a grey color to notify user about stopped or disabled role
                        Foreground = Brushes.Gray;
                        break;
                }
            }
            else
            {
                Foreground = Brushes.White;
            }
        }
    }
}
