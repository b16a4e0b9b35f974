using System;
using System.Collections.Generic;

namespace TelroTo.Modules.DependencyResolver
{
    ///<summary>
    /// Resolve an object
    ///</summary>
    public interface IDependencyResolver
    {
        /// <summary>
        /// Registers the instance of the type specified
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="instance">Instance </param>
        /// <param name="name">Alias</param>
        void RegisterInstance<T>(T instance, string name = null);

        /// <summary>
        /// Registers the types with the container
        /// </summary>
        /// <typeparam name="TFrom">Registered Type</typeparam>
        /// <typeparam name="TTo">Instance Type</typeparam>
        /// <param name="name">Alias</param>
        void RegisterType<TFrom, TTo>(string name = null) where TTo : TFrom;

        /// <summary>
        /// Registers the types with the corresponding function
        /// </summary>
        /// <typeparam name="TFrom">Registered Type</typeparam>
        /// <typeparam name="TTo">Instance Type</typeparam>
        /// <param name="resolveFunc">Create instances using this func</param>
        /// <param name="name">Alias</param>
        void RegisterType<TFrom, TTo>(Func<IDependencyResolver, object> resolveFunc, string name = null) where TTo : TFrom;
        /// <summary>
        /// Resolves the type specified
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        T Resolve<T>();

        /// <summary>
        /// Resolves the type specified
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        T Resolve<T>(string name);

        /// <summary>
        /// Resolves all types specified
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        IEnumerable<T> ResolveAll<T>();

        /// <summary>
        /// Resolves a specific <see cref="Type" />.
        /// </summary>
        /// <param name="type">Specific <see cref="Type" />.</param>
        /// <returns>Instance of type <see cref="object" />.</returns>
        object Resolve(Type type);
    }
}
