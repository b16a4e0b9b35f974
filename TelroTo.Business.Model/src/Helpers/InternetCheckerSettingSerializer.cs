/*
 * Saves and loads an InternetCheckerSetting as XML at a path the caller chooses, converting
 * through the V1 serializable type with the mapping helper. Deserialize reads the file and then
 * maps it to the business model, and Serialize maps first and then writes. There is no existence
 * check and no error handling here, so any exception from the serializer or the mapper reaches the
 * caller.
 */
using TelroTo.Common.Helpers;
using V1 = TelroTo.Business.Model.Serialization.InternetCheckerSetting.V1;

namespace TelroTo.Business.Model.Helpers
{
    /// <see cref="IInternetCheckerSettingSerializer"/>
    public class InternetCheckerSettingSerializer : IInternetCheckerSettingSerializer
    {
        private readonly IMappingHelper _mappingHelper;

        private readonly ISerializationManager _serializer;

        /// <summary>
        /// Initializes a new instance of the <see cref="InternetCheckerSettingSerializer"/> class.
        /// </summary>
        /// <param name="mappingHelper">The mapping helper</param>
        /// <param name="serializer">The serializer</param>
        public InternetCheckerSettingSerializer(IMappingHelper mappingHelper, ISerializationManager serializer)
        {
            _mappingHelper = mappingHelper;
            _serializer = serializer;
        }

        /// <see cref="IInternetCheckerSettingSerializer.Deserialize"/>
        public InternetCheckerSetting Deserialize(string filePath)
        {
            // A missing or malformed file is not handled here; whatever the serialization manager
            // throws propagates unchanged.
            var serializableInternetCheckerSetting = _serializer.DeserializeFromXml<V1.InternetCheckerSetting>(filePath);
            return _mappingHelper.Map<V1.InternetCheckerSetting, InternetCheckerSetting>(serializableInternetCheckerSetting);
        }

        /// <see cref="IInternetCheckerSettingSerializer.Serialize"/>
        public void Serialize(InternetCheckerSetting parameters, string filePath)
        {
            // Output is always written in the V1 shape, which is the same shape Deserialize
            // expects to read back.
            var serializable = _mappingHelper.Map<InternetCheckerSetting, V1.InternetCheckerSetting>(parameters);
            _serializer.SerializeToXml(serializable, filePath);
        }
    }
}
