/*
 * Holds the inputs that a language-specific compiler works from and leaves Compile and Dispose to
 * subclasses. The constructor resolves the caller's reference list through MacroReferenceManager
 * and logs both the source and the resolved references at debug level. DomainCompiler is the
 * shared step for checking a built assembly: it either reports success without loading the
 * assembly or hands the path to a temporary domain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Diagnostics.Logging;
using Lantedor.Sdk.Scripting.Compiler.Compilers.Managers;
using Lantedor.Sdk.Scripting.Compiler.Compilers.Specifics;
using Lantedor.Sdk.Scripting.Compiler.Compilers.Specifics.Domain;
using Lantedor.Sdk.Scripting.Interfaces.Compilation;

namespace Lantedor.Sdk.Scripting.Compiler.Compilers
{
    internal abstract class Compiler : ICompiler, IDisposable
    {
        protected static readonly ILogger Logger = GlobalLogManager.GetClassLogger(typeof(Compiler));

#pragma warning disable S1118 // Utility classes should not have public constructors
        protected Compiler(IAppDomainHelper appDomainHelper, IReadOnlyCollection<string> referenceAssemblies, string sourceCode, string outputFileName, bool inspectMacroInstance)
#pragma warning restore S1118 // Utility classes should not have public constructors
        {
            AppDomainHelper = appDomainHelper;

            // The caller's list goes through GetAllMacroReferences and the result is turned into
            // an array once, so the Length logged below counts the resolved set, not the caller's
            // list.
            Assemblies = MacroReferenceManager.Instance.GetAllMacroReferences(referenceAssemblies).ToArray();
            SourceCode = sourceCode;
            OutputFileName = outputFileName;
            InspectMacroInstance = inspectMacroInstance;

            Logger.Debug?.Trace(new TraceEntry("Compiling macro with source code.").SetDetailedMessage(sourceCode));

            Logger.Debug?.Trace(new TraceEntry($"Compiling macro with {Assemblies.Length} references").SetDetailedMessage(Assemblies.Select(x => "- " + x).StringJoin(Environment.NewLine)));
        }

        public IAppDomainHelper AppDomainHelper { get; }
        protected string[] Assemblies { get; }
        protected bool InspectMacroInstance { get; }
        protected string OutputFileName { get; }
        protected string SourceCode { get; }

        public abstract ICompilationDetails Compile();

        public abstract void Dispose();

        protected IDomainDetails DomainCompiler(string pathToAssembly)
        {
            // With inspection off, the file at pathToAssembly is never loaded and a Success result
            // is returned at once, so this Success says nothing about the built assembly.
            if (!InspectMacroInstance)
            {
                var result = new DomainDetails
                {
                    CompilationStatus = CompilationStatus.Success
                };

                return result;
            }

            // The callback calls Compile on the object it is given, with the assembly path, and
            // that IDomainDetails is returned unchanged.
            return AppDomainHelper.ExecuteInTemporaryDomain(x => x.Compile(pathToAssembly));
        }
    }
}
