using Lantedor.Sdk.Scripting.Compiler.CodeBuilder;


namespace Lantedor.Sdk.Scripting.Compiler
{
    /// <summary>
    /// Class CodeBuilderFactory.
    /// </summary>
    public static class CodeBuilderFactory
    {
        /// <summary>
        /// Creates this instance.
        /// </summary>
        /// <returns>IMacroSourceCodeBuilder.</returns>
        public static IMacroSourceCodeBuilder Create()
        {
            // Every call returns a new builder, so settings made by one caller never carry over to
            // another.
            return new MacroSourceCodeBuilder();
        }

        /// <summary>
        /// Creates the default macro source code.
        /// </summary>
        /// <returns>System.String.</returns>
        public static string CreateDefaultMacroSourceCode()
        {
            // Gives the template with every default: class myMacro, the default usings, and an
            // Execute that throws NotImplementedException.
            return Create().Build();
        }
    }
}
