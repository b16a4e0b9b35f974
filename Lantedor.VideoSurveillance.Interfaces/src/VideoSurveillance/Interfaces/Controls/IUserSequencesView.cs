using System;
using Lantedor.Epsilon.Common.Interfaces.Workspace;

namespace Lantedor.VideoSurveillance.Interfaces.Controls
{
    /// <summary>
    /// Interface use to migrate the view to the usercontrol contentpane.
    /// Temp fix, should not be reuse.
    /// </summary>
    public interface IUserSequencesView : IDisposable
    {
        /// <summary>
        /// Initialize the preview control
        /// </summary>
        /// <param name="workspace"></param>
        void Initialize(IWorkspace workspace);
    }
}
