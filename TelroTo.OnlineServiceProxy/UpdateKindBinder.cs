using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using TelroTo.Business.Model.Updates;

namespace TelroTo.OnlineServiceProxy
{
    /// <summary>
    /// Reads the kind of each abstract <see cref="Update"/> of an answer from its "$type", which names
    /// the kind as 013's update list does (GenericUpdate, LantedorUpdate, MicrosoftUpdate,
    /// WindowsUpdate). A name that is no kind of update is refused.
    /// </summary>
    public class UpdateKindBinder : ISerializationBinder
    {
        public Type BindToType(string assemblyName, string typeName)
        {
            var type = typeof(Update).Assembly.GetType(typeof(Update).Namespace + "." + typeName);
            if (type == null || type.IsAbstract || !typeof(Update).IsAssignableFrom(type))
            {
                throw new JsonSerializationException($"'{typeName}' is no kind of update.");
            }
            return type;
        }

        public void BindToName(Type serializedType, out string assemblyName, out string typeName)
        {
            assemblyName = null;
            typeName = serializedType.Name;
        }
    }
}
