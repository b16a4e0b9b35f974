using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace Lantedor.Sdk.Media.Extension.Contract
{
    /// <summary>
    /// Wrapper class used to hold messages with our communication system.
    /// Allows to send any object to a media extension.
    /// </summary>
    [DataContract]
    public class CustomMessage
    {
        #region Members

        [DataMember] 
        private object m_content;

        [DataMember] 
        private string m_assemblyQualifiedName;

        private Type m_source;
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets whether the provided handler should be called in the same process or not. 
        /// </summary>
        public bool IsLocal { get; set; }

        /// <summary>
        /// Get the source type.
        /// </summary>
        public Type Source
        {
            get
            {
                // Resolved once and cached. Example: "Ns.Foo, Lib, Version=..." splits into type
                // "Ns.Foo" and assembly "Lib, Version=...".
                if (m_source == null)
                {
                    // Throws if the name was never set, and rejects names without an assembly
                    // part.
                    int commaIndex = m_assemblyQualifiedName.IndexOf(',');
                    if (commaIndex == -1)
                    {
                        throw new ArgumentException("Malformed assembly qualified name.");
                    }

                    string typeName = m_assemblyQualifiedName.Substring(0, commaIndex);
                    Assembly sourceAssembly = Assembly.Load(m_assemblyQualifiedName.Substring(commaIndex + 1, m_assemblyQualifiedName.Length - commaIndex - 1).Trim(' '));
                    m_source = sourceAssembly.GetType(typeName);
                }

                return m_source;
            }
            set
            {
                m_source = value;
                // Setting a null type throws when reading AssemblyQualifiedName.
                m_assemblyQualifiedName = value.AssemblyQualifiedName;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of a <see cref="CustomMessage"/>.
        /// </summary>
        public CustomMessage()
        {
        }

        /// <summary>
        /// Initializes a new instance of a <see cref="CustomMessage"/>.
        /// </summary>
        /// <param name="content">A custom content.</param>
        public CustomMessage(object content)
        {
            m_content = content;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the message content (as requested object).
        /// </summary>
        /// <typeparam name="T">The object type to get.</typeparam>
        /// <returns>The content cast to the requested type, or the default value when there is no content.</returns>
        public T GetContent<T>()
        {
            if (m_content == null)
            {
                return default;
            }

            // A content of another type throws InvalidCastException; only null maps to the default
            // value.
            return (T)m_content;
        }
        #endregion
    }
}
