using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Lantedor.Synergis.Common.XmlBusinessObjects.IntrusionDetection
{
    /// <summary>
    /// Represents list of extensions
    /// </summary>
    [Serializable]
    public class ExtensionSettingsCollection : Collection<ExtensionSettings>
    {
        #region Indexers
        /// <summary>
        /// Indexer that retrieves element based on its extension id
        /// </summary>
        /// <param name="extensionId">The unique extension identifier</param>
        /// <returns>The intended extension</returns>
        public ExtensionSettings this[Guid extensionId] => Items.FirstOrDefault(item => item.ExtensionId.Equals(extensionId));
        #endregion

        #region Methods
        /// <summary>
        /// Checks to see if extension already exists in this collection
        /// </summary>
        /// <param name="extensionId">The unique extension identifier</param>
        /// <returns>True if extension is within collection, false otherwise</returns>
        public bool Contains(Guid extensionId) => Items.Any(item => item.ExtensionId.Equals(extensionId));
        #endregion
    }
}
