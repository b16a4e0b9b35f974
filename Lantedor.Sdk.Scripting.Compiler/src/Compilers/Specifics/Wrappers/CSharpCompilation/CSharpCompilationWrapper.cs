using System.Collections.Generic;
using System.IO;
using Lantedor.Sdk.Scripting.Compiler.Compilers.Specifics.Results.Errors;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;

namespace Lantedor.Sdk.Scripting.Compiler.Compilers.Specifics.Wrappers.CSharpCompilation
{
    /// <summary>
    /// Wrapper interface to make the class testable and not bound to the Microsoft.CodeAnalysis dll.
    /// </summary>
    interface ICSharpCompilationWrapper
    {
        /// <summary>
        /// Adds the references.
        /// </summary>
        /// <param name="references">The references.</param>
        void AddReferences(List<MetadataReference> references);

        /// <summary>
        /// Adds the syntax trees.
        /// </summary>
        /// <param name="syntaxTree">The syntax tree.</param>
        void AddSyntaxTrees(SyntaxTree syntaxTree);

        /// <summary>
        /// Compiles the specified output file name.
        /// </summary>
        /// <param name="outputFileName">Name of the output file.</param>
        ICSharpCompilationResult Compile(string outputFileName);
    }

    /// <summary>
    /// Wrapper to make the class testable and not bound to the Microsoft.CodeAnalysis dll.
    /// </summary>
    /// <remarks>
    /// This class adds no logic to <see cref="Microsoft.CodeAnalysis.CSharp.CSharpCompilation"/>. 
    /// The compilation settings need to conform to the macro sdk.
    /// </remarks>
    class CSharpCompilationWrapper : ICSharpCompilationWrapper
    {
        /// <summary>
        /// Roslyn compilations are immutable, so every Add call returns a new instance that must be
        /// stored back here; dropping the assignment silently loses the added references or trees.
        /// </summary>
        private Microsoft.CodeAnalysis.CSharp.CSharpCompilation m_cSharpCompilation;

        public CSharpCompilationWrapper()
        {
            // The random assembly name keeps two compilations from producing assemblies with the
            // same identity. No trees or references are given here; they are added afterwards
            // through AddReferences and AddSyntaxTrees.
            m_cSharpCompilation = Microsoft.CodeAnalysis.CSharp.CSharpCompilation.Create(
                Path.GetRandomFileName(),
                null,
                null,
                new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary));
        }

        public void AddReferences(List<MetadataReference> references)
        {
            m_cSharpCompilation = m_cSharpCompilation.AddReferences(references);
        }

        public void AddSyntaxTrees(SyntaxTree syntaxTree)
        {
            m_cSharpCompilation = m_cSharpCompilation.AddSyntaxTrees(syntaxTree);
        }

        public ICSharpCompilationResult Compile(string outputFileName)
        {
            // Emit writes the file even when it returns diagnostics; Success is false if any
            // error-severity diagnostic was reported.
            var compileResult = m_cSharpCompilation.Emit(outputFileName);
            // Every diagnostic is kept, warnings included, so a successful result can still carry
            // a non-empty list.
            var errors = compileResult.Diagnostics.ConvertAll(ErrorFactory.Create);
            return new CSharpCompilationResult(compileResult.Success, errors);
        }
    }
}
