using System;
using Lantedor.Sentinel.Common.Interfaces.Credentials;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    /// <summary>
    /// Container class for the information related to an access request event from a device extension.
    /// </summary>
    [Serializable]
    public class AccessRequestEventArgs : EventArgs
    {
        #region Public Properties
        /// <summary>
        /// Gets or sets the event timestamp.
        /// </summary>
        public DateTime EventTimestamp { get; set; }

        /// <summary>
        /// Gets or sets the credential.
        /// </summary>
        public ICredential Credential { get; set; }

        #endregion

        #region Constructors and Destructors
        /// <summary>
        /// Initialize an instance of the class.
        /// </summary>
        public AccessRequestEventArgs()
        {
        }

        /// <summary>
        /// Initialize an instance of the class.
        /// </summary>
        /// <param name="dtEventTimestamp">The event timestamp.</param>
        /// <param name="oCredential">credential credential.</param>
        public AccessRequestEventArgs(DateTime dtEventTimestamp, ICredential oCredential)
        {
            // The credential may be null; ToString tolerates that through the null-conditional
            // access.
            EventTimestamp = dtEventTimestamp;
            Credential = oCredential;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // The label reads MixedModeAccessRequestEventArgs although this is the
            // single-credential args type; log searches should expect that text.
            return $"MixedModeAccessRequestEventArgs EventTimestamp: {EventTimestamp}, Credential: {Credential?.DebugString}";
        }

        #endregion

    }
}
