using System;
using System.Xml;
using System.Xml.Serialization;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Windows.Data.Criterias;

namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    /// <summary>
    /// Criteria to filter duration
    /// </summary>
    [XmlRoot]
    public class DurationCriteria : Lantedor.Synergis.Windows.Data.Criterias.Criteria
    {
        #region Properties

        /// <summary>
        /// Gets or sets the duration in minutes
        /// </summary>
        [XmlIgnore]
        public TimeSpan Duration { get; set; } = TimeSpan.Zero;

        /// <summary>
        /// Gets or sets Duration as a string, allows serialization.
        /// </summary>
        [XmlAttribute("Duration")]
        public string SerializedDuration
        {
            // XmlConvert writes the span as an ISO 8601 duration, for example 90 minutes as
            // "PT1H30M".
            get => XmlConvert.ToString(Duration);
            // A missing or empty attribute reads as zero; malformed text makes XmlConvert throw.
            set => Duration = string.IsNullOrEmpty(value) ? TimeSpan.Zero : XmlConvert.ToTimeSpan(value);
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="DurationCriteria"/> class
        /// </summary>
        public DurationCriteria()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DurationCriteria"/> class
        /// </summary>
        public DurationCriteria(TimeSpan value) : this()
        {
            Duration = value;
        }

        #region Methods

        /// <inheritdoc/>
        public override CriteriaSummary GetSummary(IDatastoreProxy proxy)
        {
			// The summary uses the default TimeSpan format, for example "01:30:00" for 90 minutes.
			var summary = $"Duration criteria is {Duration.ToString()}";
			return new CriteriaSummary(summary);
        }

        #endregion
    }
}
