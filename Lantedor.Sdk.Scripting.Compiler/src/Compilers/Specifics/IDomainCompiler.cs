using Lantedor.Sdk.Scripting.Compiler.Compilers.Specifics.Domain;

namespace Lantedor.Sdk.Scripting.Compiler.Compilers.Specifics
{
    /// <summary>
    /// A mediator interface to communicate with the PECompiler in the main AppDomain.
    /// </summary>
    interface IDomainCompiler
    {
        /// <summary>
        /// Compiles the specified pathToAssembly.
        /// </summary>
        /// <param name="pathToAssembly">The path to the compiled pathToAssembly.</param>
        /// <returns>An instance of <see cref="IDomainDetails"/> object.</returns>
        IDomainDetails Compile(string pathToAssembly);
    }

}
