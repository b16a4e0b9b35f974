namespace TelroTo.Common.Xml.Serializers
{
    /// <summary>
    /// Shared by the writer and the reader so the root attribute name stays the same on both sides.
    /// </summary>
    public class Constants
    {
        /// <summary>
        /// Attribute name containing the Serialization version attribute 
        /// </summary>
        public const string VersionAttributeName = "version";
    }
}
