using System;
using Lantedor.Serialization;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.Fields;
using System.Windows;
using System.Xml;
using System.Xml.Serialization;

namespace Lantedor.Synergis.Windows.Data.Criterias
{
    /// <summary>
    /// A class simply containing a criteria field.
    /// </summary>
    [XmlRoot]
    public abstract class Criteria : DependencyObject, ICompatibilityXmlSerializable, ISimpleXmlSerializable
    {
        #region Constants
        /// <summary>
        /// The default maximum number of elements in summary.
        /// </summary>
        protected const int DefaultMaximumNumberOfElementsInSummary = 5;
        #endregion

        #region Properties

        #region Serialization

        /// <summary>
        /// Child elements this class does not map are kept here, so reading and writing back the
        /// XML does not drop them.
        /// </summary>
        [XmlAnyElement]
        public XmlElement[] CompatibilityElements { get; set; }

        /// <summary>
        /// The same applies to unmapped attributes.
        /// </summary>
        [XmlAnyAttribute]
        public XmlAttribute[] CompatibilityAttributes { get; set; }

        #endregion
        #endregion

        #region Virtual Methods

        /// <summary>
        /// Initializes criteria from a field
        /// </summary>
        /// <param name="proxy">The datastore proxy.</param>
        /// <param name="fieldName">The field to initialize from.</param>
        /// <param name="value">The value of the field (to set criteria).</param>
        public virtual void InitializeFromFields(IDatastoreProxy proxy, string fieldName, object value, FieldsCollection fields)
        {
        }

        /// <summary>
        /// A field summary.
        /// </summary>
        /// <param name="proxy">The datastore proxy.</param>
        /// <returns></returns>
        public virtual CriteriaSummary GetSummary(IDatastoreProxy proxy)
        {
            // The default gives no summary, so callers must accept null from criteria that do not
            // override this.
            return null;
        }

        /// <summary>
        /// Gets or sets the maximum number of elements in summary.
        /// </summary>
        [ObsoleteAttribute("This property is no longer used, but kept for backward compatibility", true)]
        public int MaximumNumberOfElementsInSummary { get; set; } = Criteria.DefaultMaximumNumberOfElementsInSummary;

        #endregion Virtual Methods
    }
}
