/*
 * Holds the fixed result of one compilation, joining the compiler's status, source and diagnostics
 * with macro settings read back through IDomainDetails. Instances come from
 * CompilationDetailsFactory through the internal constructor, which replaces nulls with defaults,
 * so Errors, ExecutionParameters and MacroGroup are never null afterwards. The constructor then
 * writes a debug trace of every value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Diagnostics.Logging;
using Lantedor.Sdk.Scripting.Compiler.Compilers.Specifics.Domain;
using Lantedor.Sdk.Scripting.Interfaces.Compilation;

namespace Lantedor.Sdk.Scripting.Compiler.Compilers.Specifics.Results
{
    class CompilationDetails : ICompilationDetails
    {
        static readonly ILogger Logger = GlobalLogManager.GetClassLogger(typeof(CompilationDetails));


        public CompilationStatus CompilationStatus { get; }
        public string CompiledAssemblyFile { get; }
        public string ErrorDetails { get; }
        public IReadOnlyList<IError> Errors { get; }
        public List<IExecutionParameter> ExecutionParameters { get; }
        /// <summary>
        /// Only Error severity counts, so a successful result with warnings reports false; a failed
        /// result with an empty error list also reports false.
        /// </summary>
        public bool HasErrors => Errors.Any(x => x.Severity == ErrorSeverity.Error);
        public bool IsSuccess => CompilationStatus == CompilationStatus.Success;
        public string MacroGroup { get; }
        public bool RequestAdminRights { get; }
        public bool Run64Bit { get; }
        public bool SingleInstance { get; }
        public string SourceCode { get; }

        internal CompilationDetails(
            CompilationStatus compilationStatus,
            string sourceCode,
            IReadOnlyList<IError> errors,
            string pathToAssembly,
             IDomainDetails domainDetails,
            string errorDetails)
        {
            CompilationStatus = compilationStatus;
            SourceCode = sourceCode;
            // An empty array keeps HasErrors and the trace's Select from throwing when no list is
            // given.
            Errors = errors ?? Array.Empty<IError>();
            CompiledAssemblyFile = pathToAssembly;

            // Failure results pass a null domainDetails, so these fall back to an empty list,
            // false and an empty string.
            ExecutionParameters = domainDetails?.Parameters ?? new List<IExecutionParameter>();
            RequestAdminRights = domainDetails?.RequestAdminRights ?? false;
            SingleInstance = domainDetails?.SingleInstance ?? false;
            MacroGroup = domainDetails?.MacroGroup ?? string.Empty;
            Run64Bit = domainDetails?.Run64Bit ?? false;
            // The domain's exception message wins over the errorDetails argument. The success path
            // passes null errorDetails, so only the domain message can appear there.
            ErrorDetails = domainDetails?.Exception ?? errorDetails;


            // With Debug null, the null-conditional call skips building this message. Errors and
            // parameters are joined with a newline and " - ".
            Logger.Debug?.Trace(new TraceEntry($"Compilation Details Created. Status: {compilationStatus}")
                .SetDetailedMessage($"CompilationStatus: {compilationStatus}{Environment.NewLine}" +
                                    $"Errors: {string.Join($"{Environment.NewLine} - ", Errors.Select(x => $"Line: {x.Line}, Severity: {x.Severity}, Message: {x.Message}"))}" +
                                    $"{Environment.NewLine}" +
                                    $"CompiledAssemblyFile: {CompiledAssemblyFile}{Environment.NewLine}" +
                                    $"ExecutionParameters: {string.Join($"{Environment.NewLine} - ", ExecutionParameters.Select(x => $"{x.Name}: {x.Value}"))}{Environment.NewLine}" +
                                    $"RequestAdminRights: {RequestAdminRights}{Environment.NewLine}" +
                                    $"SingleInstance: {SingleInstance}{Environment.NewLine}" +
                                    $"MacroGroup: {MacroGroup}{Environment.NewLine}" +
                                    $"Run64Bit: {Run64Bit}{Environment.NewLine}" +
                                    $"ErrorDetails: {ErrorDetails}{Environment.NewLine}" +
                                    $"SourceCode: {SourceCode}{Environment.NewLine}"));
        }
    }
}
