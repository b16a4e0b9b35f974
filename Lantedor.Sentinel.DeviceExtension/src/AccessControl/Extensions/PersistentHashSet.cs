using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Lantedor.Diagnostics;

namespace Lantedor.AccessControl.Extensions
{
    /// <summary>
    /// Implementation of an ISet that can serilze and deserilize its content automatically
    /// </summary>
    /// <typeparam name="T">Object to be included into the hash set</typeparam>
    public class PersistentHashSet<T> : ISet<T> where T : new()
    {
        /// <summary>
        /// Path used for every load, save and delete; it is fixed at construction.
        /// </summary>
        private readonly string m_fileName;
        /// <summary>
        /// Serializes file access within this instance only. The in-memory set itself is not
        /// locked.
        /// </summary>
        private readonly object m_fileSyncObject;
        private HashSet<T> m_hashSet;
        /// <summary>
        /// Set when the file could not be loaded, so the in-memory set holds only what was added
        /// since and not what the file holds.
        /// </summary>
        private bool m_loadFailed;

        /// <summary>
        /// Gets the number of elements that are contained in a set.
        /// </summary>
        public int Count
        {
            get { return m_hashSet.Count; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether failing to persist should throw an exception.
        /// </summary>
        /// <value><c>true</c> if exceptions should be thrown; otherwise, <c>false</c>.</value>
        public bool EnforcePersistence { get; set; }

        /// <summary>
        /// Gets a value whether the current hash set content has been saved to the filesystem
        /// Mostly used when EnforcePersitence is set to false
        /// </summary>
        public bool IsPersisted { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the HashSet<T> is read-only.
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Initializes a new instance of the PersistentHashSet<T> class.
        /// </summary>
        /// <param name="fileName">Name and path of the file to load from and save to</param>
        public PersistentHashSet(string fileName)
            : this()
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentNullException(nameof(fileName));
            }

            m_fileName = fileName;
            InitializeCollection();
        }

        /// <summary>
        /// Initializes a new instance of the PersistentHashSet<T> class.
        /// </summary>
        /// <param name="fileName">Name and path of the file to load from and save to</param>
        /// <param name="enforcePersistence">When false, exception are supressed and configuration problems are warnings</param>
        public PersistentHashSet(string fileName, bool enforcePersistence)
            : this()
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentNullException(nameof(fileName));
            }

            EnforcePersistence = enforcePersistence;
            m_fileName = fileName;
            InitializeCollection();
        }

        /// <summary>
        /// Initializes a new instance of the PersistentHashSet<T> class
        /// </summary>
        private PersistentHashSet()
        {
            // T must be [Serializable] or implement ISerializable, or construction fails before
            // any file is touched.
            if (!typeof(T).IsSerializable && !(typeof(ISerializable).IsAssignableFrom(typeof(T))))
            {
                throw new InvalidOperationException("A serializable Type is required");
            }

            // Starts as true, so an instance whose file does not exist yet still counts as
            // persisted.
            IsPersisted = true;
            m_fileSyncObject = new Object();
            m_hashSet = new HashSet<T>();
        }

        /// <summary>
        /// Adds the specified element to a set.
        /// </summary>
        /// <param name="item">Item to be added</param>
        /// <returns>true if the element is added to the set; false if the element is already present.</returns>
        public bool Add(T item)
        {
            // The file is rewritten on every new element, so each Add costs a full serialization.
            // Duplicates cause no write.
            bool result = m_hashSet.Add(item);

            if (result)
            {
                SaveToDisk();
            }

            return result;
        }

        /// <summary>
        /// Removes all items from the HashSet<T>.
        /// </summary>
        public void Clear()
        {
            // Memory is cleared first, so a failed delete leaves the set empty while the old file
            // remains and would load again on the next start. The empty set is the whole truth
            // again, so a later save does not merge a file that failed to load back in.
            m_hashSet.Clear();
            m_loadFailed = false;

            try
            {
                lock (m_fileSyncObject)
                {
                    File.Delete(m_fileName);
                }
            }
            catch (Exception e)
            {
                IsPersisted = false;

                if (EnforcePersistence)
                {
                    throw new FailedHashSetPersistenceException(string.Format("Failed to remove persisted file {0}", m_fileName), e);
                }

                EventLogService.WriteWarningEntry(string.Format("Failed to remove persisted file {0}. {1}", m_fileName, e));
            }
        }

        /// <summary>
        /// Determines whether a set contains a specific element.
        /// </summary>
        /// <param name="item">The element to locate in the set</param>
        /// <returns>true if the set contains the specified element; otherwise, false.</returns>
        public bool Contains(T item)
        {
            return m_hashSet.Contains(item);
        }

        /// <summary>
        /// Copies the elements of a HashSet<T> object to an array, starting at the specified array index.
        /// </summary>
        /// <param name="array">The one-dimensional Array that is the destination of the elements copied from the current set.</param>
        /// <param name="arrayIndex">The zero-based index in array at which copying begins.</param>
        public void CopyTo(T[] array, int arrayIndex)
        {
            m_hashSet.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Removes all elements in the specified collection from the current object.
        /// </summary>
        /// <param name="other">The collection to remove items from</param>
        public void ExceptWith(IEnumerable<T> other)
        {
            // The set operations here and below save the file after changing memory, as Add and
            // Remove do.
            m_hashSet.ExceptWith(other);
            SaveToDisk();
        }

        /// <summary>
        /// Returns an enumerator that iterates through a set.
        /// </summary>
        /// <returns>An IEnumerator<T> object that can be used to iterate through the collection.</returns>
        public IEnumerator<T> GetEnumerator()
        {
            return m_hashSet.GetEnumerator();
        }

        /// <summary>
        /// Modifies the current object to contain only elements that are also in a specified collection.
        /// </summary>
        /// <param name="other">The collection to compare to the current object.</param>
        public void IntersectWith(IEnumerable<T> other)
        {
            m_hashSet.IntersectWith(other);
            SaveToDisk();
        }

        /// <summary>
        /// Determines whether the current HashSet<T> is a proper (strict) subset of a specified collection.
        /// </summary>
        /// <param name="other">The collection to compare to the current set.</param>
        /// <returns>true if the HashSet<T> object is a proper subset of other; otherwise, false.</returns>
        public bool IsProperSubsetOf(IEnumerable<T> other)
        {
            return m_hashSet.IsProperSubsetOf(other);
        }

        /// <summary>
        /// Determines whether the current HashSet<T> is a proper (strict) superset of a specified collection.
        /// </summary>
        /// <param name="other">The collection to compare to the current set.</param>
        /// <returns>true if the HashSet<T> object is a proper superset of other; otherwise, false.</returns>
        public bool IsProperSupersetOf(IEnumerable<T> other)
        {
            return m_hashSet.IsProperSupersetOf(other);
        }

        /// <summary>
        /// Determines whether a set is a subset of a specified collection.
        /// </summary>
        /// <param name="other">The collection to compare to the current set.</param>
        /// <returns>true if the set is a subset of other; otherwise, false.</returns>
        public bool IsSubsetOf(IEnumerable<T> other)
        {
            return m_hashSet.IsSubsetOf(other);
        }

        /// <summary>
        /// Determines whether the current HashSet<T> object is a superset of a specified collection.
        /// </summary>
        /// <param name="other">The collection to compare to the current set.</param>
        /// <returns>true if the set is a superset of other; otherwise, false.</returns>
        public bool IsSupersetOf(IEnumerable<T> other)
        {
            return m_hashSet.IsSupersetOf(other);
        }

        /// <summary>
        /// Determines whether the current HashSet<T> object and a specified collection share common elements.
        /// </summary>
        /// <param name="other">The collection to compare to the current set.</param>
        /// <returns>true if the HashSet<T> object and other share at least one common element; otherwise, false.</returns>
        public bool Overlaps(IEnumerable<T> other)
        {
            return m_hashSet.Overlaps(other);
        }

        /// <summary>
        /// Removes the specified element from a set.
        /// </summary>
        /// <param name="item">The element to remove.</param>
        /// <returns>true if the element is successfully found and removed; otherwise, false.</returns>
        public bool Remove(T item)
        {
            bool result = m_hashSet.Remove(item);

            if (result)
            {
                SaveToDisk();
            }

            return result;
        }

        /// <summary>
        /// Determines whether the current HashSet<T> object and the specified collection contain the same elements.
        /// </summary>
        /// <param name="other">The collection to compare to the current set.</param>
        /// <returns>true if the HashSet<T> object is equal to other; otherwise, false.</returns>
        public bool SetEquals(IEnumerable<T> other)
        {
            return m_hashSet.SetEquals(other);
        }

        /// <summary>
        /// Modifies the current object to contain only elements that are present either in the current object or in the specified collection, but not both.
        /// </summary>
        /// <param name="other">The collection to compare to the current object.</param>
        public void SymmetricExceptWith(IEnumerable<T> other)
        {
            m_hashSet.SymmetricExceptWith(other);
            SaveToDisk();
        }

        /// <summary>
        /// Modifies the current object to contain all elements that are present in itself, the specified collection, or both.
        /// </summary>
        /// <param name="other">The collection to compare to the current object.</param>
        public void UnionWith(IEnumerable<T> other)
        {
            m_hashSet.UnionWith(other);
            SaveToDisk();
        }

        /// <summary>
        /// Adds an item to the ISet<T>.
        /// </summary>
        /// <param name="item">The object to add to the ISet<T>.</param>
        void ICollection<T>.Add(T item)
        {
            // Routes the interface call through Add so that it also saves.
            Add(item);
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>An IEnumerator object that can be used to iterate through the collection.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_hashSet.GetEnumerator();
        }

        /// <summary>
        /// Initializes the collection and load the serializable file if present
        /// </summary>
        private void InitializeCollection()
        {
            // An unusable path leaves the set empty and not persisted; later saves will try again
            // and fail the same way.
            if (!ValidateFilename(m_fileName))
            {
                IsPersisted = false;
                return;
            }

            LoadFromFile();
        }

        /// <summary>
        /// Loads the content of the file into the hashSet
        /// </summary>
        private void LoadFromFile()
        {
            try
            {
                lock (m_fileSyncObject)
                {
                    // A missing file is not an error; the set simply starts empty.
                    if (File.Exists(m_fileName))
                    {
                        using (Stream s = File.Open(m_fileName, FileMode.Open, FileAccess.Read, FileShare.None))
                        {
                            XmlSerializer x = new XmlSerializer(m_hashSet.GetType());

                            // Replaces the set instance, so the deserialized set uses the default
                            // equality comparer.
                            m_hashSet = (HashSet<T>)x.Deserialize(s);
                        }

                        IsPersisted = true;
                    }

                    m_loadFailed = false;
                }
            }
            catch (Exception e)
            {
                IsPersisted = false;
                m_loadFailed = true;

                if (EnforcePersistence)
                {
                    throw new FailedHashSetPersistenceException(string.Format("Failed to load persisted file {0}", m_fileName), e);
                }

                EventLogService.WriteWarningEntry(string.Format("Failed to load persisted file {0}. {1}", m_fileName, e));
            }
        }

        /// <summary>
        /// Saves the hashset content to file
        /// </summary>
        private void SaveToDisk()
        {
            // After a failed load the file is read again first and the in-memory elements are
            // added to what it holds, so its stored elements are not overwritten. Elements removed
            // in memory that the file still holds come back this way.
            if (m_loadFailed)
            {
                HashSet<T> changes = m_hashSet;
                LoadFromFile();
                m_hashSet.UnionWith(changes);
            }

            try
            {
                lock (m_fileSyncObject)
                {
                    // FileMode.Create truncates the file, so a failure during Serialize can leave
                    // a partial file on disk.
                    using (Stream s = File.Open(m_fileName, FileMode.Create, FileAccess.Write, FileShare.None))
                    {
                        XmlSerializer x = new XmlSerializer(m_hashSet.GetType());
                        x.Serialize(s, m_hashSet);
                    }

                    IsPersisted = true;
                    m_loadFailed = false;
                }
            }
            catch (Exception e)
            {
                IsPersisted = false;

                if (EnforcePersistence)
                {
                    throw new FailedHashSetPersistenceException(string.Format("Failed to save persisted file {0}", m_fileName), e);
                }

                EventLogService.WriteWarningEntry(string.Format("Failed to save persisted file {0}. {1}", m_fileName, e));
            }
        }

        /// <summary>
        /// Verify if a fully qualified name is correct
        /// </summary>
        /// <param name="filename">path and file name</param>
        /// <returns>True if the given file name is a valid fully qualified name, Exception if invalid and EnforcePersitence is set</returns>
        private bool ValidateFilename(string filename)
        {
            try
            {
                // Built only for its constructor's path checks; an invalid path throws there.
                new FileInfo(filename);
                return true;
            }
            catch (Exception e)
            {
                if (EnforcePersistence)
                {
                    // This exception is thrown from the constructor when persistence is enforced.
                    throw new FailedHashSetPersistenceException(string.Format("Failed to save persisted file {0}", m_fileName), e);
                }
                EventLogService.WriteWarningEntry(string.Format("Failed to configure persisted file {0}. {1}", filename, e));
                return false;
            }
        }
    }
}
