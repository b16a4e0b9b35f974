namespace TelroTo.Common.Helpers
{
    /// <summary>
    /// Interface for SerializationManager, will load and serialize UpdaterService settings from and to xml or encrypted xml
    /// </summary>
    public interface ISerializationManager
    {
        T DeserializeFromXml<T>(string fileName);
        void SerializeToXml<T>(T objectToSerialize, string filename);
        /// <summary>
        /// Writes with an explicit version number.
        /// </summary>
        void SerializeToXml<T>(T objectToSerialize, string filename, int version);
        /// <summary>
        /// The same salt must be given again to deserialize.
        /// </summary>
        void SerializeToEncryptedXml<T>(T objectToSerialize, string filename, string salt);
        T DeserializeFromEncryptedXml<T>(string filename, string salt);
        /// <summary>
        /// A raw variant, separate from the versioned and encrypted forms.
        /// </summary>
        void SerializeToXmlRaw<T>(T objectToSerialize, string filename);
    }
}
