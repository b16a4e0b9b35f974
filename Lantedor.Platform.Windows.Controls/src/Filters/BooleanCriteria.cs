using System;
using System.Xml.Serialization;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Windows.Data.Criterias;

namespace Lantedor.Platform.Windows.Controls.Filters
{
    /// <summary>
    /// Criteria on a simple Boolean value. For example a vehicle flag is used or not.
    /// </summary>
    [XmlRoot]
    public class BooleanCriteria : Criteria
    {
        /// <summary>
        /// Empty constructor for serialization.
        /// </summary>
        public BooleanCriteria()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="value">the new value.</param>
        public BooleanCriteria(bool value)
        {
            Value = value;
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        [XmlAttribute]
        public bool Value { get; set; }

        #region Overrides

        public override CriteriaSummary GetSummary(IDatastoreProxy proxy)
        {
            // The summary shows only the localized text for true or false; no field name is
            // included.
            if (Value == true)
                return new CriteriaSummary(TLanguage.GetString(795));
            else
                return new CriteriaSummary(TLanguage.GetString(786));
        }

        #endregion
    }
}
