using System;

namespace Lantedor.Platform.Windows.Controls.Endpoints
{
    /// <summary>
    /// Represents an endpoint definition that can be downloaded.
    /// </summary>
    public class EndpointDownload : EventArgs
    {
        #region Properties
        /// <summary>
        /// Gets or sets the file where to download the endpoint definition.
        /// </summary>
        public string Filename
        {
            // May be null; no path is validated here.
            get;
            set;
        }
        #endregion
    }
}
