using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Xml.Serialization;
using Lantedor.Sentinel.Common;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Base.Helpers;
using Lantedor.Synergis.Windows.Data.Criterias;
using Lantedor.Utils;

namespace Lantedor.Platform.Windows.Controls.Filters
{
    /// <summary>
    /// Criteria storing all selected event types
    /// </summary>
    [XmlRoot]
    public class EventTypeCriteria : Criteria
    {
        /// <summary>
        /// Gets or sets the values.
        /// </summary>
        /// <value>The values.</value>
        [XmlElement]
        public virtual Collection<EventTypeData> Values { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="EventTypeCriteria"/> class.
        /// </summary>
        public EventTypeCriteria()
        {
            Values = new Collection<EventTypeData>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EventTypeCriteria"/> class.
        /// </summary>
        /// <param name="values">The values.</param>
        public EventTypeCriteria(IList<EventTypeData> values)
        {
            // Copies the items into a new collection, so later changes to the passed list do not
            // show here.
            Values = new Collection<EventTypeData>(values);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EventTypeCriteria" /> class.
        /// </summary>
        /// <param name="values">The values in integer representation</param>
        public EventTypeCriteria(List<int> values)
        {
            Values = new Collection<EventTypeData>();
            foreach (int value in values)
            {
                // Each integer is converted with EnumHelper.SafeCast rather than a direct cast.
                Values.Add(EnumHelper.SafeCast<EventTypeData>(value));
            }
        }

        /// <summary>
        /// Gets the Event Data stored in the criteria.
        /// </summary>
        /// <returns></returns>
        public Collection<EventTypeData> GetEventsData()
        {
            return Values;
        }

        /// <summary>
        /// Gets the summary.
        /// </summary>
        /// <param name="proxy">The proxy.</param>
        public override CriteriaSummary GetSummary(Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy proxy)
        {
            if (Values != null && Values.Count > 0)
            {
                return GetSummaryFromNames(proxy);
            }

            return base.GetSummary(proxy);
        }

        /// <summary>
        /// Gets the Summary from the names.
        /// </summary>
        /// <param name="proxy">The proxy.</param>
        private CriteriaSummary GetSummaryFromNames(IDatastoreProxy proxy)
        {
            if (Values != null)
            {
                var stringBuilder = new StringBuilder();
                IList<EventTypeData> eventTypeDatas = new List<EventTypeData>();
                int count = 1;
                
                foreach (EventTypeData value in Values)
                {
                    if (!eventTypeDatas.Contains(value))
                    {
                        eventTypeDatas.Add(value);
                        string itemValue = string.Empty;

                        // Negative type numbers are custom events, named from the system
                        // configuration; they stay unnamed when there is none.
                        if (value.Type < 0)
                        {
                            var systemConfiguration = proxy.EntityManager.SystemConfiguration;
                            if (systemConfiguration != null)
                            {
                                itemValue = systemConfiguration.GetCustomEvent(value.Type).EventName;
                            }
                        }
                        else
                        {
                            itemValue = Sentinel.Resources.TLanguage.GetString(Synergis.Routables.Events.EventBuilder.GetName(value));
                        }

                        // Events without a name add nothing, so they cannot leave empty entries in
                        // the list.
                        if (!string.IsNullOrEmpty(itemValue))
                        {
                            stringBuilder.AppendFormat("{0}, ", itemValue);
                        }
                    }
                    count++;
                }

                // Drops the trailing ", " left by the last entry; with no names the builder is
                // empty and stays unchanged.
                if (stringBuilder.Length > 2 && stringBuilder[stringBuilder.Length - 1] != '.')
                {
                    stringBuilder = stringBuilder.Remove(stringBuilder.Length - 2, 2);
                }

                return new CriteriaSummary(null, stringBuilder.ToString());
            }
           
            return new CriteriaSummary(string.Empty);
        }
    }
}
