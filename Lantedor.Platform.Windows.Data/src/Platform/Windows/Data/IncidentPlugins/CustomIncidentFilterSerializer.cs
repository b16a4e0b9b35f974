/*
 * Holds a list of incident search criteria and round-trips it through XML with
 * DataContractSerializer. m_criteria is the only data member, so it alone is written and read. The
 * string constructor reads text produced by Serialize into a temporary instance and adopts that
 * instance's list.
 */
using Lantedor.Sentinel.Common.DataSet.IncidentQuery;
using Lantedor.Synergis.Common.Enumerations;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;

namespace Lantedor.Platform.Windows.Data.IncidentPlugins
{
    [DataContract]
    public class CustomIncidentFilterSerializer
    {
        [DataMember]
        private List<IncidentDataSearchCriterion> m_criteria;

        /// <summary>
        /// Gets the list of incident search criteria
        /// </summary>
        public List<IncidentDataSearchCriterion> Criteria
        {
            get { return m_criteria; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CustomIncidentFilterSerializer()
        {
            m_criteria = new List<IncidentDataSearchCriterion>();
        }

        /// <summary>
        /// parse and init criteria list from serialized data
        /// </summary>
        /// <param name="data"></param>
        public CustomIncidentFilterSerializer(string data)
        {
            // If parsing fails, the exception is swallowed and m_criteria stays null. Criteria
            // then returns null and AddCriterion cannot add to that instance.
            try
            {
                using (StringReader strRdr = new StringReader(data))
                {
                    using (XmlReader xmlReader = XmlReader.Create(strRdr))
                    {
                        DataContractSerializer xmlSerializer = new DataContractSerializer(typeof(CustomIncidentFilterSerializer));
                        // DataContractSerializer does not run constructors, so the list comes only
                        // from the XML.
                        m_criteria = ((CustomIncidentFilterSerializer)xmlSerializer.ReadObject(xmlReader)).Criteria;
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Adds a search criterion
        /// </summary>
        /// <param name="field"></param>
        /// <param name="value"></param>
        /// <param name="searchMode"></param>
        public void AddCriterion(string field, string value, StringSearchMode searchMode)
        {
            // This appends without checking for a matching field or value, so duplicates are kept.
            m_criteria.Add(new IncidentDataSearchCriterion(field, value, searchMode));
        }

        /// <summary>
        /// Serializes the incident filter
        /// </summary>
        /// <returns></returns>
        public string Serialize()
        {
            try
            {
                StringBuilder strBuilder = new StringBuilder();
                using (StringWriter strWriter = new StringWriter(strBuilder))
                {
                    using (XmlWriter xw = XmlWriter.Create(strWriter))
                    {
                        DataContractSerializer xmlSerializer = new DataContractSerializer(typeof(CustomIncidentFilterSerializer));
                        xmlSerializer.WriteObject(xw, this);
                    }

                    // The inner XmlWriter has already been disposed here, which flushes the XML
                    // into strBuilder before it is read.
                    return strWriter.ToString();
                }
            }
            catch (Exception)
            {

            }
            // Reached only when writing throws, so callers get an empty string instead of an
            // exception.
            return string.Empty;
        }
    }
}
