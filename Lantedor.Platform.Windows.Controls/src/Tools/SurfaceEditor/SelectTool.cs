namespace Lantedor.Platform.Windows.Controls.Tools.SurfaceEditor
{
    /// <summary>
    /// The selection tool of a <see cref="Designer"/>: while it is selected the surface editor creates no
    /// element, so clicks select and move the existing ones.
    /// </summary>
    public class SelectTool : RadioButtonTool
    {
        /// <summary>
        /// Called when the tool is selected: the surface editor's drawing tool is put down.
        /// </summary>
        protected override void OnSelected()
        {
            base.OnSelected();
            var editor = GetSurfaceEditor();
            if (editor != null)
            {
                editor.ActiveTool = null;
                editor.CreateElementType = null;
            }
        }
    }
}
