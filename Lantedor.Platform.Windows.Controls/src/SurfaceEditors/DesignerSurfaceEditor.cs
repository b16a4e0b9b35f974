/*
 * A content control with no logic of its own, so its appearance comes entirely from the default
 * style registered for its own type.
 */
using System.Windows;
using System.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls.SurfaceEditors
{
    /// <summary>
    /// DesignerSurfaceEditor
    /// </summary>
    public class DesignerSurfaceEditor : ContentControl
    {
        #region Constructors

        /// <summary>
        /// Static constructor
        /// </summary>
        static DesignerSurfaceEditor()
        {
            // Keys the default style to this type, so WPF looks for a style made for it rather
            // than inheriting the ContentControl style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DesignerSurfaceEditor), new FrameworkPropertyMetadata(typeof(DesignerSurfaceEditor)));
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public DesignerSurfaceEditor()
        {
        }

        #endregion
    }
}
