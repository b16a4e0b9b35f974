using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Lantedor.Media.Common
{
    /// <summary>
    /// Structure that lets you group multiple <see cref="IStreamAdditionalInfo"/> in a single structure.
    /// </summary>
    [DataContract]
    public class StreamAdditionalInfoCollection : IStreamAdditionalInfo, IEnumerable<IStreamAdditionalInfo>
    {
        /// <summary>
        /// DataContract serialization fills this private field directly. The initial capacity of 2
        /// is only a sizing hint.
        /// </summary>
        [DataMember] private readonly List<IStreamAdditionalInfo> m_content = new List<IStreamAdditionalInfo>(2);

        /// <summary>
        /// Creates a new instance with no content
        /// </summary>
        public StreamAdditionalInfoCollection()
        { }

        /// <summary>
        /// Returns the kind of information which is Aggregate.
        /// </summary>
        public StreamAdditionalInfoKind Kind => StreamAdditionalInfoKind.Aggregate;

        /// <summary>
        /// Returns the number of infos in this collection.
        /// </summary>
        public int Count => m_content.Count;

        /// <summary>
        /// Returns the content of the collection.
        /// </summary>
        public IEnumerable<IStreamAdditionalInfo> Content => m_content;

        /// <summary>
        /// There is no guard here, so a null source throws from AddRange.
        /// </summary>
        internal StreamAdditionalInfoCollection(IEnumerable<IStreamAdditionalInfo> originalContent)
        {
            m_content.AddRange(originalContent);
        }

        /// <summary>
        /// Adds new information to the collection.
        /// </summary>
        /// <param name="info"></param>
        public void Add(IStreamAdditionalInfo info)
        {
            // Only the argument itself is checked. AddRange below does not reject null items
            // inside the sequence.
            Guard.ArgumentNotNull(info, nameof(info));
            m_content.Add(info);
        }

        /// <summary>
        /// Adds new informations to the collection.
        /// </summary>
        public void AddRange(IEnumerable<IStreamAdditionalInfo> infos)
        {
            Guard.ArgumentNotNull(infos, nameof(infos));
            m_content.AddRange(infos);
        }

        /// <summary>
        /// Returns an enumerator to look at all elements.
        /// </summary>
        /// <returns>Enumerator</returns>
        public IEnumerator<IStreamAdditionalInfo> GetEnumerator()
        {
            // This enumerates the live list. Calling Add during enumeration makes the enumerator
            // throw.
            return m_content.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
