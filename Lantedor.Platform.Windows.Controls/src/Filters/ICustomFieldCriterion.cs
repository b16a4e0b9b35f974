using System;
using Lantedor.Sentinel.Common.Interfaces.CustomFields;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.Platform.Windows.Controls.Filters
{
    /// <summary>
    /// A condition on one custom field of a report filter.
    /// </summary>
    public interface ICustomFieldCriterion
    {
        CriterionType CriterionType { get; }

        Guid CustomFieldGuid { get; set; }

        /// <summary>
        /// The condition as the query takes it.
        /// </summary>
        ICustomFieldRange ToCustomFieldRange();

        /// <summary>
        /// Takes the value of another criterion of the same field; returns the criterion that holds it.
        /// </summary>
        ICustomFieldCriterion SetValue(ICustomFieldCriterion newValue);

        string GetSummary(IDatastoreProxy proxy);
    }
}
