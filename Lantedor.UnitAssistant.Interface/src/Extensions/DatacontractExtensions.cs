/*
 * Lets any IDatacontractSerializable call Serialize directly, forwarding to
 * DataContractSerializationHelper with optional indentation.
 */
using Lantedor.Platform.Common.Serialization;

namespace Lantedor.UnitAssistant.Interface.Extensions
{
    public static class DatacontractExtensions
    {
        public static string Serialize(this IDatacontractSerializable objectToSerialize, bool indented = false)
        {
            return DataContractSerializationHelper.Serialize(objectToSerialize, indented);
        }
    }
}
