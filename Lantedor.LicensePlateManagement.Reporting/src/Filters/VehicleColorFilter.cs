/*
 * Links a string custom-field editor to one VehicleColorCriteria kept for the filter's life. Edits
 * go from the change handler into Colors and then through RefreshValue, which recomputes validity.
 * A stored criteria goes the other way: InitializeValue copies its Colors into SavedValue and the
 * kept instance before base initialization runs.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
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
    /// Filter on the vehicle color custom field.
    /// </summary>
    public class VehicleColorFilter : SingleCustomFieldFilter
    {
        #region Fields

        /// <summary>
        /// Readonly, so Criteria always returns this same object; loads and edits overwrite its
        /// Colors rather than replacing it.
        /// </summary>
        private readonly VehicleColorCriteria m_vehicleColorCriteria = new VehicleColorCriteria();

        #endregion

        #region Properties

        /// <inheritdoc/>
        protected override Criteria Criteria
        {
            get
            {
                return m_vehicleColorCriteria;
            }
        }

        /// <inheritdoc/>
        protected override string CustomFieldName
        {
            get
            {
                return "Vehicle Color";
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
        /// Initializes a new instance of the <see cref="VehicleColorFilter"/> class.
        /// </summary>
        public VehicleColorFilter() : base()
        {
            // Starts invalid because Colors is null until a value is entered or loaded.
            IsStateValid = false;
        }

        #region Methods

        /// <inheritdoc/>
        protected override void CustomFieldFilterValueChangedHandler(object sender, TypedFieldEventArgs e)
        {
            // A null field value casts to null, and the refresh below then marks the state
            // invalid.
            m_vehicleColorCriteria.Colors = (string)CustomFieldFilter.Value;
            RefreshValue();
        }

        /// <inheritdoc/>
        protected override void InitializeValue()
        {
            // A null Value or one of another type gives null here, so Colors is cleared to null.
            VehicleColorCriteria criteria = Value as VehicleColorCriteria;
            SavedValue = criteria?.Colors;
            m_vehicleColorCriteria.Colors = SavedValue;
            base.InitializeValue();
        }

        /// <inheritdoc/>
        protected override void RefreshValue()
        {
            base.RefreshValue();
            // Valid only with visible text: "Red" gives true, while null, "" or "  " give false.
            IsStateValid = (!string.IsNullOrWhiteSpace(m_vehicleColorCriteria.Colors));
        }

        #endregion
    }
}
