/*
 * Links a string custom-field editor to one VehicleMakerCriteria kept for the filter's life. Edits
 * go from the change handler into Makers and then through RefreshValue, which recomputes validity.
 * A stored criteria goes the other way: InitializeValue copies its Makers into SavedValue and the
 * kept instance before base initialization runs.
 */
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using Lantedor.LicensePlateManagement.Common.Enumerations;
using Lantedor.LicensePlateManagement.DataSet.ReportQuery;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Windows.Data.Criterias;

namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    /// <summary>
    /// Filter on the vehicle make custom field.
    /// </summary>
    public class VehicleMakerFilter : SingleCustomFieldFilter
    {
        #region Fields

        /// <summary>
        /// Readonly, so Criteria always returns this same object; loads and edits overwrite Makers
        /// instead of swapping the instance.
        /// </summary>
        private readonly VehicleMakerCriteria m_vehicleMakerCriteria = new VehicleMakerCriteria();

        #endregion

        #region Properties

        /// <inheritdoc/>
        protected override Criteria Criteria
        {
            get
            {
                return m_vehicleMakerCriteria;
            }
        }

        /// <inheritdoc/>
        protected override string CustomFieldName
        {
            get
            {
                return "Vehicle Make";
            }
        }

        /// <inheritdoc/>
        protected override MetadataType CustomFieldType
        {
            get
            {
                return MetadataType.String;
            }
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="VehicleMakerFilter"/> class.
        /// </summary>
        public VehicleMakerFilter() : base()
        {
            // Starts invalid because Makers is null until a value is entered or loaded.
            IsStateValid = false;
        }

        #region Methods

        /// <inheritdoc/>
        protected override void CustomFieldFilterValueChangedHandler(object sender, TypedFieldEventArgs e)
        {
            // A null field value casts to null, and the refresh below then marks the state
            // invalid.
            m_vehicleMakerCriteria.Makers = (string)CustomFieldFilter.Value;
            RefreshValue();
        }

        /// <inheritdoc/>
        protected override void InitializeValue()
        {
            // A null Value or one of another type gives null here, so Makers is cleared to null.
            VehicleMakerCriteria criteria = Value as VehicleMakerCriteria;
            SavedValue = criteria?.Makers;
            m_vehicleMakerCriteria.Makers = SavedValue;
            base.InitializeValue();
        }

        /// <inheritdoc/>
        protected override void RefreshValue()
        {
            base.RefreshValue();
            // Valid only with visible text: "Ford" gives true, while null, "" or whitespace give
            // false.
            IsStateValid = (!string.IsNullOrWhiteSpace(m_vehicleMakerCriteria.Makers));
        }

        #endregion
    }
}
