/*
 * Converts UnitAssistantXmlInfo to and from JSON with Json.NET. Null settings raise
 * UnitAssistantSettingException with InvalidSetting, and JSON errors are wrapped with
 * SerializationError.
 */
using Lantedor.UnitAssistant.Interface.Settings;

using Newtonsoft.Json;

namespace Lantedor.UnitAssistant.Interface.Common
{
    public static class UnitAssistantXmlInfoSerializationHelper
    {
        public static string Serialize(UnitAssistantXmlInfo xmlInfo)
        {
            Guard.ArgumentNotNull(xmlInfo, nameof(xmlInfo));

            if (xmlInfo.UnitAssistantSettings == null)
            {
                // Checked before serializing, so a null settings dictionary is never written out.
                throw new UnitAssistantSettingException(UnitAssistantSettingErrorCode.InvalidSetting);
            }

            try
            {
                var serializedXmlInfo = JsonConvert.SerializeObject(xmlInfo);

                if (string.IsNullOrEmpty(serializedXmlInfo))
                {
                    throw new UnitAssistantSettingException(UnitAssistantSettingErrorCode.InvalidSetting);
                }

                return serializedXmlInfo;
            }
            catch (JsonException ex)
            {
                throw new UnitAssistantSettingException($"An error occurred while trying to serialize ", ex, UnitAssistantSettingErrorCode.SerializationError);
            }
        }

        public static UnitAssistantXmlInfo Deserialize(string serializedXmlInfo)
        {
            Guard.ArgumentNotNull(serializedXmlInfo, nameof(serializedXmlInfo));

            // An empty string yields default info with default settings, while null is rejected by
            // the guard above.
            if (serializedXmlInfo == string.Empty)
            {
                return new UnitAssistantXmlInfo();
            }

            try
            {
                var unitAssistantInfo = JsonConvert.DeserializeObject<UnitAssistantXmlInfo>(serializedXmlInfo);

                // Covers the JSON literal null, which deserializes to a null object, and a
                // settings member explicitly set to null.
                if (unitAssistantInfo?.UnitAssistantSettings == null)
                {
                    throw new UnitAssistantSettingException(UnitAssistantSettingErrorCode.InvalidSetting);
                }

                return unitAssistantInfo;
            }
            catch (JsonException ex)
            {
                throw new UnitAssistantSettingException($"An error occurred while trying to deserialize ", ex, UnitAssistantSettingErrorCode.SerializationError);
            }
        }
    }
}
