namespace Lantedor.UnitAssistant.Interface.Helper
{
    /// <summary>
    /// Extension methods related to dataContract objects
    /// </summary>
    public static class DatacontractExtensions
    {
        /// <summary>
        /// Method used to return a serialize dataContract object
        /// </summary>
        /// <param name="objectToSerialize"><see cref="IDatacontractSerializable"/></param>
        /// <param name="indented">Indent the result xml string</param>
        /// <returns>Serialize <see cref="IDatacontractSerializable"/> xml string</returns>
        public static string Serialize(this IDatacontractSerializable objectToSerialize, bool indented = false)
        {
            // Passes the object typed as the interface, but the helper serializes by runtime type,
            // so the concrete contract is written. Failures return an empty string.
            return DataContractSerializationHelper.Serialize(objectToSerialize, indented);
        }
    }
}
