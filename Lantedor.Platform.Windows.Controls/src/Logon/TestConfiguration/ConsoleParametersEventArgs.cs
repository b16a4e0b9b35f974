using System;

namespace Lantedor.Platform.Windows.Controls.Logon.TestConfiguration
{
    /// <summary>
    /// Event for the console with input arguments set in the console
    /// </summary>
    public class ConsoleParametersEventArgs : EventArgs
    {
        #region Properties

        /// <summary>
        /// Indicates whether or not the PII should be activated
        /// </summary>
        public bool ActivatePII { get; }

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public ConsoleParametersEventArgs(bool activatePII)
        {
            // Set once in the constructor; handlers can only read it.
            ActivatePII = activatePII;
        }
    }
}
