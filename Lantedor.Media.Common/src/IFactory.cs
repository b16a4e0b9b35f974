using System;

namespace Lantedor.Media.Common
{
    /// <summary>
    /// Provides an Interface Definition For Factory.
    /// </summary>
    public interface IFactoryBase
    {
        /// <summary>
        /// The runtime type of the objects that Build returns, which can differ from T because T is
        /// covariant.
        /// </summary>
        Type ConcreteType { get; }
    }

    /// <summary>
    /// Provides an Interface Definition For Factory.
    /// </summary>
    /// <typeparam name="T">The type created by this factory.</typeparam>
    public interface IFactory<out T> : IFactoryBase
    {
        /// <summary>
        /// Instantiates a new instance of the provided type.
        /// </summary>
        T Build();
    }
}
