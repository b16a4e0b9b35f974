/*
 * Compiles C# macro source through an ICSharpCompilationWrapper, a Roslyn-based path. It feeds the
 * wrapper a parsed syntax tree and one metadata reference per entry in Assemblies, then emits to
 * OutputFileName. The written file then goes to the inherited DomainCompiler for inspection, and
 * the two sets of messages are merged into one result.
 */
namespace Lantedor.Sdk.Scripting.Compiler.Compilers.Specifics
{
    using System.Collections.Generic;
    using System.Linq;
    using Domain;
    using Lantedor.Sdk.Scripting.Compiler.Compilers.Specifics.Results;
    using Lantedor.Sdk.Scripting.Compiler.Compilers.Specifics.Wrappers.CSharpCompilation;
    using Lantedor.Sdk.Scripting.Interfaces.Compilation;
    using Microsoft.CodeAnalysis;
    using Microsoft.CodeAnalysis.CSharp;

    internal sealed class CSharpRoslynCompiler : Compiler
    {
        private readonly ICSharpCompilationWrapper m_cSharpCompilation;

        /// <summary>
        /// Initializes a new instance of the <see cref="CSharpRoslynCompiler"/> class.
        /// </summary>
        /// <param name="appDomainHelper">Wrapper of the AppDomain object.</param>
        /// <param name="referenceAssemblies">the assemblies that should be linked to this compilation</param>
        /// <param name="sourceCode">macro source</param>
        /// <param name="outputFileName">path where to place the macro</param>
        /// <param name="inspectMacroInstance">indicates if the macro assembly should be inspected or not.</param>
        public CSharpRoslynCompiler(IAppDomainHelper appDomainHelper, IReadOnlyCollection<string> referenceAssemblies, string sourceCode, string outputFileName, bool inspectMacroInstance)
            : this(appDomainHelper, new CSharpCompilationWrapper(), referenceAssemblies, sourceCode, outputFileName, inspectMacroInstance)
        {
        }

        /// <summary>
        /// Accepts the wrapper directly so a substitute can be injected; each Compile call adds its
        /// tree and references to this same wrapper instance.
        /// </summary>
        public CSharpRoslynCompiler(IAppDomainHelper appDomainHelper, ICSharpCompilationWrapper cSharpCompilation, IReadOnlyCollection<string> referenceAssemblies, string sourceCode, string outputFileName, bool inspectMacroInstance)
            : base(appDomainHelper, referenceAssemblies, sourceCode, outputFileName, inspectMacroInstance)
        {
            m_cSharpCompilation = cSharpCompilation;
        }

        public override ICompilationDetails Compile()
        {
            // CreateFromFile opens each path, so every entry in Assemblies must name a readable
            // file.
            var metaDataReferences = Assemblies.Select(assembly => MetadataReference.CreateFromFile(assembly)).Cast<MetadataReference>().ToList();

            m_cSharpCompilation.AddSyntaxTrees(CSharpSyntaxTree.ParseText(SourceCode));

            m_cSharpCompilation.AddReferences(metaDataReferences);

            ICSharpCompilationResult compileResult = m_cSharpCompilation.Compile(OutputFileName);

            // Add Errors/Warning Messages.
            var errors = compileResult.Errors;

            // Both the wrapper's Success flag and the error severities are checked, so either one
            // alone is enough to fail.
            if (!compileResult.Success || errors.Any(x => x.Severity == ErrorSeverity.Error))
            {
                return CompilationDetailsFactory.CreateError(SourceCode, errors);
            }

            // Inspection uses OutputFileName directly, because this wrapper's result exposes no
            // assembly path.
            var domainDetails = DomainCompiler(OutputFileName);

            // Inspection messages follow the compiler's, keeping compiler warnings in the
            // successful result.
            errors.AddRange(domainDetails.Errors);

            if (domainDetails.CompilationStatus == CompilationStatus.Success)
            {
                return CompilationDetailsFactory.Create(SourceCode, errors, OutputFileName, domainDetails);
            }

            return CompilationDetailsFactory.CreateDetailedError(SourceCode, errors, domainDetails.Exception);
        }

        /// <summary>
        /// Nothing is released here; the wrapper is not disposed by this class.
        /// </summary>
        public override void Dispose()
        {
        }
    }
}
