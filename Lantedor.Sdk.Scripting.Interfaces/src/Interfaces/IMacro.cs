namespace Lantedor.Sdk.Scripting.Interfaces
{
    using Lantedor.Sdk.Scripting.Interfaces.Attributes;

    /// <summary>
    /// Macro interface.
    /// </summary>
    public interface IMacro
    {
        /// <summary>
        /// Gets the macro parameters.
        /// </summary>
        MacroParametersAttribute MacroParameters { get; }

        /// <summary>
        /// Abort the script.
        /// Method is called when the script is forced to terminate.
        /// </summary>
        void Abort();

        /// <summary>
        /// Execute entry point of the script.
        /// After this method terminates the script runtime terminates the script.
        /// </summary>
        void Execute();
    }
}
