using System;

namespace Lantedor.Media.Common
{
    /// <summary>
    /// Provides an Interface Definition For Factory Collections.
    /// </summary>
    public interface IFactories
    {
        /// <summary>
        /// Request Object From The Provided Factory.
        /// </summary>
        /// <typeparam name="T">The type of requested object.</typeparam>
        T Build<T>();

        /// <summary>
        /// Set a factory.
        /// </summary>
        /// <typeparam name="T">The Type of the product created by the factory.</typeparam>
        /// <param name="factory">The new factory.</param>
        /// <exception cref="InvalidOperationException">If there's already a factory for the passed type, use Overwrite.</exception>
        void Set<T>(IFactory<T> factory);

        /// <summary>
        /// Overwrite the current factory for the product created by the specified type.
        /// </summary>
        /// <typeparam name="T">The Type of the product created by the factory.</typeparam>
        /// <param name="factory">The new factory.</param>
        void Overwrite<T>(IFactory<T> factory);

        /// <summary>
        /// Check if both IFactories implementations have the same factories.
        /// </summary>
        /// <param name="defaultFactories">IFactories implementation to compare.</param>
        bool HasSameFactories(IFactories defaultFactories);
    }
}
