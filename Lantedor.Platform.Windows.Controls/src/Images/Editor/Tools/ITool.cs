using System;

using Lantedor.Windows.Controls.SurfaceEditor;

namespace Lantedor.Platform.Windows.Controls.Images.Editor.Tools
{
    /// <summary>
    /// Represents an image tool.
    /// </summary>
    public interface ITool
    {
        /// <summary>
        /// Event that returns in the args a proposal of a content modification.
        /// </summary>
        event EventHandler<ContentModifiedEventArgs> ContentModified;

        /// <summary>
        /// Activate the tool using the provided editor dialog.
        /// </summary>
        void Activate(ImageEditorDlg editorDlg);

        /// <summary>
        /// Deactivate the tool.
        /// </summary>
        void Deactivate();

        /// <summary>
        /// Ask the tool to generate a content modification proposal, using the original source provided.
        /// </summary>
        void GenerateModification();
    }

    internal static class ToolExtensions
    {
        internal static System.Guid GetId(this ITool tool)
        {
            return GetId(tool.GetType());
        }

        internal static System.Guid GetId(this System.Type toolType)
        {
            // Inherited attributes are ignored, so each concrete tool must carry its own ToolId.
            // The first match wins.
            foreach (object attributeOnType in toolType.GetCustomAttributes(typeof(ToolIdAttribute), false))
            {
                var toolIdAttribute = attributeOnType as ToolIdAttribute;

                if (toolIdAttribute != null)
                {
                    return toolIdAttribute.Id;
                }
            }

            // An undecorated tool type cannot be identified, and it fails here rather than
            // returning an empty id.
            throw new NotSupportedException($"{toolType.FullName} must be decorated with a ToolIdAttribute");
        }

        internal static bool IsConfigurable(this ITool tool)
        {
            // Configurable means the tool implements IConfigurableTool. No attribute is checked.
            return tool is IConfigurableTool;
        }
    }
}
