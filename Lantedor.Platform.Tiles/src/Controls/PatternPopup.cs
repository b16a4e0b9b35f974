/*
 * Bubble popup registered as a workspace-scoped shared component that hosts a pattern content
 * control. The constructor creates the content and listens for its close request, which closes the
 * popup. Initialize passes the workspace on to the content, and SetLayout sets the content's
 * layout. On closing, the content is told before the base close runs, and disposing removes the
 * close-request subscription.
 */
using System;
using System.Windows;
using Lantedor.Synergis.Common.Interfaces.Tiles;

namespace Lantedor.Synergis.Tiles.Controls {
    [Lantedor.Epsilon.Common.Interfaces.SharedComponents.SharedComponent("{5259AE3D-A1A2-4c05-9EB4-D0FCC28525E4}", Lantedor.Epsilon.Common.Interfaces.SharedComponents.SharedComponentScope.Workspace)]
    public class PatternPopup : Lantedor.Windows.Controls.BubblePopup, Lantedor.Workspace.SharedComponents.ISharedComponent, Lantedor.Workspace.IWorkspaceExtension, IDisposable {
        private readonly PatternPopupContent m_content;

        public PatternPopup() {
            m_content = new PatternPopupContent();
            m_content.CloseNeeded += OnCloseNeeded;
            BubbleContent = m_content;
            IsCreated = true;
        }

        public event EventHandler IsInUseChanged;

        public Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace Workspace { get; private set; }

        string Lantedor.Workspace.SharedComponents.ISharedComponent.Name {
            get { return "Pattern popup"; }
        }

        public bool IsCreated { get; private set; }

        /// <summary>
        /// Always reported as in use and available, so nothing here raises IsInUseChanged.
        /// </summary>
        public bool IsInUse {
            get { return true; }
        }

        public Guid Type {
            get { return Lantedor.Epsilon.Common.Interfaces.SharedComponents.SharedComponents.PatternPopup; }
        }

        public Guid UniqueId {
            get { return new Guid("{E17341A2-09A6-4AEB-99CD-03216F131FA4}"); }
        }

        public bool IsAvailable {
            get { return true; }
        }

        public void Initialize(Lantedor.Workspace.IWorkspace workspace) {
            // A non-null workspace must also implement the Epsilon IWorkspace interface, or this
            // cast throws.
            Workspace = (Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace)workspace;
            if (m_content != null) {
                m_content.Initilalize(workspace);
            }
        }

        public void Connect(UIElement parent) {
        }

        public void Disconnect() {
        }

        public void SetLayout(ITileLayout layout) {
            // No null check is needed because m_content is readonly and set in the constructor.
            m_content.Layout = layout;
        }

        protected override void Dispose(bool isDisposing) {
            if (isDisposing) {
                m_content.CloseNeeded -= OnCloseNeeded;
            }
        }

        protected override void OnClosed(EventArgs e) {
            m_content.OnClosed();
            base.OnClosed(e);
        }

        private void OnCloseNeeded(object sender, EventArgs e) {
            IsOpen = false;
        }
    }
}
