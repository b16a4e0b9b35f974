using System;
using System.Xml.Serialization;
using Lantedor.Synergis.Windows.Data.Converters;
using Lantedor.Platform.Common.Core;
using Lantedor.Sentinel.Common.Interfaces.CustomFields;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Utils;

namespace Lantedor.Platform.Windows.Controls.Filters
{
    /// <summary>
    /// Abstract this class to allow Xml serialization
    /// </summary>
    public abstract class RangeCriterion : CustomFieldCriterionBase
    {
        /// <summary>
        /// Get the criterion type.
        /// </summary>
        [XmlIgnore]
        public override CriterionType CriterionType => CriterionType.Range;

        /// <summary>
        /// Gets the custom field GUID.
        /// </summary>
        [XmlAttribute]
        public override Guid CustomFieldGuid { get; set; }

        /// <summary>
        /// Gets the custom Field type.
        /// </summary>
        [XmlIgnore]
        public abstract CustomFieldType DataType { get; }

        /// <summary>
        /// Gets the CustomFieldRange
        /// </summary>
        [XmlIgnore]
        public abstract ICustomFieldRange Range { get; }

        public override string GetSummary(IDatastoreProxy proxy)
        {
            // Range criteria contribute no text to the summary, so CustomFieldCriteria skips them.
            return null;
        }

        public override ICustomFieldCriterion SetValue(ICustomFieldCriterion newValue)
        {
            // A value of another criterion type arrives as null, and the derived override then
            // leaves this criterion unchanged.
            return SetValue(newValue as RangeCriterion);
        }

        /// <summary>
        /// Sets the value of the range criterion.
        /// </summary>
        /// <param name="newValue">The new value to set on the criterion.</param>
        /// <returns>The clone of the new value set on the criterion.</returns>
        protected abstract RangeCriterion SetValue(RangeCriterion newValue);

        /// <summary>
        /// Converts the criterion to a custom field range.
        /// </summary>
        /// <returns>The range stored by the criterion.</returns>
        public override ICustomFieldRange ToCustomFieldRange()
        {
            return Range;
        }
    }

    /// <summary>
    /// A custom field date/time range implementation.
    /// </summary>
    [XmlRoot]
    public class DateTimeRangeCriterion : RangeCriterion
    {
        /// <summary>
        /// Empty constructor for serialization.
        /// </summary>
        public DateTimeRangeCriterion()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="customFieldGuid">The GUID of the custom field that is being used in this criteria.</param>
        public DateTimeRangeCriterion(Guid customFieldGuid)
        {
            CustomFieldGuid = customFieldGuid;
            // Defaults apply only through this constructor; the serialization constructor leaves
            // every property at its type default, including Quanta at zero.
            ResetToDefault();
        }

        /// <summary>
        /// Gets the custom field GUID.
        /// </summary>
        [XmlAttribute]
        public override Guid CustomFieldGuid { get; set; }

        /// <summary>
        /// Gets the type of the data.
        /// </summary>
        [XmlIgnore]
        public override CustomFieldType DataType
        {
            get { return CustomFieldType.DateTime; }
        }

        /// <summary>
        /// Gets or sets if the criterion is absolute or not.
        /// </summary>
        [XmlAttribute]
        public bool IsAbsolute { get; set; }

        /// <summary>
        /// Gets or sets if the criterion is in the relative in future mode.
        /// </summary>
        [XmlAttribute]
        public bool IsRelativeInFuture { get; set; }

        /// <summary>
        /// Gets or sets if the field is always or from.
        /// </summary>
        [XmlAttribute]
        public bool IsFrom { get; set; }

        /// <summary>
        /// Gets or sets if the time from is set or not.
        /// </summary>
        [XmlAttribute]
        public bool IsFromTimeSet { get; set; }

        /// <summary>
        /// Gets or sets if the field is never or to.
        /// </summary>
        [XmlAttribute]
        public bool IsTo { get; set; }

        /// <summary>
        /// Gets or sets if the time to is set or not.
        /// </summary>
        [XmlAttribute]
        public bool IsToTimeSet { get; set; }

        /// <summary>
        /// Gets or sets the quanta in case of a relative date.
        /// </summary>
        [XmlAttribute]
        public int Quanta { get; set; }

        /// <summary>
        /// Gets the range stored by the criterion.
        /// </summary>
        [XmlIgnore]
        public override ICustomFieldRange Range
        {
            get
            {
                var rangeDate = new CustomFieldRange<DateTime>(CustomFieldGuid, CustomFieldType.DateTime);
                if (IsAbsolute == false)
                {
                    // A quanta of zero means today: for example, on any day the range is local
                    // midnight inclusive to the next midnight exclusive.
                    if (Quanta == 0)
                    {
                        rangeDate.LowerBound = DateTime.Today;
                        rangeDate.LowerBoundOperator = FieldRangeType.GreaterThanOrEqual;
                        rangeDate.UpperBound = DateTime.Today.AddDays(1);
                        rangeDate.UpperBoundOperator = FieldRangeType.LessThan;
                    }
                    else
                    {
                        if (IsRelativeInFuture == false)
                        {
                            // For example, with a unit of Hour and a quanta of 3 at 12:00 UTC the
                            // range is 09:00 inclusive to 12:00 exclusive.
                            rangeDate.LowerBound = TimeHelper.Substract(DateTime.UtcNow, TimeUnit, Quanta);
                            rangeDate.LowerBoundOperator = FieldRangeType.GreaterThanOrEqual;
                            rangeDate.UpperBound = DateTime.UtcNow;
                            rangeDate.UpperBoundOperator = FieldRangeType.LessThan;
                        }
                        else
                        {
                            rangeDate.LowerBound = DateTime.UtcNow;
                            rangeDate.LowerBoundOperator = FieldRangeType.GreaterThanOrEqual;
                            // For example, with a unit of Hour and a quanta of 3 at 12:00 UTC the
                            // range is 12:00 inclusive to 15:00 exclusive.
                            rangeDate.UpperBound = TimeHelper.Add(DateTime.UtcNow, TimeUnit, Quanta);
                            rangeDate.UpperBoundOperator = FieldRangeType.LessThan;
                        }
                    }
                }
                else if (IsFrom == true)
                {
                    // Absolute times are converted to UTC here, so stored times of Local or
                    // Unspecified kind are treated as local time.
                    rangeDate.LowerBound = TimeFrom.ToUniversalTime();
                    rangeDate.LowerBoundOperator = FieldRangeType.GreaterThanOrEqual;

                    if (IsTo == true)
                    {
                        rangeDate.UpperBound = TimeTo.ToUniversalTime();
                        rangeDate.UpperBoundOperator = FieldRangeType.LessThanOrEqual;
                    }
                }
                else if (IsTo == true)
                {
                    // With only an end date the lower bound holds the end value with a
                    // less-than-or-equal operator; no upper bound is set.
                    rangeDate.LowerBound = TimeTo.ToUniversalTime();
                    rangeDate.LowerBoundOperator = FieldRangeType.LessThanOrEqual;
                }
                else
                {
                    rangeDate.LowerBound = DateTime.UtcNow; // Dummy
                    // With neither bound the operator None marks the range as unbounded, and the
                    // date is only a placeholder.
                    rangeDate.LowerBoundOperator = FieldRangeType.None;
                }

                return rangeDate;
            }
        }

        /// <summary>
        /// Gets or sets the time from when in absolute mode and IsFrom is true.
        /// </summary>
        [XmlAttribute]
        public DateTime TimeFrom { get; set; }

        /// <summary>
        /// Gets or sets the time to when in absolute mode and IsTo is true.
        /// </summary>
        [XmlAttribute]
        public DateTime TimeTo { get; set; }

        /// <summary>
        /// Gets or sets the unit of time in relative mode.
        /// </summary>
        [XmlAttribute]
        public RelativeTimeUnit TimeUnit { get; set; }

        /// <summary>
        /// Sets the value of the range criterion.
        /// </summary>
        /// <param name="newValue">The new value to set on the criterion.</param>
        /// <returns>The clone of the new value set on the criterion.</returns>
        protected override RangeCriterion SetValue(RangeCriterion newValue)
        {
            return SetValue(newValue as DateTimeRangeCriterion);
        }

        /// <summary>
        /// Sets to default.
        /// </summary>
        private void ResetToDefault()
        {
            IsAbsolute = false;
            IsRelativeInFuture = false;
            // The default is the last hour, relative in the past.
            Quanta = 1;
            TimeUnit = RelativeTimeUnit.Hour;
            IsFrom = true;
            IsTo = true;
            TimeTo = DateTime.UtcNow;
            // The absolute defaults span the hour ending now, for example 11:00 to 12:00 UTC.
            TimeFrom = TimeTo.Subtract(new TimeSpan(1, 0, 0));
        }

        /// <summary>
        /// Sets the date range criterion.
        /// </summary>
        /// <param name="newValue">The new date range criterion.</param>
        private DateTimeRangeCriterion SetValue(DateTimeRangeCriterion newValue)
        {
            // A null value leaves this criterion unchanged and still returns it.
            if (newValue != null)
            {
                // IsFromTimeSet and IsToTimeSet are not copied, so they keep their previous
                // values.
                IsAbsolute = newValue.IsAbsolute;
                IsRelativeInFuture = newValue.IsRelativeInFuture;
                Quanta = newValue.Quanta;
                TimeUnit = newValue.TimeUnit;
                IsFrom = newValue.IsFrom;
                IsTo = newValue.IsTo;
                TimeFrom = newValue.TimeFrom;
                TimeTo = newValue.TimeTo;
            }

            // This instance is returned, not a clone.
            return this;
        }
    }
}
