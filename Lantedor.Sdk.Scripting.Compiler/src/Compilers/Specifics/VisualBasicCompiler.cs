/*
 * Compiles Visual Basic macro source with the CodeDOM VBCodeProvider pinned to compiler version
 * v4.0, producing a DLL at OutputFileName. It then passes the resulting assembly to the inherited
 * DomainCompiler for inspection. Diagnostics from both steps are combined into one
 * ICompilationDetails.
 */
namespace Lantedor.Sdk.Scripting.Compiler.Compilers.Specifics
{
    using System.Collections.Generic;
    using System.Linq;
    using Domain;
    using Microsoft.VisualBasic;
    using Results;
    using Results.Errors;
    using Interfaces.Compilation;

    internal sealed class VisualBasicCompiler : Compiler
    {
        /// <summary>
        /// Created by the public constructor or injected, and disposed in Dispose in either case.
        /// </summary>
        private readonly VBCodeProvider m_vbCodeProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="VisualBasicCompiler"/> class.
        /// </summary>
        /// <param name="appDomainHelper">Wrapper of the AppDomain object.</param>
        /// <param name="referenceAssemblies">the assemblies that should be linked to this compilation</param>
        /// <param name="sourceCode">macro source</param>
        /// <param name="outputFileName">path where to place the macro</param>
        /// <param name="inspectMacroInstance">indicates if the macro assembly should be inspected or not.</param>
        public VisualBasicCompiler(IAppDomainHelper appDomainHelper, IReadOnlyCollection<string> referenceAssemblies, string sourceCode, string outputFileName, bool inspectMacroInstance)
            : this(appDomainHelper, new VBCodeProvider(new Dictionary<string, string> { { "CompilerVersion", "v4.0" } }), referenceAssemblies, sourceCode, outputFileName, inspectMacroInstance)
        {
        }

        /// <summary>
        /// This constructor is for unit testing purposes
        /// </summary>
        public VisualBasicCompiler(IAppDomainHelper appDomainHelper, VBCodeProvider vbCodeProvider, IReadOnlyCollection<string> referenceAssemblies, string sourceCode, string outputFileName, bool inspectMacroInstance)
            : base(appDomainHelper, referenceAssemblies, sourceCode, outputFileName, inspectMacroInstance)
        {
            // A null provider survives Dispose, thanks to the null-conditional there, but Compile
            // would throw.
            m_vbCodeProvider = vbCodeProvider;
        }

        public override ICompilationDetails Compile()
        {
            // The false argument asks for a class library instead of an executable.
            var parameters = new System.CodeDom.Compiler.CompilerParameters(Assemblies, OutputFileName, false);

            var result = m_vbCodeProvider.CompileAssemblyFromSource(parameters, SourceCode);

            // Warnings are converted alongside errors and travel with a successful result.
            var errors = result.Errors.Cast<System.CodeDom.Compiler.CompilerError>().ConvertAll(ErrorFactory.Create);

            // Error-severity diagnostics end the process before the assembly is loaded.
            if (errors.Any(x => x.Severity == Interfaces.Compilation.ErrorSeverity.Error))
            {
                return CompilationDetailsFactory.CreateError(SourceCode, errors);
            }

            // Catches a compile that reported no errors but wrote no assembly.
            if (string.IsNullOrEmpty(result.PathToAssembly))
            {
                return CompilationDetailsFactory.CreateError(SourceCode, @"No Assembly file created.");
            }

            // Inspection messages are appended after compiler messages, preserving compiler output
            // first.
            var domainDetails = DomainCompiler(result.PathToAssembly);

            errors.AddRange(domainDetails.Errors);

            if (domainDetails.CompilationStatus == Interfaces.Compilation.CompilationStatus.Success)
            {
                return CompilationDetailsFactory.Create(SourceCode, errors, result.PathToAssembly, domainDetails);
            }

            // The inspection's exception message is passed through with the collected errors.
            return CompilationDetailsFactory.CreateDetailedError(SourceCode, errors, domainDetails.Exception);
        }

        public override void Dispose()
        {
            m_vbCodeProvider?.Dispose();
        }
    }
}
