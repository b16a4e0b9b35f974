using System;
using System.Collections.ObjectModel;
using System.Linq;
using Lantedor.IntrusionDetection.Common.Enumerations;

namespace Lantedor.Synergis.Common.XmlBusinessObjects.IntrusionDetection
{
    /// <summary>
    /// A collection of intrusion input type definition.
    /// </summary>
    [Serializable]
    public class IntrusionInputTypeDefinitionCollection : Collection<IntrusionInputTypeDefinitionXml>
    {
        #region Indexers
        /// <summary>
        /// Gets an input definition with the corresponding guid.
        /// </summary>
        /// <param name="inputTypeGuid">The input type guid.</param>
        public IntrusionInputTypeDefinitionXml this[Guid inputTypeGuid] => Items.FirstOrDefault(item => item.Id == inputTypeGuid);

        /// <summary>
        /// Gets an input definition with the corresponding input type.
        /// </summary>
        /// <param name="inputType">The input type.</param>
        public IntrusionInputTypeDefinitionXml this[IntrusionInputType inputType] => Items.FirstOrDefault(item => item.IntrusionInputType == inputType);
        #endregion
    }
}
