// Stand-in for the host platform's Lantedor.Windows.Data.Options.UserPersistenceAttribute (an option kept on the user entity: in a property of the user, or in its XML data).
using System;

namespace Lantedor.Windows.Data.Options
{
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public class UserPersistenceAttribute : Attribute
    {
        public UserPersistenceAttribute(string key, bool isXmlData)
        {
            Key = key;
            IsXmlData = isXmlData;
        }

        /// <summary>The user's property name, or the key in its XML data.</summary>
        public string Key { get; }

        public bool IsXmlData { get; }
    }
}
