using Newtonsoft.Json;

using TelroTo.Common.ContractResolvers;
using TelroTo.Common.JsonConverters;

namespace TelroTo.Common.Helpers
{
    /// <summary>
    /// JSON with the service's own rules: enums written by name and read tolerantly
    /// (<see cref="TolerantEnumConverter"/>), and members marked with IgnoreCollectionPolicyAttribute
    /// left out for the given collection policy (<see cref="CollectionPolicyContractResolver"/>).
    /// </summary>
    public static class JsonHelper
    {
        public static string Serialize(object value, CollectionPolicyFlags collectionPolicy = 0)
        {
            return JsonConvert.SerializeObject(value, CreateSettings(collectionPolicy));
        }

        public static T Deserialize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, CreateSettings(0));
        }

        private static JsonSerializerSettings CreateSettings(CollectionPolicyFlags collectionPolicy)
        {
            var settings = new JsonSerializerSettings
            {
                ContractResolver = new CollectionPolicyContractResolver(collectionPolicy)
            };
            settings.Converters.Add(new TolerantEnumConverter());
            return settings;
        }
    }
}
