/*
 * One file entry of a data collection manifest, its path and type, with camel-case names when
 * written as JSON.
 */
using Newtonsoft.Json;

namespace TelroTo.Modules.SystemReporting.Models
{
    public class DataCollectionFileInformation
    {
        [JsonProperty("filePath")]
        public string FilePath { get; set; }
        [JsonProperty("type")]
        public string Type { get; set; }
    }
}
