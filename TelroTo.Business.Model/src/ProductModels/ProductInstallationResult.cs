using System;
using System.Collections.Generic;

namespace TelroTo.Business.Model.ProductModels
{
    /// <summary>
    /// The outcome of an install run, with one state entry per product. Timestamp is free text and
    /// is not parsed here.
    /// </summary>
    public class ProductInstallationResult
    {
        /// <summary>
        /// True if product were downloaded but not installed.
        /// </summary>
        public bool IsDownloadOnly { get; set; }

        /// <summary>
        /// Represent a product state
        /// </summary>
        public List<ProductInstallationState> ProductInstallationStates { get; set; }

        /// <summary>
        /// Gets or sets installation result time stamp
        /// </summary>
        public string Timestamp { get; set; }
    }

    /// <summary>
    /// The state and result of one product within an install run. InstallationState holds a message
    /// key rather than display text, and ResultDetails carries error detail when there is one.
    /// </summary>
    public class ProductInstallationState
    {
        /// <summary>
        /// Gets or sets friendly version of the product
        /// </summary>
        public string FriendlyVersion { get; set; }

        /// <summary>
        /// Gets or sets state message key of the product
        /// </summary>
        public string InstallationState { get; set; }

        /// <summary>
        /// Gets or sets product name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets new version for update
        /// </summary>
        public Version NewVersion { get; set; }

        /// <summary>
        /// Gets or sets product type (like Lantedor service, Microsoft SQL, ...)
        /// </summary>
        public Common.GpackItemType ProductType { get; set; }

        /// <summary>
        /// Gets or sets installation error details
        /// </summary>
        public string ResultDetails { get; set; }

        /// <summary>
        /// Gets or sets the state of the execution, such as success or error
        /// </summary>
        public string ResultState { get; set; }
    }
}
