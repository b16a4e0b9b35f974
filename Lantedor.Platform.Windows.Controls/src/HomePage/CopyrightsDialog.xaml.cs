namespace Lantedor.Platform.Windows.Controls.HomePage
{
    using System;
    using System.Windows.Controls;
    using System.Windows.Input;

    using Lantedor.Sentinel.Resources;
    using Lantedor.Windows.Controls.CustomWindow;

    /// <summary>
    /// Represents the copyright notices dialog.
    /// </summary>
    public partial class CopyrightsDialog : CustomWindow
    {
        /// <summary>
        /// Initialize a new instance of the CopyrightsDialog class.
        /// </summary>
        public CopyrightsDialog()
        {
            InitializeComponent();

            // The notice string takes the current year as its format argument, so the shown year
            // follows the system clock.
            m_tb.AppendText(string.Format(TTrademark.GetString(125), DateTime.Now.Year));

            this.Title = TLanguage.GetString(8514);
        }

        /// <summary>
        /// Handles the <see cref="System.Windows.UIElement.KeyDown"/> event of the dialog.
        /// </summary>
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // We want escape to close the window.
            if (e.Key == Key.Escape)
            {
                // Escape closes the dialog; every other key is left to the default handling since
                // e.Handled is not set.
                Close();
            }
        }
    }
}
