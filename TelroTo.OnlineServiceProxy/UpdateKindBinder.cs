using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using TelroTo.Business.Model.Products;
using TelroTo.Business.Model.Updates;

namespace TelroTo.OnlineServiceProxy
{
    /// <summary>
    /// Reads the kind of each abstract <see cref="Update"/> of an answer, or <see cref="Product"/> or update of a
    /// slave's report to its master, from its "$type", which names the kind as 013's update and slave lists
    /// do (GenericUpdate, LantedorUpdate, MicrosoftUpdate, WindowsUpdate; GenericProduct, LantedorProduct,
    /// MicrosoftProduct, SecurityCenter, Windows). A name that is no kind of update or product is refused.
    /// </summary>
    public class UpdateKindBinder : ISerializationBinder
    {
        public Type BindToType(string assemblyName, string typeName)
        {
            var type = typeof(Update).Assembly.GetType(typeof(Update).Namespace + "." + typeName)
                ?? typeof(Product).Assembly.GetType(typeof(Product).Namespace + "." + typeName);
            if (type == null || type.IsAbstract || !(typeof(Update).IsAssignableFrom(type) || typeof(Product).IsAssignableFrom(type)))
            {
                throw new JsonSerializationException($"'{typeName}' is no kind of update or product.");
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
