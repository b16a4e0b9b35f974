namespace Lantedor.Platform.Windows.Controls.Tools.SurfaceEditor
{
    using SurfaceEditorCanvas = Lantedor.Windows.Controls.SurfaceEditor.SurfaceEditor;

    /// <summary>
    /// A radio button tool of a <see cref="Designer"/> that works on a surface editor (the one given at
    /// initialization, or else the one the designer's surface shows).
    /// </summary>
    public class RadioButtonTool : Tools.RadioButtonTool
    {
        /// <summary>
        /// Gets the surface editor the tool works on, or null when there is none.
        /// </summary>
        protected SurfaceEditorCanvas GetSurfaceEditor()
        {
            // The editor handed over by Initialize wins; otherwise the designer's surface may hold one.
            if (SurfaceEditor != null)
                return SurfaceEditor;
            return Designer?.SurfaceEditor?.Content as SurfaceEditorCanvas;
        }
    }
}
