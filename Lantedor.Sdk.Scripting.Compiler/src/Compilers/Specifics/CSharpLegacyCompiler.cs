/*
 * Compiles C# macro source with the CodeDOM provider pinned to compiler version v4.0, writing a
 * DLL to OutputFileName. It then hands the produced assembly to the inherited DomainCompiler for
 * inspection. Compiler diagnostics and inspection errors are merged into one ICompilationDetails
 * result.
 */
namespace Lantedor.Sdk.Scripting.Compiler.Compilers.Specifics
{
    using System.Collections.Generic;
    using System.Linq;
    using Domain;
    using Microsoft.CSharp;
    using Results;
    using Results.Errors;
    using Interfaces.Compilation;

    internal sealed class CSharpLegacyCompiler : Compiler
    {
        /// <summary>
        /// Owned by this instance and released in Dispose.
        /// </summary>
        private readonly CSharpCodeProvider m_cSharpCodeProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="CSharpLegacyCompiler"/> class.
        /// </summary>
        /// <param name="appDomainHelper">Wrapper of the AppDomain object.</param>
        /// <param name="referenceAssemblies">the assemblies that should be linked to this compilation</param>
        /// <param name="sourceCode">macro source</param>
        /// <param name="outputFileName">path where to place the macro</param>
        /// <param name="inspectMacroInstance">indicates if the macro assembly should be inspected or not.</param>
        public CSharpLegacyCompiler(IAppDomainHelper appDomainHelper, IReadOnlyCollection<string> referenceAssemblies, string sourceCode, string outputFileName, bool inspectMacroInstance)
            : this(appDomainHelper, new CSharpCodeProvider(new Dictionary<string, string> { { "CompilerVersion", "v4.0" } }), referenceAssemblies, sourceCode, outputFileName, inspectMacroInstance)
        {
        }

        /// <summary>
        /// This constructor is for unit testing purposes
        /// </summary>
        public CSharpLegacyCompiler(IAppDomainHelper appDomainHelper, CSharpCodeProvider cSharpCodeProvider, IReadOnlyCollection<string> referenceAssemblies, string sourceCode, string outputFileName, bool inspectMacroInstance)
            : base(appDomainHelper, referenceAssemblies, sourceCode, outputFileName, inspectMacroInstance)
        {
            // Lets a caller supply its own provider; a null provider passes Dispose but would fail
            // in Compile.
            m_cSharpCodeProvider = cSharpCodeProvider;
        }

        public override ICompilationDetails Compile()
        {
            // The false argument requests a library rather than an executable.
            var parameters = new System.CodeDom.Compiler.CompilerParameters(Assemblies, OutputFileName, false);

            var result = m_cSharpCodeProvider.CompileAssemblyFromSource(parameters, SourceCode);

            // Every diagnostic is converted, warnings included, so a successful result still
            // carries compiler warnings.
            var errors = result.Errors.Cast<System.CodeDom.Compiler.CompilerError>().ConvertAll(ErrorFactory.Create);

            // Any error-severity diagnostic stops the process before the assembly is loaded for
            // inspection.
            if (errors.Any(x => x.Severity == Interfaces.Compilation.ErrorSeverity.Error))
            {
                return CompilationDetailsFactory.CreateError(SourceCode, errors);
            }

            // Guards the case where the provider reports no errors yet produced no file.
            if (string.IsNullOrEmpty(result.PathToAssembly))
            {
                return CompilationDetailsFactory.CreateError(SourceCode, @"No Assembly file created.");
            }

            // Inspection messages are appended after compiler messages, so the combined list keeps
            // compiler output first.
            var domainDetails = DomainCompiler(result.PathToAssembly);

            errors.AddRange(domainDetails.Errors);

            if (domainDetails.CompilationStatus == Interfaces.Compilation.CompilationStatus.Success)
            {
                return CompilationDetailsFactory.Create(SourceCode, errors, result.PathToAssembly, domainDetails);
            }

            // The inspection's exception message, if any, is carried into the error result.
            return CompilationDetailsFactory.CreateDetailedError(SourceCode, errors, domainDetails.Exception);
        }

        public override void Dispose()
        {
            m_cSharpCodeProvider?.Dispose();
        }
    }
}
