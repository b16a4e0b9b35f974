using System;
using System.Collections.Generic;
using System.Linq;
using Unity;
using Unity.Injection;
using Unity.Lifetime;

namespace TelroTo.Modules.DependencyResolver
{
    ///<summary>
    /// Uses Unity to resolve an object
    ///</summary>
    public class UnityDependencyResolver : IDependencyResolver
    {
        private readonly IUnityContainer _unityContainer;
        /// <summary>
        /// Initializes a new instance of the <see cref="UnityDependencyResolver"/> class.
        /// </summary>
        /// <param name="unityContainer">
        /// Unity container
        /// </param>
        public UnityDependencyResolver(IUnityContainer unityContainer)
        {
            _unityContainer = unityContainer;
        }
        /// <summary>
        /// Registers the instance of the type specified
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="instance">Instance </param>
        /// <param name="name">Alias</param>
        public void RegisterInstance<T>(T instance, string name = null)
        {
            _unityContainer.RegisterInstance<T>(name, instance);
        }
        /// <summary>
        /// Registers the types with the container
        /// </summary>
        /// <typeparam name="TFrom">Registered Type</typeparam>
        /// <typeparam name="TTo">Instance Type</typeparam>
        /// <param name="name">Alias</param>
        public void RegisterType<TFrom, TTo>(string name = null)
            where TTo : TFrom
        {
            // With a hierarchical lifetime, each child container keeps its own single instance.
            _unityContainer.RegisterType<TFrom, TTo>(name, new HierarchicalLifetimeManager());
        }
        /// <summary>
        /// Registers the types with the corresponding function
        /// </summary>
        /// <typeparam name="TFrom">Registered Type</typeparam>
        /// <typeparam name="TTo">Instance Type</typeparam>
        /// <param name="resolveFunc">Create instances using this func</param>
        /// <param name="name">Alias</param>
        public void RegisterType<TFrom, TTo>(Func<IDependencyResolver, object> resolveFunc, string name = null)
            where TTo : TFrom
            {
                // The wrapper ignores the container it receives and always passes this resolver,
                // which wraps the root container.
                Func<IUnityContainer, object> wrapper = container => resolveFunc(this);
                // Unity 5 takes a factory through RegisterFactory, not as an injection member of
                // a type mapping.
                _unityContainer.RegisterFactory<TFrom>(name, wrapper, new HierarchicalLifetimeManager());
            }
        /// <summary>
        /// Resolves the type specified
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T Resolve<T>()
        {
            // The first instance in registration order is returned, or default(T) when nothing
            // matches; named registrations are never selected on their own.
            return ResolveAll<T>().FirstOrDefault();
        }

        /// <summary>
        /// Resolves the type specified
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T Resolve<T>(string name)
        {
            return _unityContainer.Resolve<T>(name);
        }

        /// <summary>
        /// Resolves all types specified
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public IEnumerable<T> ResolveAll<T>()
        {
            var list = new List<T>();
            foreach (var registration in _unityContainer.Registrations)
            {
                // The check is on the registered type, so a registration under an interface
                // derived from T also counts.
                if (typeof(T).IsAssignableFrom(registration.RegisteredType))
                {
                    // Resolve from container in order to honor
                    // lifetime restrictions (Unity 5 keeps them on the registered type and name)
                    var resolved = _unityContainer.Resolve(registration.RegisteredType, registration.Name);
                    
                    // Unity container returns null when no registration exists
                    // so we must Assert that it does not return null
                    if (resolved != null)
                    {
                        list.Add((T)resolved);
                    }
                }
            }
            return list;
        }
        /// <summary>
        /// Resolves the given type
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public object Resolve(Type type)
        {
            return _unityContainer.Resolve(type);
        }
    }
}
