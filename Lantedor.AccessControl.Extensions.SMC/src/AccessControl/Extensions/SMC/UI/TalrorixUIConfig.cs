namespace Lantedor.AccessControl.Extensions.SMC.UI
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Reflection;
    using System.Text;
    using Lantedor.Configuration;
    using Lantedor.ComponentModel;

    /// <summary>
    /// Content of the TalrorixUI configuration.
    /// </summary>
    [ConfigurationClass(DefaultName = TalrorixUIConfigFileName)]
    public class TalrorixUIConfig : NotifyPropertyObject
    {
        /// <summary>
        /// File name
        /// </summary>
        public const string TalrorixUIConfigFileName = "TalrorixUI";

        /// <summary>
        /// Gets or sets the value indicating if server mode is visible to the user or hidden.
        /// </summary>
        [ConfigurationProperty(Name = "isServerModeVisible", DefaultValue = "false")]
        public bool IsServerModeVisible { get; set; }
       
        /// <summary>
        /// Returns configuration
        /// </summary>
        /// <returns>Configuration as string</returns>
        internal string GetConfiguration()
        {
            var sb = new StringBuilder();
            // This reads the public instance properties by reflection, so any public property
            // added later is included in the output without a code change.
            PropertyInfo[] properties = typeof(TalrorixUIConfig).GetProperties();
            sb.AppendLine();

            // Sorting by property name makes the output order fixed, independent of the order
            // reflection returns. Duplicate names would throw in Add.
            SortedDictionary<string, object> sortedNames = new SortedDictionary<string, object>();
            foreach (PropertyInfo pi in properties)
            {
                sortedNames.Add(pi.Name, pi.GetValue(this, null));
            }

            foreach (KeyValuePair<string, object> kv in sortedNames)
            {
                // Each entry is written as "Name = value" and ends with CRLF whatever the
                // platform. A null value is written as empty text.
                sb.AppendFormat("{0} = {1}\r\n", kv.Key, kv.Value);
            }

            sb.AppendLine();

            return sb.ToString();
        }
    }
}
