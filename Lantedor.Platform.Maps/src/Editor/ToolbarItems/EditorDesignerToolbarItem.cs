using Lantedor.Platform.Maps.Editor.Designer;
using Lantedor.Platform.Maps.Editor.ToolCategories;
using Lantedor.Platform.Maps.Editor.Tools.EditorDesignerTools;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Lantedor.Platform.Maps.Editor.ToolbarItems
{
    /// <summary>
    ///     Represents an editor designer toolbar item.
    /// </summary>
    public class EditorDesignerToolbarItem : ContentControl
    {
        #region Properties

        /// <summary>
        /// Gets the surface editor.
        /// </summary>
        public EditorCanvas SurfaceEditor { get; private set; }
        #endregion


        #region Constructors

        /// <summary>
        ///     Static constructor
        /// </summary>
        static EditorDesignerToolbarItem()
        {
            // Looks up the default style keyed by this type. Derived items use it unless they
            // override the key.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(EditorDesignerToolbarItem), new FrameworkPropertyMetadata(typeof(EditorDesignerToolbarItem)));
        }

        /// <summary>
        ///     Default constructor
        /// </summary>
        public EditorDesignerToolbarItem()
            : base()
        {
            // Hides the focus rectangle and keeps Tab navigation from stopping on the item itself.
            FocusVisualStyle = null;
            IsTabStop = false;
        }
        #endregion

        #region Methods

        /// <summary>
        ///     Virtual method that must be overridden to initialize this item.
        /// </summary>
        public virtual void Initialize()
        {
        }

        /// <summary>
        /// Initializes the current instance by the surface editor.
        /// </summary>
        /// <param name="surfaceEditor">The surface editor.</param>
        public void Initialize(EditorCanvas surfaceEditor)
        {
            // SurfaceEditor is assigned before the Initialize() override runs, so overrides can
            // rely on it being set.
            this.SurfaceEditor = surfaceEditor;
            this.Initialize();
        }
        #endregion
    }
}
