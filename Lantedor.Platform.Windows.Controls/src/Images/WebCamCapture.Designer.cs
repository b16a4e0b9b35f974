namespace Lantedor.Platform.Windows.Controls.Images
{
    partial class WebCamCapture
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                if (m_ptrWindow != System.IntPtr.Zero)
                {
                    Lantedor.Interop.PInvoke.WindowsAPI.DestroyWindow(m_ptrWindow);
                    m_ptrWindow = System.IntPtr.Zero;
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Name = "WebCamCapture";
            this.Size = new System.Drawing.Size(206, 196);
            this.ResumeLayout(false);
            // WS_CHILD | WS_VISIBLE
            m_ptrWindow = capCreateCaptureWindow("WebCamCapture", 0x50000000, 0, 0, VideoSize.Width, VideoSize.Height, this.Handle, 1);
        }
    }
}
