using System.Linq;
using System.Xml.Linq;

namespace TelroTo.Business.Model.Serialization.MasterGusParameters.V1
{
    /// <summary>
    /// Represents the object describing the maintenance process.
    /// </summary>
    public class Maintenance
    {
        #region Private members

        /// <summary>
        /// May be null when the Maintenance element is missing. Every property then takes its
        /// default: null delay, null schedule, both flags false.
        /// </summary>
        private XElement _xElement;

        #endregion Private members

        #region Properties

        /// <summary>
        /// Gets or sets the amount of the delay before the maintenance process can start after an update.
        /// </summary>
        public int? NumberOfDelayedHours { get; set; }

        /// <summary>
        /// Gets or sets the schedule of when the system shall update.
        /// </summary>
        public WeeklySchedule Schedule { get; set; }

        /// <summary>
        /// Gets or sets a value indicating if at least one update was detected.
        /// </summary>
        public bool UpdatesDetected { get; set; }

        public bool MasterMaintenanceRunning { get; set; }
        #endregion Properties

        public Maintenance()
        { }

        /// <summary>
        /// Default constructor to create a maintenance from an XML element.
        /// </summary>
        /// <param name="xElement"></param>
        public Maintenance(XElement xElement)
        {
            _xElement = xElement;

            SetNumberOfDelayedHours();
            SetSchedule();
            SetUpdatesDetected();
            SetMasterMaintenanceRunning();
        }

        #region Private methods

        private void SetNumberOfDelayedHours()
        {
            try
            {
                // Null, not zero, marks a missing or non-integer value, so callers can tell an
                // unset delay from a zero delay.
                int value = int.Parse(_xElement.Elements("NumberOfDelayedHours").FirstOrDefault().Value);
                NumberOfDelayedHours = value;
            }
            catch
            {
                NumberOfDelayedHours = null;
            }
        }

        private void SetSchedule()
        {
            try
            {
                var scheduleElem = _xElement.Elements("Schedule").FirstOrDefault();
                // A missing Schedule element gives null rather than a default schedule. A present
                // one with bad children still yields Sunday at 00:00 UTC.
                Schedule = scheduleElem != null ? new WeeklySchedule(scheduleElem) : null;
            }
            catch
            {
                Schedule = null;
            }
        }

        private void SetUpdatesDetected()
        {
            try
            {
                bool updatesDetected = bool.Parse(_xElement.Elements("UpdatesDetected").FirstOrDefault().Value);
                UpdatesDetected = updatesDetected;
            }
            catch
            {
                UpdatesDetected = false;
            }
        }

        private void SetMasterMaintenanceRunning()
        {
            try
            {
                bool masterMaintenanceRunning = bool.Parse(_xElement.Elements("MasterMaintenanceRunning").FirstOrDefault().Value);
                MasterMaintenanceRunning = masterMaintenanceRunning;
            }
            catch
            {
                MasterMaintenanceRunning = false;
            }
        }

        #endregion Private methods
    }
}
