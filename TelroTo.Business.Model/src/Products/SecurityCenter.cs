/*
 * Product model for Security Center with its fixed id, default name, installed features, mode and
 * optional server id.
 */
using System;
using System.Collections.Generic;
using TelroTo.Common;
using TelroTo.Common.Constants;
using TelroTo.Common.Resources;


namespace TelroTo.Business.Model.Products
{
    public class SecurityCenter : LantedorProduct
    {
        /// <summary>
        /// The override turns Name into an auto-property, so a null value does not fall back to
        /// ProductNameHelper.
        /// </summary>
        public override string Name { get; set; } = CommonResources.STE_LABEL_PRODUCT_NAME_LANTEDOR_SECURITY_CENTER;
        /// <summary>
        /// Starts as an empty list, so the feature list is not null unless reassigned.
        /// </summary>
        public IEnumerable<string> InstalledFeatures { get; set; } = new List<string>();

        public SecurityCenter()
        {
            // Assigned in the constructor so every instance carries the Security Center id.
            Id = ProductIds.SecurityCenter;
        }

        public SecurityCenterMode Mode { get; set; }

        public Guid? ServerId { get; set; }
    }
}
