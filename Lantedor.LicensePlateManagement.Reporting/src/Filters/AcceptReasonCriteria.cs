using System.Collections.Generic;
using System.Xml.Serialization;
using Lantedor.LicensePlateManagement.DataSet.ReportQuery;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Synergis.Windows.Data.Criterias;

namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    /// <summary>
    /// Selection criteria used in the AcceptReasonFilter
    /// </summary>
    [XmlRoot]
    public class AcceptReasonCriteria : Lantedor.Synergis.Windows.Data.Criterias.Criteria
    {
        /// <summary> Accept Reasons settings </summary>
        [XmlElement]
        public List<MetaFieldFilter> AcceptReasons { get; set; }

        /// <summary>
        /// Default constructor to use the Xml serializer
        /// </summary>
        public AcceptReasonCriteria()
        {
            // The list is created here so the XML serializer and GetReasonNames never meet a null
            // list.
            AcceptReasons = new List<MetaFieldFilter>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AcceptReasonCriteria" /> class.
        /// </summary>
        /// <param name="value">The value.</param>
        public AcceptReasonCriteria(AcceptReasonCriteria value)
        {
            // This shares the source's list instead of copying it, so changes to one criteria show
            // in the other.
            AcceptReasons = value.AcceptReasons;
        }

        /// <summary>
        /// Formats the selected reasons for presentation.
        /// </summary>
        /// <returns>A list with all the AccessReasons that were selected by the user..</returns>
        public List<string> GetReasonNames()
        {
            // An empty selection gives null, not an empty list, so callers must check for null.
            if (AcceptReasons.Count == 0)
            {
                return null;
            }

            List<string> names = new List<string>();

            foreach (MetaFieldFilter filter in AcceptReasons)
            {
                // A group with no chosen children stands for the whole group and is listed by its
                // key name. For example, group "G" with values {"a","b"} gives "a","b", and "G"
                // with none gives "G".
                if (filter.Values.Count == 0)
                {
                    names.Add(filter.KeyName);
                }
                else
                {
                    foreach (string name in filter.Values)
                    {
                        names.Add(name);
                    }
                }
            }

            return names;
        }
    }
}
