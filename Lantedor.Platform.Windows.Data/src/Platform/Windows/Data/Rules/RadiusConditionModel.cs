/*
 * Holds a Distance for radius conditions. SetValue accepts whole meters as an int or an
 * invariant-culture distance string, and hands anything else to the base class. GetValueAsString
 * writes the distance as whole meters and records it in _lastDistanceSet. GetFieldNameAsString
 * appends that recorded distance as userInput, so it reflects the value only after
 * GetValueAsString has run.
 */
using System.Globalization;

namespace Lantedor.Platform.Windows.Data.Rules
{
    using Lantedor.Platform.Correlation;
    using Lantedor.Platform.Interfaces.Rules;
    using Lantedor.Synergis.Common.Enumerations.Correlation;

    /// <summary>
    /// 
    /// </summary>
    public class RadiusConditionModel : ConditionModel<Distance>
    {
        /// <summary>
        /// 
        /// </summary>
        private Distance _lastDistanceSet;

        /// <summary>
        /// 
        /// </summary>
        public override ExtendedSearchParameterType Type => ExtendedSearchParameterType.Radius;

        /// <summary>
        /// Initializes a new instance of the <see cref="RadiusConditionModel" /> class.
        /// </summary>
        /// <param name="field">Describes the field tied to this condition model.</param>
        public RadiusConditionModel(IFieldDescriptor field) : base(field)
        {
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        protected override string GetValueAsString()
        {
            var distance = Value;
            // Recorded for GetFieldNameAsString; until this runs, that field holds the default
            // Distance.
            _lastDistanceSet = distance;
            // The int cast drops any fraction, so a distance of 12.7 m becomes "12".
            return ((int)distance.ToMeters().Value).ToString();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="value"></param>
        protected override void SetValue(object value)
        {
            // An int is read as meters, for example 250 becomes 250 m.
            if (value is int i)
            {
                Value = Distance.FromMeters(i);
                return;
            }

            // Parsing with the invariant culture reads decimal separators the same on any machine
            // locale.
            if (value is string s && Distance.TryParse(s, CultureInfo.InvariantCulture, out var distance))
            {
                Value = distance;
                return;
            }

            // Unparseable strings and other types fall through to the base handling.
            base.SetValue(value);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        protected override string GetFieldNameAsString()
        {
            return base.GetFieldNameAsString() +
                   " { userInput=\"" + _lastDistanceSet.ToString("g", CultureInfo.InvariantCulture) + "\" }";
        }
    }
}
