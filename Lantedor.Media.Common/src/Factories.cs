/*
 * Keeps a registry that maps interface types to factory objects and builds instances through it,
 * keyed by each type's ToString() text. Set adds a factory and refuses a key that is already
 * present, Overwrite replaces or adds without checking, and FillFrom merges another Factories by
 * either replacing or only adding missing keys. Set and Overwrite both pass through
 * GuardValidFactory, which admits only non-disposable interfaces. Build looks up the key for T and
 * casts the stored entry to IFactory<T>, so each key must hold a factory for that same T.
 * HasSameFactories compares two registries key by key using each factory's Equals.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using Lantedor.Diagnostics.Logging;

namespace Lantedor.Media.Common
{
    [DataContract]
    public class Factories : IFactories
    {
        [DataMember]
        readonly Dictionary<string, IFactoryBase> m_dictionary;

        public Factories() 
        {
            m_dictionary = new Dictionary<string, IFactoryBase>();
        }

        public Factories(Factories factories)
        {
            // Copies the entries into a new dictionary, so a later Set or Overwrite on either
            // instance does not change the other, while the factory objects themselves are shared
            // by both.
            this.m_dictionary = new Dictionary<string, IFactoryBase>(factories.m_dictionary);
        }

        public T Build<T>()
        {
            IFactoryBase factory;
            // A key that is present with a null value is handled the same as a missing key: both
            // log a warning and throw FactoryNotSetException.
            if (!m_dictionary.TryGetValue(typeof(T).ToString(), out factory) || factory == null)
            {
                var message = "Factory for " + typeof(T).GetFriendlyTypeFullName() + " is not set.";
                GlobalLogManager.GetClassLogger(typeof(Factories)).Warning?.Trace(message);
                throw new FactoryNotSetException(message);
            }

            // The cast throws if the entry under T's key is not an IFactory<T>, and the internal
            // Set(Type, IFactoryBase) does not check that pairing.
            return ((IFactory<T>) factory).Build();
        }

        /// <summary>
        /// Sets a factory for type.  Throws if a factory for this type is already set.
        /// To overwrite it, call Overwrite
        /// </summary>
        /// <typeparam name="T">Type</typeparam>
        /// <param name="factory">The factory for this type</param>
        public void Set<T>(IFactory<T> factory)
        {
            Set(typeof(T), factory);
        }

        /// <summary>
        /// Sets a factory for type.  Throws if a factory for this type is already set.
        /// To overwrite it, call Overwrite
        /// </summary>
        /// <param name="type">Type</param>
        /// <param name="factory">The factory for this type</param>
        internal void Set(Type type, IFactoryBase factory)
        {
            Guard.ArgumentNotNull(factory, "factory");
            // Both guards run before the duplicate test, so a null factory or an invalid type
            // fails even when the key already exists.
            GuardValidFactory(type);

            if (m_dictionary.ContainsKey(type.ToString()))
            {
                var message = "Factory for " + type.GetFriendlyTypeFullName() +
                              " is already set. To overwrite it, explicitly call Overwrite";
                GlobalLogManager.GetClassLogger(typeof(Factories)).Warning?.Trace(message);
                throw new FactoryAlreadySetException(message);
            }

            // The key is built the same way as in Build and Overwrite, so all three agree on which
            // entry a type maps to.
            m_dictionary[type.ToString()] = factory;
        }

        public void Overwrite<T>(IFactory<T> factory)
        {
            Guard.ArgumentNotNull(factory, "factory");
            GuardValidFactory(typeof(T));

            // Indexer assignment adds or replaces, so Overwrite also works when no factory was set
            // before.
            m_dictionary[typeof(T).ToString()] = factory;
        }

        public bool HasSameFactories(IFactories defaultFactories)
        {
            // A null argument or any other IFactories implementation counts as different.
            var otherFactories = defaultFactories as Factories;

            if (otherFactories == null)
            {
                return false;
            }

            // Equal counts together with every key of this registry being found in the other mean
            // that both hold exactly the same key set.
            if (m_dictionary.Count != otherFactories.m_dictionary.Count)
            {
                return false;
            }

            foreach (var kvp in m_dictionary)
            {
                IFactoryBase value;
                if (!otherFactories.m_dictionary.TryGetValue(kvp.Key, out value))
                {
                    return false;
                }

                // Equality is whatever the factory's Equals defines: FromLambda factories compare
                // delegates, New factories compare only their type pair, and FromInstance
                // factories compare the held instances.
                if (!kvp.Value.Equals(value))
                {
                    return false;
                }
            }

            return true;
        }

        protected void FillFrom(IFactories factories, bool overwrite)
        {
            var sourceFactories = factories as Factories;
            if (sourceFactories == null)
            {
                throw new InvalidOperationException("Can't fill from another implementation of Factories, for now");
            }

            // When overwrite is true, source entries win on shared keys; when it is false,
            // existing entries are kept and only missing keys are added. Neither branch removes
            // keys that are already here.
            if (overwrite)
            {
                foreach (var kvp in sourceFactories.m_dictionary)
                {
                    m_dictionary[kvp.Key] = kvp.Value;
                }
            }
            else
            {
                foreach (var kvp in sourceFactories.m_dictionary)
                {
                    if (!m_dictionary.ContainsKey(kvp.Key))
                    {
                        m_dictionary.Add(kvp.Key, kvp.Value);
                    }
                }
            }
        }

        private static void GuardValidFactory(Type type)
        {
            // Rejects any type assignable to IDisposable, including IDisposable itself and any
            // interface that extends it.
            if (typeof(IDisposable).IsAssignableFrom(type))
            {
                throw new ArgumentException(string.Format("Factories must not be disposable, but {0} is.", type));
            }

            // This check runs after the disposable test, so a disposable class is reported as
            // disposable rather than as a non-interface.
            if (!type.IsInterface)
            {
                throw new ArgumentException("The type " + type.GetFriendlyTypeFullName() + " must be an interface.");
            }
        }

        /// <summary>
        /// Check all declared factories (DEBUG only).
        /// </summary>
        [Conditional("DEBUG")]
        public void CheckDataContractsDebug()
        {
            var missing = m_dictionary.Where(
                kvp => !kvp.Value.GetType().GetCustomAttributes(typeof (DataContractAttribute), true).Any())
                .Select(kvp => kvp.Key + "/" + kvp.Value.ConcreteType.FullName).ToList();
        }

        public override string ToString()
        {
            // Gives the class name followed by one "\r\n - key -> ConcreteTypeName" line for each
            // entry, in dictionary enumeration order.
            return GetType().Name + "\r\n - " +
                m_dictionary.Select(kvp => kvp.Key + " -> " + kvp.Value.ConcreteType.Name).StringJoin("\r\n - ");
        }
    }
}
