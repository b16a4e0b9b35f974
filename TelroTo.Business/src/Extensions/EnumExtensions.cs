using System;
using System.Linq;

namespace TelroTo.Business.Extensions
{
    /// <summary>
    /// Provides Enum extensions methods
    /// </summary>
    public static class EnumExtensions
    {
        /// <summary>
        /// Gets all attributes of type <see cref="T"/>
        /// </summary>
        /// <typeparam name="T">A type deriving from <see cref="Attribute"/></typeparam>
        /// <param name="enumVal">An instance of type <see cref="Enum"/></param>
        /// <returns>All attributes of type <see cref="T"/></returns>
        public static System.Collections.Generic.IEnumerable<T> GetAttributesOfType<T>(this Enum enumVal) where T : System.Attribute
        {
            // For a combined flags value or an undefined value, ToString gives no single member
            // name, so GetMember finds nothing.
            var memInfo = enumVal.GetType().GetMember(enumVal.ToString());

            // Returns null rather than an empty sequence when there is no matching member, so
            // callers must check before enumerating.
            if (!memInfo.Any())
                return null;

            var attributes = memInfo[0].GetCustomAttributes(typeof(T), false).ToList();
            return attributes.OfType<T>();
        }

        /// <summary>
        /// Gets attribute of type <see cref="T"/>
        /// </summary>
        /// <typeparam name="T">A type deriving from <see cref="Attribute"/></typeparam>
        /// <param name="enumVal">An instance of type <see cref="Enum"/></param>
        /// <returns>An attribute of type <see cref="T"/></returns>
        public static T GetAttributeOfType<T>(this Enum enumVal) where T : System.Attribute
        {
            var memInfo = enumVal.GetType().GetMember(enumVal.ToString());

            if (!memInfo.Any())
                return default(T);

            var attributes = memInfo[0].GetCustomAttributes(typeof(T), false);
            // Only direct attributes are read (inherit false). When several are present, the first
            // one returned is used.
            return (attributes.Length > 0) ? (T)attributes[0] : null;
        }
    }
}
