using System.Windows;
using System.Windows.Controls;
using System.Windows.Automation;

namespace Lantedor.Platform.Maps.Editor
{
    /// <summary>
    /// WPF Designer Canvas.
    /// </summary>
    public class DesignerEditorCanvas : ContentControl
    {
        /// <summary>
        /// Initializes the static members of the <see cref="DesignerEditorCanvas"/> class.
        /// </summary>
        static DesignerEditorCanvas()
        {
            // Points the default style key at this type, so WPF applies the theme style keyed by
            // it instead of ContentControl's.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DesignerEditorCanvas), new FrameworkPropertyMetadata(typeof(DesignerEditorCanvas)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DesignerEditorCanvas"/> class.
        /// </summary>
        public DesignerEditorCanvas()
        {
            // No dotted focus rectangle is drawn when the canvas gets keyboard focus.
            FocusVisualStyle = null;
        }
    }

}
