namespace Lantedor.UnitAssistant.Interface.Common
{
    using global::Lantedor.Diagnostics.Logging;

    /// <summary>
    /// Builds components from an assembly name and a class name, so a type can be chosen at run
    /// time.
    /// </summary>
    public interface IComponentProvider
    {
        /// <summary>
        /// Creates a new instance of a component that implements type <typeparamref name="T" />.
        /// </summary>
        /// <typeparam name="T">The expected return type.</typeparam>
        /// <param name="assemblyName">The name of the assembly that holds the component type.</param>
        /// <param name="className">The name of the class that represents the type of an instantiable object of the component.</param>
        /// <param name="logger">A logger instance (optional).</param>
        /// <returns> A new instance of the component.</returns>
        /// <exception cref="System.ArgumentNullException"></exception>
        /// <exception cref="System.ArgumentException"></exception>
        /// <exception cref="Lantedor.UnitAssistant.Interface.Common.ComponentCreationException"></exception>
        T CreateInstance<T>(string assemblyName, string className, ILogger logger = null) where T : class;

        /// <summary>
        /// Creates a new instance of a component that implements type <typeparamref name="T" />.
        /// </summary>
        /// <typeparam name="T">The expected return type.</typeparam>
        /// <param name="assemblyName">The name of the assembly that holds the component type.</param>
        /// <param name="className">The name of the class that represents the type of an instantiable object of the component.</param>
        /// <param name="args">Additional arguments needed to instantiate the component.</param>
        /// <param name="logger">A logger instance (optional).</param>
        /// <returns> A new instance of the component.</returns>
        /// <exception cref="System.ArgumentNullException"></exception>
        /// <exception cref="System.ArgumentException"></exception>
        /// <exception cref="Lantedor.UnitAssistant.Interface.Common.ComponentCreationException"></exception>
        T CreateInstance<T>(string assemblyName, string className, object[] args, ILogger logger = null) where T : class;

        /// <summary>
        /// Creates a new instance of a component that implements type <typeparamref name="T" />.
        /// </summary>
        /// <typeparam name="T">The expected return type.</typeparam>
        /// <param name="componentInfo">Component information.</param>
        /// <param name="logger">A logger instance (optional).</param>
        /// <returns> A new instance of the component.</returns>
        /// <exception cref="System.ArgumentNullException"></exception>
        /// <exception cref="System.ArgumentException"></exception>
        /// <exception cref="Lantedor.UnitAssistant.Interface.Common.ComponentCreationException"></exception>
        T CreateInstance<T>(IComponentInfo componentInfo, ILogger logger = null) where T : class;

        /// <summary>
        /// Creates a new instance of a component that implements type <typeparamref name="T" />.
        /// </summary>
        /// <typeparam name="T">The expected return type.</typeparam>
        /// <param name="componentInfo">Component information.</param>
        /// <param name="args">Additional arguments needed to instantiate the component.</param>
        /// <param name="logger">A logger instance (optional).</param>
        /// <returns> A new instance of the component.</returns>
        /// <exception cref="System.ArgumentNullException"></exception>
        /// <exception cref="System.ArgumentException"></exception>
        /// <exception cref="Lantedor.UnitAssistant.Interface.Common.ComponentCreationException"></exception>
        T CreateInstance<T>(IComponentInfo componentInfo, object[] args, ILogger logger = null) where T : class;
    }
}
