using System;
using System.Windows;
using Lantedor.Workspace;

namespace Lantedor.VideoSurveillance.Interfaces.Controls
{
    /// <summary>
    /// Interface for all preview controls (cameras, sequence, etc.)
    /// </summary>
    public interface IEntityPreviewControl : IDisposable
    {
        /// <summary>
        /// Method called before the preview control is added to the visual tree.
        /// Allows the developer to provide the active workspace for the preview control.
        /// </summary>
        /// <param name="workspace"></param>
        void Initialize(IWorkspace workspace);

        /// <summary>
        /// Returns whether or not the preview control is able to show an entity.
        /// </summary>
        /// <param name="entityGuid"></param>
        /// <returns></returns>
        bool CanPreview(Guid entityGuid);

        /// <summary>
        /// Call this method to start the preview.
        /// </summary>
        /// <param name="entityGuid"></param>
        void Preview(Guid entityGuid);

        /// <summary>
        /// Method to call to stop the preview when closing the window.
        /// </summary>
        void Stop();

        /// <summary>
        /// Event triggered by the preview control when it closes.
        /// </summary>
        event EventHandler Closed;

        /// <summary>
        /// Event triggered by the preview control when it minimizes.
        /// </summary>
        event EventHandler Minimized;
    }
}
